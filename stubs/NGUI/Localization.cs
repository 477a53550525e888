// Stand-in for NGUI (not the real library): Localization, the key -> text table of the chosen language.
// Setting language reads the table for it: the TextAsset "Localization" under Resources (GAME_RESOURCES),
// a CSV whose first row is "KEY,<language>,<language>..." and whose other rows are "key,text,text...".
// With no such file, or no row for a key, Get gives the key itself. Nothing else loads a table.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string mLanguage = "English";
	static Dictionary<string, string> mTable = new Dictionary<string, string>();

	/// <summary>The language whose texts Get returns; setting it loads that language's column.</summary>
	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mTable = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Localization") as TextAsset;
			if (asset != null) Load(asset.text, value);
		}
	}

	/// <summary>The text of key in the current language, or key itself when the table has none.</summary>
	public static string Get(string key)
	{
		string text;
		if (key != null && mTable.TryGetValue(key, out text)) return text;
		return key;
	}

	static void Load(string csv, string lang)
	{
		List<List<string>> rows = ReadCsv(csv);
		if (rows.Count == 0) return;
		int column = rows[0].IndexOf(lang);
		if (column < 1) return;
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count > column && row[0].Length > 0) mTable[row[0]] = row[column];
		}
	}

	/// <summary>Splits CSV text into rows of fields; a quoted field may hold commas, new lines and doubled quotes.</summary>
	static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				row.Add(field.ToString());
				field.Length = 0;
				rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace CSV
{
	/// <summary>
	/// Reader of the CSV data tables. Parse and ParseText give one entry per record, in file order
	/// (a header row, when a table has one, is the loader's to skip); a line break inside a quoted
	/// field stays in its record. SplitCsvLine cuts one record into its fields.
	/// </summary>
	public static class Parser
	{
		/// <summary>
		/// The records of the text asset at this Resources path.
		/// </summary>
		public static string[] Parse(string path)
		{
			return ParseText(Resources.Load<TextAsset>(path).text);
		}

		/// <summary>
		/// The records of the text: CR LF, LF or CR ends a record outside quotes. A leading byte order
		/// mark is dropped.
		/// </summary>
		public static string[] ParseText(string text)
		{
			List<string> records = new List<string>();
			StringBuilder record = new StringBuilder();
			bool quoted = false;
			text = text.TrimStart('\uFEFF');
			for (int i = 0; i < text.Length; i++) {
				char c = text[i];
				if (c == '"') quoted = !quoted;
				if (!quoted && (c == '\r' || c == '\n')) {
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					records.Add(record.ToString());
					record.Length = 0;
					continue;
				}
				record.Append(c);
			}
			if (record.Length > 0) records.Add(record.ToString());
			return records.ToArray();
		}

		/// <summary>
		/// The fields of one record. A field in double quotes may hold commas, line breaks and
		/// doubled quotes ("" for "); the quotes themselves are not part of the value.
		/// </summary>
		public static string[] SplitCsvLine(string line)
		{
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++) {
				char c = line[i];
				if (quoted) {
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') {
						field.Append('"');
						i++;
					} else if (c == '"') {
						quoted = false;
					} else {
						field.Append(c);
					}
				} else if (c == '"') {
					quoted = true;
				} else if (c == ',') {
					fields.Add(field.ToString());
					field.Length = 0;
				} else {
					field.Append(c);
				}
			}
			fields.Add(field.ToString());
			return fields.ToArray();
		}
	}
}

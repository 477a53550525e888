using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The encrypted key-value store of the local saves (game and tower records, page history,
/// billing status). Every value is kept encrypted (Encryption) in one file under
/// persistentDataPath, one "key TAB value" line each, and the file is rewritten on every change,
/// so a new instance reads back what the last one wrote. The keys are the callers' own (sha256
/// of a name).
/// </summary>
public class ZDatabase : ZMonoSingleton<ZDatabase>
{
	private const string FILE_NAME = "ZDatabase.dat";
	private Dictionary<string, string> fields;

	private string FilePath {
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	/// <summary>
	/// The stored fields, read from the file on first use.
	/// </summary>
	private Dictionary<string, string> Fields {
		get {
			if (fields == null) {
				fields = new Dictionary<string, string>();
				if (File.Exists(FilePath)) {
					foreach (string line in File.ReadAllLines(FilePath)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) fields[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			return fields;
		}
	}

	private void Save()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> field in Fields) {
			lines.Add(field.Key + "\t" + field.Value);
		}
		File.WriteAllLines(FilePath, lines.ToArray());
	}

	#region Read
	/// <summary>
	/// The decrypted value, or null when the key is not stored.
	/// </summary>
	public string ReadEncString(string key)
	{
		string value;
		if (!Fields.TryGetValue(key, out value)) return null;
		return Encryption.DecryptString(Convert.FromBase64String(value));
	}

	/// <summary>
	/// def when the key is not stored or does not hold a number.
	/// </summary>
	public int ReadEncInt(string key, int def)
	{
		int value;
		return int.TryParse(ReadEncString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
	}

	public float ReadEncFloat(string key, float def)
	{
		float value;
		return float.TryParse(ReadEncString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : def;
	}
	#endregion

	#region Write
	public void WriteEnc(string key, string value)
	{
		Fields[key] = Convert.ToBase64String(Encryption.EncryptString(value));
		Save();
	}

	public void WriteEnc(string key, int value)
	{
		WriteEnc(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public void WriteEnc(string key, float value)
	{
		WriteEnc(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public void RemoveField(string key)
	{
		if (Fields.Remove(key)) Save();
	}

	public void RemoveAllFields()
	{
		Fields.Clear();
		Save();
	}
	#endregion
}

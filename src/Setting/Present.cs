/*
 * Loads present definitions into Data, keyed by the first CSV column, and rebuilds CodeList from
 * the first column of a second CSV source. Init reads both from bundled files. Add parses its text
 * argument for presents and its path argument, also as CSV text, for codes. Present rows only add
 * keys not yet present, but CodeList is replaced on each call.
 */
using static mParams;
using static FixedSetting;

namespace Setting
{
	public static class Present
	{
		public static global::FixedSetting.CodeList CodeList = default (global::FixedSetting.CodeList);
		public static System.Collections.Generic.Dictionary<string, FixedSetting.Present> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.Present> ();
		
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.PresentDataPath);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
				                                     
				// Columns 4, 7, 9 and 13 must be non-empty. They are parsed as the present type,
				// an item type, a long, and a flag that is true only above zero. Columns 5, 11, 20
				// and 23 are parsed unchecked and throw on a blank.
				if (string.IsNullOrEmpty (word [4]) || string.IsNullOrEmpty (word [7]) || string.IsNullOrEmpty (word [9]) || string.IsNullOrEmpty (word [13]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Present (
					word [0],
					new FixedSetting.Present.TextData (
						word [1],
						word [2]
					),
					new FixedSetting.Present.PresentData (
						(FixedSetting.Present.Type)int.Parse(word [4]),
						int.Parse(word [5]),
						(ItemType)int.Parse (word [7]),
						long.Parse (word [9]),
						long.Parse (word [11]),
						int.Parse(word [13])>0,
						word [14],
						word [15],
                        word[16],
                        word[17],
                        word[18],
                        (ItemType)int.Parse(word[20]),
						word[21],
						(ItemType)int.Parse (word [23]),
						word [24]
					)
				));
			}
			// Codes are read only after all presents. If a present row throws during parsing, this
			// step never runs and CodeList keeps its previous value.
			string[] codeList = CSV.Parser.Parse (CSVData.CodeListPath);
			CodeList = new CodeList (true);
			foreach (var line in codeList) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] index = CSV.Parser.SplitCsvLine (line);
				CodeList.set (index [0]);
			}
		}
		
		public static void Add (string text, string path, bool isEvent)
		{
			string[] list = CSV.Parser.ParseText (text);
			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
				                                     
				if (string.IsNullOrEmpty (word [4]) || string.IsNullOrEmpty (word [7]) || string.IsNullOrEmpty (word [9]) || string.IsNullOrEmpty (word [13]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Present (
					word [0],
					new FixedSetting.Present.TextData (
						word [1],
						word [2]
					),
					new FixedSetting.Present.PresentData (
						(FixedSetting.Present.Type)int.Parse(word [4]),
						int.Parse(word [5]),
						(ItemType)int.Parse (word [7]),
						long.Parse (word [9]),
						long.Parse (word [11]),
						int.Parse(word [13])>0,
						word [14],
						word [15],
                        word[16],
                        word[17],
                        word[18],
                        (ItemType)int.Parse(word[20]),
						word[21],
						(ItemType)int.Parse (word [23]),
						word [24]
					)
				));
			}
			string[] codeList = CSV.Parser.ParseText(path);
			// A new CodeList replaces the old one, so codes loaded by Init are not kept after Add.
			CodeList = new CodeList (true);
			foreach (var line in codeList) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] index = CSV.Parser.SplitCsvLine (line);
				CodeList.set (index [0]);
			}
		}
	}
}

/*
 * Loads help entries into Data, keyed by the first CSV column. Init reads the bundled help file
 * and Add reads CSV text passed as a string; both apply the same row rules.
 */
using static FixedSetting;
namespace Setting
{
	public static class Help
	{
		public static System.Collections.Generic.Dictionary<string, FixedSetting.Help> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.Help> ();
		
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.HelpDataPath);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);

				// Rows with an empty column 2 are skipped, and so are rows whose key already
				// exists. The first row seen for a key therefore wins, and Add never replaces what
				// Init loaded.
				if (string.IsNullOrEmpty (word [2]))
					continue;
				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Help (
					word [0],
					new FixedSetting.Help.TextData (
						word [1],
						word [2]
					),
					new FixedSetting.Help.HelpData (
						word [3],
						word [4],
						word [5]
					)
				));
			}
		}
		
		public static void Add (string text)
		{
			string[] list = CSV.Parser.ParseText (text);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);

				if (string.IsNullOrEmpty (word [2]))
					continue;
				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Help (
					word [0],
					new FixedSetting.Help.TextData (
						word [1],
						word [2]
					),
					new FixedSetting.Help.HelpData (
						word [3],
						word [4],
						word [5]
					)
				));
			}
		}
	}
}

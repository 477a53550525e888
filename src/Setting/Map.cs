/*
 * Builds Data, a dictionary of map definitions keyed by the first CSV column, from the bundled map
 * file (Init) or from CSV text (Add). Both use the same column layout and skip rules. They differ
 * only in the event flag: Init always passes false and Add takes it from its caller. Keys already
 * present are kept, so rows loaded first win.
 */
using static mParams;
using static FixedSetting;

namespace Setting
{
	public static class Map
	{
		public static System.Collections.Generic.Dictionary<string, FixedSetting.Map> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.Map> ();
		
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.MapDataPath);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
				                                     
				// Columns 4, 9 and 11 must be non-empty because they go straight into int.Parse
				// and long.Parse. Other numeric columns are parsed without this check, so a blank
				// or non-numeric value there throws and stops the load partway, leaving earlier
				// rows in Data.
				if (string.IsNullOrEmpty (word [4]) || string.IsNullOrEmpty (word [9]) || string.IsNullOrEmpty (word [11]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				// Arguments are not in column order: column 24 is passed after column 28, and text
				// columns 31 and 32 go into TextData. A flag column such as 4 becomes true only
				// when it parses above zero, so "1" gives true while "0" or "-1" give false.
				Data.Add (word [0], new FixedSetting.Map (
					word [0],
					word [5],
					word [6],
					word [7],
					false,
					new FixedSetting.Map.TextData (
						word [1],
						word [2],
                        word[31],
                        word[32]
					),
					new FixedSetting.Map.MapData (
						int.Parse (word [4]) > 0,
						long.Parse (word [9]),
						long.Parse (word [11]),
						(RANK)int.Parse (word [13]),
						int.Parse (word [14]),
						int.Parse (word [15]),
						(DropType)int.Parse (word [17]),
                        int.Parse(word[19]) > 0,
						int.Parse (word [20]),
						int.Parse (word [21]),
						int.Parse (word [22]),
						int.Parse (word [25]),
						int.Parse (word [26]),
						int.Parse (word [27]),
						int.Parse (word [28]),
                        int.Parse (word [24]) > 0,
                        word[29],
                        word[30]
					)
				));
			}
		}
		
		public static void Add (string text, bool isEvent)
		{
			string[] list = CSV.Parser.ParseText (text);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
				                                     
				if (string.IsNullOrEmpty (word [4]) || string.IsNullOrEmpty (word [9]) || string.IsNullOrEmpty (word [11]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Map (
					word [0],
					word [5],
					word [6],
					word [7],
					isEvent,
					new FixedSetting.Map.TextData (
						word [1],
						word [2],
                        word[31],
                        word[32]
					),
					new FixedSetting.Map.MapData (
						int.Parse (word [4]) > 0,
						long.Parse (word [9]),
						long.Parse (word [11]),
						(RANK)int.Parse (word [13]),
						int.Parse (word [14]),
						int.Parse (word [15]),
						(DropType)int.Parse (word [17]),
                        int.Parse(word[19]) > 0,
						int.Parse (word [20]),
						int.Parse (word [21]),
						int.Parse (word [22]),
						int.Parse (word [25]),
						int.Parse (word [26]),
						int.Parse (word [27]),
						int.Parse (word [28]),
                        int.Parse (word [24]) > 0,
                        word[29],
                        word[30]
					)
				));
			}
		}
	}
}

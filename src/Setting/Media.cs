/*
 * Loads media definitions into Data, keyed by the first CSV column, from the bundled media file
 * (Init) or from CSV text (Add), with identical parsing. Each row is split into a TextData of text
 * columns and a MediaData holding the type, action and date settings. Rows whose key already
 * exists are ignored, so the earliest row wins.
 */
using static FixedSetting;

namespace Setting
{
	public static class Media
	{
		public static System.Collections.Generic.Dictionary<string, FixedSetting.Media> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.Media> ();
	
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.MediaDataPath);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
				                                     
				// Rows need non-empty columns 6 and 8, and column 8 is cast to
				// FixedSetting.Media.Type. Other numeric columns such as 10, 13 and 16 are parsed
				// without a check, so a blank one throws and aborts the rest of the load.
				if (string.IsNullOrEmpty (word [6]) || string.IsNullOrEmpty (word [8]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				// Column 11 is the only numeric column that tolerates a blank: an empty value
				// becomes 0 without reaching int.Parse, while "5" gives 5.
				Data.Add (word [0], new FixedSetting.Media (
					word [0],
					word [5],
					new FixedSetting.Media.TextData (
						word [1],
						word [2],
                        word[23],
                        word[24],
                        word[25],
                        word[26],
                        word[27],
                        word[28]
					),
					new FixedSetting.Media.MediaData (
						(FixedSetting.Media.Type)int.Parse(word [8]),
                        word[3],
                        word[4],
                        (FixedSetting.Advertise.ActionType)int.Parse(word[10]),
                        string.IsNullOrEmpty(word[11])?0:int.Parse(word[11]),
						(FixedSetting.Advertise.DateType)int.Parse (word [13]),
						word [14],
						word [15],
						int.Parse (word [16]),
						word [17],
						word [18],
						word [19],
						word [20],
						word [21],
						word [22]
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
				                                     
				if (string.IsNullOrEmpty (word [6]) || string.IsNullOrEmpty (word [8]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Media (
					word [0],
					word [5],
					new FixedSetting.Media.TextData (
						word [1],
						word [2],
                        word[23],
                        word[24],
                        word[25],
                        word[26],
                        word[27],
                        word[28]
					),
					new FixedSetting.Media.MediaData (
						(FixedSetting.Media.Type)int.Parse(word [8]),
                        word[3],
                        word[4],
                        (FixedSetting.Advertise.ActionType)int.Parse(word[10]),
                        string.IsNullOrEmpty(word[11])?0:int.Parse(word[11]),
						(FixedSetting.Advertise.DateType)int.Parse (word [13]),
						word [14],
						word [15],
						int.Parse (word [16]),
						word [17],
						word [18],
						word [19],
						word [20],
						word [21],
						word [22]
					)
				));
			}
		}
	}
}

/*
 * Holds music definitions in Data, keyed by the first CSV column, loaded by Init from the bundled
 * file or by Add from CSV text with an event flag. GetRandom picks one music ID from the loaded
 * entries. Init marks every entry as non-event, while Add passes its flag through. A key already
 * present is left unchanged.
 */
using static mParams;
using static FixedSetting;

namespace Setting
{
	public static class Music
	{
		public static System.Collections.Generic.Dictionary<string, FixedSetting.Music> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.Music> ();
		
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.MusicDataPath);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
				                                     
				// Columns 3, 5, 17 and 19 must be non-empty, and columns 3, 17 and 19 are parsed
				// as numbers. Columns 29, 32, 34 and 36 are parsed without a check and throw on a
				// blank.
				if (string.IsNullOrEmpty (word [3]) || string.IsNullOrEmpty (word [5]) || string.IsNullOrEmpty (word [17]) || string.IsNullOrEmpty (word [19]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Music (
					word [0],
					false,
					word [1],
					new FixedSetting.Music.TextData (
						word [4],
						word [5],
						word [37],
						word [38]
					),
					new FixedSetting.Music.MusicData (
						int.Parse (word [3]) > 0,
						word [6],
						word [9],
						word [12],
						word [14],
						(Genre)int.Parse (word [17]),
						(RANK)int.Parse (word [19]),
						word [20],
						word [21],
						word [22],
						word [23],
						word [24],
						word [26],
						word [27],
						word [28],
						int.Parse (word [29]),
						word [30],
						int.Parse (word [32]) > 0,
						long.Parse (word [34]),
						long.Parse (word [36])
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
				                                     
				if (string.IsNullOrEmpty (word [3]) || string.IsNullOrEmpty (word [5]) || string.IsNullOrEmpty (word [17]) || string.IsNullOrEmpty (word [19]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Music (
					word [0],
					isEvent,
					word [1],
					new FixedSetting.Music.TextData (
						word [4],
						word [5],
						word [37],
						word [38]
					),
					new FixedSetting.Music.MusicData (
						int.Parse (word [3]) > 0,
						word [6],
						word [9],
						word [12],
						word [14],
						(Genre)int.Parse (word [17]),
						(RANK)int.Parse (word [19]),
						word [20],
						word [21],
						word [22],
						word [23],
						word [24],
						word [26],
						word [27],
						word [28],
						int.Parse (word [29]),
						word [30],
						int.Parse (word [32]) > 0,
						long.Parse (word [34]),
						long.Parse (word [36])
					)
				));
			}
		}
		
		/**
		 * @brief get a random music ID
		 * @return music id
		 */
		public static string GetRandom ()
		{
			// Collects candidates from each entry's own ID field rather than the dictionary key.
			// It leaves out empty IDs and the two fixed IDs tested below.
			var musicList = new System.Collections.Generic.List<string> ();

			foreach (var item in Data) {
				if (string.IsNullOrEmpty (item.Value.ID))
					continue;
				
				// 楽曲ここまで
				if(item.Value.ID == "M0000001")
					continue;
				
				// デモソングここまで
				if(item.Value.ID == "M9999999")
					continue;
			
				musicList.Add (item.Value.ID);
			}
			
			// The list is shuffled and its first element is taken, giving one random pick. With no
			// candidates the fixed ID M0000002 is returned, and Data is not checked for it.
			if (musicList.Count > 0) {
				mUtil.sShuffle<string> (musicList);
				return musicList [0];
			}
			
			return "M0000002";
		}
	}
}

/*
 * Keeps media event definitions in Data, keyed by the first CSV column, filled by Init from the
 * bundled file or by Add from CSV text. It also lets callers map an external media ID to an event
 * key. IDsearch only sees entries loaded before it is called, and it relies on each entry's
 * EntryNow result to decide which one qualifies.
 */
using static FixedSetting;

namespace Setting
{
	public static class MediaEvent
	{
		public static System.Collections.Generic.Dictionary<string, FixedSetting.MediaEvent> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.MediaEvent> ();
	
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.MediaEventPath);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
				                                     
				// Init skips rows with an empty column 2, 6 or 9. The long columns 13, 16, 18, 22
				// and 24 and the int columns 11 and 27 are parsed unchecked, so a blank there
				// throws.
				if (string.IsNullOrEmpty (word [2]) || string.IsNullOrEmpty (word [6]) || string.IsNullOrEmpty (word [9]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.MediaEvent (
					word [0],
					word [9],
					new FixedSetting.MediaEvent.TextData (
						word [1],
						word [2],
						word [3],
						word [4],
                        word[35],
                        word[36]
					),
					new FixedSetting.MediaEvent.MediaEventData (
						word [7],
						(FixedSetting.Advertise.DateType)int.Parse (word [11]),
						long.Parse (word [13]),
						long.Parse (word [16]),
						long.Parse (word [18]),
						word [14],
						word [19],
						word [20],
						long.Parse (word [22]),
						long.Parse (word [24]),
						word [25],
						word [26],
						int.Parse (word [27]),
						word [28],
						word [29],
						word [30],
						word [31],
						word [32],
						word [33],
						word [34]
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
				                                     
				// Add requires columns 2, 4 and 7 to be non-empty before building the entry; rows
				// with an existing key are still skipped.
				if (string.IsNullOrEmpty (word [2]) || string.IsNullOrEmpty (word [4]) || string.IsNullOrEmpty (word [7]))
					continue;

				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.MediaEvent (
					word [0],
					word [9],
					new FixedSetting.MediaEvent.TextData (
						word [1],
						word [2],
						word [3],
						word [4],
                        word[35],
                        word[36]
					),
					new FixedSetting.MediaEvent.MediaEventData (
						word [7],
						(FixedSetting.Advertise.DateType)int.Parse (word [11]),
						long.Parse (word [13]),
						long.Parse (word [16]),
						long.Parse (word [18]),
						word [14],
						word [19],
						word [20],
						long.Parse (word [22]),
						long.Parse (word [24]),
						word [25],
						word [26],
						int.Parse (word [27]),
						word [28],
						word [29],
						word [30],
						word [31],
						word [32],
						word [33],
						word [34]
					)
				));
			}
		}
		
		/// <summary>
		/// Returns the key of an entry whose mediaID equals the argument and whose EntryNow returns
		/// true. It returns null for a null or empty argument or when nothing matches. If several
		/// entries qualify, the one reached first in dictionary enumeration is returned.
		/// </summary>
		public static string IDsearch (string mediaID)
		{
			if (string.IsNullOrEmpty (mediaID))
				return null;

			foreach (var item in Data) {
				if (item.Value.media.mediaID == mediaID) {
					if (item.Value.media.EntryNow ())
						return item.Key;
				}
			}
			
			return null;
		}
	}
}

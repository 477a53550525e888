/*
 * Holds the artist table keyed by id, filled from a CSV file by Init and from CSV text by Add,
 * plus a separate per-id counter that CountAdd raises. Both loaders skip rows with an empty column
 * 4 and keep the first row for an id. Init marks entries as not event, while Add takes that flag
 * from its caller.
 */
using System;
using System.Collections.Generic;
using static FixedSetting;



namespace Setting
{
	public static class Artist
	{
		/// <summary>
		/// Public and shared. Nothing here removes entries, so ids loaded once stay.
		/// </summary>
		public static Dictionary<string, FixedSetting.Artist> Data = new Dictionary<string, FixedSetting.Artist>();
		/// <summary>
		/// Holds how many times CountAdd saw each id. Ids are not checked against Data, so any
		/// non-empty string gets a counter.
		/// </summary>
		public static Dictionary<string, int> Count = new Dictionary<string, int>();

		
		
		
		public static void Init(string path)
		{
			// Each non-blank row must split into at least 25 fields, since index 24 is read.
			// Column 4 becomes the Type and columns 20 and 22 are parsed as long. A non-numeric
			// value there throws and ends the load, and rows added before it are kept.
			string[] csv = CSV.Parser.Parse(path);
			
			foreach (string s in csv)
			{
				if (string.IsNullOrEmpty(s)) continue;
				
				string[] column = CSV.Parser.SplitCsvLine(s);
				
				if (string.IsNullOrEmpty(column[4])) continue;
				// An id already present, whether from Init or Add, keeps its first entry.
				if (Data.ContainsKey(column[0])) continue;

				Data.Add(column [0], 
				         new FixedSetting.Artist(column[0],
				                                 false, 
				                                 column[1], 
				                                 column[2],
				                                 new FixedSetting.Artist.TextData (column[5], 
				                                                                   column[6],
				                                                                   column[12],
				                                                                   column[13],
				                                                                   column[23],
				                                                                   column[24]),
				                                 new FixedSetting.Artist.ArtistData (
				                                                (FixedSetting.Artist.Type)int.Parse(column[4]), 
				                                                column[11],
				                                                column[14],
				                                                column[15],
				                                                column[16],
				                                                column[17],
				                                                column[18],
				                                                 long.Parse(column[20]),
				                                                 long.Parse(column[22])
						)));
			}
		}


		/// <summary>
		/// Reads the same columns with the same checks as Init, but takes its rows from text and
		/// stores the isEvent argument on every entry it adds.
		/// </summary>
		public static void Add(string text, bool isEvent) {
			string[] csv = CSV.Parser.ParseText(text);
			
			foreach (string s in csv) {
				if (string.IsNullOrEmpty(s)) continue;
				
				string[] column = CSV.Parser.SplitCsvLine(s);
				
				if (string.IsNullOrEmpty(column[4])) continue;
				if (Data.ContainsKey(column[0])) continue;

				Data.Add(column [0], 
				         new FixedSetting.Artist(column[0],
				                                 isEvent, 
				                                 column[1], 
				                                 column[2],
				                                 new FixedSetting.Artist.TextData (column[5], 
				                                                                   column[6],
				                                                                   column[12],
				                                                                   column[13],
				                                                                   column[23],
				                                                                   column[24]),
				                                 new FixedSetting.Artist.ArtistData (
				                                                (FixedSetting.Artist.Type)int.Parse(column[4]), 
				                                                column[11],
				                                                column[14],
				                                                column[15],
				                                                column[16],
				                                                column[17],
				                                                column[18],
				                                                 long.Parse(column[20]),
				                                                 long.Parse(column[22])
						)));
			}
		}
		
		
		
		/// <summary>
		/// Null or empty ids are ignored. Otherwise the first call stores 1 and each later call
		/// adds 1, so two calls with "x" leave Count["x"] at 2.
		/// </summary>
		public static void CountAdd(string id)
		{
			if (string.IsNullOrEmpty(id)) return;

			if (Count.ContainsKey(id)) Count[id]++;
			else Count.Add(id, 1);
		}
	}
}

/*
 * Loads the battle tower table from CSV into a shared dictionary keyed by id and answers two
 * questions from it: which genre a given stage uses, and which item, if any, drops. Init reads the
 * bundled file and Add merges rows from text, both with the same wide column layout. getGenre and
 * getRandomItem only read Data and return a default when the id is unknown.
 */
using System;
using System.Collections.Generic;


namespace Setting {
	public static class BattleTower {
        /// <summary>
        /// Public and shared. Both loaders check ContainsKey before adding, so the first row for an
        /// id wins.
        /// </summary>
        public static Dictionary<string, FixedSetting.BattleTower> Data = new Dictionary<string, FixedSetting.BattleTower>();





        public static void Init() {
			// Rows must split into at least 74 fields, since index 73 is read. Almost every
			// numeric column goes through int.Parse or long.Parse, so one empty or non-numeric
			// value throws and stops the load, and earlier rows are kept.
			string[] csv = CSV.Parser.Parse(FixedSetting.CSVData.BattleTowerDataPath);


			foreach (string s in csv) {
				if (string.IsNullOrEmpty(s)) continue;

				string[] column = CSV.Parser.SplitCsvLine(s);

				// Column 4 is the only field checked for emptiness. Its parsed value being above 0
				// becomes the first BattleTowerData flag.
				if (string.IsNullOrEmpty(column[4])) continue;
				if (Data.ContainsKey(column[0])) continue;

				// Columns 22 to 61 form five stage blocks of eight columns, starting at 22, 30,
				// 38, 46 and 54. Each block holds an int, a StageType, an int, a Genre, then four
				// strings. Column 73 above 0 gives a flag, and the last argument is false for
				// entries loaded here.
				Data.Add(column [0],
					new FixedSetting.BattleTower(
						column[0],
						column[5],
						column[6],
						new FixedSetting.BattleTower.TextData(
							column[1],
							column[2],
							column [70],
							column [71]
						),
						new FixedSetting.BattleTower.BattleTowerData(
							int.Parse(column[4]) > 0,
							int.Parse(column[7]),
							int.Parse(column[8]),
							int.Parse(column[9]),
							int.Parse(column[10]),
							int.Parse(column[11]),
							int.Parse(column[12]),
							(mParams.RANK)(int.Parse(column[14])),
							(mParams.Genre)(int.Parse(column[16])),
							long.Parse(column[18]),
							long.Parse(column[20]),
							int.Parse(column[66]),
							int.Parse(column [67]),
							int.Parse(column[69]),
							column [21],
							int.Parse(column [22]),
							(FixedSetting.BattleTower.StageType)(int.Parse(column [23])),
							int.Parse(column [24]),
							(mParams.Genre)(int.Parse(column [25])),
							column [26],
							column [27],
							column [28],
							column [29],

							int.Parse(column [30]),
							(FixedSetting.BattleTower.StageType)(int.Parse(column [31])),
							int.Parse(column [32]),
							(mParams.Genre)(int.Parse(column [33])),
							column [34],
							column [35],
							column [36],
							column [37],

							int.Parse(column [38]),
							(FixedSetting.BattleTower.StageType)(int.Parse(column [39])),
							int.Parse(column [40]),
							(mParams.Genre)(int.Parse(column [41])),
							column [42],
							column [43],
							column [44],
							column [45],

							int.Parse(column [46]),
							(FixedSetting.BattleTower.StageType)(int.Parse(column [47])),
							int.Parse(column [48]),
							(mParams.Genre)(int.Parse(column [49])),
							column [50],
							column [51],
							column [52],
							column [53],

							int.Parse(column [54]),
							(FixedSetting.BattleTower.StageType)(int.Parse(column [55])),
							int.Parse(column [56]),
							(mParams.Genre)(int.Parse(column [57])),
							column [58],
							column [59],
							column [60],
							column [61],

							column[62],
							column[63],
							column [64],
							column [65],
							column [68],
							int.Parse(column[73]) > 0,
							false
						)));
			}
		}

		/// <summary>
		/// Uses the same layout as Init, but reads CSV text and passes isEvent as the last argument
		/// instead of false.
		/// </summary>
		public static void Add(string text, bool isEvent) {
			string[] csv = CSV.Parser.ParseText(text);
			
			
			foreach (string s in csv) {
				if (string.IsNullOrEmpty(s)) continue;
				
				string[] column = CSV.Parser.SplitCsvLine(s);
				
				if (string.IsNullOrEmpty(column[4])) continue;
				if (Data.ContainsKey(column[0])) continue;
				
				Data.Add(column [0],
				         new FixedSetting.BattleTower(
				         	column[0],
				         	column[5],
				         	column[6],
				         	new FixedSetting.BattleTower.TextData(
				         		column[1],
				         		column[2],
				         		column [70],
				         		column [71]
				         		),
				         	new FixedSetting.BattleTower.BattleTowerData(
				         		int.Parse(column[4]) > 0,
				         		int.Parse(column[7]),
				         		int.Parse(column[8]),
				         		int.Parse(column[9]),
				         		int.Parse(column[10]),
				         		int.Parse(column[11]),
				         		int.Parse(column[12]),
				         		(mParams.RANK) (int.Parse(column[14])),
				         		(mParams.Genre) (int.Parse(column[16])),
				         		long.Parse(column[18]),
				         		long.Parse(column[20]),
				         		int.Parse(column[66]),
				         		int.Parse(column [67]),
				         		int.Parse(column[69]),
				         		column [21],
				         		int.Parse(column [22]),
				         		(FixedSetting.BattleTower.StageType) (int.Parse(column [23])),
				         		int.Parse(column [24]),
				         		(mParams.Genre) (int.Parse(column [25])),
				         		column [26],
				         		column [27],
				         		column [28],
				         		column [29],
				         		
				         		int.Parse(column [30]),
				         		(FixedSetting.BattleTower.StageType) (int.Parse(column [31])),
				         		int.Parse(column [32]),
				         		(mParams.Genre) (int.Parse(column [33])),
				         		column [34],
				         		column [35],
				         		column [36],
				         		column [37],
				         		
				         		int.Parse(column [38]),
				         		(FixedSetting.BattleTower.StageType) (int.Parse(column [39])),
				         		int.Parse(column [40]),
				         		(mParams.Genre) (int.Parse(column [41])),
				         		column [42],
				         		column [43],
				         		column [44],
				         		column [45],
				         		
				         		int.Parse(column [46]),
				         		(FixedSetting.BattleTower.StageType) (int.Parse(column [47])),
				         		int.Parse(column [48]),
				         		(mParams.Genre) (int.Parse(column [49])),
				         		column [50],
				         		column [51],
				         		column [52],
				         		column [53],
				         		
				         		int.Parse(column [54]),
				         		(FixedSetting.BattleTower.StageType) (int.Parse(column [55])),
				         		int.Parse(column [56]),
				         		(mParams.Genre) (int.Parse(column [57])),
				         		column [58],
				         		column [59],
				         		column [60],
				         		column [61],
				         		
				         		column[62],
				         		column[63],
				         		column [64],
				         		column [65],
				         		column [68],
				         		int.Parse(column[73]) > 0,
				         		isEvent
				         	)));
			}
		}


		/// <summary>
		/// A stage's own genre wins, and a stage set to AllGenre falls back to the tower's genre.
		/// An unknown id or a num past floorCount - 1 returns AllGenre: with floorCount 5, num 5
		/// gives AllGenre and num 4 reads stage 4. num is expected to be 0 or more.
		/// </summary>
		public static mParams.Genre getGenre(string id, int num) {
            if (!Data.ContainsKey(id)) return mParams.Genre.AllGenre;
            if (Data[id].battleTower.floorCount-1 < num) return mParams.Genre.AllGenre;
            if (Data[id].battleTower.stageData[num].genre != mParams.Genre.AllGenre) return Data[id].battleTower.stageData[num].genre;
            return Data[id].battleTower.genre;    
        }
		
		
		//ドロップ
		
		public static string getRandomItem(string id, bool isLast)
		{
			// Returns null for an unknown id or an empty normalDrop list, so callers must handle
			// null.
			if (!Data.ContainsKey(id)) return null;
			if (Data[id].battleTower.normalDrop == null || Data[id].battleTower.normalDrop.Count < 1) return null;

			// The local list named rareDrop is a copy of normalDrop, so shuffling it leaves the
			// stored list's order unchanged.
			List<string> rareDrop = new List<string>();

			foreach (string item in Data[id].battleTower.normalDrop) rareDrop.Add(item);

			// This first roll decides whether anything drops. Probability values are multiplied by
			// 10 before comparing, so a dropProb of 50 becomes a threshold of 500 against this
			// roll.
			int prob = mResource.Random.range(0, 10000);

			mUtil.Shuffle(rareDrop);

			// When isLast is true, dropProbLast is used; otherwise dropProb is used.
			if (isLast)
			{
				if (prob <= Data[id].battleTower.dropProbLast * 10)
				{
					// A second, separate roll chooses the item. The rare item is returned when it
					// is set and the roll is at or under rareProb * 10. Otherwise the first item
					// of the shuffled copy is returned.
					prob = mResource.Random.range(0, 10000);
					
					if (!string.IsNullOrEmpty(Data[id].battleTower.rareDrop) && prob <= Data[id].battleTower.rareProb * 10) return Data[id].battleTower.rareDrop;
					
					if (rareDrop != null && rareDrop.Count > 0 && !string.IsNullOrEmpty(rareDrop[0])) return rareDrop[0];
				}
			}
			else
			{
				if (prob < Data[id].battleTower.dropProb * 10)
				{
					prob = mResource.Random.range(0, 10000);
					
					if (!string.IsNullOrEmpty(Data[id].battleTower.rareDrop) && prob <= Data[id].battleTower.rareProb * 10) return Data[id].battleTower.rareDrop;
					
					if (rareDrop != null && rareDrop.Count > 0 && !string.IsNullOrEmpty(rareDrop[0])) return rareDrop[0];
				}
			}

			// Reached when the first roll fails, or when it passes but neither the rare item nor a
			// non-empty first shuffled item is available.
			return null;
		}
	}
}

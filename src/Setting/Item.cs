using static mParams;
using static FixedSetting;

namespace Setting
{
	/// <summary>
	/// Item definitions keyed by the first CSV column; the first row for a key wins.
	/// </summary>
	public static class Item
	{
		public static System.Collections.Generic.Dictionary<string, FixedSetting.Item> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.Item> ();
		
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.ItemDataPath);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);
			                                         
				// Rows need both the item type (column 5) and the rank (column 8); other numeric
				// columns must still parse as integers or int.Parse throws.
				if (string.IsNullOrEmpty (word [5]) || string.IsNullOrEmpty (word [8]))
					continue;
				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Item (
					word [0],
					word [3],
					new FixedSetting.Item.TextData (
						word [1],
						word [2],
						word [16],
						word [17]
					),
					new FixedSetting.Item.ItemData (
						(ItemType)int.Parse (word [5]),
						int.Parse (word [6]),
						(RANK)int.Parse (word [8]),
                        int.Parse (word[10]) > 0,
                        int.Parse(word[11]),
                        (DropType)int.Parse(word[13]),
                        word[14],
                        word[15]
					)
				));
			}
		}

		/// <summary>
		/// Same layout as Init, read from text the caller passes in; existing keys are kept.
		/// </summary>
		public static void Add (string text)
		{
			string[] list = CSV.Parser.ParseText (text);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);

				if (string.IsNullOrEmpty (word [5]) || string.IsNullOrEmpty (word [8]))
					continue;
				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Item (
					word [0],
					word [3],
					new FixedSetting.Item.TextData (
						word [1],
						word [2],
						word [16],
						word [17]
					),
					new FixedSetting.Item.ItemData (
						(ItemType)int.Parse (word [5]),
						int.Parse (word [6]),
						(RANK)int.Parse (word [8]),
                        int.Parse (word[10]) > 0,
                        int.Parse(word[11]),
                        (DropType)int.Parse(word[13]),
                        word[14],
                        word[15]
					)
				));
			}
		}

		/**
		 * @brief There is a definition of the item?
		 * @param id
		 * @return result
		 */
		public static bool isExist (string id)
		{
			// Any ID beginning "Prizm_", "Gold_" or "PrizmPiece_" is treated as existing without a
			// table entry. The two exact checks are already covered by the prefix test. A null id
			// throws.
			if (id == "Prizm_1")
				return true;
			if (id == "Prizm_2")
				return true;
			if (id.StartsWith ("Prizm_"))
				return true;
			if (id.StartsWith ("Gold_"))
				return true;
			if (id.StartsWith ("PrizmPiece_"))
				return true;
			if (Data.ContainsKey (id))
				return true;
				
			return false;
		}

		/**
		 * @brief get random item list
		 * @param normalCount
		 * @param dropType
		 * @param level
		 * @param normalLower
		 * @param normalUpper
		 * @return item id array
		 */
		public static System.Collections.Generic.List<string> getRandomItemList (int normalCount, DropType dropType, int level, int normalLower, int normalUpper)
		{
			// Shuffles every item ID, then looks at only the first normalCount of them. Items that
			// are not droppable do not use up the count, but droppable items above the level cap
			// do, so fewer than normalCount may come back.
			var result = new System.Collections.Generic.List<string> ();
			var idlist = new System.Collections.Generic.List<string> (Data.Keys);

			int randIndex = 0;
			mUtil.Shuffle<string> (idlist);
			foreach (var item in idlist) {
				if (!Data.ContainsKey (item))
					continue;
				if (!Data [item].item.drop)
					continue;

				// The level cap is level + normalUpper, clamped by mUtil.range to 1..maxLevel. For
				// example, level 10 and normalUpper 3 allow dropLevel up to 13.
				if (mUtil.range (level + normalUpper, 1, mResource.User.maxLevel) >= Data [item].item.dropLevel) {
					result.Add (item);
				}
							
				randIndex++;
				if (randIndex >= normalCount) {
					break;
				}
			}

			return result;
		}

		/**
		 * @brief This item is rare drop?
		 * @param id
		 * @param level
		 * @param normalLower
		 * @param normalUpper
		 * @return result
		 */
		public static bool isRare (string id, int level, int normalLower, int normalUpper)
		{
			// Rare means dropLevel lies inside the clamped window [level - normalLower, level +
			// normalUpper]. For example, level 10 with 2 and 3 gives 8..13.
			if (!Data.ContainsKey (id))
				return false;
							
			if (mUtil.range (level - normalLower, 1, mResource.User.maxLevel) <= Data [id].item.dropLevel &&
			    mUtil.range (level + normalUpper, 1, mResource.User.maxLevel) >= Data [id].item.dropLevel) {
				return true;
			}

			return false;
		}

		/**
		 * @brief get random items from the normal and rare lists
		 * @param normal
		 * @param rare
		 * @param count
		 * @param rarePercent
		 * @param emptyPercent
		 * @return item id array
		 */
		public static System.Collections.Generic.List<string> getRandomItem (System.Collections.Generic.List<string> normal, System.Collections.Generic.List<string> rare, int count, int rarePercent, int emptyPercent)
		{
			// Draws up to count items. Picked entries are removed from the caller's normal and
			// rare lists, so both lists are changed in place.
			var result = new System.Collections.Generic.List<string> ();
			for (int i = 0; i < count; i++) {
				// srand is reseeded on every pass from the current UTC seconds minus the user seed;
				// the rolls below come from rand, which is not reseeded, so passes still differ.
				mResource.Random.srand = new System.Random ((int)mUtil.DateTime2UnixTime (System.DateTime.UtcNow) - mResource.User.seed);
				int rand = mResource.Random.rand.Next (0, 10000);
				// rand is in 0..9999, so rarePercent 5 gives rand <= 500, about 5%. Otherwise, if
				// rand <= 10000 - emptyPercent*100, a normal item is picked; higher rolls add
				// nothing.
				if (rand <= rarePercent * 100 && rare != null && rare.Count > 0) {
					var rnd = mResource.Random.rand.Next (0, rare.Count);
					result.Add (rare [rnd]);
					rare.RemoveAt (rnd);
				} else if (rand <= (10000 - emptyPercent * 100) && normal != null && normal.Count > 0) {
					var rnd = mResource.Random.rand.Next (0, normal.Count);
					result.Add (normal [rnd]);
					normal.RemoveAt (rnd);
				}
			}

			return result;
		}
	}
}

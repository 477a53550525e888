using static mParams;
using static FixedSetting;

namespace Setting
{
	/// <summary>
	/// Static lookup of fusion recipes keyed by the row's first CSV column; filled by Init and Add
	/// and read by the search helpers below.
	/// </summary>
	public static class Fusion
	{
		public static System.Collections.Generic.Dictionary<string, FixedSetting.Fusion> Data = new System.Collections.Generic.Dictionary<string, FixedSetting.Fusion> ();
			
		/// <summary>
		/// Loads the bundled fusion CSV. Rows are kept in file order and the first row with a given
		/// key wins; later duplicates are skipped, not merged.
		/// </summary>
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.FusionDataPath);

			foreach (var line in list) {
				// Blank lines are skipped before splitting, so trailing newlines in the file add
				// no rows.
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);

				// Column 5 doubles as the "row is a recipe" marker: rows with it blank are
				// skipped, which keeps int.Parse below from throwing on header or spacer lines.
				if (string.IsNullOrEmpty (word [5]))
					continue;
				if (Data.ContainsKey (word [0]))
					continue;

				// Every numeric column used here must parse as an integer, otherwise int.Parse
				// throws and the rest of the file is not loaded. Column 5 above zero means the
				// recipe is available.
				Data.Add (word [0], new FixedSetting.Fusion (
					word [0],
					word [3],
					new FixedSetting.Fusion.TextData (
						word [1],
						word [2]
					),
					new FixedSetting.Fusion.FusionData (
						int.Parse (word [5]) > 0,
						word [7],
						int.Parse (word [8]),
						word [10],
						word [13],
						(Attribution)int.Parse (word [12]),
						word [16],
						(Attribution)int.Parse (word [15]),
						word [18],
						word [20],
						word [22],
						word [24],
						word [26],
                        (FixedSetting.Fusion.FusionData.Type)int.Parse (word [28])
					)
				));
			}
		}

		/// <summary>
		/// Same row layout and rules as Init, but reads CSV text passed in by the caller. Keys
		/// already present are kept, so added text cannot override a loaded recipe.
		/// </summary>
		public static void Add (string text)
		{
			string[] list = CSV.Parser.ParseText (text);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);

				if (string.IsNullOrEmpty (word [5]))
					continue;
				if (Data.ContainsKey (word [0]))
					continue;

				Data.Add (word [0], new FixedSetting.Fusion (
					word [0],
					word [3],
					new FixedSetting.Fusion.TextData (
						word [1],
						word [2]
					),
					new FixedSetting.Fusion.FusionData (
						int.Parse (word [5]) > 0,
						word [7],
						int.Parse (word [8]),
						word [10],
						word [13],
						(Attribution)int.Parse (word [12]),
						word [16],
						(Attribution)int.Parse (word [15]),
						word [18],
						word [20],
						word [22],
						word [24],
						word [26],
                        (FixedSetting.Fusion.FusionData.Type)int.Parse (word [28])
					)
				));
			}
		}
		
		/**
		 * @brief seach fusion chara id list in relate chcara id
		 * @param charaID search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> relationalSearch (string charaID)
		{
			// With no recipes loaded an empty list is returned, never null.
			if (Fusion.Data == null || Fusion.Data.Count < 1)
				return new System.Collections.Generic.List<string> ();

			var result = new System.Collections.Generic.List<string> ();
			foreach (var item in Fusion.Data) {
				// A recipe counts once even if the character is both its base and one of its
				// materials, because the else-if stops the second test.
				if (item.Value.fusion.baseID == charaID) {
					result.Add (item.Key);
				} else if (item.Value.fusion.materialIDs.Contains (charaID)) {
					result.Add (item.Key);
				}
			}
			
			return result;
		}
		
		/**
		 * @brief seach prev fusion chara id list in relate chcara id
		 * @param charaID search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> relationalPrevSearch (string charaID)
		{
			// Finds recipes whose result character (charaID) is the given ID, that is the recipes
			// that produce it.
			if (Fusion.Data == null || Fusion.Data.Count < 1)
				return new System.Collections.Generic.List<string> ();

			var result = new System.Collections.Generic.List<string> ();
			foreach (var item in Fusion.Data) {
				if (item.Value.fusion.charaID == charaID) {
					result.Add (item.Key);
				}
			}
			
			return result;
		}
		
		/**
		 * @brief seach tuner id in fusion id
		 * @param fusionID search keyword
		 * @return match tuner id
		 */
		public static string tunerSearch (string fusionID)
		{
			// Returns null for an unknown fusion ID or when no tuner data is loaded.
			if (Fusion.Data == null || Fusion.Data.Count < 1 || !Fusion.Data.ContainsKey (fusionID))
				return null;
			if (Tuner.Data == null || Tuner.Data.Count < 1)
				return null;
			// Only recipes that are not generally available are looked up in the tuner table; an
			// available recipe always gets null.
			if (Fusion.Data [fusionID].fusion.isAvailable)
				return null;
			
			// Returns the first tuner in dictionary enumeration order that lists this fusion ID.
			foreach (var item in Tuner.Data) {
				if (item.Value.tuner.fusionIDs.Contains (fusionID))
					return item.Key;
			}
			
			return null;
		}
		
		/**
		 * @brief sead fusion chara id list in chara id
		 * @param list  add target list
		 * @param baseChara search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> search (System.Collections.Generic.List<string> list, string baseChara)
		{
			// Appends, in place, the available recipes whose base is baseChara; IDs already in the
			// list are not added twice. With no recipes loaded a new empty list is returned
			// instead of the caller's list.
			if (Fusion.Data == null || Fusion.Data.Count < 1)
				return new System.Collections.Generic.List<string> ();

			foreach (var item in Fusion.Data) {
				if (!item.Value.fusion.isAvailable)
					continue;
				if (item.Value.fusion.baseID == baseChara) {
					if (!list.Contains (item.Value.ID))
						list.Add (item.Value.ID);
				}
			}
			
			return list;
		}

		/**
		 * @brief sead fusion chara id list in chara id
		 * @param tunerList tuner open fusion id list
		 * @param list  add target list
		 * @param baseChara search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> search (System.Collections.Generic.List<string> list, System.Collections.Generic.List<string> tunerList, string baseChara)
		{
			// Variant for recipes unlocked by tuners: availability is not checked, and unknown IDs
			// are skipped. Data must not be null here, since there is no guard.
			foreach (var item in tunerList) {
				if (!Fusion.Data.ContainsKey (item))
					continue;
				if (Fusion.Data [item].fusion.baseID == baseChara) {
					if (!list.Contains (item))
						list.Add (item);
				}
			}

			return list;
		}

		/**
		 * @brief sead fusion chara id list in attribution
		 * @param list  add target list
		 * @param att   search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> searchAtt (System.Collections.Generic.List<string> list, Attribution att)
		{
			// Same pattern as search, matching on the base attribution instead of the base ID.
			if (Fusion.Data == null || Fusion.Data.Count < 1)
				return new System.Collections.Generic.List<string> ();

			foreach (var item in Fusion.Data) {
				if (!item.Value.fusion.isAvailable)
					continue;
				if (item.Value.fusion.baseAttribution == att) {
					if (!list.Contains (item.Value.ID))
						list.Add (item.Value.ID);
				}
			}
			
			return list;
		}
		
		/**
		 * @brief sead fusion chara id list in attribution
		 * @param tunerList  tuner open fusion id list
		 * @param list  add target list
		 * @param att   search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> searchAtt (System.Collections.Generic.List<string> list, System.Collections.Generic.List<string> tunerList, Attribution att)
		{
			// Tuner-unlocked variant of searchAtt; unlike the overload above it does not check
			// availability.
			foreach (var item in tunerList) {
				if (!Fusion.Data.ContainsKey (item))
					continue;
				if (Fusion.Data [item].fusion.baseAttribution == att) {
					if (!list.Contains (item))
						list.Add (item);
				}
			}

			return list;
		}

		/**
		 * @brief sead fusion chara id list in instrument
		 * @param list  add target list
		 * @param inst  search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> searchInst (System.Collections.Generic.List<string> list, string inst)
		{
			// Same pattern as search, matching on the base group.
			if (Fusion.Data == null || Fusion.Data.Count < 1)
				return new System.Collections.Generic.List<string> ();

			foreach (var item in Fusion.Data) {
				if (!item.Value.fusion.isAvailable)
					continue;
				if (item.Value.fusion.baseGroup == inst) {
					if (!list.Contains (item.Value.ID))
						list.Add (item.Value.ID);
				}
			}
			
			return list;
		}

		/**
		 * @brief sead fusion chara id list in instrument
		 * @param tunerList  tuner open fusion id list
		 * @param list  add target list
		 * @param inst  search keyword
		 * @return match fusion chara id list
		 */
		public static System.Collections.Generic.List<string> searchInst (System.Collections.Generic.List<string> list, System.Collections.Generic.List<string> tunerList, string inst)
		{
			// Tuner-unlocked variant of searchInst; it does not check availability.
			foreach (var item in tunerList) {
				if (!Fusion.Data.ContainsKey (item))
					continue;
				if (Fusion.Data [item].fusion.baseGroup == inst) {
					if (!list.Contains (item))
						list.Add (item);
				}
			}

			return list;
		}

		/**
		 * @brief match fusion id in target fusion id
		 * @param data match target list
		 * @param id    search keyword
		 * @param edata    search keyword
		 * @param att   search keyword
		 * @param inst  search keyword
		 * @return match fusion chara id
		 */
		public static string match (System.Collections.Generic.List<string> data, string id, System.Collections.Generic.List<EquipmentData> edata, Attribution att, string inst)
		{
			// Returns the result charaID of the first recipe in data that the inputs satisfy, in
			// the order of the list, or null if none do.
			if (data == null || data.Count < 1)
				return null;

			foreach (var item in data) {
				if (!Fusion.Data.ContainsKey (item))
					continue;
				
				// ベース素材無制限
				if (Fusion.Data [item].fusion.materialIDs.Count < 1 &&
				    Fusion.Data [item].fusion.materialAttribution == Attribution.NONE 
				    && string.IsNullOrEmpty (Fusion.Data [item].fusion.materialGroup)) {
					// A recipe with no material IDs, no attribution and no group takes any
					// material, so it matches at once.
					return Fusion.Data [item].fusion.charaID;
				}

				// ID直指定
				if (Fusion.Data [item].fusion.type == FixedSetting.Fusion.FusionData.Type.OR) {
					// For character-type recipes, only the material ID itself is compared here;
					// equipment is not considered.
					if (Fusion.Data [item].fusion.materialIDs.Contains (id))
						return Fusion.Data [item].fusion.charaID;
				
				} else {
					bool flg = true;
			
					// For other types every equipment ID must be among the recipe's materials. A
					// null or empty edata never matches at this step, and it falls through to the
					// checks below.
					if (edata != null && edata.Count > 0) {
						foreach (var item2 in edata) {
							if (!Fusion.Data [item].fusion.materialIDs.Contains (item2.ID))
								flg = false;
						}
					
						if (flg) {
							return Fusion.Data [item].fusion.charaID;
						}
					}
				}

				// 属性指定
				if (Fusion.Data [item].fusion.materialAttribution == att) {
					return Fusion.Data [item].fusion.charaID;
				}
				
				// 種類指定
				if (Fusion.Data [item].fusion.materialGroup == inst) {
					return Fusion.Data [item].fusion.charaID;
				}
			}
			
			return null;
		}
	}
}

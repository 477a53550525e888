/*
 * Keeps one shared table of announcement entries keyed by id and builds the list of ids to show
 * right now. Init and Add fill it from CSV rows. Scout, Chara and Tower copy in event-flagged
 * maps, dummy users and battle towers that are inside their time window, and ColQuest copies col
 * quests in theirs, each under a prefixed key such as "Scout_" plus the source key. Those four
 * read other Setting tables, so they add nothing until those tables are loaded. Get filters the
 * shared table by time window, weekday, mode and scene flags and returns the chosen keys in
 * reverse order.
 */
using System;
using System.Collections.Generic;


namespace Setting {



	public static class Advertise {
		/// <summary>
		/// Public and shared by every method here. Every adding path checks ContainsKey first, so
		/// the first entry stored under a key is kept.
		/// </summary>
		public static Dictionary<string, FixedSetting.Advertise> Data = new Dictionary<string, FixedSetting.Advertise>();





		/// <summary>
		/// Loads the bundled announcement table. Blank lines and rows with an empty column 6, 10 or
		/// 12 are skipped. A non-numeric value in a parsed column throws and stops the loop, and
		/// rows added before it are kept.
		/// </summary>
		public static void Init() {
			// Each non-blank row must split into at least 18 fields, since indices up to 17 are
			// read.
			string[] csv = CSV.Parser.Parse(FixedSetting.CSVData.AdDataPath);


			foreach (string s in csv) {
				if (string.IsNullOrEmpty(s)) continue;

				string[] column = CSV.Parser.SplitCsvLine(s);

				// Only columns 6, 10 and 12 are checked, but column 14 also goes through
				// long.Parse, so a row with an empty column 14 still throws.
				if (string.IsNullOrEmpty(column[6]) || string.IsNullOrEmpty(column[10]) || string.IsNullOrEmpty(column[12])) continue;
				// A repeated id keeps the first row's entry, and that includes entries added
				// earlier by Init when Add runs later.
				if (Data.ContainsKey(column[0])) continue;

				// Column layout: 0 is the id; 1, 2, 16 and 17 are text; 3, 4, 6 (as ActionType),
				// 7, 8, 10 (as DateType), 12 and 14 (as long) are ad data.
				Data.Add(column [0],
					new FixedSetting.Advertise(
						column[0],
						new FixedSetting.Advertise.TextData(
							column[1],
							column[2],
							column[16],
							column[17]
					    ),
						new FixedSetting.Advertise.AdData(
							column[3],
							column[4],
							(FixedSetting.Advertise.ActionType)int.Parse(column[6]),
							column[7],
							column[8],
							(FixedSetting.Advertise.DateType)int.Parse(column[10]),
							long.Parse(column[12]),
							long.Parse(column[14])
						)
					)
				);
			}
		}


		/// <summary>
		/// Uses the same row rules and column layout as Init, but takes its rows from CSV text
		/// passed in, so extra rows can be merged into Data. A malformed row throws out of Add, and
		/// rows of that text added before it stay in Data.
		/// </summary>
		public static void Add(string text) {
			string[] csv = CSV.Parser.ParseText(text);

			foreach (string s in csv) {
				if (string.IsNullOrEmpty(s)) continue;

				string[] column = CSV.Parser.SplitCsvLine(s);

				if (string.IsNullOrEmpty(column[6]) || string.IsNullOrEmpty(column[10]) || string.IsNullOrEmpty(column[12])) continue;
				if (Data.ContainsKey(column[0])) continue;

				Data.Add(column [0],
					new FixedSetting.Advertise(
						column[0],
						new FixedSetting.Advertise.TextData(
							column[1],
							column[2],
							column[16],
							column[17]
					    ),
						new FixedSetting.Advertise.AdData(
							column[3],
							column[4],
							(FixedSetting.Advertise.ActionType)int.Parse(column[6]),
							column[7],
							column[8],
							(FixedSetting.Advertise.DateType)int.Parse(column[10]),
							long.Parse(column[12]),
							long.Parse(column[14])
						)
					)
				);
			}
		}
    
    
    
    /// <summary>
    /// A key is returned only when its entry is inside its time window, passes the weekday checks,
    /// and is not a Link entry while isSmartPath is set.
    /// </summary>
    public static List<string> Get()
    {
    	List<string> idList = new List<string>();
    	
    	foreach (KeyValuePair<string, FixedSetting.Advertise> pair in Data)
    	{
    		// "A9999999" is never taken from Data; it can only be appended below under its own
    		// condition, so it cannot appear twice.
    		if (pair.Key == "A9999999") continue;
    		// Both window bounds are compared with mUtil.DateTime2UnixTime(DateTime.UtcNow) and
    		// include that value itself: term equal to now or startTime equal to now is still
    		// shown.
    		if (pair.Value.ad.term < mUtil.DateTime2UnixTime(DateTime.UtcNow)) continue;
    		if (pair.Value.ad.startTime > mUtil.DateTime2UnixTime(DateTime.UtcNow)) continue;
    		// A date of 0 means any day. Otherwise date minus 1 is compared with DayOfWeek, so 1
    		// matches Sunday and 7 matches Saturday. This check and the Weekly and Monthly checks
    		// use local DateTime.Today, while the window above uses UTC.
    		if (pair.Value.ad.date != 0 && DateTime.Today.DayOfWeek != (System.DayOfWeek)(pair.Value.ad.date - 1)) continue;
    		if (pair.Value.ad.mode == FixedSetting.Advertise.ActionType.Weekly)
    		{
    			// For Weekly, data holds the DayOfWeek number itself, with 0 for Sunday. A
    			// non-numeric data throws from int.Parse.
    			if (DateTime.Today.DayOfWeek != (DayOfWeek)int.Parse(pair.Value.ad.data)) continue;
    		}

    		if (pair.Value.ad.mode == FixedSetting.Advertise.ActionType.Monthly)
    		{
    			// For Monthly, the entry shows on days whose distance from data is a multiple of
    			// 10. With data "5" that means days 5, 15 and 25. On day 1, (1 - 5) % 10 is -4 in
    			// C#, so the entry is skipped.
    			if ((DateTime.Today.Day - int.Parse(pair.Value.ad.data)) % 10 != 0) continue;
    		}

			if (mResource.Instance.scene.isSmartPath) {
				if (pair.Value.ad.mode == FixedSetting.Advertise.ActionType.Link) {
					continue;
				}
			}

    		idList.Add(pair.Key);
    	}

    	// Added outside isSmartPath when the user's isFukubiki flag is set, whether or not Data
    	// holds that key.
    	if (!mResource.Instance.scene.isSmartPath && mResource.User.isFukubiki)
    	{
    		idList.Add("A9999999");
    	}
    	
    	// Reversing puts the appended key first. The other keys follow in reverse of Data's
    	// enumeration order.
    	idList.Reverse();
    	
    	return idList;
    }
    
    
    
    /// <summary>
    /// Nothing here removes entries, so calling this again only adds maps that were not added
    /// before.
    /// </summary>
    public static void Scout()
    {
    	// Returns at once when Map.Data is null or empty, so it must run after maps are loaded to
    	// add anything.
    	if (Map.Data == null || Map.Data.Count < 1) return;

    	foreach (KeyValuePair<string, FixedSetting.Map> pair in Map.Data)
    	{
			if (!pair.Value.map.enable) continue;
    		if (!pair.Value.isEvent) continue;
    		if (mUtil.DateTime2UnixTime(DateTime.UtcNow) < pair.Value.map.startDate) continue;
    		if (mUtil.DateTime2UnixTime(DateTime.UtcNow) > pair.Value.map.term) continue;

    		if (Data.ContainsKey("Scout_" + pair.Key)) continue;

    		// Both image arguments get the same eventImage and the action is Scout. The map key
    		// goes in as the fifth argument, and text comes from the "Japanese" and "English"
    		// entries of the map's name and text data.
    		Data.Add ("Scout_" + pair.Key, new FixedSetting.Advertise("Scout_" + pair.Key,
    		                                                          new FixedSetting.Advertise.TextData (pair.Value.text.nameData ["Japanese"],
    		                                                                                               pair.Value.text.nameData ["English"],
    		                                                                                               pair.Value.text.textData ["Japanese"],
    		                                                                                               pair.Value.text.textData ["English"]),
    		                                                          new FixedSetting.Advertise.AdData (pair.Value.eventImage,
    		                                                                                             pair.Value.eventImage,
    		                                                                                             FixedSetting.Advertise.ActionType.Scout,
    		                                                                                             String.Empty,
    		                                                                                             pair.Key,
    		                                                                                             FixedSetting.Advertise.DateType.None,
    		                                                                                             pair.Value.map.startDate,
    		                                                                                             pair.Value.map.term)));
    	}
    }
    
    
    
    /// <summary>
    /// Follows the same steps as Scout for enabled, event-flagged dummy users inside startDate to
    /// term, under "Chara_" plus the key.
    /// </summary>
    public static void Chara()
    {
    	if (DummyUser.Data == null || DummyUser.Data.Count < 1) return;

    	foreach (KeyValuePair<string, FixedSetting.DummyUser> pair in DummyUser.Data)
    	{
			if (!pair.Value.enable) continue;
    		if (!pair.Value.isEvent) continue;
    		if (mUtil.DateTime2UnixTime(DateTime.UtcNow) < pair.Value.startDate) continue;
    		if (mUtil.DateTime2UnixTime(DateTime.UtcNow) > pair.Value.term) continue;

    		if (Data.ContainsKey("Chara_" + pair.Key)) continue;

    		// Images come from EventImageJP and EventImageEN when present and are empty strings
    		// otherwise. The genre is written as its integer, so a genre with value 3 becomes "3".
    		Data.Add ("Chara_" + pair.Key, new FixedSetting.Advertise("Chara_" + pair.Key,
    		                                                          new FixedSetting.Advertise.TextData (pair.Value.text.nameData ["Japanese"],
    		                                                                                               pair.Value.text.nameData ["English"],
    		                                                                                               pair.Value.text.textData ["Japanese"],
    		                                                                                               pair.Value.text.textData ["English"]),
    		                                                          new FixedSetting.Advertise.AdData (pair.Value.data.Has("EventImageJP") ? pair.Value.data.GetString("EventImageJP") : string.Empty,
    		                                                                                             pair.Value.data.Has("EventImageEN") ? pair.Value.data.GetString("EventImageEN") : string.Empty,
    		                                                                                             FixedSetting.Advertise.ActionType.Chara,
    		                                                                                             String.Empty,
    		                                                                                             String.Empty + (int)pair.Value.genre,
    		                                                                                             FixedSetting.Advertise.DateType.None,
    		                                                                                             pair.Value.startDate,
    		                                                                                             pair.Value.term)));
    	}
    }
    
    
    
    /// <summary>
    /// Follows the same pattern for available, event-flagged battle towers, under "Tower_" plus the
    /// key, with the tower's ID as text in the fifth argument.
    /// </summary>
    public static void Tower()
    {
    	if (BattleTower.Data == null || BattleTower.Data.Count < 1) return;
    	
    	foreach (KeyValuePair<string, FixedSetting.BattleTower> pair in BattleTower.Data)
    	{
			if (!pair.Value.battleTower.isAvailable) continue;
    		if (!pair.Value.battleTower.isEvent) continue;
    		if (mUtil.DateTime2UnixTime(DateTime.UtcNow) < pair.Value.battleTower.startDate) continue;
    		if (mUtil.DateTime2UnixTime(DateTime.UtcNow) > pair.Value.battleTower.term) continue;
    		
    		if (Data.ContainsKey("Tower_" + pair.Key)) continue;
    		
    		Data.Add ("Tower_" + pair.Key, new FixedSetting.Advertise("Tower_" + pair.Key,
    		                                                          new FixedSetting.Advertise.TextData (pair.Value.text.nameData ["Japanese"],
    		                                                                                               pair.Value.text.nameData ["English"],
    		                                                                                               pair.Value.text.textData ["Japanese"],
    		                                                                                               pair.Value.text.textData ["English"]),
    		                                                          new FixedSetting.Advertise.AdData (pair.Value.eventImage,
    		                                                                                             pair.Value.eventImage,
    		                                                                                             FixedSetting.Advertise.ActionType.Tower,
    		                                                                                             String.Empty,
    		                                                                                             String.Empty + pair.Value.ID,
    		                                                                                             FixedSetting.Advertise.DateType.None,
    		                                                                                             pair.Value.battleTower.startDate,
    		                                                                                             pair.Value.battleTower.term)));
    	}
    }
    
    
    
    /// <summary>
    /// Adds every col quest whose termType is not Event, under "ColQuest_" plus the key, with
    /// separate Japanese and English images.
    /// </summary>
    public static void ColQuest()
    {
    	if (Setting.ColQuest.Data == null || Setting.ColQuest.Data.Count < 1) return;
    	
    	foreach (KeyValuePair<string, FixedSetting.ColQuestPlayer> pair in Setting.ColQuest.Data)
    	{
			if (pair.Value.quest.termType == GameData.RatingMode.Event) continue;
    		// A date or term of 0 or less leaves that side of the window open, so a quest with
    		// both at 0 is always added. Otherwise now must lie between them, both ends included.
    		if (pair.Value.quest.date > 0 && mUtil.DateTime2UnixTime(DateTime.UtcNow) < pair.Value.quest.date) continue;
    		if (pair.Value.quest.term > 0 && mUtil.DateTime2UnixTime(DateTime.UtcNow) > pair.Value.quest.term) continue;
    		
    		if (Data.ContainsKey("ColQuest_" + pair.Key)) continue;
    		
    		Data.Add ("ColQuest_" + pair.Key, new FixedSetting.Advertise("ColQuest_" + pair.Key,
    		                                                          new FixedSetting.Advertise.TextData (pair.Value.text.nameData ["Japanese"],
    		                                                                                               pair.Value.text.nameData ["English"],
    		                                                                                               pair.Value.text.textData ["Japanese"],
    		                                                                                               pair.Value.text.textData ["English"]),
    		                                                          new FixedSetting.Advertise.AdData (pair.Value.quest.eventImage,
    		                                                                                             pair.Value.quest.eventImageEN,
    		                                                                                             FixedSetting.Advertise.ActionType.Col,
    		                                                                                             String.Empty,
    		                                                                                             String.Empty + pair.Value.ID,
    		                                                                                             FixedSetting.Advertise.DateType.None,
    		                                                                                             pair.Value.quest.date,
    		                                                                                             pair.Value.quest.term)));
		}
	}
  }
}

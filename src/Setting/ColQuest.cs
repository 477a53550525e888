/*
 * Loads quest definitions from CSV rows into the shared Data dictionary, keyed by column 0. Init
 * reads the file at CSVData.ColQuestPath through CSV.Parser.Parse, and Add parses text handed to
 * it through CSV.Parser.ParseText. Both apply identical row rules and build the same
 * ColQuestPlayer objects. Entries are only added, never replaced: a row whose key is already
 * present is ignored, so the first definition of an ID wins.
 */
using static FixedSetting;
using System;
using System.Collections.Generic;

namespace Setting
{
  public static class ColQuest
  {
    /// <summary>
    /// Shared by Init and Add, and public, so other code reads and may modify it directly. Nothing
    /// here clears it, so calling Init twice adds nothing for IDs already loaded.
    /// </summary>
    public static Dictionary<string, ColQuestPlayer> Data = new Dictionary<string, ColQuestPlayer>();

    public static void Init()
    {
      string[] strArray = CSV.Parser.Parse(CSVData.ColQuestPath);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (!string.IsNullOrEmpty(strArray[index]))
        {
          string[] csvLine = CSV.Parser.SplitCsvLine(strArray[index]);
          // A row counts only if columns 5 and 7 are non-empty. Other numeric columns are not
          // checked, so an empty or non-numeric cell in 9, 11, 12, 17, 19 or 21 to 53 makes
          // int.Parse or long.Parse throw. That ends the load, with earlier rows already added.
          if (!string.IsNullOrEmpty(csvLine[5]))
          {
            if (!string.IsNullOrEmpty(csvLine[7]) && !ColQuest.Data.ContainsKey(csvLine[0]))
            {
              // Each row needs at least 56 cells. Columns 1, 2, 54 and 55 feed the text data. Five
              // bonus groups follow from column 22: the first spans 22 to 29, and the other four
              // take six cells each, starting at 30, 36, 42 and 48, passing null for their last
              // two strings. Columns 4, 6, 8, 10, 16, 18 and 20 are not read.
              ColQuest.Data.Add(csvLine[0], new ColQuestPlayer(csvLine[0], csvLine[3], new ColQuestPlayer.TextData(csvLine[1], csvLine[2], csvLine[54], csvLine[55]), new ColQuestPlayer.QuestData((ColQuestPlayer.ShowType) int.Parse(csvLine[5]), (GameData.RatingMode) int.Parse(csvLine[7]), (ColQuestPlayer.QuestType) int.Parse(csvLine[9]), (ColQuestPlayer.Type) int.Parse(csvLine[11]), int.Parse(csvLine[12]), csvLine[13], csvLine[14], csvLine[15], long.Parse(csvLine[17]), long.Parse(csvLine[19]), (ColQuestPlayer.RandomType) int.Parse(csvLine[21]), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[22]), int.Parse(csvLine[23]), int.Parse(csvLine[24]), csvLine[25], csvLine[26], csvLine[27], csvLine[28], csvLine[29]), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[30]), int.Parse(csvLine[31]), int.Parse(csvLine[32]), csvLine[33], csvLine[34], csvLine[35], (string) null, (string) null), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[36]), int.Parse(csvLine[37]), int.Parse(csvLine[38]), csvLine[39], csvLine[40], csvLine[41], (string) null, (string) null), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[42]), int.Parse(csvLine[43]), int.Parse(csvLine[44]), csvLine[45], csvLine[46], csvLine[47], (string) null, (string) null), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[48]), int.Parse(csvLine[49]), int.Parse(csvLine[50]), csvLine[51], csvLine[52], csvLine[53], (string) null, (string) null))));
            }
          }
        }
      }
    }

    /// <summary>
    /// Applies the same row rules as Init to rows parsed from text. Rows whose ID is already in
    /// Data, whether from Init or an earlier Add, are ignored.
    /// </summary>
    public static void Add(string text)
    {
      string[] strArray = CSV.Parser.ParseText(text);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (!string.IsNullOrEmpty(strArray[index]))
        {
          string[] csvLine = CSV.Parser.SplitCsvLine(strArray[index]);
          if (!string.IsNullOrEmpty(csvLine[5]))
          {
            if (!string.IsNullOrEmpty(csvLine[7]) && !ColQuest.Data.ContainsKey(csvLine[0]))
            {
              ColQuest.Data.Add(csvLine[0], new ColQuestPlayer(csvLine[0], csvLine[3], new ColQuestPlayer.TextData(csvLine[1], csvLine[2], csvLine[54], csvLine[55]), new ColQuestPlayer.QuestData((ColQuestPlayer.ShowType) int.Parse(csvLine[5]), (GameData.RatingMode) int.Parse(csvLine[7]), (ColQuestPlayer.QuestType) int.Parse(csvLine[9]), (ColQuestPlayer.Type) int.Parse(csvLine[11]), int.Parse(csvLine[12]), csvLine[13], csvLine[14], csvLine[15], long.Parse(csvLine[17]), long.Parse(csvLine[19]), (ColQuestPlayer.RandomType) int.Parse(csvLine[21]), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[22]), int.Parse(csvLine[23]), int.Parse(csvLine[24]), csvLine[25], csvLine[26], csvLine[27], csvLine[28], csvLine[29]), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[30]), int.Parse(csvLine[31]), int.Parse(csvLine[32]), csvLine[33], csvLine[34], csvLine[35], (string) null, (string) null), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[36]), int.Parse(csvLine[37]), int.Parse(csvLine[38]), csvLine[39], csvLine[40], csvLine[41], (string) null, (string) null), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[42]), int.Parse(csvLine[43]), int.Parse(csvLine[44]), csvLine[45], csvLine[46], csvLine[47], (string) null, (string) null), new ColQuestPlayer.QuestData.BonusData(int.Parse(csvLine[48]), int.Parse(csvLine[49]), int.Parse(csvLine[50]), csvLine[51], csvLine[52], csvLine[53], (string) null, (string) null))));
            }
          }
        }
      }
    }
  }
}

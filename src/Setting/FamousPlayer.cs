/*
 * Loads famous player definitions from CSV rows into the shared Data dictionary keyed by column 0.
 * Rows come from the file at CSVData.FamousDataPath (Init) or from supplied text (Add). The other
 * methods report on the entries that currently pass a filter. Count and searchCategory apply the
 * same filter: two time checks against the current UTC time and a language check against the app
 * language.
 */
using static FixedSetting;
using static mParams;
using System;
using System.Collections.Generic;

namespace Setting
{
  public static class FamousPlayer
  {
    public static Dictionary<string, FixedSetting.FamousPlayer> Data = new Dictionary<string, FixedSetting.FamousPlayer>();

    public static void Init()
    {
      string[] strArray = CSV.Parser.Parse(CSVData.FamousDataPath);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (!string.IsNullOrEmpty(strArray[index]))
        {
          string[] csvLine = CSV.Parser.SplitCsvLine(strArray[index]);
          // Columns 5 and 7 must be non-empty and the ID must be new, so the first definition
          // wins. Each row needs at least 23 cells. Column 5 is the player type, and columns 16
          // and 18 are parsed as longs.
          if (!string.IsNullOrEmpty(csvLine[5]) && !string.IsNullOrEmpty(csvLine[7]) && !FamousPlayer.Data.ContainsKey(csvLine[0]))
            FamousPlayer.Data.Add(csvLine[0], new FixedSetting.FamousPlayer(csvLine[0], csvLine[1], csvLine[6], csvLine[8], new FixedSetting.FamousPlayer.TextData(csvLine[2], csvLine[3], csvLine[19], csvLine[20], csvLine[21], csvLine[22]), new FixedSetting.FamousPlayer.PlayerData((FamousPlayerType) int.Parse(csvLine[5]), csvLine[9], csvLine[10], csvLine[11], csvLine[12], csvLine[13], csvLine[14], long.Parse(csvLine[16]), long.Parse(csvLine[18]))));
        }
      }
    }

    public static void Add(string text)
    {
      string[] strArray = CSV.Parser.ParseText(text);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (!string.IsNullOrEmpty(strArray[index]))
        {
          string[] csvLine = CSV.Parser.SplitCsvLine(strArray[index]);
          if (!string.IsNullOrEmpty(csvLine[5]) && !string.IsNullOrEmpty(csvLine[7]) && !FamousPlayer.Data.ContainsKey(csvLine[0]))
            FamousPlayer.Data.Add(csvLine[0], new FixedSetting.FamousPlayer(csvLine[0], csvLine[1], csvLine[6], csvLine[8], new FixedSetting.FamousPlayer.TextData(csvLine[2], csvLine[3], csvLine[19], csvLine[20], csvLine[21], csvLine[22]), new FixedSetting.FamousPlayer.PlayerData((FamousPlayerType) int.Parse(csvLine[5]), csvLine[9], csvLine[10], csvLine[11], csvLine[12], csvLine[13], csvLine[14], long.Parse(csvLine[16]), long.Parse(csvLine[18]))));
        }
      }
    }

    /// <summary>
    /// Counts the entries that pass the time and language filter. Returns 0 when Data is null or
    /// empty.
    /// </summary>
    public static int Count()
    {
      int num = 0;
      if (FamousPlayer.Data == null || FamousPlayer.Data.Count <= 0)
        return num;
      foreach (KeyValuePair<string, FixedSetting.FamousPlayer> keyValuePair in FamousPlayer.Data)
      {
        FixedSetting.FamousPlayer famousPlayer1 = keyValuePair.Value;
        // A positive date excludes the entry once it is earlier than now. A positive term excludes
        // it while it is later than now. A zero or negative value disables its check. Example:
        // with now = N, date N - 1 is skipped and term N + 1 is skipped, while date 0 and term 0
        // pass.
        if (famousPlayer1.player.date > 0L)
        {
          FixedSetting.FamousPlayer famousPlayer2 = keyValuePair.Value;
          if (famousPlayer2.player.date < mUtil.DateTime2UnixTime(DateTime.UtcNow))
            continue;
        }
        FixedSetting.FamousPlayer famousPlayer3 = keyValuePair.Value;
        if (famousPlayer3.player.term > 0L)
        {
          FixedSetting.FamousPlayer famousPlayer2 = keyValuePair.Value;
          if (famousPlayer2.player.term > mUtil.DateTime2UnixTime(DateTime.UtcNow))
            continue;
        }
        // In English mode only entries whose lang is "English" count, and in Japanese mode only
        // "Japanese". For any other app language every entry passes.
        if ((mResource.Instance.lang != mResource.Language.English || !(keyValuePair.Value.lang != "English")) && (mResource.Instance.lang != mResource.Language.Japanese || !(keyValuePair.Value.lang != "Japanese")))
          ++num;
      }
      return num;
    }

    /// <summary>
    /// Collects each distinct player type among entries passing the same filter as Count. It then
    /// reverses the list, so the types come out in the reverse of the order they were first met
    /// while enumerating Data.
    /// </summary>
    public static List<FamousPlayerType> searchCategory()
    {
      List<FamousPlayerType> famousPlayerTypeList = new List<FamousPlayerType>();
      if (FamousPlayer.Data == null || FamousPlayer.Data.Count <= 0)
        return famousPlayerTypeList;
      foreach (KeyValuePair<string, FixedSetting.FamousPlayer> keyValuePair in FamousPlayer.Data)
      {
        FixedSetting.FamousPlayer famousPlayer1 = keyValuePair.Value;
        if (famousPlayer1.player.date > 0L)
        {
          FixedSetting.FamousPlayer famousPlayer2 = keyValuePair.Value;
          if (famousPlayer2.player.date < mUtil.DateTime2UnixTime(DateTime.UtcNow))
            continue;
        }
        FixedSetting.FamousPlayer famousPlayer3 = keyValuePair.Value;
        if (famousPlayer3.player.term > 0L)
        {
          FixedSetting.FamousPlayer famousPlayer2 = keyValuePair.Value;
          if (famousPlayer2.player.term > mUtil.DateTime2UnixTime(DateTime.UtcNow))
            continue;
        }
        if ((mResource.Instance.lang != mResource.Language.English || !(keyValuePair.Value.lang != "English")) && (mResource.Instance.lang != mResource.Language.Japanese || !(keyValuePair.Value.lang != "Japanese")))
        {
          FixedSetting.FamousPlayer famousPlayer2 = keyValuePair.Value;
          if (!famousPlayerTypeList.Contains(famousPlayer2.player.type))
            famousPlayerTypeList.Add(famousPlayer2.player.type);
        }
      }
      famousPlayerTypeList.Reverse();
      return famousPlayerTypeList;
    }
  }
}

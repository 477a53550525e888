/*
 * Loads dummy user definitions from CSV rows into the shared Data dictionary keyed by column 0.
 * Rows come either from the file at CSVData.DummyUserDataPath (Init) or from supplied text (Add).
 * A row is used only when columns 4 and 9 are non-empty and its ID is not already present, so the
 * first definition of an ID wins. The two loaders build identical objects except for the last
 * constructor argument: Init passes false, and Add passes the caller's isEvent.
 */
using static FixedSetting;
using static mParams;
using System.Collections.Generic;

namespace Setting
{
  public static class DummyUser
  {
    public static Dictionary<string, FixedSetting.DummyUser> Data = new Dictionary<string, FixedSetting.DummyUser>();

    public static void Init()
    {
      string[] strArray = CSV.Parser.Parse(CSVData.DummyUserDataPath);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (!string.IsNullOrEmpty(strArray[index]))
        {
          string[] csvLine = CSV.Parser.SplitCsvLine(strArray[index]);
          // Column 4 is the level type and column 9 the genre, and only these two are checked for
          // emptiness. Any other numeric cell that is empty or non-numeric makes int.Parse or
          // long.Parse throw, which stops the load with earlier rows already added.
          if (!string.IsNullOrEmpty(csvLine[4]))
          {
            if (!string.IsNullOrEmpty(csvLine[9]) && !DummyUser.Data.ContainsKey(csvLine[0]))
            {
              // Each row needs at least 47 cells. Column 14 becomes a flag that is true only for
              // values above 0. The text data takes columns 1, 2, 45, 46 and then 40 to 44, in
              // that order.
              DummyUser.Data.Add(csvLine[0], new FixedSetting.DummyUser(csvLine[0], new FixedSetting.DummyUser.TextData(csvLine[1], csvLine[2], csvLine[45], csvLine[46], csvLine[40], csvLine[41], csvLine[42], csvLine[43], csvLine[44]), int.Parse(csvLine[5]), int.Parse(csvLine[6]), int.Parse(csvLine[7]), (FixedSetting.DummyUser.LevelType) int.Parse(csvLine[4]), (Genre) int.Parse(csvLine[9]), int.Parse(csvLine[12]), (int.Parse(csvLine[14]) > 0), csvLine[15], csvLine[16], long.Parse(csvLine[18]), long.Parse(csvLine[20]), csvLine[21], int.Parse(csvLine[22]), csvLine[23], csvLine[24], int.Parse(csvLine[25]), csvLine[26], csvLine[27], int.Parse(csvLine[28]), csvLine[29], csvLine[30], int.Parse(csvLine[31]), csvLine[32], csvLine[33], int.Parse(csvLine[34]), csvLine[35], csvLine[36], int.Parse(csvLine[37]), csvLine[38], int.Parse(csvLine[39]), false));
            }
          }
        }
      }
    }

    public static void Add(string text, bool isEvent)
    {
      string[] strArray = CSV.Parser.ParseText(text);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (!string.IsNullOrEmpty(strArray[index]))
        {
          string[] csvLine = CSV.Parser.SplitCsvLine(strArray[index]);
          if (!string.IsNullOrEmpty(csvLine[4]))
          {
            if (!string.IsNullOrEmpty(csvLine[9]) && !DummyUser.Data.ContainsKey(csvLine[0]))
            {
              DummyUser.Data.Add(csvLine[0], new FixedSetting.DummyUser(csvLine[0], new FixedSetting.DummyUser.TextData(csvLine[1], csvLine[2], csvLine[45], csvLine[46], csvLine[40], csvLine[41], csvLine[42], csvLine[43], csvLine[44]), int.Parse(csvLine[5]), int.Parse(csvLine[6]), int.Parse(csvLine[7]), (FixedSetting.DummyUser.LevelType) int.Parse(csvLine[4]), (Genre) int.Parse(csvLine[9]), int.Parse(csvLine[12]), (int.Parse(csvLine[14]) > 0), csvLine[15], csvLine[16], long.Parse(csvLine[18]), long.Parse(csvLine[20]), csvLine[21], int.Parse(csvLine[22]), csvLine[23], csvLine[24], int.Parse(csvLine[25]), csvLine[26], csvLine[27], int.Parse(csvLine[28]), csvLine[29], csvLine[30], int.Parse(csvLine[31]), csvLine[32], csvLine[33], int.Parse(csvLine[34]), csvLine[35], csvLine[36], int.Parse(csvLine[37]), csvLine[38], int.Parse(csvLine[39]), isEvent));
            }
          }
        }
      }
    }
  }
}

/*
 * Holds equipment definitions loaded from CSV into the shared Data dictionary and picks drop
 * candidates from it. Init and Add parse rows the same way, from the file at
 * CSVData.EquipmentDataPath or from supplied text. getItemList and getRandomItemList filter
 * droppable items by drop type and by a level window around the player's level. getRandomItem then
 * draws from caller-built normal and rare lists, removing each pick from its list, and isRare
 * tests one ID against a level window.
 */
using static FixedSetting;
using static mParams;
using System;
using System.Collections.Generic;

namespace Setting
{
  public static class Equipment
  {
    public static Dictionary<string, FixedSetting.Equipment> Data = new Dictionary<string, FixedSetting.Equipment>();

    public static void Init()
    {
      string[] strArray = CSV.Parser.Parse(CSVData.EquipmentDataPath);
      for (int index = 0; index < strArray.Length; ++index)
      {
        if (!string.IsNullOrEmpty(strArray[index]))
        {
          string[] csvLine = CSV.Parser.SplitCsvLine(strArray[index]);
          // Columns 8, 10 and 12 must be non-empty and the ID must be new. A row failing any check
          // is skipped, so the first definition of an ID wins.
          if (!string.IsNullOrEmpty(csvLine[8]))
          {
            if (!string.IsNullOrEmpty(csvLine[10]) && !string.IsNullOrEmpty(csvLine[12]) && !Equipment.Data.ContainsKey(csvLine[0]))
            {
              // Columns 32 to 34 are optional: only non-empty ones go into the list, so it holds
              // zero to three strings in column order.
              List<string> stringList = new List<string>();
              if (!string.IsNullOrEmpty(csvLine[32]))
                stringList.Add(csvLine[32]);
              if (!string.IsNullOrEmpty(csvLine[33]))
                stringList.Add(csvLine[33]);
              if (!string.IsNullOrEmpty(csvLine[34]))
                stringList.Add(csvLine[34]);
              // Each row needs at least 38 cells. Column 14 above 0 becomes the drop flag. Columns
              // 20 to 30 are parsed as eleven ints, so an empty cell there throws.
              Equipment.Data.Add(csvLine[0], new FixedSetting.Equipment(csvLine[0], csvLine[3], csvLine[4], csvLine[5], new FixedSetting.Equipment.TextData(int.Parse(csvLine[19]), csvLine[1], csvLine[2], csvLine[35], csvLine[36]), new FixedSetting.Equipment.EquipmentData(csvLine[37], csvLine[6], (Attribution) int.Parse(csvLine[8]), (RANK) int.Parse(csvLine[10]), (RANK) int.Parse(csvLine[12]), int.Parse(csvLine[14]) > 0, int.Parse(csvLine[15]), (DropType) int.Parse(csvLine[17]), int.Parse(csvLine[20]), int.Parse(csvLine[21]), int.Parse(csvLine[22]), int.Parse(csvLine[23]), int.Parse(csvLine[24]), int.Parse(csvLine[25]), int.Parse(csvLine[26]), int.Parse(csvLine[27]), int.Parse(csvLine[28]), int.Parse(csvLine[29]), int.Parse(csvLine[30]), csvLine[31], stringList)));
            }
          }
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
          if (!string.IsNullOrEmpty(csvLine[8]))
          {
            if (!string.IsNullOrEmpty(csvLine[10]) && !string.IsNullOrEmpty(csvLine[12]) && !Equipment.Data.ContainsKey(csvLine[0]))
            {
              List<string> stringList = new List<string>();
              if (!string.IsNullOrEmpty(csvLine[32]))
                stringList.Add(csvLine[32]);
              if (!string.IsNullOrEmpty(csvLine[33]))
                stringList.Add(csvLine[33]);
              if (!string.IsNullOrEmpty(csvLine[34]))
                stringList.Add(csvLine[34]);
              Equipment.Data.Add(csvLine[0], new FixedSetting.Equipment(csvLine[0], csvLine[3], csvLine[4], csvLine[5], new FixedSetting.Equipment.TextData(int.Parse(csvLine[19]), csvLine[1], csvLine[2], csvLine[35], csvLine[36]), new FixedSetting.Equipment.EquipmentData(csvLine[37], csvLine[6], (Attribution) int.Parse(csvLine[8]), (RANK) int.Parse(csvLine[10]), (RANK) int.Parse(csvLine[12]), int.Parse(csvLine[14]) > 0, int.Parse(csvLine[15]), (DropType) int.Parse(csvLine[17]), int.Parse(csvLine[20]), int.Parse(csvLine[21]), int.Parse(csvLine[22]), int.Parse(csvLine[23]), int.Parse(csvLine[24]), int.Parse(csvLine[25]), int.Parse(csvLine[26]), int.Parse(csvLine[27]), int.Parse(csvLine[28]), int.Parse(csvLine[29]), int.Parse(csvLine[30]), csvLine[31], stringList)));
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns, in dictionary key order, every droppable ID whose dropLevel lies inside the level
    /// window. When the scene's EnableScoutType is set, items of another drop type are skipped;
    /// otherwise dropType is ignored.
    /// </summary>
    public static List<string> getItemList(DropType dropType, int level, int normalLower, int normalUpper)
    {
      List<string> stringList = new List<string>();
      List<string> list = new List<string>((IEnumerable<string>) Equipment.Data.Keys);
      foreach (string index in list)
      {
        if (Equipment.Data.ContainsKey(index))
        {
          FixedSetting.Equipment equipment = Equipment.Data[index];
          if (equipment.equipment.drop)
          {
            if (mResource.Instance.scene.EnableScoutType)
            {
              mParams.DropType dropType1 = dropType;
              equipment = Equipment.Data[index];
              if (dropType1 != equipment.equipment.dropType)
                continue;
            }
            // The window bounds are level minus normalLower and level plus normalUpper, each
            // passed through mUtil.range with 1 and the user's maxLevel. With level 10,
            // normalLower 2 and normalUpper 3, the raw bounds are 8 and 13, both inclusive.
            if (mUtil.range(level - normalLower, 1, mResource.User.maxLevel) <= Equipment.Data[index].equipment.dropLevel && mUtil.range(level + normalUpper, 1, mResource.User.maxLevel) >= Equipment.Data[index].equipment.dropLevel)
              stringList.Add(index);
          }
        }
      }
      return stringList;
    }

    /// <summary>
    /// Works like getItemList, but walks the keys in shuffled order. It stops after normalCount
    /// droppable items of the right type have been examined, whether or not they fell inside the
    /// level window.
    /// </summary>
    public static List<string> getRandomItemList(int normalCount, DropType dropType, int level, int normalLower, int normalUpper)
    {
      List<string> stringList = new List<string>();
      List<string> items = new List<string>((IEnumerable<string>) Equipment.Data.Keys);
      int num = 0;
      mUtil.Shuffle<string>(items);
      foreach (string index in items)
      {
        if (Equipment.Data.ContainsKey(index))
        {
          FixedSetting.Equipment equipment = Equipment.Data[index];
          if (equipment.equipment.drop)
          {
            if (mResource.Instance.scene.EnableScoutType)
            {
              mParams.DropType dropType1 = dropType;
              equipment = Equipment.Data[index];
              if (dropType1 != equipment.equipment.dropType)
                continue;
            }
            if (mUtil.range(level - normalLower, 1, mResource.User.maxLevel) <= Equipment.Data[index].equipment.dropLevel && mUtil.range(level + normalUpper, 1, mResource.User.maxLevel) >= Equipment.Data[index].equipment.dropLevel)
              stringList.Add(index);
            // Example: with normalCount 5 and two of the first five candidates outside the window,
            // the list holds 3. With normalCount 0 or less, one candidate is still examined before
            // the loop stops.
            ++num;
            if (num >= normalCount)
              break;
          }
        }
      }
      return stringList;
    }

    /// <summary>
    /// Reports whether id's dropLevel falls between level minus normalLower and level plus
    /// normalUpper, each passed through mUtil.low with 1. Unlike the list methods, it checks
    /// neither the drop flag nor the drop type. An unknown ID gives false.
    /// </summary>
    public static bool isRare(string id, int level, int normalLower, int normalUpper)
    {
      if (!Equipment.Data.ContainsKey(id))
        return false;
      if (mUtil.low(level - normalLower, 1) <= Equipment.Data[id].equipment.dropLevel && mUtil.low(level + normalUpper, 1) >= Equipment.Data[id].equipment.dropLevel)
        return true;
      return false;
    }

    /// <summary>
    /// Makes count draws, and each draw adds at most one ID, so the result may be shorter than
    /// count. Picked IDs are removed from the caller's normal and rare lists in place, so the same
    /// ID is never picked twice.
    /// </summary>
    public static List<string> getRandomItem(List<string> normal, List<string> rare, int count, int rarePercent, int emptyPercent)
    {
      List<string> stringList = new List<string>();
      for (int index = 0; index < count; ++index)
      {
        // srand is reseeded every draw from the current second minus the user's seed; the draws
        // below come from rand, which is not reseeded, so draws in the same second still differ.
        mResource.Random.srand = new Random((int) mUtil.DateTime2UnixTime(DateTime.UtcNow) - mResource.User.seed);
        // num ranges from 0 to 9999. A rare item is taken when num <= rarePercent * 10;
        // rarePercent 5 covers 51 of the 10000 values. Otherwise a normal item is taken when num
        // <= 10000 - emptyPercent * 100; emptyPercent 20 covers 8001 values, and the rest add
        // nothing. A null or empty rare list sends its draws on to the normal test.
        int num = mResource.Random.rand.Next(0, 10000);
        if ((double) num <= (double) rarePercent * 10.0 && rare != null && rare.Count > 0)
        {
          int index1 = mResource.Random.rand.Next(0, rare.Count);
          stringList.Add(rare[index1]);
          rare.RemoveAt(index1);
        }
        else if ((double) num <= 10000.0 - (double) emptyPercent * 100.0 && normal != null && normal.Count > 0)
        {
          int index1 = mResource.Random.rand.Next(0, normal.Count);
          stringList.Add(normal[index1]);
          normal.RemoveAt(index1);
        }
      }
      return stringList;
    }
  }
}

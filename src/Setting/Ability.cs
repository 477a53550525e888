/*
 * Builds the static ability table Setting.Ability.Data from CSV rows, one FixedSetting.Ability per
 * row, keyed by the row's first cell. Init reads the CSV at CSVData.AbilityDataPath, and Add reads
 * CSV text passed in by the caller. Both use the same filtering and cell mapping. Data is never
 * cleared, so any later call only adds ids that are not already present.
 */
using UnityEngine;
using System.Collections.Generic;
using static FixedSetting;

namespace Setting
{
    public static class Ability
    {
        /// <summary>
        /// Entries are only ever added here, never replaced or removed, so the first row seen for
        /// an id is the one that stays.
        /// </summary>
        public static Dictionary<string, global::FixedSetting.Ability> Data = new Dictionary<string, global::FixedSetting.Ability>();

        public static void Init()
        {
            string[] csvLines = CSV.Parser.Parse(CSVData.AbilityDataPath);

            foreach (string csvLine in csvLines)
            {
                if (string.IsNullOrEmpty(csvLine))
                {
                    continue;
                }

                // Indexes up to 25 are read, so a row needs at least 26 cells. A shorter row
                // throws IndexOutOfRangeException and aborts the rest of the load.
                string[] csvCells = CSV.Parser.SplitCsvLine(csvLine);
                // Only cells 5, 9 and 13 are checked for emptiness. The other numeric cells go
                // straight to int.Parse, so an empty or non-numeric value there throws
                // FormatException.
                if ((
                        string.IsNullOrEmpty(csvCells[5]) ||
                        string.IsNullOrEmpty(csvCells[9]) ||
                        string.IsNullOrEmpty(csvCells[13])
                    )
                )
                {
                    continue;
                }

                // A second row whose first cell matches an id already loaded is skipped silently,
                // not merged.
                if (Ability.Data.ContainsKey(csvCells[0]))
                {
                    continue;
                }

                // Numbers are cast to enums without a range check, so a value such as 99 becomes
                // an undefined enum value instead of an error. Cells 1, 2, 24 and 25 form the text
                // data.
                Ability.Data.Add(csvCells[0], new global::FixedSetting.Ability(
                    csvCells[0],
                    csvCells[3],
                    new global::FixedSetting.Ability.TextData(csvCells[1], csvCells[2], csvCells[24], csvCells[25]),
                    new global::FixedSetting.Ability.AbilityData(
                        (global::FixedSetting.Ability.Type)int.Parse(csvCells[5]),
                        (mParams.RANK)int.Parse(csvCells[9]),
                        int.Parse(csvCells[6]),
                        int.Parse(csvCells[7]),
                        (mParams.Target)int.Parse(csvCells[11]),
                        (global::FixedSetting.Ability.Target)int.Parse(csvCells[13]),
                        (global::FixedSetting.Ability.Timing)int.Parse(csvCells[15]),
                        (mParams.Paramater)int.Parse(csvCells[17]),
                        (mParams.Attribution)int.Parse(csvCells[19]),
                        (mParams.StatusEffect)int.Parse(csvCells[21]),
                        csvCells[22],
                        csvCells[23]
                    )
                ));
            }

            return;
        }

        public static void Add(string text)
        {
            // Applies the same mapping to caller-supplied text. Rows whose id is already in Data,
            // from Init or an earlier Add, are ignored.
            string[] csvLines = CSV.Parser.ParseText(text);

            foreach (string csvLine in csvLines)
            {
                if (string.IsNullOrEmpty(csvLine))
                {
                    continue;
                }

                string[] csvCells = CSV.Parser.SplitCsvLine(csvLine);
                if ((
                        string.IsNullOrEmpty(csvCells[5]) ||
                        string.IsNullOrEmpty(csvCells[9]) ||
                        string.IsNullOrEmpty(csvCells[13])
                )
                        )
                {
                    continue;
                }

                if (Ability.Data.ContainsKey(csvCells[0]))
                {
                    continue;
                }

                Ability.Data.Add(csvCells[0], new global::FixedSetting.Ability(
                    csvCells[0],
                    csvCells[3],
                    new global::FixedSetting.Ability.TextData(csvCells[1], csvCells[2], csvCells[24], csvCells[25]),
                    new global::FixedSetting.Ability.AbilityData(
                        (global::FixedSetting.Ability.Type)int.Parse(csvCells[5]),
                        (mParams.RANK)int.Parse(csvCells[9]),
                        int.Parse(csvCells[6]),
                        int.Parse(csvCells[7]),
                        (mParams.Target)int.Parse(csvCells[11]),
                        (global::FixedSetting.Ability.Target)int.Parse(csvCells[13]),
                        (global::FixedSetting.Ability.Timing)int.Parse(csvCells[15]),
                        (mParams.Paramater)int.Parse(csvCells[17]),
                        (mParams.Attribution)int.Parse(csvCells[19]),
                        (mParams.StatusEffect)int.Parse(csvCells[21]),
                        csvCells[22],
                        csvCells[23]
                    )
                ));
            }

            return;
        }
    }
}

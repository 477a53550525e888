/*
 * Loads tuner definitions from CSV into a static dictionary and tests whether a tuner applies to a
 * given character. Init reads the file at CSVData.TunerDataPath and Add parses text passed in,
 * both with identical row rules. Match then checks the attribution, group and character-ID
 * restrictions stored on a loaded tuner.
 */
using UnityEngine;
using System.Collections.Generic;
using static FixedSetting;


namespace Setting{


	public static class Tuner{
		public static Dictionary <string, FixedSetting.Tuner > Data = new Dictionary <string, FixedSetting.Tuner > ();
		public static void Init () {

			string[] st = CSV.Parser.Parse(CSVData.TunerDataPath);
			
			foreach(string s in st){
				
				if(string.IsNullOrEmpty(s))continue;
				
				string[] datas = CSV.Parser.SplitCsvLine(s);
				
				// Column 8 is the only column checked. Columns 4 to 6, 10 and 13 go through
				// int.Parse, so empty or non-numeric text there throws and ends the load with
				// earlier rows kept. Duplicate IDs keep the first row.
				if(string.IsNullOrEmpty(datas[8])) continue;
				
				if(Data.ContainsKey(datas[0])) continue;
				
				// TunerData receives the rank from column 13 before the attribution from column
				// 10, so argument order does not follow column order.
				Data.Add( datas[0], new FixedSetting.Tuner(
				
				datas[0],
				datas[3],
				new FixedSetting.Tuner.TextData(
				
					datas[1],
					datas[2],
				
					datas[23],
					datas[24]

					
					),
					new FixedSetting.Tuner.TunerData(
					
						int.Parse(datas[4]),
						int.Parse(datas[5]),
						int.Parse(datas[6]),
						(FixedSetting.Tuner.Type)(int.Parse(datas[8])),
						(mParams.RANK)int.Parse(datas[13]),
						(mParams.Attribution)(int.Parse(datas[10])),
						datas[11],
						datas[14],
						datas[15],
						datas[16],
						datas[17],

						datas[18],
						datas[19],
						datas[20],
						datas[21],
						datas[22]
						
						)
						)
						);
				
				
			}
		}

		public static void Add (string text) {
			
			string[] st = CSV.Parser.ParseText(text);
			
			foreach(string s in st){
				
				if(string.IsNullOrEmpty(s))continue;
				
				string[] datas = CSV.Parser.SplitCsvLine(s);
				
				if(string.IsNullOrEmpty(datas[8])) continue;
				
				if(Data.ContainsKey(datas[0])) continue;
				
				Data.Add( datas[0], new FixedSetting.Tuner(
				
				datas[0],
				datas[3],
				new FixedSetting.Tuner.TextData(
				
					datas[1],
					datas[2],
				
					datas[23],
					datas[24]

					
					),
					new FixedSetting.Tuner.TunerData(
					
						int.Parse(datas[4]),
						int.Parse(datas[5]),
						int.Parse(datas[6]),
						(FixedSetting.Tuner.Type)(int.Parse(datas[8])),
						(mParams.RANK)int.Parse(datas[13]),
						(mParams.Attribution)(int.Parse(datas[10])),
						datas[11],
						datas[14],
						datas[15],
						datas[16],
						datas[17],

						datas[18],
						datas[19],
						datas[20],
						datas[21],
						datas[22]
						
						)
						)
						);
				
				
			}
		}

		/// <summary>
		/// Every restriction is optional: attribution NONE, an empty group or an empty charaIDs
		/// list accepts any value. For example, a tuner with attribution NONE, an empty group and
		/// one ID in charaIDs matches only that character. An unknown tunerID returns false.
		/// </summary>
		public static bool Match (string tunerID, string charaID, string groupID, mParams.Attribution att) {
			
			if(!Data.ContainsKey(tunerID)) return false;
			
			
			if(Data[tunerID].tuner.attribution != mParams.Attribution.NONE){
				if(att != Data[tunerID].tuner.attribution){
					return false;
				}
			}

			if(!string.IsNullOrEmpty(Data[tunerID].tuner.group)){
				if(groupID != Data[tunerID].tuner.group){
					return false;
				}
			}
			
			// When no charaID is given, a tuner limited to certain characters does not match.
			if(Data[tunerID].tuner.charaIDs.Count > 0){
				if(!Data[tunerID].tuner.charaIDs.Contains(charaID)) {
					return false;
				}
			}
			return true;
		}
	}
}

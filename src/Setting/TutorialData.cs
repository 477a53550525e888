/*
 * Loads tutorial steps from CSV into a static dictionary that maps a tutorial ID to the list of
 * its rows. Init reads the file at CSVData.TutorialDataPath. Add parses text passed in but does
 * nothing once Data holds any entry, so it fills the table only when nothing has been loaded yet.
 * Both turn each row into a FixedSetting.Tutorial and append it to the list for its ID.
 */
using UnityEngine;

using static FixedSetting;
using System.Collections.Generic;

namespace Setting{
	public static class TutorialData{
		/// <summary>
		/// Several rows may share an ID, and each becomes one more entry in that ID's list, in the
		/// order the rows were read. Nothing here sorts by the step number in column 1 or drops
		/// repeated rows.
		/// </summary>
		public static Dictionary<string, List<FixedSetting.Tutorial>> Data = new Dictionary <string, List<FixedSetting.Tutorial>> ();
		
		public static void Init () {
			
			string[] st = CSV.Parser.Parse(CSVData.TutorialDataPath);
			
			foreach(string s in st){
				
				if(string.IsNullOrEmpty(s))continue;
				
				string[] datas = CSV.Parser.SplitCsvLine(s);
				
				// Rows with an empty column 3, 5 or 7 are skipped. Columns 1, 9 and 10 to 21 go
				// through int.Parse unchecked, so an empty or non-numeric value there throws and
				// stops the load, with rows already added kept.
				if(string.IsNullOrEmpty(datas[3])) continue;
				
				if(string.IsNullOrEmpty(datas[5])) continue;
				
				if(string.IsNullOrEmpty(datas[7])) continue;
				
				// The first row for an ID creates its list; later rows for the same ID take the
				// else branch and append.
				if(!Data.ContainsKey(datas[0])) {
					List<FixedSetting.Tutorial> temp = new List<FixedSetting.Tutorial>();
					// Columns 10 to 21 form six x,y pairs. The z values are fixed at 0, -10 and 1
					// for the first, second and third vector of each group of three. Column 5
					// becomes a flag that is true only for values above 0, so 0 or a negative
					// number gives false.
					temp.Add(new FixedSetting.Tutorial(

						datas[0],
						int.Parse(datas[1]),

						new FixedSetting.Tutorial.TextData(

							datas[24],
							datas[25],
							datas[26],
							datas[27]
							
						),
						new FixedSetting.Tutorial.TutorialData(
						
							(TutorialController.Type)int.Parse(datas[3]),
							(int.Parse(datas[5])>0),
							(TutorialController.WindowPosition)int.Parse(datas[7]),
							(TutorialController.CharaPosition)int.Parse(datas[9]),
							
							new Vector3(int.Parse(datas[10]), int.Parse(datas[11]), 0f),
							new Vector3(int.Parse(datas[12]), int.Parse(datas[13]), -10f),
							new Vector3(int.Parse(datas[14]), int.Parse(datas[15]), 1f),

							new Vector3(int.Parse(datas[16]), int.Parse(datas[17]), 0f),
							new Vector3(int.Parse(datas[18]), int.Parse(datas[19]), -10f),
							new Vector3(int.Parse(datas[20]), int.Parse(datas[21]), 1f),

							datas[22],
							datas[23]
							)
							)
							);
						
					Data.Add( datas[0], temp);
				}else{
				
					// Same construction as above, for a row whose ID already has a list.
					Data[datas[0]].Add(new FixedSetting.Tutorial(
						datas[0],
						int.Parse(datas[1]),
						
						new FixedSetting.Tutorial.TextData(
						
							datas[24],
							datas[25],
							datas[26],
							datas[27]
							
							),
							new FixedSetting.Tutorial.TutorialData(
							
								(TutorialController.Type)int.Parse(datas[3]),
								(int.Parse(datas[5])>0),
								(TutorialController.WindowPosition)int.Parse(datas[7]),
								(TutorialController.CharaPosition)int.Parse(datas[9]),
								
								new Vector3(int.Parse(datas[10]), int.Parse(datas[11]), 0f),
								new Vector3(int.Parse(datas[12]), int.Parse(datas[13]), -10f),
								new Vector3(int.Parse(datas[14]), int.Parse(datas[15]), 1f),
								
								new Vector3(int.Parse(datas[16]), int.Parse(datas[17]), 0f),
								new Vector3(int.Parse(datas[18]), int.Parse(datas[19]), -10f),
								new Vector3(int.Parse(datas[20]), int.Parse(datas[21]), 1f),
								
								datas[22],
								datas[23]
								)
								)
								);
				}
				
			}
			
		}

		public static void Add (string text) {
			
			// Returns before parsing if Data already has any entry, so once Init or an earlier Add
			// has loaded anything, further text is ignored.
			if(Data.Count > 0)return;

			string[] st = CSV.Parser.ParseText(text);
			
			foreach(string s in st){
				
				if(string.IsNullOrEmpty(s))continue;
				
				string[] datas = CSV.Parser.SplitCsvLine(s);
				
				if(string.IsNullOrEmpty(datas[3])) continue;
				
				if(string.IsNullOrEmpty(datas[5])) continue;
				
				if(string.IsNullOrEmpty(datas[7])) continue;
				
				// Same grouping and field mapping as Init.
				if(!Data.ContainsKey(datas[0])) {
					List<FixedSetting.Tutorial> temp = new List<FixedSetting.Tutorial>();
					temp.Add(new FixedSetting.Tutorial(

						datas[0],
						int.Parse(datas[1]),

						new FixedSetting.Tutorial.TextData(

							datas[24],
							datas[25],
							datas[26],
							datas[27]
							
						),
						new FixedSetting.Tutorial.TutorialData(
						
							(TutorialController.Type)int.Parse(datas[3]),
							(int.Parse(datas[5])>0),
							(TutorialController.WindowPosition)int.Parse(datas[7]),
							(TutorialController.CharaPosition)int.Parse(datas[9]),
							
							new Vector3(int.Parse(datas[10]), int.Parse(datas[11]), 0f),
							new Vector3(int.Parse(datas[12]), int.Parse(datas[13]), -10f),
							new Vector3(int.Parse(datas[14]), int.Parse(datas[15]), 1f),

							new Vector3(int.Parse(datas[16]), int.Parse(datas[17]), 0f),
							new Vector3(int.Parse(datas[18]), int.Parse(datas[19]), -10f),
							new Vector3(int.Parse(datas[20]), int.Parse(datas[21]), 1f),

							datas[22],
							datas[23]
							)
							)
							);
						
					Data.Add( datas[0], temp);
				}else{
				
					Data[datas[0]].Add(new FixedSetting.Tutorial(
						datas[0],
						int.Parse(datas[1]),
						
						new FixedSetting.Tutorial.TextData(
						
							datas[24],
							datas[25],
							datas[26],
							datas[27]
							
							),
							new FixedSetting.Tutorial.TutorialData(
							
								(TutorialController.Type)int.Parse(datas[3]),
								(int.Parse(datas[5])>0),
								(TutorialController.WindowPosition)int.Parse(datas[7]),
								(TutorialController.CharaPosition)int.Parse(datas[9]),
								
								new Vector3(int.Parse(datas[10]), int.Parse(datas[11]), 0f),
								new Vector3(int.Parse(datas[12]), int.Parse(datas[13]), -10f),
								new Vector3(int.Parse(datas[14]), int.Parse(datas[15]), 1f),
								
								new Vector3(int.Parse(datas[16]), int.Parse(datas[17]), 0f),
								new Vector3(int.Parse(datas[18]), int.Parse(datas[19]), -10f),
								new Vector3(int.Parse(datas[20]), int.Parse(datas[21]), 1f),
								
								datas[22],
								datas[23]
								)
								)
								);
				}
				
			}
			
		}
	}
}

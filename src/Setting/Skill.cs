/*
 * Loads skill definitions from CSV rows into a static dictionary keyed by each row's first column.
 * Init reads the file at CSVData.SkillDataPath and Add parses text passed in. Both apply the same
 * row rules, and because an existing key is skipped, whichever load comes first keeps a given ID.
 */
using UnityEngine;
using System.Collections.Generic;
using static FixedSetting;

namespace Setting{
	public static class Skill{
		
		/// <summary>
		/// Shared by Init and Add and not cleared here, so repeated loads only add IDs not yet
		/// present.
		/// </summary>
		public static Dictionary <string, FixedSetting.Skill > Data = new Dictionary <string, FixedSetting.Skill > ();
		public static void Init () {
			
			string[] st = CSV.Parser.Parse(CSVData.SkillDataPath);
			
			foreach(string s in st){

				if(string.IsNullOrEmpty(s))continue;
				
				
				
				string[] datas = CSV.Parser.SplitCsvLine(s);

				// A row with an empty column 6, 13 or 15 is skipped before any parsing. Columns 7
				// to 11, 17, 19, 22, 24, 26 and 28 are not checked, so int.Parse throws on empty
				// or non-numeric text there and ends the load, with rows already added kept.
				if(string.IsNullOrEmpty(datas[6]))
				{
					continue;
				}

				if(string.IsNullOrEmpty(datas[13]))
				{
					continue;
				}

				if(string.IsNullOrEmpty(datas[15]))
				{
					continue;
				}

					
				if(Data.ContainsKey(datas[0])) continue;

				
				// Column 17 is parsed twice: once as the attribution and once as the index into
				// mParams.attributionColor, so its value must also be present there.
				Data.Add( datas[0], new FixedSetting.Skill(
				
				datas[0],
				datas[3],
				new FixedSetting.Skill.TextData(
				
					datas[1],
					datas[2],
				
					datas[30],
					datas[31],
					datas[32],
					datas[33]
					
					),
					new FixedSetting.Skill.SkillData(
					
						datas[4],
						(FixedSetting.Skill.Type)int.Parse(datas[6]),
						int.Parse(datas[7]),
						int.Parse(datas[8]),
						int.Parse(datas[9]),
						int.Parse(datas[10]),
						int.Parse(datas[11]),
						(mParams.Target)int.Parse(datas[13]),
						(FixedSetting.Skill.Target)int.Parse(datas[15]),
						(mParams.Attribution)int.Parse(datas[17]),
						(mParams.StatusEffect)int.Parse(datas[19]),
						datas[29],
						datas[34]
						
		
						),
						new FixedSetting.Skill.SoundData(
							datas[20],
							(FixedSetting.Skill.SoundTiming)int.Parse(datas[22])
							
							),
							new FixedSetting.Skill.EffectData(
								datas[23],
								int.Parse(datas[24]),
								mParams.attributionColor[int.Parse(datas[17])],
								(FixedSetting.Skill.AnimationType)int.Parse(datas[26]),
								(FixedSetting.Skill.AnimationPosition)int.Parse(datas[28])
								
								)
								
								)
								);
				
					
			}
			
			
			
			
		}

		/// <summary>
		/// Same row rules and field mapping as Init, but takes CSV text directly instead of a file
		/// path.
		/// </summary>
		public static void Add (string text) {
			
			
			string[] st = CSV.Parser.ParseText(text);
			
			foreach(string s in st){
				
				if(string.IsNullOrEmpty(s))continue;
				
				
				
				string[] datas = CSV.Parser.SplitCsvLine(s);

				if(string.IsNullOrEmpty(datas[6]))
				{
					continue;
				}

				if(string.IsNullOrEmpty(datas[13]))
				{
					continue;
				}

				if(string.IsNullOrEmpty(datas[15]))
				{
					continue;
				}

					
				if(Data.ContainsKey(datas[0])) continue;

				
				Data.Add( datas[0], new FixedSetting.Skill(
				
				datas[0],
				datas[3],
				new FixedSetting.Skill.TextData(
				
					datas[1],
					datas[2],
				
					datas[30],
					datas[31],
					datas[32],
					datas[33]
					
					),
					new FixedSetting.Skill.SkillData(
					
						datas[4],
						(FixedSetting.Skill.Type)int.Parse(datas[6]),
						int.Parse(datas[7]),
						int.Parse(datas[8]),
						int.Parse(datas[9]),
						int.Parse(datas[10]),
						int.Parse(datas[11]),
						(mParams.Target)int.Parse(datas[13]),
						(FixedSetting.Skill.Target)int.Parse(datas[15]),
						(mParams.Attribution)int.Parse(datas[17]),
						(mParams.StatusEffect)int.Parse(datas[19]),
						datas[29],
						datas[34]
						
		
						),
						new FixedSetting.Skill.SoundData(
							datas[20],
							(FixedSetting.Skill.SoundTiming)int.Parse(datas[22])
							
							),
							new FixedSetting.Skill.EffectData(
								datas[23],
								int.Parse(datas[24]),
								mParams.attributionColor[int.Parse(datas[17])],
								(FixedSetting.Skill.AnimationType)int.Parse(datas[26]),
								(FixedSetting.Skill.AnimationPosition)int.Parse(datas[28])
								
								)
								
								)
								);
				
					
			}
			
			
		}
	}
}

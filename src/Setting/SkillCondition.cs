/*
 * Loads skill trigger conditions from CSV into a static dictionary and evaluates them against
 * battle state. Init and Add fill Data with the same row rules. isGo looks up a condition by ID
 * and combines the results of check over its entries, requiring either all of them or any one of
 * them. check tests a single entry against the life values of the acting and opposing characters.
 * It can also test the group IDs or attributes of equipment held by the acting character and its
 * allies, leaving out the equipment being evaluated.
 */
using UnityEngine;
using System.Collections.Generic;
using static FixedSetting;

namespace Setting{
	public static class SkillCondition{
		
		/// <summary>
		/// Keyed by column 0; the first row loaded for an ID is kept, since later duplicates are
		/// skipped.
		/// </summary>
		public static Dictionary <string, FixedSetting.SkillCondition > Data = new Dictionary <string, FixedSetting.SkillCondition > ();

		public static void Init () {
			
			string[] st = CSV.Parser.Parse(CSVData.SkillConditionPath);
			
			foreach(string s in st){
				if(string.IsNullOrEmpty(s))continue;
				
				
				
				string[] datas = CSV.Parser.SplitCsvLine(s);
				
				
				// Only columns 5 and 7 are checked for emptiness. Columns 8, 11, 12, 15 and 16 go
				// through int.Parse unchecked, so an empty or non-numeric value there throws and
				// ends the load, with rows already added kept.
				if(string.IsNullOrEmpty(datas[5])) continue;
				
				if(string.IsNullOrEmpty(datas[7])) continue;
				
				if(Data.ContainsKey(datas[0])) continue;
				
				// After the ConditionType from column 5, columns 7 to 9, 11 to 13 and 15 to 17
				// each supply a type, an integer and a string, passed as three groups.
				Data.Add( datas[0], new FixedSetting.SkillCondition(
				
				datas[0],
				datas[3],
				new FixedSetting.SkillCondition.TextData(
				
					datas[1],
					datas[2],
				
					datas[18],
					datas[19]
					
					),
					new FixedSetting.SkillCondition.ConditionData(
						(FixedSetting.SkillCondition.ConditionType)int.Parse(datas[5]),
							(FixedSetting.SkillCondition.Type)int.Parse(datas[7]),
						int.Parse(datas[8]),
						datas[9],
							(FixedSetting.SkillCondition.Type)int.Parse(datas[11]),
						int.Parse(datas[12]),
						datas[13],
							(FixedSetting.SkillCondition.Type)int.Parse(datas[15]),
						int.Parse(datas[16]),
						datas[17]
						)
						)
						);
				
					
			}
			
			
			
			
		}

		/// <summary>
		/// Same row rules as Init, parsing CSV text passed in rather than the file at
		/// CSVData.SkillConditionPath.
		/// </summary>
		public static void Add (string text) {
			
			
			string[] st = CSV.Parser.ParseText(text);
			
			foreach(string s in st){
				if(string.IsNullOrEmpty(s))continue;
				
				
				
				string[] datas = CSV.Parser.SplitCsvLine(s);
				
				
				if(string.IsNullOrEmpty(datas[5])) continue;
				
				if(string.IsNullOrEmpty(datas[7])) continue;
				
				if(Data.ContainsKey(datas[0])) continue;
				
				Data.Add( datas[0], new FixedSetting.SkillCondition(
				
				datas[0],
				datas[3],
				new FixedSetting.SkillCondition.TextData(
				
					datas[1],
					datas[2],
				
					datas[18],
					datas[19]
					
					),
					new FixedSetting.SkillCondition.ConditionData(
						(FixedSetting.SkillCondition.ConditionType)int.Parse(datas[5]),
							(FixedSetting.SkillCondition.Type)int.Parse(datas[7]),
						int.Parse(datas[8]),
						datas[9],
							(FixedSetting.SkillCondition.Type)int.Parse(datas[11]),
						int.Parse(datas[12]),
						datas[13],
							(FixedSetting.SkillCondition.Type)int.Parse(datas[15]),
						int.Parse(datas[16]),
						datas[17]
						)
						)
						);
				
					
			}
			
			
		}

		/// <summary>
		/// Returns true when the ID is empty or unknown, or when its condition has no entries, so a
		/// skill without a usable condition is allowed. me and enemy are passed to check twice, as
		/// the life-comparison pair and again as myChara and enemyChara.
		/// </summary>
		public static bool isGo (string id, EquipmentData equip, CharaData me, CharaData enemy, CharaData[] myCharas, CharaData[] enemyCharas) {

			if(string.IsNullOrEmpty(id) || !Data.ContainsKey(id)) return true;

			bool res;

			// AND mode evaluates every entry with &= and no early exit, so all checks run even
			// after one fails; the result is true only when all pass.
			if(Data[id].condition.conditonType == FixedSetting.SkillCondition.ConditionType.AND){
				res = true;

				if(Data[id].condition.data != null && Data[id].condition.data.Count > 0){
					foreach(FixedSetting.SkillCondition.ConditionData.ConditionMeta cm in Data[id].condition.data){
						res &= check(cm, equip, me, enemy, me, enemy, myCharas, enemyCharas);
					}
				}else return true;

				return res;
			}
			
			// Any ConditionType other than AND acts as OR: the first passing entry returns true,
			// and false comes back only if none passes.
			if(Data[id].condition.data != null && Data[id].condition.data.Count > 0){
				foreach(FixedSetting.SkillCondition.ConditionData.ConditionMeta cm in Data[id].condition.data){
					if(check(cm, equip, me, enemy, me, enemy, myCharas, enemyCharas)){
						return true;
					}
				}
			}else return true;

			return false;
		}


		public static bool check(FixedSetting.SkillCondition.ConditionData.ConditionMeta metaData, EquipmentData equip, CharaData me, CharaData enemy, CharaData myChara, CharaData enemyChara, CharaData[] myCharas, CharaData[] enemyCharas){

			// LifeLess and LifeGreater are inclusive, so a life equal to intData passes both.
			if(metaData.type == FixedSetting.SkillCondition.Type.LifeLess){
				if(me.life <= metaData.intData){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.LifeGreater){
				if(me.life >= metaData.intData){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.LifeLower){
				if(me.life < enemy.life){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.LifeHigher){
				if(me.life > enemy.life){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.LifeLowerAndRangeLess){
				if(me.life < enemy.life && Mathf.Abs(me.life - enemy.life) <= metaData.intData){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.LifeLowerAndRangeGreater){
				if(me.life < enemy.life && Mathf.Abs(me.life - enemy.life) >= metaData.intData){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.LifeHigherAndRangeLess){
				if(me.life > enemy.life && Mathf.Abs(me.life - enemy.life) <= metaData.intData){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.LifeHigherAndRangeGreater){
				if(me.life > enemy.life && Mathf.Abs(me.life - enemy.life) >= metaData.intData){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.MyLifeIsMax){
				if(me.life >= me.maxLife){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.EnemyLifeIsMax){
				if(enemy.life >= enemy.maxLife){
					return true;
				}else{
					return false;
				}
			}else if(metaData.type == FixedSetting.SkillCondition.Type.IncludeGroup){
				for(int i = 0; i < myChara.equipment.Count; i++){
					if(equip.URI == myChara.equipment[i].URI) continue;
					if(myChara.equipment[i].groupID == metaData.stringData){
						return true;
					}
				}

				if(myCharas != null && myCharas.Length > 0){
					for(int i = 0; i < myCharas.Length; i++){

						
						for(int j = 0; j < myCharas[i].equipment.Count; j++){
							
							if(equip.URI == myCharas[i].equipment[j].URI) continue;
							
							if(myCharas[i].equipment[j].groupID == metaData.stringData){
								return true;
							}
						}

					}
				}

				return false;
			}else if(metaData.type == FixedSetting.SkillCondition.Type.ExcludeGroup){
				for(int i = 0; i < myChara.equipment.Count; i++){
					
					if(equip.URI == myChara.equipment[i].URI) continue;
					
					if(myChara.equipment[i].groupID == metaData.stringData){
						return false;
					}
				}
				if(myCharas != null && myCharas.Length > 0){
					for(int i = 0; i < myCharas.Length; i++){

						
						for(int j = 0; j < myCharas[i].equipment.Count; j++){
							
							if(equip.URI == myCharas[i].equipment[j].URI) continue;
							
							if(myCharas[i].equipment[j].groupID == metaData.stringData){
								return false;
							}
						}
						
					}
				}
				return true;
			}else if(metaData.type == FixedSetting.SkillCondition.Type.AllGroup){
				for(int i = 0; i < myChara.equipment.Count; i++){
					
					if(equip.URI == myChara.equipment[i].URI) continue;
					
					if(myChara.equipment[i].groupID != metaData.stringData){
						return false;
					}
				}
				if(myCharas != null && myCharas.Length > 0){
					for(int i = 0; i < myCharas.Length; i++){
						for(int j = 0; j < myCharas[i].equipment.Count; j++){
							
							if(equip.URI == myCharas[i].equipment[j].URI) continue;
							
							if(myCharas[i].equipment[j].groupID != metaData.stringData){
								return false;
							}
						}
					}
				}
				return true;
			}else if(metaData.type == FixedSetting.SkillCondition.Type.IncludeAttribute){
				for(int i = 0; i < myChara.equipment.Count; i++){
					if(equip.URI == myChara.equipment[i].URI) continue;
					if((int)myChara.equipment[i].attribution == metaData.intData){
						return true;
					}
				}
				
				if(myCharas != null && myCharas.Length > 0){
					for(int i = 0; i < myCharas.Length; i++){
						for(int j = 0; j < myCharas[i].equipment.Count; j++){
							if(equip.URI == myCharas[i].equipment[j].URI) continue;
							if((int)myCharas[i].equipment[j].attribution == metaData.intData){
								return true;
							}
						}
					}
				}
				
				return false;
			}else if(metaData.type == FixedSetting.SkillCondition.Type.ExcludeAttribute){
				for(int i = 0; i < myChara.equipment.Count; i++){
					
					if(equip.URI == myChara.equipment[i].URI) continue;
					
					if((int)myChara.equipment[i].attribution == metaData.intData){
						return false;
					}
				}
				if(myCharas != null && myCharas.Length > 0){
					for(int i = 0; i < myCharas.Length; i++){
						for(int j = 0; j < myCharas[i].equipment.Count; j++){
							if(equip.URI == myCharas[i].equipment[j].URI) continue;
							if((int)myCharas[i].equipment[j].attribution == metaData.intData){
								return false;
							}
						}
					}
				}
				return true;
			}else if(metaData.type == FixedSetting.SkillCondition.Type.AllAttribute){
				for(int i = 0; i < myChara.equipment.Count; i++){
					
					if(equip.URI == myChara.equipment[i].URI) continue;
					
					if((int)myChara.equipment[i].attribution != metaData.intData){
						return false;
					}
				}
				if(myCharas != null && myCharas.Length > 0){
					for(int i = 0; i < myCharas.Length; i++){
						for(int j = 0; j < myCharas[i].equipment.Count; j++){
							if(equip.URI == myCharas[i].equipment[j].URI) continue;
							if((int)myCharas[i].equipment[j].attribution != metaData.intData){
								return false;
							}
						}
					}
				}
				return true;
			}

			// A type not handled above passes, so an unrecognized type does not block the skill.
			return true;
		}
	}
}

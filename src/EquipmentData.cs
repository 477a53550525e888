/*
 * Wraps one stored equipment object (a KiiWrapperObject holding ID, Exp, Plus, ParentID, URI and
 * an Ability id list) and derives display fields and battle stats from the master table
 * Setting.Equipment.Data keyed by that ID. Constructors and Restruct run a fixed pipeline:
 * setLeader, setAbilityData, setParamater, setAbilityParams, setSkillData, each reading fields the
 * step before it set. Static helpers write equipment as "URI:ID:ParentID:Exp:abilities:Plus"
 * records joined by "|", parse them back, and create a new user's starting equipment and
 * abilities. The nested AbilityData and SkillData carry per-ability and per-skill battle state,
 * and ChargeData queues skills with its head as the current charge skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EquipmentData {

	public enum Type{
		Normal,	//通常装備
		Rare	//レア装備
	}

	/// <summary>
	/// Slot numbers that a list passes when it loads an item outside a party.
	/// </summary>
	public static class LoadMode {
		/// <summary>
		/// Because this value is not 0, setLeader leaves isLeader false for it, so the leader
		/// ability is kept out of the ability list.
		/// </summary>
		public const int Simple = 1;
	}

	//Kii保存データ
	public KiiWrapperObject data;

	//編成データ
	public bool isLeader;			//リーダースロットか
	/// <summary>
	/// Slot 0 is the leader slot; setLeader derives isLeader from this value.
	/// </summary>
	public int number;				//スロット位置

	//上書きデータ
	public string tmpImage;			//一時的に変更する画像ファイル名
	public Type type;				//通常装備・レア装備を判別
	
	//パラメーター
	public int perf;
	/// <summary>
	/// After setParamater only the element matching attribution holds atk and the other four are 0;
	/// setAbilityParams may then raise the matching one.
	/// </summary>
	public int light;
	public int dark;
	public int fire;
	public int water;
	public int leaf;

	/// <summary>
	/// Base values from setParamater, before ability bonuses; setAbilityParams passes them to
	/// mParams.upAbilityPoint next to the current values.
	/// </summary>
	public int perfParam;
	public int lightParam;
	public int darkParam;
	public int fireParam;
	public int waterParam;
	public int leafParam;

	public int atk;
	public int atkParams;
	
	/// <summary>
	/// Comes from the master abilitySlotMax, or 1 when ID is not in the master table.
	/// </summary>
	public int abilitySlot;

	//スキル
	public List<SkillData> skill;
	//アビリティ
	public List<AbilityData> ability;
	//リーダーアビリティ
	public AbilityData leaderAbility;
	//オリジンのアビリティデータ
	public List<AbilityData> abilityOrigin;

	//チャージスキルデータ
	public ChargeData charge;

	/// <summary>
	/// データクラス
	/// </summary>
	/// <param name="data">装備データ</param>
	/// <param name="number">パーティ内位置</param>
	public EquipmentData (KiiWrapperObject data, int number){
		// Order matters: setAbilityData needs isLeader from setLeader, setAbilityParams adjusts
		// the atk that setParamater computed, and setSkillData walks the ability list that
		// setAbilityData built.
		this.data = data;

		setLeader(number);
		setAbilityData(abilityData);
		// setParamater computes the plus bonus from this.plus, so the stored Plus field is what
		// counts here.
		setParamater(level, maxLevel, plus);
		setAbilityParams();
		setSkillData();
	}

	public EquipmentData (int number){
		// Empty slot: isSet returns false, and the properties that read data must not be used
		// until data is assigned.
		this.data = null;
		setLeader(number);
	}

	/// <param name="id">マスタデータID名</param>
	public EquipmentData (string id, long exp = 0, int plus = 0){
		// Builds an object in the DummyUserList bucket that this constructor does not save; URI is
		// set to the id, so the URI getter returns the id instead of parsing the object's address.
		data = KiiWrapper.Bucket(Setting.Bucket.App.DummyUserList).NewKiiObject();
		data["ID"] = id;
		data["ParentID"] = string.Empty;
		data["Exp"] = exp;
		data["URI"] = id;
		data["Plus"] = plus;
		// id must be a key of Setting.Equipment.Data, which is indexed here without a check.
		data["Ability"] = string.Join(",", Setting.Equipment.Data[id].equipment.abilityList.ToArray());

		// Slot 1 is not the leader slot, so leaderAbility is built but not added to the ability
		// list.
		setLeader (1);
		setAbilityData(abilityData);
		setParamater(level, maxLevel, this.plus);
		setAbilityParams();
		setSkillData();
	}

	/// <summary>
	/// Same as the id-only constructor, but the URI field is taken from uri.
	/// </summary>
	public EquipmentData (string id, string uri, long exp, int plus){
		data = KiiWrapper.Bucket(Setting.Bucket.App.DummyUserList).NewKiiObject();
		data["ID"] = id;
		data["ParentID"] = string.Empty;
		data["Exp"] = exp;
		data["URI"] = uri;
		data["Plus"] = plus;
		data["Ability"] = string.Join(",", Setting.Equipment.Data[id].equipment.abilityList.ToArray());
		
		setLeader (1);
		setAbilityData(abilityData);
		setParamater(level, maxLevel, this.plus);
		setAbilityParams();
		setSkillData();
	}

	/// <summary>
	/// A non-empty parentID that differs from the current user's ID makes isSupport true.
	/// </summary>
	public EquipmentData (string id, long exp, int plus, string parentID){
		data = KiiWrapper.Bucket(Setting.Bucket.App.DummyUserList).NewKiiObject();
		data["ID"] = id;
		data["ParentID"] = parentID;
		data["Exp"] = exp;
		data["URI"] = id;
		data["Plus"] = plus;
		data["Ability"] = string.Join(",", Setting.Equipment.Data[id].equipment.abilityList.ToArray());
		
		setLeader (1);
		setAbilityData(abilityData);
		setParamater(level, maxLevel, this.plus);
		setAbilityParams();
		setSkillData();
	}

	public string URI{
		get{
			// A stored URI field wins; otherwise the last path segment of the object's address is
			// used, so ".../objects/k1" gives "k1".
			if(data.Has("URI")){
				return data.GetString("URI");
			}
			var list = data.Uri.ToString().Split("/"[0]);
			return list[list.Length-1];
		}
		set{
			data["URI"] = value;
		}
	}

	public string ID{
		get{
			return data.GetString("ID");
		}
		set{
			data["ID"] = value;
		}
	}

	public string parentID{
		get{
			return data.GetString("ParentID");
		}
		set{
			data["ParentID"] = value;
		}
	}

	public bool isSupport {
		get{
			// Support equipment is equipment whose ParentID is set and names a user other than
			// mResource.User.
			return !string.IsNullOrEmpty(data.GetString("ParentID")) && mResource.User.ID != data.GetString("ParentID");
		}
	}

	public long time{
		get{
			// With no CreateTime this returns 0, so isNew stays false unless Setting.Main.NewTime
			// exceeds the current Unix time.
			if(!data.Has("CreateTime")){
				return 0;
			}
			return data.GetLong("CreateTime");
		}
	}

	public bool isNew{
		get{
			// True while fewer than NewTime units have passed since CreateTime; InitData backdates
			// CreateTime by NewTime, so starting equipment is never new.
			return mUtil.DateTime2UnixTime(DateTime.UtcNow) < time + Setting.Main.NewTime;
		}
	}

	public long exp{
		get{
			return data.GetLong("Exp");
		}
		set{
			data["Exp"] = value;
		}
	}
	
	public int plus{
		get{
			if(!data.Has("Plus")){
				return 0;
			}
			return data.GetInt("Plus");
		}
		set{
			data["Plus"] = value;
		}
	}
	
	public int level{
		// Computed from exp on each read, so changing exp changes level, but stats change only
		// after Restruct.
		get{return mParams.Exp2Level(exp);}
	}
	
	public bool isFav{
		get{
			if(!data.Has("Favorite")){
				return false;
			}
			return data.GetInt("Favorite") > 0;
		}
		set{
			// Stored as 1 or 0; the getter treats any value above 0 as a favorite.
			data["Favorite"] = value ? 1 : 0;
		}
	}

	//アビリティID保存文字列
	public string abilityData{
		get{
			return data.GetString("Ability");
		}
		set{
			data["Ability"] = value;
		}
	}

	public string name{
		get{
			if(!Setting.Equipment.Data.ContainsKey (ID)){
				return string.Empty;
			}
			// With plus 3 the name becomes the master name followed by " +3"; plus 0 shows the
			// bare name.
			if(plus > 0){
				return Setting.Equipment.Data[ID].text.name + " +" + plus;
			}
			return Setting.Equipment.Data[ID].text.name;
		}
	}

	public string image{
		get{
			// A non-empty tmpImage overrides the master image; largeImage does not consult
			// tmpImage.
			if(!string.IsNullOrEmpty(tmpImage)){
				return tmpImage;
			}

			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return string.Empty;
			}
			return Setting.Equipment.Data[ID].image;
		}
	}

	public string largeImage{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return string.Empty;
			}
			// The large image name is the master image name with "L" in front.
			return "L" + Setting.Equipment.Data[ID].image;
		}
	}

	public string atlas{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return string.Empty;
			}
			return Setting.Equipment.Data[ID].atlas;
		}
	}

	public Color color{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return Color.white;
			}
			return Setting.Equipment.Data[ID].color;
		}
	}

	public mParams.TALK talk{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				// Falls back to Male0001 when ID is not in the master table.
				return mParams.TALK.Male0001;
			}
			return (mParams.TALK)Setting.Equipment.Data[ID].text.talk;
		}
	}

	//特徴ID
	public string groupID{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return string.Empty;
			}
			return Setting.Equipment.Data[ID].equipment.groupID;
		}
	}

	//特徴名
	public string groupName{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return string.Empty;
			}
			return Setting.Equipment.Data[ID].equipment.groupName;
		}
	}

	//最大レベル
	public int maxLevel{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				// Unknown IDs get 1 here and in maxPlus, so later calculations still have a
				// non-zero bound.
				return 1;
			}
			return Setting.Equipment.Data[ID].equipment.maxLevel;
		}
	}

	//最大経験値
	public long maxExp{
		get{
			return mParams.Level2Exp(maxLevel);
		}
	}

	//最大プラス値
	public int maxPlus{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return 1;
			}
			return Setting.Equipment.Data[ID].equipment.plusMax;
		}
	}

	//レア
	public mParams.RANK rank{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return mParams.RANK.G;
			}
			return Setting.Equipment.Data[ID].equipment.rank;
		}
	}

	/// <summary>
	/// Reads the master rarity, while rank reads the master rank; both fall back to G.
	/// </summary>
	public mParams.RANK rariry{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return mParams.RANK.G;
			}
			return Setting.Equipment.Data[ID].equipment.rarity;
		}
	}

	//属性
	public mParams.Attribution attribution{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return mParams.Attribution.NONE;
			}
			return Setting.Equipment.Data[ID].equipment.attribution;
		}
	}

	public mParams.DropType dropType{
		get{
			if(!Setting.Equipment.Data.ContainsKey(ID)){
				return mParams.DropType.A;
			}
			return Setting.Equipment.Data[ID].equipment.dropType;
		}
	}

	public bool isSet(){
		// False for an empty slot built with no data, or for an object without an ID field.
		if(data == null || !data.Has("ID")){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns this so the call can be chained after a constructor.
	/// </summary>
	public EquipmentData setType(Type type){
		this.type = type;
		return this;
	}

	/// <summary>
	/// Call after changing exp, plus, number or the Ability string; it rebuilds the ability, skill
	/// and charge objects, so references held to the old ones go stale.
	/// </summary>
	public void Restruct(){
		setLeader (number);
		setAbilityData(abilityData);
		setParamater(level, maxLevel, plus);
		setAbilityParams();
		setSkillData();
	}

	public void Update(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save){
		// Saves the wrapped object at the given SaveLevel; none of the setters save by themselves.
		data.Save (level);
	}

	//リーダーかでパラメータの影響を適応させる
	public void setLeader(int number){
		this.number = number;
		// Only slot 0 is the leader; every other number, including negatives, is not.
		if(this.number == 0){
			isLeader = true;
		}
		else{
			isLeader = false;
		}
	}

	//装備アビリティデータを展開
	public void setAbilityData(string dataString){
		// Both lists are replaced on every call; when ID is unknown they stay empty and
		// leaderAbility keeps whatever it held before.
		ability = new List<AbilityData>();
		abilityOrigin = new List<AbilityData>();
		if(!Setting.Equipment.Data.ContainsKey(ID)){
			return;
		}

		int pos = 0;
		// pos numbers each AbilityData so SIDs differ; a known leader ability takes pos 0 and the
		// list abilities start at 1.
		if(Setting.Ability.Data.ContainsKey(Setting.Equipment.Data[ID].equipment.leaderAbility)){
			leaderAbility = new AbilityData(this, ID, Setting.Equipment.Data[ID].equipment.leaderAbility, pos++);
			if(isLeader){
				ability.Add (leaderAbility);
			}
		}
		
		// An empty Ability string leaves only the leader ability, and only in slot 0.
		if(string.IsNullOrEmpty(dataString)){
			return;
		}

		string[] idlist = dataString.Split(","[0]);
		for(int i = 0; i < idlist.Length; i++){
			// Ids missing from Setting.Ability.Data are dropped here, and so vanish from the
			// Ability string when updateAbilityData rewrites it.
			if(!Setting.Ability.Data.ContainsKey(idlist[i])){
				continue;
			}
			// Each id yields two objects with consecutive pos values: for "A1,A2" after a leader
			// ability, A1 gets 1 and 2 and A2 gets 3 and 4. The ability copy drives stats and
			// skills; abilityOrigin is what gets saved.
			ability.Add (new AbilityData(this, ID, idlist[i], pos++));
			abilityOrigin.Add (new AbilityData(this, ID, idlist[i], pos++));
		}
	}

	/// <summary>
	/// Rebuilds the Ability string from abilityOrigin, which never holds the leader ability, writes
	/// it to data and returns it.
	/// </summary>
	public string updateAbilityData(){
		List<string> list = new List<string>();
		foreach(AbilityData dat in abilityOrigin){
			list.Add (dat.ID);
		}
		abilityData = string.Join(",", list.ToArray());

		return abilityData;
	}

	//装備アビリティを属性なく展開し、
	public void setParamater(int level, int maxLevel, int plus){
		// perf is mParams.getPoint over level, maxLevel and the master perf and perfMax, plus the
		// plus value, limited by mUtil.range to 0 through plusMax, times plusPerf. With an unknown
		// ID, getPoint gets 1 and 1, and the plus bonus is multiplied by 0.
		perf = perfParam = mParams.getPoint(level, maxLevel, 
		    !Setting.Equipment.Data.ContainsKey(ID) ? 1 : Setting.Equipment.Data[ID].equipment.perf, 
		    !Setting.Equipment.Data.ContainsKey(ID) ? 1 : Setting.Equipment.Data[ID].equipment.perfMax
		    ) + mUtil.range(this.plus, 0, !Setting.Equipment.Data.ContainsKey(ID) ? 1 : Setting.Equipment.Data[ID].equipment.plusMax) * (!Setting.Equipment.Data.ContainsKey(ID) ? 0 : Setting.Equipment.Data[ID].equipment.plusPerf);
		// atk follows the same formula with the master atk, atkMax and plusAtk.
		atk = atkParams = mParams.getPoint(level, maxLevel, 
		     !Setting.Equipment.Data.ContainsKey(ID) ? 1 : Setting.Equipment.Data[ID].equipment.atk, 
		     !Setting.Equipment.Data.ContainsKey(ID) ? 1 : Setting.Equipment.Data[ID].equipment.atkMax) 
			+ mUtil.range(this.plus, 0, !Setting.Equipment.Data.ContainsKey(ID) ? 1 : Setting.Equipment.Data[ID].equipment.plusMax) * (!Setting.Equipment.Data.ContainsKey(ID) ? 0 : Setting.Equipment.Data[ID].equipment.plusAtk);

		// For a Fire item with atk 120, fire and fireParam become 120 and the other four elements
		// 0.
		light = lightParam = attribution == mParams.Attribution.Light ? atk : 0;
		dark  = darkParam  = attribution == mParams.Attribution.Dark  ? atk : 0;
		fire  = fireParam  = attribution == mParams.Attribution.Fire  ? atk : 0;
		water = waterParam = attribution == mParams.Attribution.Water ? atk : 0;
		leaf  = leafParam  = attribution == mParams.Attribution.Leaf  ? atk : 0;

		abilitySlot = !Setting.Equipment.Data.ContainsKey(ID) ? 1 : Setting.Equipment.Data[ID].equipment.abilitySlotMax;
	}

	//所持アビリティを展開
	public void setAbilityParams(){
		// ability holds the leader ability only in slot 0, so leader bonuses apply only there;
		// bonuses for parameters other than Atk are not applied in this loop.
		foreach(AbilityData ab in ability){
			// Only Params-type abilities change stats here. Skill-type abilities are handled in
			// setSkillData.
			if(ab.ability.ability.type != FixedSetting.Ability.Type.Params){
				continue;
			}
			if(ab.ability.ability.param == mParams.Paramater.Atk){
				// Each matching ability passes the already raised value, so several Atk abilities
				// stack, each with the unchanged base atkParams.
				atk = mParams.upAbilityPoint(atk, atkParams, ab.ability.ability.power);
				if(attribution == mParams.Attribution.Light){
					light = mParams.upAbilityPoint(light, lightParam, ab.ability.ability.power);
				}
				if(attribution == mParams.Attribution.Dark){
					dark = mParams.upAbilityPoint(dark, darkParam, ab.ability.ability.power);
				}
				if(attribution == mParams.Attribution.Fire){
					fire = mParams.upAbilityPoint(fire, fireParam, ab.ability.ability.power);
				}
				if(attribution == mParams.Attribution.Water){
					water = mParams.upAbilityPoint(water, waterParam, ab.ability.ability.power);
				}
				if(attribution == mParams.Attribution.Leaf){
					leaf = mParams.upAbilityPoint(leaf, leafParam, ab.ability.ability.power);
				}
			}
		}
	}

	//スキルデータ展開
	public void setSkillData(){
		// Recreates both collections, so earlier charge progress is lost unless
		// setChargeDataSaveString restores it afterwards.
		charge = new ChargeData();
		skill = new List<SkillData>(16);
		foreach(AbilityData ab in ability){
			// isSkill is also true for Combo and Fever abilities, but only the Skill type enters
			// the charge queue; skills queue in ability order, so the first one is current.
			if(!ab.isSkill || ab.ability.ability.type != FixedSetting.Ability.Type.Skill){
				continue;
			}
			charge.set (ab.skill);
			
			skill.Add (ab.skill);
		}
	}

	//指定属性パラメータ返し
	public int getParam(mParams.Attribution att){
		// Perf returns perf; any other attribution not listed, including NONE, yields 0.
		if(att == mParams.Attribution.Perf){
			return perf;
		}
		if(att == mParams.Attribution.Light){
			return light;
		}
		if(att == mParams.Attribution.Dark){
			return dark;
		}
		if(att == mParams.Attribution.Fire){
			return fire;
		}
		if(att == mParams.Attribution.Water){
			return water;
		}
		if(att == mParams.Attribution.Leaf){
			return leaf;
		}
		return 0;
	}

	public string getChargeDataSaveString(){
		// Empty when there are no charge skills; otherwise only the current head is saved.
		if(charge == null || charge.data.Count < 1){
			return string.Empty;
		}
		List<string> list = new List<string>(16);

		// The record is "SID,point" with point cut to an int, then Base64-encoded by mLayout; one
		// record means no "|" appears.
		list.Add(charge.data.Peek().SID + "," + (int)charge.data.Peek().point);
		return mLayout.String2Base64(string.Join("|", list.ToArray()));
	}

	/// <summary>
	/// Needs charge built by setSkillData first; a null charge makes this return without restoring
	/// anything.
	/// </summary>
	public void setChargeDataSaveString(string data){
		if(data == null || data.Length < 1 || charge == null){
			return;
		}

		data = mLayout.Base642String(data);

		// Each "SID,point" record rotates the queue until the matching skill is at the head and
		// sets its point there, so the saved skill becomes current again. With no match, Count
		// rotations return the queue to its order.
		List<string> list = new List<string>(data.Split("|"[0]));
		foreach(string str in list){
			if(charge.isGet()){
				int count = charge.data.Count;
				string targetName = str.Split(","[0])[0];
				for(int i = 0; i < count; i++){
					if(charge.get().SID == targetName){
						// int.Parse throws on a point field that is not an integer.
						charge.get().setPoint(int.Parse(str.Split(","[0])[1]));
						break;
					}
					SkillData skill = charge.data.Dequeue ();
					charge.data.Enqueue (skill);
				}
			}
		}
	}

	///////////////////////////////////////////////////////////
	//////////Init static System
	///////////////////////////////////////////////////////////
	/// <summary>
	/// 初期データをユーザデータのプロパティ値から導出
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="data">Data.</param>
	public static List<KiiWrapperObject> InitData(UserData data){
		// Creates and saves one object per starting equipment id and one per starting ability, but
		// returns only the equipment objects.
		List<KiiWrapperObject> list = new List<KiiWrapperObject>();

		//初期装備
		foreach(string id in Setting.InitUserData.FirstEquipment){
			KiiWrapperObject obj = data.Bucket (Setting.Bucket.User.EquipmentList).NewKiiObject();
			obj["ID"] = id;
			obj["ParentID"] = data.ID;
			obj["Set"] = true;
			obj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
			// Starting exp is the exp for the master iniLevel, so level reads back as that level.
			obj["Exp"] = mParams.Level2Exp(Setting.Equipment.Data[obj.GetString("ID")].equipment.iniLevel);
			
			obj["Plus"] = 0;
			// Backdated by NewTime so isNew is false for starting items.
			obj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow) - Setting.Main.NewTime;
			obj["Ability"] = string.Join(",", Setting.Equipment.Data[obj.GetString("ID")].equipment.abilityList.ToArray());

			obj["Name"] = Setting.Equipment.Data[obj.GetString("ID")].text.name;
			obj["Rank"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.rank;
			obj["Rarity"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.rarity;
			obj["Attribution"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.attribution;

			list.Add (obj);
			obj.Save();
		}

		//初期アビリティ
		foreach(string id in Setting.InitUserData.FirstAbility){
			KiiWrapperObject obj = data.Bucket (Setting.Bucket.User.AbilityList).NewKiiObject();
			// FirstAbility lists item IDs; the stored ID is the ability id that the item master
			// points to.
			obj["ID"] = Setting.Item.Data[id].item.dataID;
			obj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
			obj["Name"] = Setting.Ability.Data[obj.GetString("ID")].text.name;
			obj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow) - Setting.Main.NewTime;

			obj["Type"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.type;
			obj["Attribution"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.attribution;
			obj["Rank"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.rank;

			obj.Save();
		}

		return list;
	}

	/// <summary>
	/// KiiのURIからKiiObjectを取り出す
	/// </summary>
	/// <returns>The URI.</returns>
	/// <param name="key">Key.</param>
	public static Uri getURI(string key){
		// key is the object key, as returned by the URI getter, under the current user's
		// EquipmentList bucket.
		return new Uri(mResource.User.data.Uri + "/buckets/" + Setting.Bucket.User.EquipmentList + "/objects/" + key);
	}

	public static KiiWrapperObject getObject(string URI, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save){
		KiiWrapperObject item = KiiWrapperObject.CreateByUri(getURI(URI), level);
		if(item == null){
			// A null result from CreateByUri is turned into a bare Exception, so callers must
			// catch it.
			throw new Exception();
		}
		return item;
	}

	/// <summary>
	/// 装備データを保存用文字列に変換
	/// </summary>
	/// <returns>The <see cref="System.String"/>.</returns>
	/// <param name="data">Data.</param>
	public static string GetEquipment2String(List<EquipmentData> data){
		// Each item is written as URI:ID:ParentID:Exp:abilities:Plus, e.g. "k1:E01::1200:A1,A2:2";
		// items are joined with "|". Fields must not contain ":" or "|", since GetString2Equipment
		// splits on them.
		var listAll = new List<string>();
		foreach(EquipmentData d in data){
			var listAbility = new List<string>();
			foreach(AbilityData ab in d.abilityOrigin){
				listAbility.Add(ab.ID);
			}
			listAll.Add (d.URI + ":" + d.ID + ":" + d.parentID + ":" + d.exp + ":" + string.Join(",", listAbility.ToArray()) + ":" + d.plus);
		}
		return string.Join("|", listAll.ToArray());
	}

	/// <summary>
	/// 保存文字列から装備データを生成
	/// </summary>
	/// <returns>The equipment.</returns>
	public static List<EquipmentData> GetString2Equipment(string text){
		// Returns null, not an empty list, for empty text.
		if(string.IsNullOrEmpty(text)){
			return null;
		}
		List<EquipmentData> list = new List<EquipmentData>();
		int pos = 0;
		foreach(string data in text.Split("|"[0])){
			// Fields 0 to 4 are required; a record with only five fields gets Plus 0.
			string[] d = data.Split(":"[0]);

			KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject();
			obj["URI"] 			= d[0];
			obj["ID"] 			= d[1];
			obj["ParentID"] 	= d[2];
			obj["Exp"] 			= long.Parse(d[3]);
			obj["Ability"] 		= d[4];
			if(d.Length >= 6){
				obj["Plus"]			= int.Parse(d[5]);
			}
			else{
				obj["Plus"]		= 0;
			}

			// pos counts from 0, so the first record becomes the leader slot.
			list.Add (new EquipmentData(obj, pos++));
		}
		return list;
	}

	/// <summary>
	/// ダミー装備からデータ保存する文字列
	/// </summary>
	/// <returns>The equipment to string dummy.</returns>
	public static List<EquipmentData> GetString2EquipmentDummy(){
		// Builds a one-item party from a randomly chosen starting equipment at exp 0, parsed the
		// same way as GetString2Equipment, so the item sits in slot 0 as leader.
		string listData = InitEquipment2String(Setting.InitUserData.FirstEquipment[mResource.Random.range(0, Setting.InitUserData.FirstEquipment.Count-1)], 0);
		List<EquipmentData> list = new List<EquipmentData>();
		int pos = 0;
		foreach(string data in listData.Split("|"[0])){
			string[] d = data.Split(":"[0]);
			
			KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject();
			obj["URI"] 			= d[0];
			obj["ID"] 			= d[1];
			obj["ParentID"] 	= d[2];
			obj["Exp"] 			= long.Parse(d[3]);
			obj["Ability"] 		= d[4];
			if(d.Length >= 6){
				obj["Plus"]			= int.Parse(d[5]);
			}
			else{
				obj["Plus"]		= 0;
			}
			
			list.Add (new EquipmentData(obj, pos++));
		}
		return list;
	}
	
	/// <summary>
	/// 新装備データを保存用文字列へ変換して返す
	/// </summary>
	/// <returns>The equipment to string.</returns>
	/// <param name="ID">I.</param>
	/// <param name="level">Level.</param>
	/// <param name="ability">Ability.</param>
	/// <param name="baseLevel">Base level.</param>
	public static string InitEquipment2String(List<string> IDs, List<int> level, List<string> ability, int baseLevel){
		// Unknown or empty IDs are skipped; level and ability must have at least as many entries
		// as IDs because they are indexed by i.
		List<string> list = new List<string>();
		for(int i = 0; i < IDs.Count; i++){
			if(IDs.Count <= i){
				continue;
			}
			if(string.IsNullOrEmpty(IDs[i])){
				continue;
			}
			if(!Setting.Equipment.Data.ContainsKey(IDs[i])){
				continue;
			}
			list.Add (InitEquipment2String(IDs[i], 
			                               mParams.Level2Exp(mUtil.range(level[i] + baseLevel, 1, Setting.Equipment.Data[IDs[i]].equipment.maxLevel))
			                               , ability[i]
			                               ));
		}
		return string.Join ("|", list.ToArray());
	}

	/// <summary>
	/// 新装備データを保存用文字列へ変換
	/// </summary>
	/// <returns>The equipment to string.</returns>
	/// <param name="ID">I.</param>
	/// <param name="exp">Exp.</param>
	public static string InitEquipment2String(string ID, long exp){
		// The URI field is "DUMMY", ParentID is empty and Plus is 0.
		return "DUMMY:" + ID + "::" + exp + ":" + string.Join(",", Setting.Equipment.Data[ID].equipment.abilityList.ToArray()) + ":" + 0;
	}

	/// <summary>
	/// Inits the equipment2 string.
	/// </summary>
	/// <returns>The equipment2 string.</returns>
	/// <param name="ID">I.</param>
	/// <param name="exp">Exp.</param>
	/// <param name="ability">Ability.</param>
	public static string InitEquipment2String(string ID, long exp, string ability){
		// The extra ability follows the master list: master "A1,A2" with ability "X" gives
		// "A1,A2,X"; an empty ability adds nothing.
		return "DUMMY:" + ID + "::" + exp + ":" + string.Join(",", Setting.Equipment.Data[ID].equipment.abilityList.ToArray()) + (string.IsNullOrEmpty(ability) ? string.Empty : "," + ability) + ":" + 0;
	}

	/// <summary>
	/// 親データ付き装備データを保存用文字列へ変換
	/// </summary>
	/// <returns>The equipment2 string with parent.</returns>
	/// <param name="ID">I.</param>
	/// <param name="exp">Exp.</param>
	public static string InitEquipment2StringWithParent(string ID, long exp){
		// ParentID is "dummy", which is non-empty, so isSupport is true unless the current user ID
		// equals it.
		return "DUMMY:" + ID + ":dummy:" + exp + ":" + string.Join(",", Setting.Equipment.Data[ID].equipment.abilityList.ToArray()) + ":" + 0;
	}

	/// <summary>
	/// ドナー付き装備データを保存用文字列へ変換
	/// </summary>
	/// <returns>The equipment2 string.</returns>
	/// <param name="o">O.</param>
	/// <param name="o2">O2.</param>
	/// <param name="o3">O3.</param>
	public static string InitEquipment2String(KiiWrapperObject o, KiiWrapperObject o2, string o3){
		List<string> list = new List<string>();

		string[] key = o.Uri.ToString().Split("/"[0]);

		// Records for stored objects use the last segment of their address as URI and an empty
		// ParentID; a missing Plus field is written as 0.
		list.Add (key[key.Length-1] + ":" + o.GetString("ID") + "::" + o.GetLong("Exp") + ":" + o.GetString("Ability") + ":" + (o.Has("Plus") ? o.GetInt("Plus") : 0));
		key = o2.Uri.ToString().Split("/"[0]);
		
		list.Add (key[key.Length-1] + ":" + o2.GetString("ID") + "::" + o2.GetLong("Exp") + ":" + o2.GetString("Ability") + ":" + (o2.Has("Plus") ? o2.GetInt("Plus") : 0));
		// The third record is a parented dummy of master id o3 at exp 0; parsed back, o, o2 and o3
		// fill slots 0, 1 and 2.
		list.Add (InitEquipment2StringWithParent(o3, 0));

		return string.Join("|", list.ToArray());
	}

	////////////////////////////////////////////////////////////////
	///////////// Local Class
	////////////////////////////////////////////////////////////////
	public class AbilityData{
		/// <summary>
		/// Master ability entry; setAbilityData only passes ids present in Setting.Ability.Data, so
		/// it is set before its type is read below.
		/// </summary>
		public FixedSetting.Ability ability;
		public SkillData skill;
		public EquipmentData eData;

		public string ID;	//アビリティID
		public string SID;	//スキル固有
		public bool isSkill;//スキルかどうか

		public float point;	//スキルポイント
		public bool isSet;	//スキルのリンクが張れているかどうか

		public AbilityData(EquipmentData edata, string uid, string id, int pos){
			ID = id;
			// SID concatenates the equipment ID, ability ID and pos: "E01" + "A1" + 3 gives
			// "E01A13".
			SID = uid + ID + pos;
			point = 0;
			isSet = false;
			eData = edata;

			if(Setting.Ability.Data.ContainsKey(ID)){
				ability = Setting.Ability.Data[ID];
			}

			if(ability.ability.type == FixedSetting.Ability.Type.Skill || 
			   ability.ability.type == FixedSetting.Ability.Type.Combo ||
			   ability.ability.type == FixedSetting.Ability.Type.Fever){

				// Only a skill id present in Setting.Skill.Data produces a SkillData, which shares
				// this object's uid and pos.
				if(ability.ability.skillID != null && Setting.Skill.Data.ContainsKey(ability.ability.skillID)){
					isSkill = true;
					skill = new SkillData(edata, uid, ability.ability.skillID, pos);
				}
			}
		}
	}

	/// <summary>
	/// 装備データ内のスキルデータ
	/// 装備情報を書き換えることがないので、ゲーム情報も持つように！
	/// </summary>
	public class SkillData {
		public FixedSetting.Skill skill;
		public GameScoreModule.ScoreData data;
		public bool isReflect;
		public float damage;
		public GameScoreEffect.DamageEffectType damageType;
		public bool updateOnly;

		public string ID;	//スキルID
		public float point;	//ポイント数値
		public string SID;	//スキル固有
		public bool isReady;	//使用可能
		public int number;	//自陣内位置
		public int targetNum;	//あいて自陣内位置
		public bool isSet;

		public double endTime;

		public mParams.Target MyType;		//自分のターゲットタイプ
		public mParams.Target EnemyType;	//相手のターゲットタイプ

		public bool isRun;

		public EquipmentData eData;

		public bool isSuccess;	//最終判定
		public int length;	//エフェクト再生数

		/// <summary>
		/// Follow-on skill named by the master additionalSkill; additionalPoint is its depth in
		/// that chain.
		/// </summary>
		public SkillData additionalData;
		public int additionalPoint;

		public SkillData(EquipmentData edata, string uid, string id, int pos){
			ID = id;
			eData = edata;
			SID = uid + ID + pos;
			isReady = false;
			isRun = false;
			point = 0;
			number = 0;
			targetNum = 0;
			isSet = false;

			isReflect = false;
			damage = 0;
			damageType = GameScoreEffect.DamageEffectType.Normal;
			updateOnly = false;
			data = new GameScoreModule.ScoreData();
			length = 0;

			MyType = mParams.Target.Me;
			EnemyType = mParams.Target.Enemy;

			additionalPoint = 0;

			if(Setting.Skill.Data.ContainsKey(ID)){
				skill = Setting.Skill.Data[ID];

				if(!string.IsNullOrEmpty(skill.skill.additionalSkill) && Setting.Skill.Data.ContainsKey(skill.skill.additionalSkill)){
					// The top skill starts the chain at depth 1; the other constructor goes on
					// while depth is below 5, so a chain holds at most five follow-ons, even if a
					// skill names itself.
					additionalData = new SkillData(edata, uid, skill.skill.additionalSkill, pos, additionalPoint + 1);
				}
			}
		}

		public SkillData(EquipmentData edata, string uid, string id, int pos, int additionalPoint){
			ID = id;
			eData = edata;
			SID = uid + ID + pos;
			isReady = false;
			isRun = false;
			point = 0;
			number = 0;
			targetNum = 0;
			isSet = false;

			isReflect = false;
			damage = 0;
			damageType = GameScoreEffect.DamageEffectType.Normal;
			updateOnly = false;
			data = new GameScoreModule.ScoreData();
			length = 0;
			
			MyType = mParams.Target.Me;
			EnemyType = mParams.Target.Enemy;

			this.additionalPoint = additionalPoint;

			if(Setting.Skill.Data.ContainsKey(ID)){
				skill = Setting.Skill.Data[ID];

				if(additionalPoint < 5 && !string.IsNullOrEmpty(skill.skill.additionalSkill) && Setting.Skill.Data.ContainsKey(skill.skill.additionalSkill)){
					additionalData = new SkillData(edata, uid, skill.skill.additionalSkill, pos, additionalPoint + 1);
				}
			}
		}

		//発動数分総コストが足りているか
		public bool isGone(int cost){
			// True once point has reached the master cost.
			if(skill.skill.cost <= point){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Arms the skill for use: clears damage state and sets isSet, which makes isStanby false.
		/// </summary>
		public SkillData set(mParams.Target myType, int number, mParams.Target EnemyType, int targetNum = 0){
			damage = 0;
			damageType = GameScoreEffect.DamageEffectType.Normal;
			updateOnly = false;

			this.MyType = myType;
			this.EnemyType = EnemyType;

			isReflect = false;
			this.number = number;
			this.targetNum = targetNum;
			isSet = true;
			return this;
		}

		//ターゲットするスキルタイプが決まっていない場合
		public SkillData set(GameScoreModule.ScoreData data, mParams.Target myType, int number, mParams.Target EnemyType, int targetNum){
			// Does nothing unless isReady; otherwise it also replaces the score data.
			if(!isReady){
				return this;
			}
			this.data = data;

			damage = 0;
			damageType = GameScoreEffect.DamageEffectType.Normal;
			updateOnly = false;

			this.MyType = myType;
			this.EnemyType = EnemyType;

			isReflect = false;
			this.number = number;
			this.targetNum = targetNum;
			isSet = true;
			return this;
		}

		public bool forSeal(){
			// Same test as isGone, without changing any state.
			return point >= skill.skill.cost;
		}

		public bool isStanby(bool readyCheck = true){
			if(readyCheck){
				// Waiting means not yet set; with readyCheck the skill must also be ready.
				return isReady && !isSet;
			}
			else{
				return !isSet;
			}
		}

		public bool isReadySet(){
			// Sets isReady when the cost is reached but never clears it; only resetPoint does
			// that.
			if(point >= skill.skill.cost){
				isReady = true;
				return true;
			}
			return false;
		}

		public void unset(){
			resetPoint();
		}

		public void setPoint(float point){
			// Skill-full mode forces point to the cost; otherwise the value goes through
			// mUtil.range between 0 and the cost.
			if(mResource.Instance.scene.isSkillFullMode){
				this.point = skill.skill.cost;
			}
			else{
				this.point = mUtil.range (point, 0, skill.skill.cost);
			}
			if(this.point >= skill.skill.cost){
				isReady = true;
			}
		}

		public void addPoint(float point){
			// Unlike setPoint this never sets isReady, so callers check isReadySet afterwards.
			if(mResource.Instance.scene.isSkillFullMode){
				this.point = skill.skill.cost;
			}
			else{
				this.point = mUtil.range (this.point + point, 0, skill.skill.cost);
			}
		}

		public void fullPoint(){
			point = skill.skill.cost;
		}

		/// <summary>
		/// Clears point and every state flag, making the skill idle again.
		/// </summary>
		public void resetPoint(){
			point = 0;
			isReady = false;
			isRun = false;
			isSet = false;
		}

		public float getPointBar(){
			// Fraction of the cost charged; a cost of 0 gives a non-finite float result.
			return point / skill.skill.cost;
		}
	}

	/// <summary>
	/// 装備データ内のチャージスキルデータ
	/// </summary>
	public class ChargeData{
		/// <summary>
		/// Holds the skill that exchange is moving to the back.
		/// </summary>
		private SkillData tmp;
		/// <summary>
		/// The head of the queue is the current charge skill.
		/// </summary>
		public Queue<SkillData> data = new Queue<SkillData>(32);

		public ChargeData(){
		}

		public bool isGet(){
			if(data.Count > 0){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the current skill without removing it, or null when the queue is empty.
		/// </summary>
		public SkillData get(){
			if(data.Count > 0){
				return data.Peek();
			}
			return null;
		}

		/// <summary>
		/// Finds a skill by SID anywhere in the queue, or null.
		/// </summary>
		public SkillData search(string id){
			if(data.Count < 1){
				return null;
			}

			foreach(SkillData tmp in data){
				if(tmp.SID == id){
					return tmp;
				}
			}
			return null;
		}

		public void set(SkillData data){
			this.data.Enqueue(data);
		}

		public void reset(){
			// exchange keeps Count unchanged, so this rotates every skill once: each is reset and
			// the original order comes back.
			for(int i = 0; i < data.Count; i++){
				exchange();
			}
		}

		public void addPoint(float point){
			if(data.Count < 1){
				return;
			}

			foreach(var skillData in data){
				// Each skill gets point times the adjust entry at Count + 1, e.g. index 3 for two
				// skills, so the table needs entries past the largest queue size.
				skillData.addPoint(point * Setting.Game.AttributionChargeSkillAdjust[this.data.Count + 1]);
			}
		}

		public void fullPoint(){
			if(data.Count < 1){
				return;
			}
			
			foreach(var skillData in data){
				skillData.fullPoint();
			}
		}

		/// <summary>
		/// Clears the current skill's points and moves it to the back, making the next skill
		/// current; false on an empty queue.
		/// </summary>
		public bool exchange(){
			if(data.Count < 1){
				return false;
			}

			tmp = data.Dequeue();
			tmp.resetPoint();
			data.Enqueue(tmp);

			return true;
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Kayac.Lobi.SDK;

/// <summary>
/// The open page (mode), the way back and forward (pastMode/futureMode with the pages' data), the
/// values the pages hand one another, and the user's settings. mResource.Mode holds the one in use.
/// Page values: set and now work on the open page's data; get, isGet, delete and exchange on the
/// data of the page that opened it (the top of pastData), which PageController pushes there when it
/// moves on. transfer copies such a value into the open page, so the page after it gets it too.
/// </summary>
public class ModeData
{
	#region Enum
	/// <summary>
	/// ページ（モード）。The value is saved as an int (PlayerPrefs "Mode", the page history), and the
	/// modes up to GameResult index ModeModule.
	/// </summary>
	public enum Mode
	{
		None,
		Play,
		Status,
		Item,
		Scout,
		Shop,
		Other,
		Play_VS_UserSelect,
		Play_VS_MusicSelect,
		Play_VS_LevelSelect,
		Play_VS_UnitSelect,
		Play_VS_SupportSelect,
		Play_VS_Confimation,
		Play_Practice_MusicSelect,
		Play_Practice_LevelSelect,
		Play_Practice_Confimation,
		Play_Tower_MapSelect,
		Play_Tower_StartMovie,
		Play_Tower_MusicSelect,
		Play_Tower_LevelSelect,
		Play_Tower_UnitSelect,
		Play_Tower_UnitConfimation,
		Play_Tower_SupportSelect,
		Play_Tower_Confimation,
		Play_Tower_ClearMovie,
		Play_Tower_EndMovie,
		Play_Col_ModeSelect,
		Play_Col_QuestList,
		Play_Col_RankingEvent,
		Play_Col_RankingEventList,
		Play_Col_RankingEventItemList,
		Play_Col_Famous_CatSelect,
		Play_Col_Famous_UserSelect,
		Play_Col_Famous_MusicSelect,
		Play_Col_Single_UserSelect,
		Play_Col_Single_UserMenu,
		Play_Col_Single_UserFriend,
		Play_Col_Single_UserLocation,
		Play_Col_Single_UserCode,
		Play_Col_Single_UserMediaEntry,
		Play_Col_Single_UserMediaMember,
		Play_Col_Single_UserMusicSelect,
		Play_Col_Single_UnitSelect,
		Play_Col_Single_SupportSelect,
		Play_Col_Single_MusicSelect,
		Play_Col_Single_MusicConfimation,
		Play_Col_Single_LevelSelect,
		Play_Col_Single_Confimation,
		Play_Col_Session_UserSelect,
		Play_Col_Session_UserMenu,
		Play_Col_Session_UserFriend,
		Play_Col_Session_UserLocation,
		Play_Col_Session_UserCode,
		Play_Col_Session_UserMediaEntry,
		Play_Col_Session_UserMediaMember,
		Play_Col_Session_UnitSelect,
		Play_Col_Session_SupportSelect,
		Play_Col_Session_MusicSelect,
		Play_Col_Session_MusicConfimation,
		Play_Col_Session_LevelSelect,
		Play_Col_Session_Confimation,
		Play_Media_Menu,
		Play_Media_AdminMenu,
		Play_Media_Detail,
		Play_Media_PlayView,
		Play_View_UserSelect,
		Play_View_PlaySelect,
		Play_View_Confimation,
		Play_DM_PreConfimation,
		Status_Detail,
		Status_EquipList,
		Status_MemberSelect_List,
		Status_SupportList,
		Status_Unit_Edit,
		Status_AbilitySelect,
		Status_Fusion,
		Status_Fusion_BaseSelect,
		Status_Fusion_MaterialSelect,
		Status_Fusion_TunerSelect,
		Item_Ability,
		Item_Ability_Detail,
		Item_Ability_MemberSelect,
		Item_Tuner_List,
		Item_Tuner_Detail,
		Item_ScoutMap_List,
		Item_ScoutTicket_List,
		Item_Unacquire,
		Item_Music,
		Item_ItemCode,
		Item_PresentWord,
		ScoutConfimation,
		Scout_EquipList,
		Scout_EquipDetail,
		Shop_ArtistSelect,
		Shop_MusicSelect,
		Shop_PrizmExchange,
		Shop_UnityAds,
		Other_MyPage,
		Other_User,
		Other_UserNameChange,
		Other_EmailChange,
		Other_Friend,
		Other_FriendMenu,
		Other_Friend_Register,
		Other_Friend_Request_ReceiveList,
		Other_Friend_Request_SendList,
		Other_Message_Write,
		Other_Gift,
		Other_Music,
		Other_MusicRanking,
		Other_MusicScoreRanking,
		Other_Setting,
		Other_Help,
		Other_About,
		Guest_Login,
		PassReset,
		GameResult,
		// No page of its own: past the end of ModeModule, so PageController opens Play instead.
		Title,
		TutorialMain,
		Game,
		Window,
		Game_Retire,
		Options,
		Play_Adjust,
		Play_Tutorial,
		Play_EventList,
		Play_Col_RankingEventItem_01,
		Play_Col_RankingEventItem_02,
		Play_Col_RankingEventItem_03,
		Play_Col_RankingEventItem_04,
		Play_Col_RankingEventItem_05,
		Play_Col_Session_UserMusicSelect,
		Status_Equip_Detail,
		Shop_StaminaResume,
		Shop_PrizmResume,
		Other_AboutEgg,
		Other_AboutMathru,
		Other_AboutTallavan,
		Other_Privacy,
		Other_Term,
		Other_Review,
		Other_LobiCommunity,
		AcountRemove,
		Everyplay,
		Facebook_Share,
		Twitter_Share,
		Line_Share
	}

	/// <summary>
	/// 操作モード
	/// </summary>
	public enum ControlMode
	{
		None,
		NONE,
		NULL,
		Null,
		NonMode,
		Nothing,
		Idle,
		Standerd,
		Back,
		Next,
		Prev,
		Up,
		Move,
		Home,
		Menu1,
		Select,
		Submit,
		Send,
		Recieve,
		New,
		Edit,
		Remove,
		Sort,
		Status,
		Window,
		SubWindow,
		Fab,
		UnUse,
		Dead,
		Irregular,
		skip
	}

	/// <summary>
	/// 並び順
	/// </summary>
	public enum SortMode
	{
		None,
		Name,
		Time,
		Level,
		Attribution,
		Type,
		Favorite,
		JoinTime,
		RequestTime,
		Distance,
		Basic,
		ScoutMap
	}

	/// <summary>
	/// The page a value is set on, counted back from the open one (the third argument of set).
	/// </summary>
	public enum Option
	{
		/// <summary>
		/// Two pages back: where backModule(2) returns to.
		/// </summary>
		Override = 2
	}
	#endregion

	#region Static
	/// <summary>
	/// Localization key of each SortMode, by (int)SortMode.
	/// </summary>
	public static string[] SortModeName = new string[] {
		"SortNone",
		"SortName",
		"SortTime",
		"SortLevel",
		"SortAttribution",
		"SortType",
		"SortFavorite",
		"SortJoinTime",
		"SortRequestTime",
		"SortDistance",
		"SortBasic",
		"SortScoutMap"
	};

	/// <summary>
	/// Class name of each mode's page, by (int)Mode, for PageController.newModule. None has no page;
	/// it stands for the top page.
	/// </summary>
	public static string[] ModeModule = new string[] {
		"PlayMD",
		"PlayMD",
		"StatusMD",
		"ItemMD",
		"ScoutMD",
		"ShopMD",
		"OtherMD",
		"PlayVSUserSelectMD",
		"PlayVSMusicSelectMD",
		"PlayVSLevelSelectMD",
		"PlayVSUnitSelectMD",
		"PlayVSSupportSelectMD",
		"PlayVSConfimationMD",
		"PlayPracticeMusicSelectMD",
		"PlayPracticeLevelSelectMD",
		"PlayPracticeConfimationMD",
		"PlayTowerMapSelectMD",
		"PlayTowerStartMovieMD",
		"PlayTowerMusicSelectMD",
		"PlayTowerLevelSelectMD",
		"PlayTowerUnitSelectMD",
		"PlayTowerUnitConfimationMD",
		"PlayTowerSupportSelectMD",
		"PlayTowerConfimationMD",
		"PlayTowerClearMovieMD",
		"PlayTowerEndMovieMD",
		"PlayColModeSelectMD",
		"PlayColQuestListMD",
		"PlayColRankingEventMD",
		"PlayColRankingEventListMD",
		"PlayColRankingEventItemListMD",
		"PlayColFamousCatSelectMD",
		"PlayColFamousUserSelectMD",
		"PlayColFamousMusicSelectMD",
		"PlayColSingleUserSelectMD",
		"PlayColSingleUserMenuMD",
		"PlayColSingleUserFriendMD",
		"PlayColSingleUserLocationMD",
		"PlayColSingleUserCodeMD",
		"PlayColSingleUserMediaEntryMD",
		"PlayColSingleUserMediaMemberMD",
		"PlayColSingleUserMusicSelectMD",
		"PlayColSingleUnitSelectMD",
		"PlayColSingleSupportSelectMD",
		"PlayColSingleMusicSelectMD",
		"PlayColSingleMusicConfimationMD",
		"PlayColSingleLevelSelectMD",
		"PlayColSingleConfimationMD",
		"PlayColSessionUserSelectMD",
		"PlayColSessionUserMenuMD",
		"PlayColSessionUserFriendMD",
		"PlayColSessionUserLocationMD",
		"PlayColSessionUserCodeMD",
		"PlayColSessionUserMediaEntryMD",
		"PlayColSessionUserMediaMemberMD",
		"PlayColSessionUnitSelectMD",
		"PlayColSessionSupportSelectMD",
		"PlayColSessionMusicSelectMD",
		"PlayColSessionMusicConfimationMD",
		"PlayColSessionLevelSelectMD",
		"PlayColSessionConfimationMD",
		"PlayMediaMenuMD",
		"PlayMediaAdminMenuMD",
		"PlayMediaDetailMD",
		"PlayMediaPlayViewMD",
		"PlayViewUserSelectMD",
		"PlayViewPlaySelectMD",
		"PlayViewConfimationMD",
		"PlayDMPreConfimationMD",
		"StatusDetailMD",
		"StatusEquipListMD",
		"StatusMemberSelectListMD",
		"StatusSupportListMD",
		"StatusUnitEditMD",
		"StatusAbilitySelectMD",
		"StatusFusionMD",
		"StatusFusionBaseSelectMD",
		"StatusFusionMaterialSelectMD",
		"StatusFusionTunerSelectMD",
		"ItemAbilityMD",
		"ItemAbilityDetailMD",
		"ItemAbilityMemberSelectMD",
		"ItemTunerListMD",
		"ItemTunerDetailMD",
		"ItemScoutMapListMD",
		"ItemScoutTicketListMD",
		"ItemUnacquireMD",
		"ItemMusicListMD",
		"ItemCodeMD",
		"ItemPresentWordMD",
		"ScoutConfimationMD",
		"ScoutEquipListMD",
		"ScoutEquipDetailMD",
		"ShopArtistSelectMD",
		"ShopMusicSelectMD",
		"ShopPrizmExchangeMD",
		"ShopUnityAdsMD",
		"OtherMyPageMenuMD",
		"OtherUserMD",
		"OtherUserNameChangeMD",
		"OtherEmailChangeMD",
		"OtherFriendMD",
		"OtherFriendMenuMD",
		"OtherFriendRegisterMD",
		"OtherFriendRequestReceiveListMD",
		"OtherFriendRequestSendListMD",
		"OtherMessageWriteMD",
		"OtherGiftMenuMD",
		"OtherMusicMD",
		"OtherMusicRankingMD",
		"OtherMusicScoreRankingMD",
		"OtherSettingMD",
		"OtherHelpMD",
		"OtherAboutMenuMD",
		"GuestLoginMD",
		"PassResetMD",
		"GameResultMD"
	};
	#endregion

	/// <summary>
	/// ユーザー設定。Each is kept in PlayerPrefs under mUtil.sha256 of its setting ID. Every switch
	/// starts off, as a switch row reads a switch never stored as 0.
	/// </summary>
	public class SettingData
	{
		public bool SoundMute = false;					// SettingSoundMute
		public float PlayVolume = 1f;					// SettingPlayVolume (0 to 1)
		public float BGMVolume = 1f;					// SettingBGMVolume (0 to 1)
		public float SEVolume = 1f;						// SettingSEVolume (0 to 1)
		public int playSpeed = 1;						// SettingPlayersSpeed2 (index of Setting.Game.PlaySpeedArray)
		public bool Vibrate = false;					// SettingVibrate
		public bool Beep = false;						// SettingBeep
		public bool Smoothing = false;					// SettingSmoothing
		public bool richEffect = false;					// SettingRichEffect
		public bool Animation = false;					// SettingAnimation
		public bool LowFrame = false;					// SettingLowFrame
		public bool SampleSound = false;				// SettingSampleSound
		public bool TouchMode = false;					// SettingTouchMode
		public GameData.GameLevel GameRank = GameData.GameLevel.Simple;		// SettingPlayingLevel
		public int TowerMode = 0;						// SettingTowerMode
		public int TowerSeek = 0;						// SettingTowerSeek
		public string TowerSeekID = null;				// SettingTowerSeekID
		public string AccessToken = null;				// AccessTokenJP / AccessTokenEN / AccessTokenTEST
		public SortMode SortModeChara = SortMode.Name;		// SettingSortModeChara
		public SortMode SortModeMulti = SortMode.Name;		// SettingSortModeMulti
		public SortMode SortModeUser = SortMode.Name;		// SettingSortModeUser
		public SortMode SortModeSkill = SortMode.Name;		// SettingSortModeSkill
		public SortMode SortModeItemTuner = SortMode.Name;	// SettingSortModeItemTuner
		public SortMode SortModeRequest = SortMode.Name;	// SettingSortModeRequest
		public SortMode SortModeLocation = SortMode.Name;	// SettingSortModeLocation
		public SortMode SortModeItemMap = SortMode.Name;	// SettingSortModeItemMap
		public SortMode SortModeItem = SortMode.Name;		// SettingSortModeItem
		public SortMode SortModeMap = SortMode.Basic;		// SettingSortModeMap
		public LobiRankingAPIBridge.RankingRange SortModeLobi = LobiRankingAPIBridge.RankingRange.All;	// SettingSortModeLobi
	}

	#region Variable
	public Mode mode;
	public Mode nextMode;
	public Mode prevMode;
	public Stack<Mode> pastMode;
	public Stack<Mode> futureMode;
	public Stack<Dictionary<string, object>> pastData;
	public Stack<Dictionary<string, object>> futureData;
	/// <summary>
	/// 表示中ページのデータ
	/// </summary>
	public Dictionary<string, object> data;
	public bool inGame;
	public UIPanel thumbTexture;
	public int ErrorCount;
	public MainController controlelr;
	public SettingData setting;
	#endregion

	public ModeData(Mode mode)
	{
		this.mode = mode;
		pastMode = new Stack<Mode>();
		futureMode = new Stack<Mode>();
		pastData = new Stack<Dictionary<string, object>>();
		futureData = new Stack<Dictionary<string, object>>();
		data = new Dictionary<string, object>(32);
		setting = new SettingData();
	}

	#region Page data
	/// <summary>
	/// The value the page before handed over, as T; def when it has none.
	/// </summary>
	public T get<T>(string key, T def = default(T))
	{
		if (!isGet(key)) return def;
		return cast(pastData.Peek()[key], def);
	}

	/// <summary>
	/// The open page's value, as T; def when it has none.
	/// </summary>
	public T now<T>(string key, T def = default(T))
	{
		if (!isGetNow(key)) return def;
		return cast(data[key], def);
	}

	/// <summary>
	/// Sets a value on the open page (disk 0) or on the page disk steps back, the one backModule(disk)
	/// returns to. Nothing is set when there are fewer pages back.
	/// </summary>
	public void set(string key, object value, int disk = 0)
	{
		Dictionary<string, object> page = disk == 0 ? data : (disk <= pastData.Count ? pastData.ToArray()[disk - 1] : null);
		if (page != null) page[key] = value;
	}

	public void set(string key, object value, Option disk)
	{
		set(key, value, (int)disk);
	}

	/// <summary>
	/// Carries the value the page before handed over on to the open page.
	/// </summary>
	public void transfer(string key)
	{
		if (isGet(key)) data[key] = pastData.Peek()[key];
	}

	/// <summary>
	/// Replaces the value the page before handed over.
	/// </summary>
	public void exchange(string key, int value)
	{
		if (pastData.Count > 0) pastData.Peek()[key] = value;
	}

	public bool isGet(string key)
	{
		return pastData.Count > 0 && pastData.Peek().ContainsKey(key);
	}

	public bool isGetNow(string key)
	{
		return data.ContainsKey(key);
	}

	/// <summary>
	/// 表示中のモードがあるか
	/// </summary>
	public bool isSet()
	{
		return mode != Mode.None;
	}

	public void delNow(string key)
	{
		data.Remove(key);
	}

	/// <summary>
	/// Removes a value from the page before, so it is gone when that page opens again.
	/// </summary>
	public void delete(string key)
	{
		if (pastData.Count > 0) pastData.Peek().Remove(key);
	}

	/// <summary>
	/// A stored value as T: numbers convert between their types and to enums, anything to string.
	/// </summary>
	private static T cast<T>(object value, T def)
	{
		if (value is T) return (T)value;
		if (value == null) return def;
		if (typeof(T).IsEnum) return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value, CultureInfo.InvariantCulture));
		if (typeof(T) == typeof(string)) return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}
	#endregion

	#region Setting
	/// <summary>
	/// A slider's value: a volume from 0 to 1, the play speed as its index.
	/// </summary>
	public float getSetting(string ID)
	{
		switch (ID) {
		case "SettingPlayVolume": return setting.PlayVolume;
		case "SettingBGMVolume": return setting.BGMVolume;
		case "SettingSEVolume": return setting.SEVolume;
		case "SettingPlayersSpeed2": return setting.playSpeed;
		}
		return 0f;
	}

	/// <summary>
	/// Whether the switch ID is on.
	/// </summary>
	public bool isSelect(string ID)
	{
		switch (ID) {
		case "SettingVibrate": return setting.Vibrate;
		case "SettingBeep": return setting.Beep;
		case "SettingSmoothing": return setting.Smoothing;
		case "SettingRichEffect": return setting.richEffect;
		case "SettingAnimation": return setting.Animation;
		case "SettingLowFrame": return setting.LowFrame;
		case "SettingSampleSound": return setting.SampleSound;
		}
		return false;
	}

	/// <summary>
	/// Sets and stores the setting ID. For a switch, value is the state stored before the tap
	/// (what the switch rows pass, read back from PlayerPrefs), and the switch turns to the other
	/// state.
	/// </summary>
	public void setSetting(string ID, int value)
	{
		switch (ID) {
		case "SettingPlayersSpeed2":
			setting.playSpeed = value;
			PlayerPrefs.SetFloat(mUtil.sha256(ID), value);
			return;
		case "SettingTowerSeek":
			setting.TowerSeek = value;
			PlayerPrefs.SetInt(mUtil.sha256(ID), value);
			return;
		case "SettingVibrate": setting.Vibrate = value == 0; break;
		case "SettingBeep": setting.Beep = value == 0; break;
		case "SettingSmoothing": setting.Smoothing = value == 0; break;
		case "SettingRichEffect": setting.richEffect = value == 0; break;
		case "SettingAnimation": setting.Animation = value == 0; break;
		case "SettingLowFrame": setting.LowFrame = value == 0; break;
		case "SettingSampleSound": setting.SampleSound = value == 0; break;
		default: return;
		}
		PlayerPrefs.SetInt(mUtil.sha256(ID), isSelect(ID) ? 1 : 0);
	}

	/// <summary>
	/// Sets and stores a volume (0 to 1); the play speed takes the index.
	/// </summary>
	public void setSetting(string ID, float value)
	{
		switch (ID) {
		case "SettingPlayVolume": setting.PlayVolume = value; break;
		case "SettingBGMVolume": setting.BGMVolume = value; break;
		case "SettingSEVolume": setting.SEVolume = value; break;
		case "SettingPlayersSpeed2": setting.playSpeed = (int)value; break;
		default: return;
		}
		PlayerPrefs.SetFloat(mUtil.sha256(ID), value);
	}

	public void setSetting(string ID, string value)
	{
		if (ID != "SettingTowerSeekID") return;
		setting.TowerSeekID = value;
		PlayerPrefs.SetString(mUtil.sha256(ID), value);
	}
	#endregion

	#region Save
	/// <summary>
	/// Stores the open mode (SceneController resumes at it when "Mode" is there), the settings and
	/// the access token in PlayerPrefs.
	/// </summary>
	public void savedata()
	{
		PlayerPrefs.SetInt(mUtil.sha256("Mode"), (int)mode);

		saveInt("SettingSoundMute", setting.SoundMute ? 1 : 0);
		saveInt("SettingVibrate", setting.Vibrate ? 1 : 0);
		saveInt("SettingBeep", setting.Beep ? 1 : 0);
		saveInt("SettingSmoothing", setting.Smoothing ? 1 : 0);
		saveInt("SettingRichEffect", setting.richEffect ? 1 : 0);
		saveInt("SettingAnimation", setting.Animation ? 1 : 0);
		saveInt("SettingLowFrame", setting.LowFrame ? 1 : 0);
		saveInt("SettingSampleSound", setting.SampleSound ? 1 : 0);
		saveInt("SettingTouchMode", setting.TouchMode ? 1 : 0);
		saveInt("SettingPlayingLevel", (int)setting.GameRank);
		saveInt("SettingTowerMode", setting.TowerMode);
		saveInt("SettingTowerSeek", setting.TowerSeek);
		saveInt("SettingSortModeChara", (int)setting.SortModeChara);
		saveInt("SettingSortModeMulti", (int)setting.SortModeMulti);
		saveInt("SettingSortModeUser", (int)setting.SortModeUser);
		saveInt("SettingSortModeSkill", (int)setting.SortModeSkill);
		saveInt("SettingSortModeItemTuner", (int)setting.SortModeItemTuner);
		saveInt("SettingSortModeRequest", (int)setting.SortModeRequest);
		saveInt("SettingSortModeLocation", (int)setting.SortModeLocation);
		saveInt("SettingSortModeItemMap", (int)setting.SortModeItemMap);
		saveInt("SettingSortModeItem", (int)setting.SortModeItem);
		saveInt("SettingSortModeMap", (int)setting.SortModeMap);
		saveInt("SettingSortModeLobi", (int)setting.SortModeLobi);

		PlayerPrefs.SetFloat(mUtil.sha256("SettingPlayVolume"), setting.PlayVolume);
		PlayerPrefs.SetFloat(mUtil.sha256("SettingBGMVolume"), setting.BGMVolume);
		PlayerPrefs.SetFloat(mUtil.sha256("SettingSEVolume"), setting.SEVolume);
		PlayerPrefs.SetFloat(mUtil.sha256("SettingPlayersSpeed2"), setting.playSpeed);

		if (setting.TowerSeekID != null) PlayerPrefs.SetString(mUtil.sha256("SettingTowerSeekID"), setting.TowerSeekID);

		savetoken();
	}

	/// <summary>
	/// Reads the settings and the access token back; a setting not stored keeps its default. The
	/// page values PageController.saveModeData stored (the open page's, and the ones handed to it)
	/// come back here too, as the title's DeleteSaveData clears them before loadModeData reads.
	/// </summary>
	public void loaddata()
	{
		setting = new SettingData();

		setting.SoundMute = loadInt("SettingSoundMute", setting.SoundMute ? 1 : 0) > 0;
		setting.Vibrate = loadInt("SettingVibrate", setting.Vibrate ? 1 : 0) > 0;
		setting.Beep = loadInt("SettingBeep", setting.Beep ? 1 : 0) > 0;
		setting.Smoothing = loadInt("SettingSmoothing", setting.Smoothing ? 1 : 0) > 0;
		setting.richEffect = loadInt("SettingRichEffect", setting.richEffect ? 1 : 0) > 0;
		setting.Animation = loadInt("SettingAnimation", setting.Animation ? 1 : 0) > 0;
		setting.LowFrame = loadInt("SettingLowFrame", setting.LowFrame ? 1 : 0) > 0;
		setting.SampleSound = loadInt("SettingSampleSound", setting.SampleSound ? 1 : 0) > 0;
		setting.TouchMode = loadInt("SettingTouchMode", setting.TouchMode ? 1 : 0) > 0;
		setting.GameRank = (GameData.GameLevel)loadInt("SettingPlayingLevel", (int)setting.GameRank);
		setting.TowerMode = loadInt("SettingTowerMode", setting.TowerMode);
		setting.TowerSeek = loadInt("SettingTowerSeek", setting.TowerSeek);
		setting.SortModeChara = (SortMode)loadInt("SettingSortModeChara", (int)setting.SortModeChara);
		setting.SortModeMulti = (SortMode)loadInt("SettingSortModeMulti", (int)setting.SortModeMulti);
		setting.SortModeUser = (SortMode)loadInt("SettingSortModeUser", (int)setting.SortModeUser);
		setting.SortModeSkill = (SortMode)loadInt("SettingSortModeSkill", (int)setting.SortModeSkill);
		setting.SortModeItemTuner = (SortMode)loadInt("SettingSortModeItemTuner", (int)setting.SortModeItemTuner);
		setting.SortModeRequest = (SortMode)loadInt("SettingSortModeRequest", (int)setting.SortModeRequest);
		setting.SortModeLocation = (SortMode)loadInt("SettingSortModeLocation", (int)setting.SortModeLocation);
		setting.SortModeItemMap = (SortMode)loadInt("SettingSortModeItemMap", (int)setting.SortModeItemMap);
		setting.SortModeItem = (SortMode)loadInt("SettingSortModeItem", (int)setting.SortModeItem);
		setting.SortModeMap = (SortMode)loadInt("SettingSortModeMap", (int)setting.SortModeMap);
		setting.SortModeLobi = (LobiRankingAPIBridge.RankingRange)loadInt("SettingSortModeLobi", (int)setting.SortModeLobi);

		setting.PlayVolume = PlayerPrefs.GetFloat(mUtil.sha256("SettingPlayVolume"), setting.PlayVolume);
		setting.BGMVolume = PlayerPrefs.GetFloat(mUtil.sha256("SettingBGMVolume"), setting.BGMVolume);
		setting.SEVolume = PlayerPrefs.GetFloat(mUtil.sha256("SettingSEVolume"), setting.SEVolume);
		setting.playSpeed = (int)PlayerPrefs.GetFloat(mUtil.sha256("SettingPlayersSpeed2"), setting.playSpeed);

		setting.TowerSeekID = PlayerPrefs.HasKey(mUtil.sha256("SettingTowerSeekID")) ? PlayerPrefs.GetString(mUtil.sha256("SettingTowerSeekID")) : null;
		setting.AccessToken = PlayerPrefs.HasKey(tokenKey()) ? PlayerPrefs.GetString(tokenKey()) : null;

		string past = ZDatabase.instance.ReadEncString(mUtil.sha256("PastData"));
		if (!string.IsNullOrEmpty(past)) pastData.Push(mUtil.setQuery(past.Substring(past.LastIndexOf('|') + 1), new Dictionary<string, object>(32)));
		data = mUtil.setQuery(ZDatabase.instance.ReadEncString(mUtil.sha256("NowData")), data);
	}

	/// <summary>
	/// Stores the access token alone (or removes it when there is none).
	/// </summary>
	public void savetoken()
	{
		if (string.IsNullOrEmpty(setting.AccessToken)) PlayerPrefs.DeleteKey(tokenKey());
		else PlayerPrefs.SetString(tokenKey(), setting.AccessToken);
	}

	/// <summary>
	/// One token per server: AccessTokenTEST in test mode, otherwise AccessTokenJP or AccessTokenEN
	/// by language (the names Setting.Main.SaveKeyString keeps).
	/// </summary>
	private static string tokenKey()
	{
		return mUtil.sha256("AccessToken" + (mResource.Instance.scene.TestMode ? "TEST" : mResource.Instance.lang == mResource.Language.Japanese ? "JP" : "EN"));
	}

	private static void saveInt(string ID, int value)
	{
		PlayerPrefs.SetInt(mUtil.sha256(ID), value);
	}

	private static int loadInt(string ID, int def)
	{
		return PlayerPrefs.GetInt(mUtil.sha256(ID), def);
	}
	#endregion
}

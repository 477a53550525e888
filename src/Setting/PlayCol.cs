/*
 * Layout and menu tables for the collaboration play screens. The lists map text keys to
 * ModeData.Mode targets: the main menu, five ranking-event items, and entry/member and
 * location/friend/code user-selection lists. Each selection list comes in a Single copy and a
 * Session copy that differ only in their target modes. The media admin list reuses the Single and
 * Session user-select modes from the main menu. Fixed vertical offsets and a click label, with a
 * separate landscape position for it, complete the settings.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class PlayCol
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		/// <summary>
		/// Of the five entries, SingleBattle and SessionBattle target the same two modes as the
		/// first two MediaAdminMenu entries.
		/// </summary>
		static public List<MenuStructure> MenuList = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "SingleBattle", ModeData.Mode.Play_Col_Single_UserSelect,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "FamousBattle", ModeData.Mode.Play_Col_Famous_CatSelect,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "SessionBattle", ModeData.Mode.Play_Col_Session_UserSelect,
							ColorSet.Red.c),
			new MenuStructure(string.Empty, "PlayViewBattle", ModeData.Mode.Play_View_PlaySelect,
							ColorSet.Blue.c),
			new MenuStructure(string.Empty, "ColQuest", ModeData.Mode.Play_Col_QuestList,
							ColorSet.Blue.c),
		};
		
		/// <summary>
		/// Entry n pairs RankingItem0n with Play_Col_RankingEventItem_0n, all in Yellow.c. Adding a
		/// sixth item needs a matching mode value to exist before this list compiles.
		/// </summary>
		static public List<MenuStructure> ItemList = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "RankingItem01", ModeData.Mode.Play_Col_RankingEventItem_01,
							ColorSet.Yellow.c),
			new MenuStructure(string.Empty, "RankingItem02", ModeData.Mode.Play_Col_RankingEventItem_02,
							ColorSet.Yellow.c),
			new MenuStructure(string.Empty, "RankingItem03", ModeData.Mode.Play_Col_RankingEventItem_03,
							ColorSet.Yellow.c),
			new MenuStructure(string.Empty, "RankingItem04", ModeData.Mode.Play_Col_RankingEventItem_04,
							ColorSet.Yellow.c),
			new MenuStructure(string.Empty, "RankingItem05", ModeData.Mode.Play_Col_RankingEventItem_05,
							ColorSet.Yellow.c),
		};

		static public List<MenuStructure> UserListSessionMedia = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "SelectByEntry", ModeData.Mode.Play_Col_Session_UserMediaEntry,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "SelectByMember", ModeData.Mode.Play_Col_Session_UserMediaMember,
							ColorSet.Blue.c),
		};
		static public List<MenuStructure> UserListSingleMedia = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "SelectByEntry", ModeData.Mode.Play_Col_Single_UserMediaEntry,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "SelectByMember", ModeData.Mode.Play_Col_Single_UserMediaMember,
							ColorSet.Blue.c),
		};
		/// <summary>
		/// Every user list follows the same colour order: Yellow.b first, then Blue.c, then Red.c
		/// for a third entry.
		/// </summary>
		static public List<MenuStructure> UserListSession = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "SelectByLocation", ModeData.Mode.Play_Col_Session_UserLocation,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "SelectByFriend", ModeData.Mode.Play_Col_Session_UserFriend,
							ColorSet.Blue.c),
			new MenuStructure(string.Empty, "SelectByCode", ModeData.Mode.Play_Col_Session_UserCode,
							ColorSet.Red.c),
		};
		static public List<MenuStructure> UserListSingle = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "SelectByLocation", ModeData.Mode.Play_Col_Single_UserLocation,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "SelectByFriend", ModeData.Mode.Play_Col_Single_UserFriend,
							ColorSet.Blue.c),
			new MenuStructure(string.Empty, "SelectByCode", ModeData.Mode.Play_Col_Single_UserCode,
							ColorSet.Red.c),
		};
		
		static public List<MenuStructure> MediaAdminMenu = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "SettingMediaSingle", ModeData.Mode.Play_Col_Single_UserSelect,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "SettingMediaSession", ModeData.Mode.Play_Col_Session_UserSelect,
							ColorSet.Blue.c),
			new MenuStructure(string.Empty, "SettingMediaView", ModeData.Mode.Play_Media_PlayView,
							ColorSet.Red.c),
		};
		/// <summary>
		/// Two vertical offsets 300 units apart: Single at y 100 and Session at y -200.
		/// </summary>
		static public Vector3 SinglePosition = new Vector3( 0f, 100f, 0f);
		static public Vector3 SessionPosition = new Vector3( 0f, -200f, 0f);
		/// <summary>
		/// Right pivot at position (380, -610, -55) with an 800 by 80 box, MainFont at size 32 and
		/// colour Mono.e.
		/// </summary>
		static public mDesign ClickLabel = new mDesign(
														"replace", "MainFont",
														new Vector3( 380f,-610f, -55f), new Vector3( 800f,   80f,   1f),
														new mFont(32), ColorSet.Mono.e,
														UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
		/// <summary>
		/// Landscape counterpart of ClickLabel's position: x moves from 380 to 620, y from -610 to
		/// 370, and z stays at -55.
		/// </summary>
		static public Vector3 LandscapeClickLabelPos = new Vector3( 620f, 370f, -55f);
	}
}

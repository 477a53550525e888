/*
 * Side-button tables for the user page, with one right-hand map per case: own page with no email
 * action, own page with an email register or change action, friend, pending request, sent request
 * and character. Every right-hand entry passes true as a fifth constructor argument; the left-hand
 * Back entry does not. Background places a TitleFrame sprite from MainAtlas.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class OtherUser
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back	, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		/// <summary>
		/// An empty map, so this own-page case shows no right-hand buttons.
		/// </summary>
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuForMypage = new Dictionary<ModeData.ControlMode, MenuStructure>();
		/// <summary>
		/// The Register and Change maps share the same Edit entry. They differ only in the Send
		/// entry's text key and colour: EmailRegisterPageShort in Red.c versus
		/// EmailChangeSubjectShort in Yellow.b.
		/// </summary>
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuForMypageRegister = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Send	, new MenuStructure(
										"SettingIcon", "EmailRegisterPageShort", ModeData.ControlMode.Send,
										ColorSet.Red.c, true )},
			{ModeData.ControlMode.Edit	, new MenuStructure(
										"EditIcon", "UserNameChangeSubjectShort", ModeData.ControlMode.Edit,
										ColorSet.Yellow.b, true )},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuForMypageChange = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Send	, new MenuStructure(
										"SettingIcon", "EmailChangeSubjectShort", ModeData.ControlMode.Send,
										ColorSet.Yellow.b, true )},
			{ModeData.ControlMode.Edit	, new MenuStructure(
										"EditIcon", "UserNameChangeSubjectShort", ModeData.ControlMode.Edit,
										ColorSet.Yellow.b, true )},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuForFriend = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Remove, new MenuStructure(
										"MinusIcon", "FriendRemove", ModeData.ControlMode.Remove,
										ColorSet.Red.c, true)}
		};
		/// <summary>
		/// Pending requests get two buttons, Allow in Green.c and Deny in Red.c. The Remove key is
		/// the same one the friend and sent-request maps use, but each map pairs it with a
		/// different text key.
		/// </summary>
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuForPendingFriend = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Submit, new MenuStructure(
										"SubmitIcon", "Allow", ModeData.ControlMode.Submit,
										ColorSet.Green.c, true)},
			{ModeData.ControlMode.Remove, new MenuStructure(
										"MinusIcon", "Deny", ModeData.ControlMode.Remove,
										ColorSet.Red.c, true)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuForSendingFriend = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Remove, new MenuStructure(
										"MinusIcon", "Remove", ModeData.ControlMode.Remove,
										ColorSet.Red.c, true)}
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuForChara = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.New	, new MenuStructure(
										"MailIcon", "OtherFriendRegisterPageShort", ModeData.ControlMode.New,
										ColorSet.Yellow.b, true )},
		};
		/// <summary>
		/// Relative position (0, -305), size 802 by 190, centre pivot, colour taken from
		/// mLayout.color().
		/// </summary>
		static public mDesign Background = new mDesign(
												"TitleFrame", "MainAtlas",
												new Vector3(   0f, -305f, 1f), new Vector3( 802f, 190f, 1f),
												mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
	}
}

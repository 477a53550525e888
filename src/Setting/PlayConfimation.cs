/*
 * Button tables and constants for the play confirmation screen: a Back button, an empty portrait
 * right map and a two-entry landscape right map. The landscape entries reuse the Send and Edit
 * control modes for the InCam and Rec items.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class PlayConfimation
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Send, new MenuStructure(
										"MicIcon", "InCam", ModeData.ControlMode.Send,
										ColorSet.Yellow.c)},
			{ModeData.ControlMode.Edit, new MenuStructure(
										"RecIcon", "Rec", ModeData.ControlMode.Edit,
										ColorSet.Red.c)},
		};
		/// <summary>
		/// RecButtonColor matches the Rec entry's Red.c, while MicButtonColor is Yellow.b rather
		/// than the Yellow.c the InCam entry uses.
		/// </summary>
		static public Color RecButtonColor = ColorSet.Red.c;
		static public Color MicButtonColor = ColorSet.Yellow.b;
		static public int AnimationTime = 750;
	}
}

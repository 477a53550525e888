/*
 * Form definitions for the settings page. Besides a Back button and an empty right map, it holds
 * slider, switch and button definitions, each keyed by string. In the slider and switch maps, each
 * key equals the first constructor argument of its structure. SwitchListGame repeats the first two
 * SwitchList entries as separate instances, so a change to one map does not reach the other.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class OtherSetting
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back	, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		
		/// <summary>
		/// The last argument is 100 for the three volume sliders and 3 for the play-speed slider.
		/// The key SettingPlayersSpeed2 differs from its second and third arguments, which use
		/// SettingPlaySpeed, so renaming one leaves the others as they are.
		/// </summary>
		static public Dictionary<string, InputSlider.SliderStructure> FormList = new Dictionary<string, InputSlider.SliderStructure>()
		{
			{"SettingPlayVolume"	, new InputSlider.SliderStructure("SettingPlayVolume",  "SettingPlayVolume", "SettingPlayVolumeExplain", 100)},
			{"SettingBGMVolume"		, new InputSlider.SliderStructure("SettingBGMVolume",  "SettingBGMVolume", "SettingBGMVolumeExplain", 100)},
			{"SettingSEVolume"		, new InputSlider.SliderStructure("SettingSEVolume",  "SettingSEVolume", "SettingSEVolumeExplain", 100)},
			{"SettingPlayersSpeed2"	, new InputSlider.SliderStructure("SettingPlayersSpeed2",  "SettingPlaySpeed", "SettingPlaySpeedExplain", 3)},
		};
		/// <summary>
		/// All seven switches pass false as their final argument. Keys must stay unique: a
		/// duplicate key makes the collection initializer's Add throw while the class is being
		/// statically initialised.
		/// </summary>
		static public Dictionary<string, InputSwitch.InputSwitchStructure> SwitchList = new Dictionary<string, InputSwitch.InputSwitchStructure>()
		{
			{"SettingVibrate"		, new InputSwitch.InputSwitchStructure("SettingVibrate",  "SettingVibrate", "SettingVibrateExplain",false)},
			{"SettingBeep"			, new InputSwitch.InputSwitchStructure("SettingBeep",  "SettingNoteSound", "SettingNoteSoundExplain",false)},
			{"SettingSmoothing"		, new InputSwitch.InputSwitchStructure("SettingSmoothing",  "SettingSmoothing", "SettingSmoothingExplain",false)},
			{"SettingRichEffect"	, new InputSwitch.InputSwitchStructure("SettingRichEffect",  "SettingRichEffect", "SettingRichEffectExplain",false)},
			{"SettingAnimation"		, new InputSwitch.InputSwitchStructure("SettingAnimation",  "SettingAnimation", "SettingAnimationExplain",false)},
			{"SettingLowFrame"		, new InputSwitch.InputSwitchStructure("SettingLowFrame",  "SettingLowFrame", "SettingLowFrameExplain",false)},
			{"SettingSampleSound"	, new InputSwitch.InputSwitchStructure("SettingSampleSound",  "SettingSampleSound", "SettingSampleSoundExplain",false)},
		};
		static public Dictionary<string, InputSwitch.InputSwitchStructure> SwitchListGame = new Dictionary<string, InputSwitch.InputSwitchStructure>()
		{
			{"SettingVibrate"		, new InputSwitch.InputSwitchStructure("SettingVibrate",  "SettingVibrate", "SettingVibrateExplain",false)},
			{"SettingBeep"			, new InputSwitch.InputSwitchStructure("SettingBeep",  "SettingNoteSound", "SettingNoteSoundExplain",false)},
		};
		/// <summary>
		/// Here the keys do not match the first arguments: Adjust pairs with adjust and
		/// DownloadAsset with download. Code that looks up an entry must use the dictionary key,
		/// not the structure's first field.
		/// </summary>
		static public Dictionary<string, InputButton.InputButtonStructure> ButtonList = new Dictionary<string, InputButton.InputButtonStructure>()
		{
			{"Adjust"				, new InputButton.InputButtonStructure(
										"adjust",  "TimingAdjust", "TimingAdjustExplain",
										"TimingAdjustButton")
			},
			{"DownloadAsset"		, new InputButton.InputButtonStructure(
										"download",  "DonwloadAssetUpdate", "DownloadAssetUpdateExplain",
										"DonwloadAssetUpdateButton")
			},
		};
	}
}

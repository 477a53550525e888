/*
 * Redeems a typed item code and grants its rewards to the player. The submit button calls
 * setItemCode, which checks the input and starts ItemCodeStart. ItemCodeStart fades to black and
 * hands off to ItemCodeProcessComunicate, which checks the code against the configured presents, a
 * list of valid codes and an app bucket of used codes. It then grants up to three reward slots
 * into the user's Kii buckets or counters and records the code as used. ItemCodeProcess then
 * refreshes the page, where setUpdate shows presentID and selectData in a scroll list. Every
 * failure goes through showError, which fades the black-out back and opens an error window.
 */
using KiiCorp.Cloud.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Page module driven by the PageModule lifecycle overrides below; setForm, setItemCode, setSelect
/// and close are passed to UI initializers by name as callbacks.
/// </summary>
public class ItemCodeMD : PageModule {
	/// <summary>
	/// Appended to the page ID to form the scroll list's name in setUpdate.
	/// </summary>
	public string data;
	public int count = 0;
	public UIPanel blackOut;
	/// <summary>
	/// Key of the redeemed present, taken from the first hyphen-separated part of the code;
	/// setUpdate adds it to the result list.
	/// </summary>
	public string presentID;
	/// <summary>
	/// The single reward picked for a slot on the random or data2/data3 paths; the non-random first
	/// slot grants its whole data list and leaves this unchanged.
	/// </summary>
	public string selectData;

	/// <summary>
	/// Recreated on every setUpdate call.
	/// </summary>
	public ScrollListModule list;
	public GenericButton submitButton;
	/// <summary>
	/// Fades the BGM from its volume when setFrame ran down to zero; ItemCodeStart plays it once
	/// the network check passes.
	/// </summary>
	protected EffectController<Fade> bgmFade;
	
	//おまけ
	public EffectController<Scale> submitEffect;

	public ItemCodeMD () {}

	protected override void initData () {
		// Registers the page as "ItemCode" with the IconItem icon, a localized subject and Item
		// mode; the other positional flags and the two empty define arrays are passed to the base
		// class as they are.
		base.initData ("ItemCode", "IconItem", Localization.Get("ItemCodeSubject"), string.Empty, false,
			ModeData.Mode.Item, false, false, false, true, false, new mDefine[0], new mDefine[0]);
	}
	
	protected override void setFrame () {
		base.setFrame ();
		controller.infomationModule.sub (pageName);
		
		// The left and right menu words come from the PresentWord settings.
		controlModule = ControlModule.Initialize (gameObject, transform, controller,
			Setting.PresentWord.LeftMenu,
			Setting.PresentWord.RightMenu
		);
		
		// Tower data is loaded only when not yet set, so later visits reuse what is already held.
		if (!mResource.Tower.isSet()) {
			mResource.Tower = TowerData.loadData();
		}

		// i gives each form its index, and basePosition trails one form behind so that each form
		// can be linked to the next.
		int i = 0;
		InputText basePosition = null;
		foreach (var param in Setting.ItemCode.FormList) {
			// Each form calls back into setForm by name, which is how a single field is checked.
			param.Value.itemModule = InputCode.Initialize (i, gameObject, "setForm", param.Value, 
				mLayout.LinePosition.None, contents.transform, Vector3.zero, controller);
			if (basePosition != null) {
				// Links the previous field to this field's label, so the input fields follow the
				// order of FormList.
				basePosition.setNextItem (param.Value.itemModule.label);
			}
			basePosition = param.Value.itemModule;
			i++;
		}
		
		// The submit button calls setItemCode, and its position depends on whether the scene is
		// landscape.
		submitButton = GenericButton.Initialize (0, gameObject, "setItemCode", "SubmitIcon",
			Localization.Get ("Submit"), null, GenericButton.Mode.UltraBigMenu,
			Setting.ColorSet.Green.c, false, transform, mResource.Instance.scene.isLandscape ?
			Setting.GenericButton.SubmitBigButtonPositionLandscape : Setting.GenericButton.SubmitBigButtonPosition);
		
		// Prewarmed scale from full size to zero with a BACK_IN ease; ItemCodeProcess plays it
		// after a successful redemption to shrink the button away.
		submitEffect = EffectController<Scale>.Prewarm(submitButton.gameObject, "Submit",
			new Scale(Vector3.one, Vector3.zero, mTransform.EASETYPE.BACK_IN));
		
		// Full-screen black-out panel with a tiled background and a "Presenting" label;
		// ItemCodeStart fades its alpha up to 255 and setFade fades it back to 0.
		blackOut = mLayout.setPanel (Setting.Common.BlackOut.Design.clone.set(transform).set(0).set(false));
		mLayout.setSprite(Setting.Common.BlackOut.Background.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled));
		mLayout.setLabel(Setting.Common.BlackOut.Label.clone.set(Localization.Get("Presenting")).set(blackOut.transform));

		// The start volume is read from the mode settings when the frame is built, so a later
		// volume change does not reach this effect.
		bgmFade = EffectController<Fade>.Prewarm(gameObject, "BGMFadeOut",
			new Fade(mUtil.TransVolumeInt (mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));
	}
	
	protected override void setContents () {
		base.setContents ();
	}

	//設定しているName等の初期化
	protected override void setShow () {
		// Loaded here and cleared in setEnd, so each show is paired with one clear.
		mResource.Asset.loadSound(Setting.PresentWord.DefineSoundResource);
		
		base.setShow ();
		// Sets the info text before the user redeems anything; setFade switches it to the result
		// text afterwards.
		controller.infomationModule.set("PresentWord");
	}
	
	//選択項目の初期化
	protected override void setUpdate (ModeData.ControlMode mode) {
		base.setUpdate (mode);

		// Builds the result list at a fixed position inside contents, with setSelect as its
		// callback.
		list = ScrollListModule.Initialize (ID + data, ScrollListModule.Type.ItemCode,
			gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3 (400, 640, 0), controller, true);
		// Adds whatever presentID and selectData hold from the last redemption.
		list.add(presentID, selectData);
		
		//リストがあれば表示
		if (list != null) {
			list.setShow (true);
		}
	}

	/// <summary>
	/// Runs when the page is shown again after a redemption; input is re-enabled through
	/// Disable(false) and the black-out is faded away with sound.
	/// </summary>
	protected override void setReshow (ModeData.ControlMode mode) {
		base.setReshow (mode);
		mResource.Instance.Disable(false);
		mResource.Thread.main = setFade (true, false);
	}
	
	/// <summary>
	/// audio picks whether the scout sound plays first; isError decides whether control is
	/// re-enabled here and whether the info text changes to the result.
	/// </summary>
	private IEnumerator setFade (bool audio, bool isError) {
		if (audio == true) {
			mResource.Audio.audioPlay (controller.sScout());
		}
		// Fades the black-out alpha from 255 to 0 over the shared animation time.
		mResource.Instance.fadeIn.Play ((long)Setting.Common.BlackOut.AnimationTime,
			mResource.Instance.fadeIn.clone.set (blackOut, 255, 0));
		// At the same time, fades the BGM from 0 back up to the configured volume, or to the muted
		// level.
		mResource.Instance.fadeOut.Play ((long)Setting.Common.BlackOut.AnimationTime,
			mResource.Instance.fadeOut.clone.set (mResource.Audio.audioBGM, 0,
			mUtil.TransVolumeInt (mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute)));
		// Waits only while both effects report next, so the loop ends as soon as either one
		// finishes.
		while (mResource.Instance.fadeIn.next && mResource.Instance.fadeOut.next) {
			yield return null;
		}
		// On the error path showError calls Enable itself, so it is skipped here.
		if (isError != true) {
			mResource.Instance.Enable(false);
		}
		// The panel is hidden once faded, and ItemCodeStart turns it back on for the next use.
		blackOut.cachedGameObject.SetActive(false);

		// Only a successful redemption switches the info area to the received-present text and the
		// present list subtitle.
		if (!isError) {
			controller.infomationModule.set("PresentWordGet");
			controller.infomationModule.sub(Localization.Get("PresentList"));
		}
	}

	//終了処理
	protected override void setEnd () {
		base.setEnd ();
		// Each form that was created in setFrame is ended; forms whose itemModule was never set
		// are skipped.
		foreach (var param in Setting.ItemCode.FormList) {
			if (param.Value.itemModule != null) {
				var mote = param.Value.itemModule as InputCode;
				mote.setEnd();
			}
		}
		mResource.Asset.clearSound(Setting.PresentWord.DefineSoundResource);
	}
	

	//入力欄のテキストチェック
	public bool setForm(string ID) {
		// Returns true when the field is invalid. A form with no module counts as invalid, so
		// submit stops without reading it.
		if (Setting.ItemCode.FormList [ID].itemModule == null) {
			return true;
		}
		string data = Setting.ItemCode.FormList [ID].get ();
		// An empty or null value shows InputNull; for example "" has length 0 and stops here.
		if (data == null || data.Length < 1) {
			Setting.ItemCode.FormList [ID].itemModule.setError (Localization.Get("InputNull"));
			return true;
		} else if (data.Length != 14) {
			Setting.ItemCode.FormList [ID].itemModule.setError (Localization.Get("InputInvalid"));
			return true;
		} else {
			// Clears any earlier error message once the length is right.
			Setting.ItemCode.FormList [ID].itemModule.setError (string.Empty);
		}
		return false;
	}
	
	public void setItemCode() {
		// Submits are ignored while the control flag is off, which stops a second submit during
		// processing.
		if (!mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		// Input is disabled for the whole redemption; setFade or showError enables it again.
		mResource.Instance.Disable(true);
		mResource.Audio.audioPlay (controller.sClick());
		// setForm returns true on failure, so this branch is the error path.
		if (setForm ("Code")) {
			// Passes the .NET FormatException message as the error text; showError runs it through
			// Localization.Get.
			mResource.Thread.main = showError (new FormatException ().Message);
		} else {
			mResource.Thread.main = ItemCodeStart (Setting.ItemCode.FormList ["Code"].get ());
		}
	}
	
	/// <summary>
	/// Runs on the main thread, clears stored input, fades to black and hands the actual redemption
	/// to the load thread.
	/// </summary>
	public IEnumerator ItemCodeStart (string code) {
		
		// Deletes the saved PlayerPrefs keys "Input"+ID+i for every form and every index below
		// InputCode.Data.Count, so typed text is not restored later.
		foreach (var tmp in Setting.ItemCode.FormList) {
			for (int i = 0; i < Setting.InputCode.Data.Count; i++) {
				PlayerPrefs.DeleteKey ("Input" + tmp.Value.ID + i);
			}
		}
		
		// Closes the tutorial window so it cannot cover the black-out.
		mResource.Instance.turoailWindow.Close ();
		// Marks the page as not interruptible; ItemCodeProcess and showError set it back to false.
		isCantInterrupt = true;
		
		// With no network the redemption stops before any fade or server call, and loadError
		// reports it.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}
		else {
			// Starts fading the BGM out only when the network is reachable.
			bgmFade.Play((long)Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
		}
		// The ItemGet sound plays before the result is known.
		mResource.Audio.audioPlay ("ItemGet");
		// Shows the black-out and fades its alpha from 0 to 255.
		blackOut.cachedGameObject.SetActive(true);
		mResource.Instance.fadeIn.Play ((long)Setting.Common.BlackOut.AnimationTime,
			mResource.Instance.fadeIn.clone.set (blackOut, 0, 255));
		// The server work starts only after the screen is fully black.
		while (mResource.Instance.fadeIn.next) {
			yield return null;
		}
		
		// Moves processing to mResource.Thread.load; this coroutine ends here.
		mResource.Thread.load = ItemCodeProcessComunicate (code);
	}

	/// <summary>
	/// Any exception inside, such as a code with fewer than three hyphen parts or a missing
	/// settings key, is caught below and shown as a localized error.
	/// </summary>
	protected IEnumerator ItemCodeProcessComunicate (string code) {
		try {
			// The narrowed string is used from here on, both for the used-code query and for what
			// setCodeUsed stores.
			code = mUtil.String2Narrow (code, false);
			// part[0] is the present key and part[1] and part[2] complete the lookup in CodeList;
			// for example "A-B-C" splits into "A", "B" and "C".
			string[] part = code.Split('-');
			
			// The first part must name a present whose mode is ItemCode; other present types
			// cannot be redeemed here.
			if (!Setting.Present.Data.ContainsKey (part [0]) || Setting.Present.Data [part [0]].present.mode != FixedSetting.Present.Type.ItemCode) {
				mResource.Thread.main = showError ("InvalidCode");
				yield break;
			}
			else if (!Setting.Present.CodeList.contains(part[0] + part[1] + part[2])) {
				mResource.Thread.main = showError ("InvalidCode");
				yield break;
			}
			else {
				// Looks for at most one record of this exact code in the app-wide used-code
				// bucket; any hit means the code was already redeemed.
				query = new KiiQuery (KiiClause.Equals ("Code", code));
				query.Limit = 1;
				KiiWrapperResult result = KiiWrapper.Bucket (Setting.Bucket.App.ItemCodeList, KiiWrapper.SaveLevel.Save).Query (query, string.Empty, ModeData.SortMode.None);
				if (result != null && result.Count > 0) {
					mResource.Thread.main = showError ("ThisCodeUsed");
					yield break;
				}
			}
			
			// Valid only while date <= now <= term in Unix time, so both an expired code and a
			// not-yet-started code show TimeOutCode.
			if (Setting.Present.Data [part [0]].present.term < mUtil.DateTime2UnixTime (DateTime.UtcNow) ||
			    Setting.Present.Data [part [0]].present.date > mUtil.DateTime2UnixTime (DateTime.UtcNow)) {
				Debug.Log (mUtil.DateTime2UnixTime (DateTime.UtcNow));
				mResource.Thread.main = showError ("TimeOutCode");
				yield break;
			}
			else {
				// Set here so the loop below and setUpdate both use this key.
				presentID = part [0];
				
				// Slots 1 to 3 read type, type2 and type3 in turn.
				for (int i = 1; i <= 3; i++) {
					mParams.ItemType type = mParams.ItemType.None;
					if (i == 1)
						type = Setting.Present.Data [presentID].present.type;
					else if (i == 2)
						type = Setting.Present.Data [presentID].present.type2;
					else
						type = Setting.Present.Data [presentID].present.type3;
					
					// One item is granted for slot 1 when the present is random, or for slot 2 or
					// 3 when data2 or data3 is set; otherwise only slot 1 can grant, from its
					// whole data list below.
					if ((i == 1 && Setting.Present.Data [presentID].present.random) ||
							(i == 2 && !string.IsNullOrEmpty (Setting.Present.Data [presentID].present.data2)) ||
							(i == 3 && !string.IsNullOrEmpty (Setting.Present.Data [presentID].present.data3) )) {
						// randomなら乱數決定
						if (i == 1) {
							// Seeds the shared generator with the current Unix time minus the
							// user's seed, both cast to int.
							mResource.Random.srand = new System.Random((int)mUtil.DateTime2UnixTime (DateTime.UtcNow) - (int)mResource.User.seed );
							// Picks a slot from data[0] to data[4] by thresholds. For example,
							// 3000 is above 2800 and at most 5200, so data[2] is chosen, and any
							// value above 7600 picks data[4].
							int ranResult = mResource.Random.range(0, 10000);
							if (ranResult <= 400) { 
								selectData = Setting.Present.Data [presentID].present.data [0];
							} else if (ranResult <= 2800 ) {
								selectData = Setting.Present.Data [presentID].present.data [1];						
							} else if (ranResult <= 5200 ) {
								selectData = Setting.Present.Data [presentID].present.data [2];							
							} else if (ranResult <= 7600 ) {
								selectData = Setting.Present.Data [presentID].present.data [3];								
							} else {
								selectData = Setting.Present.Data [presentID].present.data [4];								
								
							}
							
						} else if ( i == 2 ) {
							selectData = Setting.Present.Data [presentID].present.data2;
						} else {
							selectData = Setting.Present.Data [presentID].present.data3;
						}
						
						// selectData is parsed as an int amount and added, then clamped to the
						// range 0 to maxPrizmPiece.
						if (type == mParams.ItemType.PrizmPiece) {
							mResource.User.prizm_piece = mUtil.range (mResource.User.prizm_piece + int.Parse (selectData), 0, mResource.User.maxPrizmPiece);
							mResource.User.Update (KiiWrapper.SaveLevel.UnSaveAndKeep);
						} else if (type == mParams.ItemType.Prizm) {
							// The free and charged prizm together must stay within maxPrizm; only
							// prizm_free is raised.
							if (mResource.User.prizm_free + mResource.User.prizm_charge + int.Parse (selectData) > mResource.User.maxPrizm) {
								// For slots 2 and 3 an earlier slot has already been granted, so
								// the code is recorded as used before the error; a slot 1 failure
								// leaves it unused.
								if (i > 1) setCodeUsed (code);
								mResource.Thread.main = showError ("MaxPrizm");
								yield break;
							} else {
								mResource.User.prizm_free = mUtil.range (mResource.User.prizm_free + int.Parse (selectData), 0, mResource.User.maxPrizm);
								mResource.User.Update (KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						} else if (type == mParams.ItemType.Member) {
							// One free equipment place is needed for the single granted member.
							if (KiiWrapperUser.Bucket (Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count () + 1 > mResource.User.maxEquipment) {
								if (i > 1) setCodeUsed (code);
								mResource.Thread.main = showError ("MaxEquipment");
								yield break;
							}
							
							string id = selectData;
							// Start level = present level - dropLevel + iniLevel, clamped to 1 to
							// maxLevel. For example 10 - 5 + 1 = 6, stored as the exp for that
							// level.
							int level = mUtil.range (Setting.Present.Data [presentID].present.level - Setting.Equipment.Data [id].equipment.dropLevel + Setting.Equipment.Data [id].equipment.iniLevel,
								1, Setting.Equipment.Data [id].equipment.maxLevel);
							
							// New equipment is unset, owned by the current user, and copies its
							// name, rank, rarity, attribution and ability list from the settings.
							KiiWrapperObject obj = KiiWrapperUser.Bucket (Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject ();
							obj ["ID"] = id;
							obj ["ParentID"] = mResource.User.ID;
							obj ["Set"] = false;
							obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
							obj ["Exp"] = mParams.Level2Exp (level);
							obj ["Plus"] = 0;
							obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
							obj ["Ability"] = string.Join (",", Setting.Equipment.Data [obj.GetString ("ID")].equipment.abilityList.ToArray ());
							obj ["Name"] = Setting.Equipment.Data [obj.GetString ("ID")].text.name;
							obj ["Rank"] = (int)Setting.Equipment.Data [obj.GetString ("ID")].equipment.rank;
							obj ["Rarity"] = (int)Setting.Equipment.Data [obj.GetString ("ID")].equipment.rarity;
							obj ["Attribution"] = (int)Setting.Equipment.Data [obj.GetString ("ID")].equipment.attribution;
							obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
							// Also added to the cached "MyList" so later lists see it without
							// querying again.
							KiiCacheSystem.AddItem (Setting.Bucket.User.EquipmentList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
						} else if (type == mParams.ItemType.Tuner) {
							// Tuners and scout items are checked against maxItem with >=, so the
							// count must stay below it.
							KiiWrapperBucket abBucket = KiiWrapperUser.Bucket (Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
							if (abBucket.Count () >= mResource.User.maxItem) {
								if (i > 1) setCodeUsed (code);
								mResource.Thread.main = showError ("MaxAbilityItem");
								yield break;
							}
							
							string item = selectData;
							KiiWrapperObject obj = abBucket.NewKiiObject ();
							// The item key maps through Setting.Item to a dataID, and that dataID
							// is the key into Setting.Tuner.
							obj ["ID"] = Setting.Item.Data [item].item.dataID;
							obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
							obj ["Name"] = Setting.Tuner.Data [obj.GetString ("ID")].text.name;
							obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
							
							obj ["Type"] = (int)Setting.Tuner.Data [obj.GetString ("ID")].tuner.type;
							obj ["Attribution"] = (int)Setting.Tuner.Data [obj.GetString ("ID")].tuner.attribution;
							obj ["Rank"] = (int)Setting.Tuner.Data [obj.GetString ("ID")].tuner.rank;
							
							obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
							KiiCacheSystem.AddItem (Setting.Bucket.User.TunerList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
						} else if (type == mParams.ItemType.ScoutMap || type == mParams.ItemType.ScoutTicket ) {
							// Scout maps and scout tickets share the ScoutMapList bucket and its
							// capacity check.
							KiiWrapperBucket abBucket = KiiWrapperUser.Bucket (Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
							if (abBucket.Count () >= mResource.User.maxItem) {
								if (i > 1) setCodeUsed (code);
								mResource.Thread.main = showError ("MaxAbilityItem");
								yield break;
							}
							
							string item = selectData;
							KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
							// Reads the user's current scout items so an owned entry can be found
							// by dataID.
							KiiWrapperResult res = bucket.Query (new KiiQuery (), "MyList", ModeData.SortMode.None);
							
							// A scout map is created only if not already owned, and a duplicate
							// adds nothing.
							if (Setting.Item.Data[item].item.type == mParams.ItemType.ScoutMap) {
								KiiWrapperObject setObj = null;
								foreach ( KiiWrapperObject obj in res ) {
									if ( obj.GetString("ID") == Setting.Item.Data[item].item.dataID ) {
										setObj = obj;
									}
								}
								if (setObj == null) {
									KiiWrapperObject obj = abBucket.NewKiiObject ();
									obj ["ID"] = Setting.Item.Data[item].item.dataID;
									obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
									obj ["Name"] = Setting.Map.Data [obj.GetString ("ID")].text.name;
									obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
									obj ["Type"] = (int)Setting.Item.Data[item].item.type;
									obj ["Rank"] = (int)Setting.Map.Data [obj.GetString ("ID")].map.rank;
									obj ["Num"] = 1;
									obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
									KiiCacheSystem.AddItem (Setting.Bucket.User.ScoutMapList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
								}
							}
							else {
								// For tickets, an owned entry's Num is raised by one, and a new
								// one starts at 1.
								KiiWrapperObject setObj = null;
								foreach ( KiiWrapperObject obj in res ) {
									if ( obj.GetString("ID") == Setting.Item.Data[item].item.dataID ) {
										setObj = obj;
									}
								}
								
								if (setObj == null) {
									KiiWrapperObject obj = abBucket.NewKiiObject ();
									obj ["ID"] = Setting.Item.Data[item].item.dataID;
									obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
									obj ["Name"] = Setting.Map.Data [obj.GetString ("ID")].text.name;
									obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
									obj ["Type"] = (int)Setting.Item.Data[item].item.type;
									obj ["Rank"] = (int)Setting.Map.Data [obj.GetString ("ID")].map.rank;
									obj ["Num"] = 1;
									obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
									KiiCacheSystem.AddItem (Setting.Bucket.User.ScoutMapList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
								} else {
									// Entries without a Num field are treated as if they had none
									// and set to 1.
									if (!setObj.Has("Num")) {
										setObj["Num"] = 1;
									} else {
										setObj["Num"] = setObj.GetInt("Num") + 1;
									}
									setObj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
								}
							}
						} else if (type == mParams.ItemType.Skill) {
							// Abilities, shown here as Skill, are limited by maxAbility, and one
							// free place is needed.
							if (KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count () + 1 > mResource.User.maxAbility) {
								if (i > 1) setCodeUsed (code);
								mResource.Thread.main = showError ("MaxAbilityItem");
								yield break;
							}
							
							string id = selectData;
							KiiWrapperObject obj = KiiWrapperUser.Bucket (Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.Save).NewKiiObject ();
							obj ["ID"] = Setting.Item.Data [id].item.dataID;
							obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
							obj ["Name"] = Setting.Ability.Data [obj.GetString ("ID")].text.name;
							obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
							obj ["Type"] = (int)Setting.Ability.Data [obj.GetString ("ID")].ability.type;
							obj ["Attribution"] = (int)Setting.Ability.Data [obj.GetString ("ID")].ability.attribution;
							obj ["Rank"] = (int)Setting.Ability.Data [obj.GetString ("ID")].ability.rank;
							obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
							KiiCacheSystem.AddItem (Setting.Bucket.User.AbilityList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
						} else if (type == mParams.ItemType.Music) {
							// Music stops at maxMusic with >=. A track the user already owns
							// passes the check but is not added again.
							if (KiiWrapperUser.Bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count () >= mResource.User.maxMusic) {
								if (i > 1) setCodeUsed (code);
								mResource.Thread.main = showError ("MaxMusicData");
								yield break;
							}
							
							bool flag = false;
							KiiWrapperResult res = KiiWrapperUser.Bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query (new KiiQuery (), "MyList", ModeData.SortMode.None);
							foreach (KiiWrapperObject tmp in res) {
								if (tmp.GetString ("ID") == selectData)
									flag = true;
							}
							
							if (flag == false) {
								KiiWrapperObject obj = KiiWrapperUser.Bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).NewKiiObject ();
								obj ["ID"] = selectData;
								obj ["Name"] = Setting.Music.Data [selectData].text.name;
								obj ["Artist"] = Setting.Music.Data [selectData].music.artistID;
								obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem (Setting.Bucket.User.MusicFileList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
								// Also cached under the artist-specific list key, so the
								// per-artist list stays current.
								KiiCacheSystem.AddItem (Setting.Bucket.User.MusicFileList + "MyList" + obj.GetString ("Artist"), obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						}
						// Skips the non-random branch below for this slot.
						continue;
					}
					
					//randomで無い場合
					if (i == 1 && !Setting.Present.Data [presentID].present.random) {
						if (type == mParams.ItemType.PrizmPiece) {
							// Only data[0] is used as the amount for prizm pieces and prizm.
							mResource.User.prizm_piece = mUtil.range (mResource.User.prizm_piece + int.Parse (Setting.Present.Data [presentID].present.data [0]), 0, mResource.User.maxPrizmPiece);
							mResource.User.Update (KiiWrapper.SaveLevel.UnSaveAndKeep);
						} else if (type == mParams.ItemType.Prizm) {
							if (mResource.User.prizm_free + mResource.User.prizm_charge + int.Parse (Setting.Present.Data [presentID].present.data [0]) > mResource.User.maxPrizm) {
								mResource.Thread.main = showError ("MaxPrizm");
								yield break;
							}
							mResource.User.prizm_free = mUtil.range (mResource.User.prizm_free + int.Parse (Setting.Present.Data [presentID].present.data [0]), 0, mResource.User.maxPrizm);
							mResource.User.Update (KiiWrapper.SaveLevel.UnSaveAndKeep);
						} else if (type == mParams.ItemType.Member) {
							// The capacity check counts every entry of data, including the empty
							// ones the loop skips.
							if (KiiWrapperUser.Bucket (Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count () + Setting.Present.Data [presentID].present.data.Count > mResource.User.maxEquipment) {
								mResource.Thread.main = showError ("MaxEquipment");
								yield break;
							}
							// Each non-empty id in data becomes its own equipment record at the
							// computed level.
							foreach (string id in Setting.Present.Data [presentID].present.data) {
								if (string.IsNullOrEmpty(id)) {
									continue;
								}
								
								int level = mUtil.range (Setting.Present.Data [presentID].present.level - Setting.Equipment.Data [id].equipment.dropLevel + Setting.Equipment.Data[id].equipment.iniLevel,
									1, Setting.Equipment.Data [id].equipment.maxLevel);
								
								KiiWrapperObject obj = KiiWrapperUser.Bucket (Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject ();
								obj ["ID"] = id;
								obj ["ParentID"] = mResource.User.ID;
								obj ["Set"] = false;
								obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
								obj ["Exp"] = mParams.Level2Exp (level);
								obj ["Plus"] = 0;
								obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
								obj ["Ability"] = string.Join (",",Setting.Equipment.Data [obj.GetString ("ID")].equipment.abilityList.ToArray ());
								obj ["Name"] = Setting.Equipment.Data [obj.GetString ("ID")].text.name;
								obj ["Rank"] = (int)Setting.Equipment.Data [obj.GetString ("ID")].equipment.rank;
								obj ["Rarity"] = (int)Setting.Equipment.Data [obj.GetString ("ID")].equipment.rarity;
								obj ["Attribution"] = (int)Setting.Equipment.Data [obj.GetString ("ID")].equipment.attribution;
								obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem (Setting.Bucket.User.EquipmentList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						} else if (type == mParams.ItemType.Tuner) {
							KiiWrapperBucket abBucket = KiiWrapperUser.Bucket (Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
							// Tuners need the current count plus every data entry to stay below
							// maxItem.
							if (abBucket.Count () + Setting.Present.Data [presentID].present.data.Count >= mResource.User.maxItem) {
								mResource.Thread.main = showError ("MaxAbilityItem");
								yield break;
							}
							foreach (string item in Setting.Present.Data [presentID].present.data) {
								if (string.IsNullOrEmpty (item))
									continue;
								KiiWrapperObject obj = abBucket.NewKiiObject ();
								obj ["ID"] = Setting.Item.Data [item].item.dataID;
								obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
								obj ["Name"] = Setting.Tuner.Data [obj.GetString ("ID")].text.name;
								obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
								
								obj ["Type"] = (int)Setting.Tuner.Data [obj.GetString ("ID")].tuner.type;
								obj ["Attribution"] = (int)Setting.Tuner.Data [obj.GetString ("ID")].tuner.attribution;
								obj ["Rank"] = (int)Setting.Tuner.Data [obj.GetString ("ID")].tuner.rank;
								
								obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem (Setting.Bucket.User.TunerList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						} else if (type == mParams.ItemType.ScoutMap || type == mParams.ItemType.ScoutTicket ) {
							KiiWrapperBucket abBucket = KiiWrapperUser.Bucket (Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
							// Scout items use the same below-maxItem rule as tuners.
							if (abBucket.Count () + Setting.Present.Data [presentID].present.data.Count >= mResource.User.maxItem) {
								mResource.Thread.main = showError ("MaxAbilityItem");
								yield break;
							}
							foreach(string item in Setting.Present.Data [presentID].present.data){
								if (string.IsNullOrEmpty (item))
									continue;
								
								
								// Queried again for each item, so the cached MyList also reflects
								// items added earlier in this loop.
								KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
								KiiWrapperResult res = bucket.Query (new KiiQuery (), "MyList", ModeData.SortMode.None);
								
								
								if (Setting.Item.Data[item].item.type == mParams.ItemType.ScoutMap) {
									KiiWrapperObject setObj = null;
									foreach ( KiiWrapperObject obj in res ) {
										if ( obj.GetString("ID") == Setting.Item.Data[item].item.dataID ) {
											setObj = obj;
										}
									}
									if (setObj == null) {
										KiiWrapperObject obj = abBucket.NewKiiObject ();
										obj ["ID"] = Setting.Item.Data[item].item.dataID;
										obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
										obj ["Name"] = Setting.Map.Data [obj.GetString ("ID")].text.name;
										obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
										obj ["Type"] = (int)Setting.Item.Data[item].item.type;
										obj ["Rank"] = (int)Setting.Map.Data [obj.GetString ("ID")].map.rank;
										obj ["Num"] = 1;
										obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
										KiiCacheSystem.AddItem (Setting.Bucket.User.ScoutMapList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
									}
								}
								else {
									KiiWrapperObject setObj = null;
									foreach ( KiiWrapperObject obj in res ) {
										if ( obj.GetString("ID") == Setting.Item.Data[item].item.dataID ) {
											setObj = obj;
										}
									}
									
									if (setObj == null) {
										KiiWrapperObject obj = abBucket.NewKiiObject ();
										obj ["ID"] = Setting.Item.Data[item].item.dataID;
										obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
										obj ["Name"] = Setting.Map.Data [obj.GetString ("ID")].text.name;
										obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
										obj ["Type"] = (int)Setting.Item.Data[item].item.type;
										obj ["Rank"] = (int)Setting.Map.Data [obj.GetString ("ID")].map.rank;
										obj ["Num"] = 1;
										obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
										KiiCacheSystem.AddItem (Setting.Bucket.User.ScoutMapList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
									} else {
										if (!setObj.Has("Num")) {
											setObj["Num"] = 1;
										} else {
											setObj["Num"] = setObj.GetInt("Num") + 1;
										}
										setObj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
									}
								}
							}
						} else if (type == mParams.ItemType.Skill) {
							// Current abilities plus all data entries may not go past maxAbility.
							if (KiiWrapperUser.Bucket (Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count () + Setting.Present.Data [presentID].present.data.Count > mResource.User.maxAbility) {
								mResource.Thread.main = showError ("MaxAbilityItem");
								yield break;
							}
							foreach (string id in Setting.Present.Data [presentID].present.data) {
								if (string.IsNullOrEmpty(id)) {
									continue;
								}
								
								KiiWrapperObject obj = KiiWrapperUser.Bucket (Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.Save).NewKiiObject ();
								obj ["ID"] = Setting.Item.Data [id].item.dataID;
								obj ["Time"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
								obj ["Name"] = Setting.Ability.Data [obj.GetString ("ID")].text.name;
								obj ["CreateTime"] = mUtil.DateTime2UnixTime (DateTime.UtcNow);
								obj ["Type"] = (int)Setting.Ability.Data [obj.GetString ("ID")].ability.type;
								obj ["Attribution"] = (int)Setting.Ability.Data [obj.GetString ("ID")].ability.attribution;
								obj ["Rank"] = (int)Setting.Ability.Data [obj.GetString ("ID")].ability.rank;
								obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem (Setting.Bucket.User.AbilityList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						} else if (type == mParams.ItemType.Music) {
							// Current tracks plus all data entries must stay below maxMusic.
							if (KiiWrapperUser.Bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count () + Setting.Present.Data [presentID].present.data.Count >= mResource.User.maxMusic) {
								mResource.Thread.main = showError ("MaxMusicData");
								yield break;
							}
							// Owned tracks are skipped one by one, so a present may grant fewer
							// tracks than its data lists.
							foreach (string id in Setting.Present.Data [presentID].present.data) {
								bool flag = false;
								KiiWrapperResult res = KiiWrapperUser.Bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query (new KiiQuery (), "MyList", ModeData.SortMode.None);
								foreach (KiiWrapperObject tmp in res) {
									if (tmp.GetString ("ID") == id)
										flag = true;
								}
								
								if (flag == false) {
									KiiWrapperObject obj = KiiWrapperUser.Bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).NewKiiObject ();
									obj ["ID"] = id;
									obj ["Name"] = Setting.Music.Data[id].text.name;
									obj ["Artist"] = Setting.Music.Data[id].music.artistID;
									obj.Save (KiiWrapper.SaveLevel.SaveAndKeep);
									KiiCacheSystem.AddItem (Setting.Bucket.User.MusicFileList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
									KiiCacheSystem.AddItem (Setting.Bucket.User.MusicFileList + "MyList" + obj.GetString ("Artist"), obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
								}
							}
						}
					}
				}
			
				//クジの使用状況を更新
				setCodeUsed (code);
				
			}
		} catch (Exception e) {
			// The stack trace goes to the log and the exception message is used as a localization
			// key.
			Debug.Log (e.StackTrace);
			mResource.Thread.main = showError (Localization.Get(e.Message));
			yield break;
		}
	
			
		// Only a run with no early exit gets here, after the code has been recorded as used.
		mResource.Thread.main = ItemCodeProcess (code);
	}
	
	protected IEnumerator ItemCodeProcess (string code) {
		string[] part = code.Split('-');
		// Refreshes the prizm display only when slot 1 of the present is prizm.
		if (Setting.Present.Data [part [0]].present.type == mParams.ItemType.Prizm) {
			controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);
		}
		// Shrinks the submit button over 400 ms and disables it when done.
		submitEffect.Play(400L, submitEffect.clone, EffectController.EffectOption.Disable);
		
		// Allows interruption again and moves the page to Select mode.
		isCantInterrupt = false;
		update (ModeData.ControlMode.Select);
		yield break;
	}
	
	public override void setControl (ModeData.ControlMode mode) {
		
		//アニメ中、無効状態は処理を行わない
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		
		// Select needs no action on this page, and Back returns to the previous module.
		if (mode == ModeData.ControlMode.Select) {
			return;
		} else if (mode == ModeData.ControlMode.Back) {
			controller.backModule ();
		}
	}
	
	/// <summary>
	/// Shared failure path: fades the black-out away without sound and opens a window whose text is
	/// the localized key.
	/// </summary>
	protected IEnumerator showError (string text) {
		isCantInterrupt = false;
		// setFade is called with isError set, so it neither enables input nor changes the info
		// text.
		mResource.Thread.main = setFade (false, true);
		mResource.Instance.Enable (false);
		// The window's Close button calls back into "close" on this object.
		WindowController.Init ("InputError", new ErrorWindow (gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton ("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	//クジの使用状況を記録
	private void setCodeUsed (string code) {
		// Adds a record of the code to the app-wide ItemCodeList bucket, the same bucket
		// ItemCodeProcessComunicate queries to reject reuse.
		KiiWrapperObject con = KiiWrapper.Bucket (Setting.Bucket.App.ItemCodeList, KiiWrapper.SaveLevel.Save).NewKiiObject ();
		con ["Code"] = code;
		con.Save (KiiWrapper.SaveLevel.Save);
	}

	protected override IEnumerator setInit (bool overwrite) {
		try {
			// Any exception from setInitEndProcess becomes a localized Error run on the main
			// thread.
			setInitEndProcess ();
		} catch (Exception e) {
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}
		// setInitEnd runs only when no error flag is set.
		if (!isError) {
			mResource.Thread.main = setInitEnd (overwrite);
		}
	}
}

/*
 * Runs a page where the player types a present code and, on submit, redeems it into their account.
 * setPresentWord validates the "Code" field, then PresentWordStart fades a black overlay in and
 * hands the code to PresentWordProcessComunicate on mResource.Thread.load. That method checks the
 * code against Setting.Present.Data, the user's used-code bucket and the valid time window, then
 * grants up to three slots into the user's counters or Kii buckets and records the code as used.
 * PresentWordProcess then calls update with Select, and setUpdate builds the result list from
 * presentID and ramdomData. Every failure path goes through showError, which fades the overlay out
 * and opens an error window; setReshow runs the same fade on the success path.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;


/*
 *   Present入力画面
 */
public class ItemPresentWordMD : PageModule
{
	/// <summary>
	/// Appended to ID to form the key of the scroll list that setUpdate creates.
	/// </summary>
	public string data;
	public int count;
	/// <summary>
	/// Overlay built in setFrame. PresentWordStart activates it and fades it from 0 to 255 before
	/// any data work starts; setFade fades it from 255 to 0 and deactivates it.
	/// </summary>
	public UIPanel blackOut;
	/// <summary>
	/// Set to the normalized code only after the code passes the existence, not-yet-used and
	/// time-window checks. setUpdate then passes it to list.add together with ramdomData.
	/// </summary>
	public string presentID;
	/// <summary>
	/// Scratch value for the slot currently being granted. It holds an item, equipment or music ID,
	/// or an amount that is later read with int.Parse for the Prizm and PrizmPiece types.
	/// </summary>
	public string selectData;
	/// <summary>
	/// Written only when slot 1 is random; otherwise it keeps whatever value it had before.
	/// setUpdate reads it when it fills the list.
	/// </summary>
	public string ramdomData;
	
	// UI
	public ScrollListModule list;
	/// <summary>
	/// Created in setFrame with "setPresentWord" as its callback, so pressing it starts the redeem
	/// flow.
	/// </summary>
	public GenericButton submitButton;
	
	// Effect
	protected EffectController<Fade> bgmFade;
	/// <summary>
	/// Prewarmed as a scale from one to zero. It is played only in PresentWordProcess, after a code
	/// has been granted.
	/// </summary>
	public EffectController<Scale> submitEffect;

	// 初期化
	protected override void initData()
	{ base.initData("PresentWord", "IconItem", Localization.Get("PresentWordSubject"), string.Empty, false, ModeData.Mode.Other, false, false, false, true, false); }

	// 画面構築
	protected override void setFrame()
	{
		// 親の呼び出し
		base.setFrame();

		// ヘルプウインドウの表示セット
		controller.infomationModule.sub(pageName);
		
		// コントロールの生成
		controlModule = ControlModule.Initialize(gameObject, transform,  controller, Setting.PresentWord.LeftMenu, Setting.PresentWord.RightMenu);
		
		// タワーの読み込み
		if (!mResource.Tower.isSet())
		{ mResource.Tower = TowerData.loadData(); }
		
		// 入力ラベルの生成
		int count = 0;
		// Remembers the previous field so each InputText can be linked to the next one, in the
		// order FormList enumerates. The last field gets no successor.
		InputText prelabel = null;
		foreach (KeyValuePair<string, InputText.InputTextStructure> input in Setting.PresentWord.FormList)
		{
			// The created module is stored back on the shared FormList entry, where setForm,
			// setPresentWord and setEnd later find it. "setForm" is named as the field's
			// validation callback, and count is passed as the field's index.
			input.Value.itemModule = InputText.Initialize(count, gameObject, "setForm", input.Value, mLayout.LinePosition.None, contents.transform, Vector3.zero, controller);
			if (prelabel != null)
			{ prelabel.setNextItem(input.Value.itemModule.label); }
			prelabel = input.Value.itemModule;
			++count;
		}
		
		// SUBMITボタン
		submitButton = GenericButton.Initialize(0, gameObject, "setPresentWord", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform, !mResource.Instance.scene.isLandscape ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);
		// Prewarmed here so that PresentWordProcess can play it straight from its clone.
		submitEffect = EffectController<Scale>.Prewarm(submitButton.gameObject, "Submit", new Scale(Vector3.one,Vector3.zero, mTransform.EASETYPE.BACK_IN));
		
		// BlackOut
		blackOut = mLayout.setPanel(Setting.Common.BlackOut.Design.clone.set(transform).set(0).set(false));
		// The sprite and label are parented to the blackOut transform, so they appear and hide
		// together with the overlay.
		mLayout.setSprite(Setting.Common.BlackOut.Background.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled));
		mLayout.setLabel(Setting.Common.BlackOut.Label.clone.set(Localization.Get("Presenting")).set(blackOut.transform));
		
		// Effect
		bgmFade = EffectController<Fade>.Prewarm(gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume,mResource.Mode.setting.SoundMute),0,mTransform.EASETYPE.NONE));
	}
	
	protected override void setContents()
	{ base.setContents(); }

	// 画面表示前
	protected override void setShow()
	{
		// Sounds are loaded before base.setShow; setEnd releases the same resource definition.
		mResource.Asset.loadSound(Setting.PresentWord.DefineSoundResource);
		base.setShow();
		
		controller.infomationModule.set("PresentWord");
		
		// Starts the "PresentInPresent" tutorial step only outside tutorial mode, when the user
		// flags report "OtherInPresent" but not yet "PresentFinishInPresent". setFade moves on to
		// the finish step after a successful redeem.
		if (!TutorialController.isTutorial() && mResource.User.isTutorial("OtherInPresent") && !mResource.User.isTutorial("PresentFinishInPresent"))
		{ mResource.Instance.turoailWindow.Play("PresentInPresent"); }
	}

	// 更新
	protected override void setUpdate(ModeData.ControlMode mode)
	{
		// 親の呼び出し
		base.setUpdate(mode);
		// ヘルプウインドウの表示セット
		controller.infomationModule.sub(Localization.Get("PresentList"));

		// リスト
		list = ScrollListModule.Initialize(ID+data, ScrollListModule.Type.ItemCode, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400.0f, 640.0f, 0.0f), controller, true);
		// Rebuilt every time setUpdate runs. It receives presentID and ramdomData as they were
		// left by the most recent successful redeem.
		list.add(presentID, ramdomData);

		// ListModuleを表示できるなら表示する
		if (list != null)
		{ list.setShow(true); }
	}
	
	/// <summary>
	/// On redisplay, input is turned off and setFade runs with audio and no error. That fades the
	/// overlay out and the BGM back in, and input is turned on again once the fade ends.
	/// </summary>
	protected override void setReshow(ModeData.ControlMode mode)
	{
		base.setReshow(mode);
		// Paired with the Enable(false) call that setFade makes once its fades finish.
		mResource.Instance.Disable(false);
		mResource.Thread.main = setFade(true,false);
	}

	/// <summary>
	/// Shared by the success path, called from setReshow, and the error path, called from
	/// showError. Over the same AnimationTime it fades blackOut from 255 to 0 and the BGM from 0 to
	/// the configured volume. When isError is true it skips turning input back on and skips the
	/// help-text and tutorial updates.
	/// </summary>
	private IEnumerator setFade(bool audio, bool isError)
	{
		if (audio)
		{ mResource.Audio.audioPlay(controller.sScout()); }
		
		mResource.Instance.fadeIn.Play(Setting.Common.BlackOut.AnimationTime, mResource.Instance.fadeIn.clone.set(blackOut, 255, 0, mTransform.EASETYPE.NONE));
		mResource.Instance.fadeOut.Play(Setting.Common.BlackOut.AnimationTime, mResource.Instance.fadeOut.clone.set(mResource.Audio.audioBGM, 0, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume,mResource.Mode.setting.SoundMute), mTransform.EASETYPE.NONE));
		// The wait ends as soon as either fadeIn.next or fadeOut.next turns false.
		while (mResource.Instance.fadeIn.next && mResource.Instance.fadeOut.next)
		{ yield return null; }
		
		// On the error path, showError has already turned input back on.
		if (!isError)
		{ mResource.Instance.Enable(false); }
		// The overlay is hidden whether or not an error occurred.
		blackOut.cachedGameObject.SetActive(false);
		
		if (!isError)
		{
			controller.infomationModule.set("PresentWordGet");
			controller.infomationModule.sub(Localization.Get("PresentList"));
			
			// Advances the tutorial to its finish step, using the same flag conditions that
			// setShow used to start it.
			if (!TutorialController.isTutorial() && mResource.User.isTutorial("PresentInPresent") && !mResource.User.isTutorial("PresentFinishInPresent"))
			{ mResource.Instance.turoailWindow.set("PresentFinishInPresent"); }
		}
	}
	
	// 終了
	protected override void setEnd()
	{
		base.setEnd();
		
		// Ends every input field that setFrame created; entries whose module was never built are
		// skipped.
		foreach(KeyValuePair<string, InputText.InputTextStructure> input in Setting.PresentWord.FormList)
		{
			if (input.Value.itemModule != null)
			{ input.Value.itemModule.setEnd(); }
		}
		// Releases the sound set that setShow loaded.
		mResource.Asset.clearSound(Setting.PresentWord.DefineSoundResource);
	}

	/// <summary>
	/// Validation for one form field; it returns true when there is an error and false when the
	/// field is valid. A field with no module returns true without setting a message. Null or empty
	/// text gives "InputNull". Example: with limitLow 4 and limitHigh 16, "abc" (length 3) gives
	/// "InputInvalid" and returns true, while "abcd" clears the message and returns false.
	/// </summary>
	public bool setForm(string ID)
	{
		if (Setting.PresentWord.FormList[ID].itemModule == null)
		{ return true; }

		// The text is read through the structure's get and not from the label directly.
		string text = Setting.PresentWord.FormList[ID].get();
		if (text == null || text.Length < 1)
		{
			Setting.PresentWord.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
			return true;
		}

		if (text.Length < Setting.PresentWord.FormList[ID].limitLow || text.Length > Setting.PresentWord.FormList[ID].limitHigh)
		{
			Setting.PresentWord.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
			return true;
		}

		// Clears any message left over from an earlier failed attempt.
		Setting.PresentWord.FormList[ID].itemModule.setError(string.Empty);
		return false;
	}
	
	/// <summary>
	/// Submit handler. It returns silently while control is not enabled. Otherwise it turns input
	/// off and plays a click before validating the "Code" field. A failure goes through showError,
	/// which turns input back on.
	/// </summary>
	public void setPresentWord()
	{
		// 操作拒否なら処理しない
		if (!mResource.Status.chk(Setting.Flag.Control.Enable))
		{ return; }
		mResource.Instance.Disable(true);
		mResource.Audio.audioPlay(controller.sClick());

		// データの取得
		if (setForm("Code"))
		{
			// The message of a fresh FormatException becomes the error text, and showError passes
			// it through Localization.Get.
			mResource.Thread.main = showError(new FormatException().Message);
			return;
		}
		
		//ギフトくださいの処理へ
		mResource.Thread.main = PresentWordStart(Setting.PresentWord.FormList["Code"].get());
	}
	
	/// <summary>
	/// Runs on the main coroutine slot. It deletes each field's saved PlayerPrefs entry ("Input"
	/// plus its ID), closes the tutorial window and sets isCantInterrupt. With no reachable network
	/// it goes to loadError. Otherwise it fades the BGM out, plays "ItemGet" and fades the overlay
	/// fully in. Only then does it start the data work on mResource.Thread.load.
	/// </summary>
	public IEnumerator PresentWordStart(string code)
	{
		// InputText削除
		foreach(KeyValuePair<string, InputText.InputTextStructure> tmp in Setting.PresentWord.FormList)
		{ PlayerPrefs.DeleteKey("Input"+tmp.Value.ID); }
		
		mResource.Instance.turoailWindow.Close();

		// 処理ブロック
		isCantInterrupt = true;

		// ネット状態レベルが0ならエラー
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// Only device reachability is checked here. Failures in the bucket calls later land in
			// the catch of PresentWordProcessComunicate.
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}

		// bgmFade was prewarmed in setFrame to go from the configured volume to 0; setFade brings
		// the volume back.
		bgmFade.Play(Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));

		// getfreepresent計算
		mResource.Audio.audioPlay("ItemGet");
		
		// フレームを表示
		blackOut.cachedGameObject.SetActive(true);
		// Waits until the overlay fully covers the page before the data work starts on the load
		// thread.
		mResource.Instance.fadeIn.Play(Setting.Common.BlackOut.AnimationTime, mResource.Instance.fadeIn.clone.set(blackOut, 0, 255, mTransform.EASETYPE.NONE));
		while (mResource.Instance.fadeIn.next)
		{ yield return null; }
		
		// データの取得
		mResource.Thread.load = PresentWordProcessComunicate(code);
	}
	
	/// <summary>
	/// Does all of the redeem data work. It normalizes and validates the code, grants the slots and
	/// records the code, and every failure assigns showError to the main slot and stops. Grants
	/// already saved by earlier slots stay in place when a later slot or an exception stops the
	/// method.
	/// </summary>
	protected IEnumerator PresentWordProcessComunicate(string code)
	{
		try
		{
			// コードの正規化
			code = mUtil.String2Narrow(code,false);
				
			// 入力コードが無効
			if (!Setting.Present.Data.ContainsKey(code) || Setting.Present.Data[code].present.mode != FixedSetting.Present.Type.PresentWord)
			{
				mResource.Thread.main = showError("InvalidWord");
				yield break;
			}
			// すでにゲット済みの場合
			query = new KiiQuery(KiiClause.Equals("Code", code));
			query.Limit = 1;
			KiiWrapperResult result = KiiWrapperUser.Bucket(Setting.Bucket.User.ItemCodeList, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);
			// A null result is treated the same as no match, so the code counts as unused.
			if (result != null && result.Count > 0)
			{
				mResource.Thread.main = showError("ThisWordUsed");
				yield break;
			}
			// 取得期間外だった場合
			if (Setting.Present.Data[code].present.term < mUtil.DateTime2UnixTime(DateTime.UtcNow) || Setting.Present.Data[code].present.date > mUtil.DateTime2UnixTime(DateTime.UtcNow))
			{
				Debug.Log(Setting.Present.Data[code].present.term);
				Debug.Log(mUtil.DateTime2UnixTime(DateTime.UtcNow));
				mResource.Thread.main = showError("TimeOutWord");
				yield break;
			}
			
			// 各項目データを取得
			presentID = code;
			
			// アイテムデータの取得
			for(int count = 1 ; count <= 3; ++count)
			{
				mParams.ItemType type = mParams.ItemType.None;
				if (count == 1)
				{ type = Setting.Present.Data[presentID].present.type; }
				else if (count == 2)
				{ type = Setting.Present.Data[presentID].present.type2; }
				else
				{ type = Setting.Present.Data[presentID].present.type3; }
				
				// data格納
				if ((count == 1 && Setting.Present.Data[presentID].present.random) ||
				    (count == 2 && !string.IsNullOrEmpty(Setting.Present.Data[presentID].present.data2)) ||
				    (count == 3 && !string.IsNullOrEmpty(Setting.Present.Data[presentID].present.data3)))
				{
					// ランダムgetfreepresentのみ
					if (count == 1)
					{
						// The random source is reseeded on each redeem from the current Unix time
						// minus the user's seed, cast to int.
						mResource.Random.srand = new System.Random((int)mUtil.DateTime2UnixTime(DateTime.UtcNow) - mResource.User.seed);
						// The thresholds are checked in order with <=. Example: rnd 3000 fails the
						// 400 and 2800 checks and passes 5200, so it selects data[2]. A random
						// present therefore needs at least five data entries.
						int rnd = mResource.Random.range(0,10000);
						if (rnd <= 400)
						{ selectData = Setting.Present.Data[presentID].present.data[0]; }
						else if (rnd <= 2800)
						{ selectData = Setting.Present.Data[presentID].present.data[1]; }
						else if (rnd <= 5200)
						{ selectData = Setting.Present.Data[presentID].present.data[2]; }
						else if (rnd <= 7600)
						{ selectData = Setting.Present.Data[presentID].present.data[3]; }
						else
						{ selectData = Setting.Present.Data[presentID].present.data[4]; }
							
						ramdomData = selectData;
					}
					else if (count == 2)
					{ selectData = Setting.Present.Data[presentID].present.data2; }
					else
					{ selectData = Setting.Present.Data[presentID].present.data3; }
					
					// PrizmPiece
					if (type == mParams.ItemType.PrizmPiece)
					{
						// The parsed amount is added to prizm_piece and passed to mUtil.range with
						// the limits 0 and maxPrizmPiece. The user is then updated with
						// UnSaveAndKeep.
						mResource.User.prizm_piece = mUtil.range(mResource.User.prizm_piece + int.Parse(selectData), 0, mResource.User.maxPrizmPiece);
						mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
					}
					// Prizm
					else if (type == mParams.ItemType.Prizm)
					{
						// プリズム最大所持数を超過する場合
						if (mResource.User.prizm_free+mResource.User.prizm_charge+int.Parse(selectData) > mResource.User.maxPrizm)
						{
							// In slot 2 or 3 the code is recorded as used before the error,
							// because earlier slots have already been granted. A failure in slot 1
							// leaves the code unrecorded, so it can be entered again.
							if (count > 1)
							{ setWordUsed(code); }
							mResource.Thread.main = showError("MaxPrizm");
							yield break;
						}
						
						// The cap check above adds free, charged and new prizm together. Example:
						// 50 + 30 + 30 = 110 against a maxPrizm of 100 gives "MaxPrizm". Only
						// prizm_free is increased here.
						mResource.User.prizm_free = mUtil.range(mResource.User.prizm_free + int.Parse(selectData), 0, mResource.User.maxPrizm);
						mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
					}
					// Equipment
					else if (type == mParams.ItemType.Member)
					{
						// 超過する場合
						int num = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
						// Room for one more piece is needed. Example: 99 owned with a max of 100
						// gives 100, which is not over the max, so it is allowed.
						if (num+1 > mResource.User.maxEquipment)
						{
							if (count > 1)
							{ setWordUsed(code); }
							mResource.Thread.main = showError("MaxEquipment");
							yield break;
						}

						// ここに需要の個数をカウント
						string equipmentID = selectData;
						// 召喚するメンバーのレベルを設定
						int level = mUtil.range(Setting.Present.Data[presentID].present.level - Setting.Equipment.Data[equipmentID].equipment.dropLevel + Setting.Equipment.Data[equipmentID].equipment.iniLevel, 1, Setting.Equipment.Data[equipmentID].equipment.maxLevel);
						// データの取得
						KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject();
						// The level computed above is present.level − dropLevel + iniLevel, for
						// example 20 − 10 + 1 = 11, passed to mUtil.range with 1 and maxLevel. It
						// is stored as Exp through mParams.Level2Exp, not as a level.
						obj["ID"] = equipmentID;
						obj["ParentID"] = mResource.User.ID;
						obj["Set"] = false;
						obj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
						obj["Exp"] = mParams.Level2Exp(level);
						obj["Plus"] = 0;
						obj["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
						// equipmentの一覧
						obj["Ability"] = string.Join(",",Setting.Equipment.Data[obj.GetString("ID")].equipment.abilityList.ToArray());
						obj["Name"] = Setting.Equipment.Data[obj.GetString("ID")].text.name;
						obj["Rank"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.rank;
						obj["Rarity"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.rarity;
						obj["Attribution"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.attribution;
						// Saved first, then added under EquipmentList + "MyList" in
						// KiiCacheSystem.
						obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
						KiiCacheSystem.AddItem(Setting.Bucket.User.EquipmentList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
					}
					// TunerItem
					else if (type == mParams.ItemType.Tuner)
					{
						// 超過する場合
						KiiWrapperBucket abBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
						// This check uses >=, so a full bucket rejects. Example: 50 owned with
						// maxItem 50 gives "MaxAbilityItem".
						if (abBucket.Count(string.Empty) >= mResource.User.maxItem)
						{
							if (count > 1)
							{ setWordUsed(code); }
							mResource.Thread.main = showError("MaxAbilityItem");
							yield break;
						}

						string item = selectData;
						
						// データの取得
						KiiWrapperObject ab = abBucket.NewKiiObject();
						// The stored ID is the item's dataID and not selectData itself; the tuner
						// fields are then looked up by that dataID.
						ab["ID"] = Setting.Item.Data[item].item.dataID;
						ab["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
						ab["Name"] = Setting.Tuner.Data[ab.GetString("ID")].text.name;
						ab["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
						ab["Type"] = (int)Setting.Tuner.Data[ab.GetString("ID")].tuner.type;
						ab["Attribution"] = (int)Setting.Tuner.Data[ab.GetString("ID")].tuner.attribution;
						ab["Rank"] = (int)Setting.Tuner.Data[ab.GetString("ID")].tuner.rank;
						ab.Save(KiiWrapper.SaveLevel.SaveAndKeep);
						KiiCacheSystem.AddItem(Setting.Bucket.User.TunerList + "MyList", ab.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
					}
					// ScoutMap
					else if (type == mParams.ItemType.ScoutMap || type == mParams.ItemType.ScoutTicket)
					{
						// 超過する場合
						KiiWrapperBucket abBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
						// ScoutMap and ScoutTicket share the ScoutMapList bucket and the maxItem
						// cap. The cap is checked before it is known whether a new object would be
						// created or an existing Num increased.
						if (abBucket.Count(string.Empty) >= mResource.User.maxItem)
						{
							if (count > 1)
							{ setWordUsed(code); }
							mResource.Thread.main = showError("MaxAbilityItem");
							yield break;
						}

						string item = selectData;
						
						// データの取得
						KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
						// The "MyList" query result is scanned for an entry with the same dataID;
						// if several match, the last one wins.
						KiiWrapperResult res = bucket.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
						// For a ScoutMap item an entry is created only when none exists, and an
						// existing one is left unchanged. The else branch creates an entry or
						// increases Num.
						if (Setting.Item.Data[item].item.type == mParams.ItemType.ScoutMap)
						{
							KiiWrapperObject targetMap = null;
							foreach(KiiWrapperObject tmp in res)
							{
								if (tmp.GetString("ID") == Setting.Item.Data[item].item.dataID)
								{
									targetMap = tmp;
								}
							}
							
							// 無い場合は超過ではない
							if (targetMap == null)
							{
								KiiWrapperObject ab = abBucket.NewKiiObject();
								ab["ID"] = Setting.Item.Data[item].item.dataID;
								ab["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
								ab["Name"] = Setting.Map.Data[ab.GetString("ID")].text.name;
								ab["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
								ab["Type"] = (int)Setting.Item.Data[item].item.type;
								ab["Rank"] = (int)Setting.Map.Data[ab.GetString("ID")].map.rank;
								ab["Num"] = 1;
								ab.Save(KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem(Setting.Bucket.User.ScoutMapList + "MyList", ab.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						}
						else
						{
							KiiWrapperObject targetMap = null;
							foreach(KiiWrapperObject tmp in res)
							{
								if (tmp.GetString("ID") == Setting.Item.Data[item].item.dataID)
								{
									targetMap = tmp;
								}
							}
							
							// 無い場合は超過ではない
							if (targetMap == null)
							{
								KiiWrapperObject ab = abBucket.NewKiiObject();
								ab["ID"] = Setting.Item.Data[item].item.dataID;
								ab["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
								ab["Name"] = Setting.Map.Data[ab.GetString("ID")].text.name;
								ab["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
								ab["Type"] = (int)Setting.Item.Data[item].item.type;
								ab["Rank"] = (int)Setting.Map.Data[ab.GetString("ID")].map.rank;
								ab["Num"] = 1;
								ab.Save(KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem(Setting.Bucket.User.ScoutMapList + "MyList", ab.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
							else
							{
								// A missing Num starts at 1; otherwise Num goes up by one, so 2
								// becomes 3. The updated object is saved but not added to the
								// cache again.
								if (!targetMap.Has("Num"))
								{ targetMap["Num"] = 1; }
								else
								{ targetMap["Num"] = targetMap.GetInt("Num")+1; }
								targetMap.Save(KiiWrapper.SaveLevel.SaveAndKeep);
							}
						}
					}
					// Skill
					else if (type == mParams.ItemType.Skill)
					{
						// 超過する場合
						int num = KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
						// Room for one more ability is needed, using > against maxAbility.
						if (num+1 > mResource.User.maxAbility)
						{
							if (count > 1)
							{ setWordUsed(code); }
							mResource.Thread.main = showError("MaxAbilityItem");
							yield break;
						}
						
						// ここに需要の個数をカウント
						string abilityID = selectData;
						// データの取得
						KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.Save).NewKiiObject();
						// As with tuners, the ID stored is the item's dataID and the Ability table
						// is read with it.
						obj["ID"] = Setting.Item.Data[abilityID].item.dataID;
						obj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
						obj["Name"] = Setting.Ability.Data[obj.GetString("ID")].text.name;
						obj["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
						obj["Type"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.type;
						obj["Attribution"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.attribution;
						obj["Rank"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.rank;
						obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
						KiiCacheSystem.AddItem(Setting.Bucket.User.AbilityList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
					}
					// 曲
					else if (type == mParams.ItemType.Music)
					{
						// The cap is checked before the duplicate check, so a full music list
						// rejects even a song that is already owned.
						if (KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).Count(string.Empty) >= mResource.User.maxMusic)
						{
							if (count > 1)
							{ setWordUsed(code); }
							mResource.Thread.main = showError("MaxMusicData");
							yield break;
						}
						
						// 存在しなければ保存
						bool exist = false;
						// When the song is already owned, nothing is saved and the slot still
						// counts as granted.
						KiiWrapperResult res = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
						foreach(KiiWrapperObject tmp in res)
						{
							if (tmp.GetString("ID") == selectData)
							{ exist = true; }
						}
						if (!exist)
						{
							KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).NewKiiObject();
							obj["ID"] = selectData;
							obj["Name"] = Setting.Music.Data[selectData].text.name;
							obj["Artist"] = Setting.Music.Data[selectData].music.artistID;
							obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
							KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							// The song is cached both under the general "MyList" key and under a
							// key for its artist ("MyList" plus the artist ID).
							KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList" + obj.GetString("Artist"), obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
						}
					}

					// Skips the non-random branch below, which only slot 1 should reach.
					continue;
				}
				
				// random
				if (count == 1)
				{
					// A fixed slot 1 gives data[0] as an amount for the Prizm types and every
					// non-empty entry of data for the collection types. No setWordUsed happens on
					// these failures, because nothing has been granted yet.
					if (!Setting.Present.Data[presentID].present.random)
					{
						if (type == mParams.ItemType.PrizmPiece)
						{
							// data[0] is read as the amount, and any other entries are ignored for
							// this type.
							mResource.User.prizm_piece = mUtil.range(mResource.User.prizm_piece + int.Parse(Setting.Present.Data[presentID].present.data[0]), 0, mResource.User.maxPrizmPiece);
							mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
						}
						// Prizm
						else if (type == mParams.ItemType.Prizm)
						{
							// プリズム最大所持数を超過する場合
							if (mResource.User.prizm_free+mResource.User.prizm_charge+int.Parse(Setting.Present.Data[presentID].present.data[0]) > mResource.User.maxPrizm)
							{
								mResource.Thread.main = showError("MaxPrizm");
								yield break;
							}
							
							mResource.User.prizm_free = mUtil.range(mResource.User.prizm_free + int.Parse(Setting.Present.Data[presentID].present.data[0]), 0, mResource.User.maxPrizm);
							mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
						}
						// Equipment
						else if (type == mParams.ItemType.Member)
						{
							// 超過する場合
							int num = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
							// The check counts every entry in data, including empty ones that the
							// loop below skips. Example: 97 owned plus 3 entries gives 100, which
							// is not over a max of 100, so it passes.
							if (num+Setting.Present.Data[presentID].present.data.Count > mResource.User.maxEquipment)
							{
								mResource.Thread.main = showError("MaxEquipment");
								yield break;
							}
							
							// ここに需要の個数をカウント
							foreach(string equipmentID in Setting.Present.Data[presentID].present.data)
							{
								if (string.IsNullOrEmpty(equipmentID)) continue;
								// 召喚するメンバーのレベルを設定
								int level = mUtil.range(Setting.Present.Data[presentID].present.level - Setting.Equipment.Data[equipmentID].equipment.dropLevel + Setting.Equipment.Data[equipmentID].equipment.iniLevel, 1, Setting.Equipment.Data[equipmentID].equipment.maxLevel);
								// データの取得
								KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject();
								obj["ID"] = equipmentID;
								obj["ParentID"] = mResource.User.ID;
								obj["Set"] = false;
								obj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
								obj["Exp"] = mParams.Level2Exp(level);
								obj["Plus"] = 0;
								obj["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
								// equipmentの一覧
								obj["Ability"] = string.Join(",",Setting.Equipment.Data[obj.GetString("ID")].equipment.abilityList.ToArray());
								obj["Name"] = Setting.Equipment.Data[obj.GetString("ID")].text.name;
								obj["Rank"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.rank;
								obj["Rarity"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.rarity;
								obj["Attribution"] = (int)Setting.Equipment.Data[obj.GetString("ID")].equipment.attribution;
								obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem(Setting.Bucket.User.EquipmentList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						}
						// TunerItem
						else if (type == mParams.ItemType.Tuner)
						{
							// 超過する場合
							KiiWrapperBucket abBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
							// This check uses >=. Example: 47 owned plus 3 entries is 50, which
							// reaches a maxItem of 50, so it is rejected.
							if (abBucket.Count(string.Empty)+Setting.Present.Data[presentID].present.data.Count >= mResource.User.maxItem)
							{
								mResource.Thread.main = showError("MaxAbilityItem");
								yield break;
							}

							foreach(string item in Setting.Present.Data[presentID].present.data)
							{
								if (string.IsNullOrEmpty(item)) continue;
								
								// データの取得
								KiiWrapperObject ab = abBucket.NewKiiObject();
								ab["ID"] = Setting.Item.Data[item].item.dataID;
								ab["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
								ab["Name"] = Setting.Tuner.Data[ab.GetString("ID")].text.name;
								ab["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
								ab["Type"] = (int)Setting.Tuner.Data[ab.GetString("ID")].tuner.type;
								ab["Attribution"] = (int)Setting.Tuner.Data[ab.GetString("ID")].tuner.attribution;
								ab["Rank"] = (int)Setting.Tuner.Data[ab.GetString("ID")].tuner.rank;
								ab.Save(KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem(Setting.Bucket.User.TunerList + "MyList", ab.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						}
						// ScoutMap
						else if (type == mParams.ItemType.ScoutMap || type == mParams.ItemType.ScoutTicket)
						{
							// 超過する場合
							KiiWrapperBucket abBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
							// Every entry counts toward the cap here, even tickets that would only
							// increase an existing Num.
							if (abBucket.Count(string.Empty)+Setting.Present.Data[presentID].present.data.Count >= mResource.User.maxItem)
							{
								mResource.Thread.main = showError("MaxAbilityItem");
								yield break;
							}

							foreach(string item in Setting.Present.Data[presentID].present.data)
							{
								if (string.IsNullOrEmpty(item)) continue;
								
								// データの取得
								KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
								// The bucket is queried again for each entry, so the scan runs on
								// a fresh result every time.
								KiiWrapperResult res = bucket.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
								if (Setting.Item.Data[item].item.type == mParams.ItemType.ScoutMap)
								{
									KiiWrapperObject targetMap = null;
									foreach(KiiWrapperObject tmp in res)
									{
										if (tmp.GetString("ID") == Setting.Item.Data[item].item.dataID)
										{
											targetMap = tmp;
										}
									}
									
									// 無い場合は超過ではない
									if (targetMap == null)
									{
										KiiWrapperObject ab = abBucket.NewKiiObject();
										ab["ID"] = Setting.Item.Data[item].item.dataID;
										ab["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
										ab["Name"] = Setting.Map.Data[ab.GetString("ID")].text.name;
										ab["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
										ab["Type"] = (int)Setting.Item.Data[item].item.type;
										ab["Rank"] = (int)Setting.Map.Data[ab.GetString("ID")].map.rank;
										ab["Num"] = 1;
										ab.Save(KiiWrapper.SaveLevel.SaveAndKeep);
										KiiCacheSystem.AddItem(Setting.Bucket.User.ScoutMapList + "MyList", ab.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
									}
								}
								else
								{
									KiiWrapperObject targetMap = null;
									foreach(KiiWrapperObject tmp in res)
									{
										if (tmp.GetString("ID") == Setting.Item.Data[item].item.dataID)
										{
											targetMap = tmp;
										}
									}
									
									// 無い場合は超過ではない
									if (targetMap == null)
									{
										KiiWrapperObject ab = abBucket.NewKiiObject();
										ab["ID"] = Setting.Item.Data[item].item.dataID;
										ab["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
										ab["Name"] = Setting.Map.Data[ab.GetString("ID")].text.name;
										ab["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
										ab["Type"] = (int)Setting.Item.Data[item].item.type;
										ab["Rank"] = (int)Setting.Map.Data[ab.GetString("ID")].map.rank;
										ab["Num"] = 1;
										ab.Save(KiiWrapper.SaveLevel.SaveAndKeep);
										KiiCacheSystem.AddItem(Setting.Bucket.User.ScoutMapList + "MyList", ab.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
									}
									else
									{
										if (!targetMap.Has("Num"))
										{ targetMap["Num"] = 1; }
										else
										{ targetMap["Num"] = targetMap.GetInt("Num")+1; }
										targetMap.Save(KiiWrapper.SaveLevel.SaveAndKeep);
									}
								}
							}
						}
						// Skill
						else if (type == mParams.ItemType.Skill)
						{
							// 超過する場合
							int num = KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
							// Uses > like the equipment check, counting all data entries.
							if (num+Setting.Present.Data[presentID].present.data.Count > mResource.User.maxAbility)
							{
								mResource.Thread.main = showError("MaxAbilityItem");
								yield break;
							}
							
							// ここに需要の個数をカウント
							foreach(string abilityID in Setting.Present.Data[presentID].present.data)
							{
								if (string.IsNullOrEmpty(abilityID)) continue;
								// データの取得
								KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.Save).NewKiiObject();
								obj["ID"] = Setting.Item.Data[abilityID].item.dataID;
								obj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
								obj["Name"] = Setting.Ability.Data[obj.GetString("ID")].text.name;
								obj["CreateTime"]= mUtil.DateTime2UnixTime(DateTime.UtcNow);
								obj["Type"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.type;
								obj["Attribution"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.attribution;
								obj["Rank"] = (int)Setting.Ability.Data[obj.GetString("ID")].ability.rank;
								obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
								KiiCacheSystem.AddItem(Setting.Bucket.User.AbilityList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
							}
						}
						// 曲
						else if (type == mParams.ItemType.Music)
						{
							// Uses >= and counts every entry, even songs already owned that would
							// not be saved.
							if (KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty)+Setting.Present.Data[presentID].present.data.Count >= mResource.User.maxMusic)
							{
								mResource.Thread.main = showError("MaxMusicData");
								yield break;
							}

							foreach(string id in Setting.Present.Data[presentID].present.data)
							{
								// データの取得
								// 存在しなければ保存
								bool exist = false;
								// Each song gets its own duplicate check before it is saved.
								KiiWrapperResult res = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
								foreach(KiiWrapperObject tmp in res)
								{
									if (tmp.GetString("ID") == id)
									{ exist = true; }
								}
								if (!exist)
								{
									KiiWrapperObject obj = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).NewKiiObject();
									obj["ID"] = id;
									obj["Name"] = Setting.Music.Data[id].text.name;
									obj["Artist"] = Setting.Music.Data[id].music.artistID;
									obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
									KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
									KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList" + obj.GetString("Artist"), obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
								}
							}
						}
					}
				}
			}
			
			// データ保存
			setWordUsed(code);
		}
		catch(Exception e)
		{
			// Any exception inside the try, such as a missing Setting key, an int.Parse failure or
			// a bucket failure, is logged and shown with its message localized. Objects saved
			// before the exception remain saved.
			Debug.Log(e.StackTrace);
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}
		
		// Get時の表示
		mResource.Thread.main = PresentWordProcess(code);
	}
	
	// データ通信完了後処理
	protected IEnumerator PresentWordProcess(string code)
	{
		// StatusModule反映
		if (Setting.Present.Data[code].present.type == mParams.ItemType.Prizm)
		{ controller.statusModule.setPrizm(mResource.User.prizm_charge + mResource.User.prizm_free); }
		
		// Plays the prewarmed shrink with the Disable option, using 400 as its first argument.
		submitEffect.Play(400, submitEffect.clone, EffectController.EffectOption.Disable);
		
		// 通信処理終了
		isCantInterrupt = false;
		// isCantInterrupt is cleared before update runs with Select.
		update(ModeData.ControlMode.Select);
		
		yield break;
	}
	
	// コントロール
	public override void setControl(ModeData.ControlMode mode)
	{
		// Control拒否 または 送信中はBack以外の処理を拒否
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
		{ return; }
		
		// Select is ignored. Back returns through controller.backModule, and other modes do
		// nothing.
		if (mode == ModeData.ControlMode.Select)
		{ return; }
		if (mode == ModeData.ControlMode.Back)
		{ controller.backModule(); }
	}
	
	// 使用済みコードの記録
	private void setWordUsed(string code)
	{
		// Creates the ItemCodeList object that the Code query in PresentWordProcessComunicate
		// finds on later attempts.
		KiiWrapperObject usedCode = KiiWrapperUser.Bucket(Setting.Bucket.User.ItemCodeList, KiiWrapper.SaveLevel.Save).NewKiiObject();
		usedCode["Code"] = code;
		usedCode.Save(KiiWrapper.SaveLevel.Save);
	}
	
	/// <summary>
	/// Clears isCantInterrupt and puts setFade on the main slot in error mode with no audio. It
	/// turns input back on at once and opens an ErrorWindow with the localized text; the window's
	/// "close" callback targets this gameObject.
	/// </summary>
	protected IEnumerator showError(string text)
	{
		isCantInterrupt = false;
		mResource.Thread.main = setFade(false,true);
		mResource.Instance.Enable(false);
		WindowController.Init("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}
	
	/// <summary>
	/// Any exception from setInitEndProcess becomes Error with its localized message. setInitEnd
	/// runs only while isError is still false.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			setInitEndProcess();
		}
		catch(Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		//データが取得できているならTopへ戻る
		if (!this.isError)
		{ mResource.Thread.main = setInitEnd(overwrite); }
	}
}

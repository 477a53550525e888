/*
 * Lists the abilities in the user's ability bucket as a sortable, paged grid. The user can
 * long-press an entry to toggle its favorite mark, or tap it to put it into a slot of the
 * equipment named by the mode data. setFrame restores the sort mode and page index, setInit and
 * setReload query the bucket and fill data, uri2id, favList and newList, and setContents and
 * setUpdate hand those lists to a ScrollListModule keyed by page and sort. A tap starts a chain of
 * window callbacks that ends in the setAbilityCalc coroutine, which rewrites the equipment, the
 * units and tower team carrying it and the currency, then removes the ability from the bucket.
 * Slow work runs on mResource.Thread.load and hands its follow-up to mResource.Thread.main, while
 * setControl drops input during animations or when control is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class StatusAbilitySelectMD : PageModule
{
	/// <summary>
	/// Ability object URIs in query order, the keys used by the list and every lookup below; the
	/// tutorial entry added in setInit has no uri2id entry.
	/// </summary>
	public List<string> data;
	/// <summary>
	/// Number of objects the bucket query returned, or 1 for the tutorial entry; feeds the range
	/// shown with "ListCountFormat".
	/// </summary>
	public int count;
	/// <summary>
	/// Maps each ability object URI to its "ID" field, which is the key into Setting.Ability.Data.
	/// </summary>
	public Dictionary<string, string> uri2id;
	public ScrollListModule abilityList;
	/// <summary>
	/// URIs whose CreateTime plus Setting.Main.NewTime is still later than the current Unix time.
	/// </summary>
	public List<string> newList;
	/// <summary>
	/// URIs with a positive Favorite field; setAbilityFavoriteCalc adds and removes entries as
	/// marks are toggled.
	/// </summary>
	public List<string> favList;
	/// <summary>
	/// Equipment being edited, built in setInit from the "EquipmentData" mode value; its group ID
	/// and attribution go to the list with the abilities.
	/// </summary>
	public EquipmentData edata;

	/// <summary>
	/// Current ability of the slot, from the "AbilityData" mode value; setAbility only tests it for
	/// null, so an empty string still labels the button Exchange.
	/// </summary>
	public string sdata;
	/// <summary>
	/// URI of the last tapped ability; setSkillReturn, setAbilityConfimation, setReplace and
	/// setAbilityEnd all read it, so it must stay set through the whole equip flow.
	/// </summary>
	public string selectData;
	
	/// <summary>
	/// Zero-based page index, restored from and written back to the "ListSeekCount" mode value.
	/// </summary>
	private int seek;
	/// <summary>
	/// Enables the next button and gates ControlMode.Next; while false, forward paging and positive
	/// swipes do nothing.
	/// </summary>
	private bool hasNext;
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;
	/// <summary>
	/// Current list order; setControl cycles it and stores it in the settings and PlayerPrefs.
	/// </summary>
	public ModeData.SortMode sortMode = ModeData.SortMode.Name;

	public StatusAbilitySelectMD() {}

	// 初期化 /////////////////////////////////////////////////
	protected override void initData()
	{
		base.initData(
			"StatusAbilitySelect",
			"IStatus",
			Localization.Get ("StatusAbilitySelectPage"),
			string.Empty,
			false,
			ModeData.Mode.Status,
			false,
			false,
			true,
			false,
			false,
			new mDefine[0],
			new mDefine[0]
		);
	}

	protected override void setFrame()
	{
		base.setFrame();

		// インフォメーションで補足説明を表示
		controller.infomationModule.sub(pageName);

		// コントロールレイヤーモジュールの取得（と初期化）
		controlModule = ControlModule.Initialize(
			this.gameObject,
			this.transform,
			controller,
			Setting.StatusAbilitySelect.LeftMenu,
			Setting.StatusAbilitySelect.RightMenu
		);
		// Tower team data must be loaded before equipping, because setAbilityCalc patches its
		// equipment and setAbilityEnd saves it.
		if (!mResource.Tower.isSet()) { mResource.Tower = TowerData.loadData(); }

		// 現在の設定情報の取得
		sortMode = mResource.Mode.setting.SortModeSkill;
		// Page index defaults to 0 when the mode holds no "ListSeekCount".
		seek = mResource.Mode.now<int> ("ListSeekCount", 0);
	}

	protected override void setContents()
	{
		base.setContents();

		// The ID joins page and sort mode, so each page and order gets its own list; taps go to
		// setAbility and swipes to setGesture.
		abilityList = ScrollListModule.Initialize(
			ID + seek.ToString () + sortMode.ToString (),
			ScrollListModule.Type.SkillList,
			this.gameObject,
			"setAbility",
			Setting.Common.GridView,
			contents.transform,
			new Vector3 (400f, 640f, 0f),
			controller
		).setGesture (
			this.gameObject,
			"setGesture"
		);

		// Prev, next and sort buttons live on controller.buttonLayer, not under this page, so
		// setExit destroys them itself; in landscape each is shifted by an extra offset.
		prevButton = GenericButton.Initialize(
			0,
			this.gameObject,
			"setPrev",
			Setting.List.Pagenation.PrevButton,
			Setting.List.Pagenation.PrevButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.PrevColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape
				? Setting.List.Pagenation.LandscapePosition
				: Vector3.zero)
		);
		
		nextButton = GenericButton.Initialize(
			0,
			this.gameObject,
			"setNext",
			Setting.List.Pagenation.NextButton,
			Setting.List.Pagenation.NextButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.NextColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape
				? Setting.List.Pagenation.LandscapePosition
				: Vector3.zero)
		);
		// Chained assignment gives both paging buttons the same circle scale.
		prevButton.transform.localScale =
		nextButton.transform.localScale =
			Setting.List.Pagenation.CircleButtonScale;
		
		sortButton = GenericButton.Initialize(
			0,
			this.gameObject,
			"setSort",
			null,
			Localization.Get (ModeData.SortModeName[(int)sortMode]),
			null,
			GenericButton.Mode.SortButton,
			Setting.List.Pagenation.SortColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape
				? Setting.Common.LandscapeOffset
				: Vector3.zero)
		);

		// The list receives the URIs with their new and favorite subsets, the URI-to-ID map and
		// the equipment's group and attribution.
		abilityList.add(data, newList, favList, uri2id, edata.groupID, edata.attribution);
		abilityList.setShow(true);
		
		sortButton.label.text = Localization.Get (ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		// Prev is usable only past the first page, matching the seek <= 0 guard in setControl.
		if (seek > 0)
		{
			prevButton.setDisable(false);
		}
		else
		{
			prevButton.setDisable(true);
		}

		if (hasNext)
		{
			nextButton.setDisable(false);
		}
		else
		{
			nextButton.setDisable(true);
		}
	}

	protected override void setShow()
	{
		base.setShow();
		// The range shown is first to last index of the current page; with a page size of 12, seek
		// 1 and count 20 it passes 20, then 1*12+1 = 13 through low(1), then 20 since 20 < 24.
		controller.infomationModule.set(
			"ListCountFormat",
			new string[3]
			{
				count.ToString (),
				(count > 0 ? ((seek * Setting.Common.GridMaxCount + 1).low (1)) : 0).ToString (),
				((count < (seek + 1) * Setting.Common.GridMaxCount) ? count.ToString () : ((seek + 1) * Setting.Common.GridMaxCount).ToString ())
			}
		);
	}

	// モジュールコントロール ///////////////////////////////////////////
	protected override void setUpdate(ModeData.ControlMode mode)
	{
		base.setUpdate(mode);

		// Rebuilds the list for the current page and order but reuses the buttons from
		// setContents, only relabelling sort, so setContents must have run first.
		abilityList = ScrollListModule.Initialize(
			ID + seek.ToString () + sortMode.ToString (),
			ScrollListModule.Type.SkillList,
			this.gameObject,
			"setAbility",
			Setting.Common.GridView,
			contents.transform,
			new Vector3 (400f, 640f, 0f),
			controller
		).setGesture (
			this.gameObject,
			"setGesture"
		);
		
		abilityList.add(data, newList, favList, uri2id, edata.groupID, edata.attribution);
		abilityList.setShow(true);
		
		sortButton.label.text = Localization.Get (ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		if (seek > 0)
		{
			prevButton.setDisable(false);
		}
		else
		{
			prevButton.setDisable(true);
		}

		if (hasNext)
		{
			nextButton.setDisable(false);
		}
		else
		{
			nextButton.setDisable(true);
		}
	}

	protected override void setReshow(ModeData.ControlMode mode)
	{
		base.setReshow(mode);
		// Reshow only shows the existing list again and refreshes the count text; nothing is
		// queried or rebuilt.
		abilityList.setShow(true);
		controller.infomationModule.set(
			"ListCountFormat",
			new string[3]
			{
				count.ToString (),
				(count > 0 ? ((seek * Setting.Common.GridMaxCount + 1).low (1)) : 0).ToString (),
				((count < (seek + 1) * Setting.Common.GridMaxCount) ? count.ToString () : ((seek + 1) * Setting.Common.GridMaxCount).ToString ())
			}
		);
	}

	public override void setExit()
	{
		// Each button is checked, so exiting works when setContents never ran or a button is
		// already gone.
		if (nextButton != null && nextButton.gameObject != null)
		{
			Destroy(nextButton.gameObject);
		}
		
		if (prevButton != null && prevButton.gameObject != null)
		{
			Destroy(prevButton.gameObject);
		}
		
		if (sortButton != null && sortButton.gameObject != null)
		{
			Destroy(sortButton.gameObject);
		}
	}

	public void setGesture(int direction)
	{
		// A positive direction pages forward, a negative one back; zero is ignored.
		if (direction > 0)
		{
			setNext();
		}
		else if (direction < 0)
		{
			setPrev();
		}
	}

	public void setPrev()
	{
		// Buttons and gestures both go through setControl, so the same input guards apply to each.
		setControl(ModeData.ControlMode.Prev);
	}

	public void setNext()
	{
		setControl(ModeData.ControlMode.Next);
	}

	public void setSort()
	{
		setControl(ModeData.ControlMode.Sort);
	}

	public void setAbility_long(string data)
	{
		if (string.IsNullOrEmpty(data)) { return; }

		// 存在チェック
		if( !Setting.Ability.Data.ContainsKey(uri2id[data]) ) { return; }

		mResource.Audio.audioPlay(controller.sLongPress());
		// Clearing Control.Enable makes setControl ignore input while the favorite toggle runs.
		mResource.Status.unset(Setting.Flag.Control.Enable);
		mResource.Thread.load = setAbilityFavoriteCalc (data);
	}

	// お気に入りホールド
	private System.Collections.IEnumerator setAbilityFavoriteCalc(string data)
	{
		// 存在チェック
		if( !Setting.Ability.Data.ContainsKey(uri2id[data]) )
		{
			mResource.Thread.main = Error ("DataInvalid"); yield break;
		}

		try
		{
			query = new KiiQuery (KiiClause.Equals("ID", data));
			KiiWrapperObject o = KiiWrapperObject.CreateByUri (new System.Uri (data), KiiWrapper.SaveLevel.UnSaveAndKeep);
			// Only an explicit 1 counts as favorite here; a missing field or any other value
			// becomes 1, and favList follows the change.
			if(o.Has("Favorite") && o.GetInt("Favorite") == 1)
			{
				o["Favorite"] = 0;
				
				if(favList != null) { favList.Remove (data); }
			}
			else
			{
				o["Favorite"] = 1;
				
				if(favList != null) { favList.Add (data); }
			}
			o.Save(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch (System.Exception e) {
			Debug.Log (e.StackTrace);
			mResource.Thread.main = Error (Localization.Get (e.Message)); yield break;
		}

		// The page may have been left while the save ran; then the follow-up is skipped.
		if (!isExist ()) { yield break; }
		
		if (!isError) { mResource.Thread.main = setAbilityFavoriteEnd (); }
	}

	private System.Collections.IEnumerator setAbilityFavoriteEnd()
	{		
		// 画面更新等
		abilityList.setFav(favList);
		mResource.Instance.Enable(false);
		if(sortMode == ModeData.SortMode.Favorite) { update (ModeData.ControlMode.Fab); }
		
		yield break;
	}

	public void setAbility(string data)
	{
		// Empty URIs, URIs missing from uri2id (such as the tutorial entry) and IDs unknown to
		// Setting.Ability.Data are ignored.
		if (string.IsNullOrEmpty(data)) { return; }
		
		// 存在チェック
		if( !uri2id.ContainsKey(data) || !Setting.Ability.Data.ContainsKey(uri2id[data]) ) { return; }

		selectData = data;

		// The window gets the slot's current ability and the new ability's ID; its yes button
		// calls setAbilityConfimation and its detail call goes to setAbilityDetail.
		WindowController.Init(
			"SelectConfimation",
			new SkillExchangeWindow(
				// ウィンドウを呼び出したオブジェクト
				this.gameObject,
				"setAbilityConfimation",
				"setAbilityDetail",
				Localization.Get("Confimation"),
				sdata,
				uri2id[selectData],
				sdata != null ?
					new mButton("yes", Localization.Get("Exchange"), "SubmitIcon"):
					new mButton("yes", Localization.Get("Learn"), "SubmitIcon"),
				new mButton("no", Localization.Get("CLOSE"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	public void setAbilityDetail(string data)
	{
		// With no ID the window shows the "AbilityNewSet" notice, otherwise the skill's details;
		// both return through setSkillReturn.
		if (string.IsNullOrEmpty (data)) {
			WindowController.Init(
				"InfomationWindow",
				new InfomationWindow(
					// ウィンドウを呼び出したオブジェクト
					this.gameObject,
					"setSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"),
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		} else {
			WindowController.Init(
				"CharactorInfomation",
				new SkillInfomationWindow(
					// ウィンドウを呼び出したオブジェクト
					this.gameObject,
					"setSkillReturn",
					data,
					0,
					false,
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	public void setSkillReturn()
	{
		// Reopens the confirmation for the same ability after a detail window closes.
		setAbility(selectData);
	}

	public void setAbilityConfimation(string mode)
	{
		// Only "no" cancels; any other mode continues.
		if(mode == "no") { return; }
		
		// A non-empty "AbilityData" means the slot is occupied, so replacing goes through a paid
		// confirmation to setReplace; an empty slot is filled at no cost.
		if(mResource.Mode.isGet ("AbilityData") &&
		   !string.IsNullOrEmpty (mResource.Mode.get<string> (
				"AbilityData",
				string.Empty
			))
		)
		{
			WindowController.Init(
				"AbilitySetWindow",
				new PayPrizmWindow(
					// ウィンドウを呼び出したオブジェクト
					this.gameObject,
					"setReplace",
					Localization.Get("Confimation"),
					Localization.Get("AbilityReplaceExplain"),
					new mButton("yes", Localization.Get("Exchange"), "SubmitIcon"),
					new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
				),
				WindowController.WindowOption.Show
			);
		}else{
			// ネットワーク接続なしでスキル装備しようとした場合、直接エラー
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				mResource.Thread.main = loadError("network related exception");
				return;
			}
			// Interruption and input stay blocked while setAbilityCalc runs; setAbilityEnd
			// releases them on success.
			isCantInterrupt = true;
			mResource.Instance.Disable (true);
			// Zero prizm and zero removers: filling an empty slot spends nothing.
			mResource.Thread.load = setAbilityCalc (selectData, 0, 0);
		}
	}

	public void setReplace(string mode)
	{
		if (mode == "yes")
		{
			// The check passes when at least one prizm remains in total: charge 0 and free 1 gives
			// 0 and proceeds, both 0 gives -1 and opens the purchase window, whose callback is
			// boughtPrizm.
			if (mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0)
			{
				WindowController.Init(
					"ItemWindow",
					new PrizmWindow(
						// ウィンドウを呼び出したオブジェクト
						this.gameObject,
						"boughtPrizm",
						Localization.Get("PrizmList"),
						Localization.Get("PrizmEmpty"),
						new mButton("close", Localization.Get ("CANCEL")),
						new mButton("bought", Localization.Get("BOUGHT"))
					),
					WindowController.WindowOption.Show
				);
			}else{
				// ネットワーク接続なしでスキル装備しようとした場合、直接エラー
				if (Application.internetReachability == NetworkReachability.NotReachable) {
					mResource.Thread.main = loadError("network related exception");
					return;
				}
				isCantInterrupt = true;
				mResource.Instance.Disable (true);
				// Replacing an ability costs one prizm and no removers.
				mResource.Thread.load = setAbilityCalc (selectData, 1, 0);
			}
		}
	}

	public void boughtPrizm(string mode)
	{
		// Any mode but "close" shows the "PrizmBought" notice; its callback goes to setReplace,
		// which acts only on "yes".
		if (mode != "close")
		{
			WindowController.Init(
				"InfomationWindow",
				new InfomationWindow(
					// ウィンドウを呼び出したオブジェクト
					this.gameObject,
					"setReplace",
					Localization.Get("Infomation"),
					Localization.Get("PrizmBought"),
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	private System.Collections.IEnumerator setAbilityCalc(string data, int reducePrizm, int reduceRemover)
	{
		// 存在チェック
		if( mResource.Mode.now<int>("AbilityNumber", -1) < 0 || !Setting.Ability.Data.ContainsKey(uri2id[data]) )
		{
			// Runs only with a slot index of 0 or more and a known ability ID.
			mResource.Thread.main = Error ("DataInvalid"); yield break;
		}

		// What the catch puts back when a step after the equipment save fails: the equipment's
		// abilities before the change and the equipment strings of the units that held it.
		KiiWrapperObject o = null;
		string ability = null;
		Dictionary<int, string> units = new Dictionary<int, string>();

		try
		{
			// The user is refreshed only on paid runs, before any change; the same condition
			// guards the spending and the user save below.
			if(reducePrizm > 0 || reduceRemover > 0)
			{
				mResource.User.Refresh (KiiWrapper.SaveLevel.UnSaveAndKeep);
			}
			
			o = EquipmentData.getObject(
				mResource.Mode.get<string>("EquipmentData", string.Empty),
				KiiWrapper.SaveLevel.UnSaveAndKeep
			);
			EquipmentData tmp = new EquipmentData(o, 0);

			if(tmp == null)
			{
				throw new System.Exception ();
			}

			// スキル追加/変更
			if(tmp.abilityOrigin.Count <= mResource.Mode.get<int>("AbilityNumber", -1))
			{
				// A slot index at or past the current count appends at index Count, not at the
				// index asked for: with 2 abilities and slot 3 the new entry gets index 2;
				// otherwise the slot is replaced in place.
				tmp.abilityOrigin.Add (new EquipmentData.AbilityData(
					tmp,
					tmp.ID,
					uri2id[data],
					tmp.abilityOrigin.Count
				));
			}else{
				tmp.abilityOrigin[mResource.Mode.get<int>("AbilityNumber", -1)] = new EquipmentData.AbilityData(
					tmp,
					tmp.ID,
					uri2id[data],
					mResource.Mode.get<int>("AbilityNumber", -1)
				);
			}
			// The equipment is saved before characters, tower teams and the currency are touched.
			// If a later step throws, the catch saves it again with the abilities kept here.
			ability = o.GetString("Ability");
			tmp.updateAbilityData();
			tmp.Update(KiiWrapper.SaveLevel.Save);

			// アクティブになっている場合、更新する
			for(int i = 0; i < mResource.User.charaData.Count; i++)
			{
				// Units with no equipment are skipped.
				if(mResource.User.charaData[i].equipment == null || mResource.User.charaData[i].equipment.Count < 1) { continue; }

				Dictionary<string, int> setList = new Dictionary<string, int>();

				for( int j = 0; j < mResource.User.charaData[i].equipment.Count; j++)
				{
					// Dictionary.Add throws on a URI listed twice in one unit, which drops into
					// the catch and reverts.
					setList.Add (mResource.User.charaData[i].equipment[j].URI, j);
				}
				
				if(setList.ContainsKey (mResource.Mode.get<string>("EquipmentData", string.Empty)))
				{
					// The old string is kept before overwriting so the catch can restore it; unit
					// index 0 uses key "Equipment1", index 1 "Equipment2", and so on.
					units[i] = mResource.User.charaData[i].data.GetString ("Equipment" + (i + 1));
					int number = mResource.User.charaData[i].equipment[setList[mResource.Mode.get<string>("EquipmentData", string.Empty)]].number;
					// The unit's entry is rebuilt from the saved object and keeps its number in
					// that unit.
					mResource.User.charaData[i].equipment[setList[mResource.Mode.get<string>("EquipmentData", string.Empty)]] = new EquipmentData(o, number);
					mResource.User.charaData[i].data["Equipment" + (i + 1)] = 
						mResource.User.meta["Equipment" + (i + 1)] =
						EquipmentData.GetEquipment2String(mResource.User.charaData[i].equipment);
					mResource.User.charaData[i].Update ();
				}
			}

			// タワー編成データを更新する
			if(mResource.Tower.isSet())
			{
				// Tower edits stay in memory; setAbilityEnd saves them on success and the catch
				// discards them by reloading.
				for(int i = 0; i < mResource.Tower.charaData.Count;i++)
				{
					bool ef = false;
					for( int j = 0; j < mResource.Tower.charaData[i].equipment.Count; j++)
					{
						// Every entry with the equipment's URI is replaced, and only the teams
						// that had a match get a new equipment string.
						if(tmp.URI == mResource.Tower.charaData[i].equipment[j].URI) { ef = true; mResource.Tower.charaData[i].equipment[j] = new EquipmentData(o, mResource.Tower.charaData[i].equipment[j].number); }
					}

					if(ef)
					{
						mResource.Tower.chara.data["Equipment" + (i + 1)] =
							EquipmentData.GetEquipment2String (mResource.Tower.charaData[i].equipment);
					}
				}
			}
			
			// プリズム消費
			if(reducePrizm > 0 || reduceRemover > 0)
			{
				// Spends the prizm, stamps the payment time in Unix time and lowers the remover
				// count.
				mResource.User.redPrizm (reducePrizm);
				mResource.User.lastPaid = mUtil.DateTime2UnixTime (System.DateTime.UtcNow);
				
				mResource.User.abilityRemove = mResource.User.abilityRemove - reduceRemover;
			}
			
			mResource.User.chara.Update ();
			
			// ユーザーデータ更新
			if(reducePrizm > 0 || reduceRemover > 0)
			{
				mResource.User.Update (KiiWrapper.SaveLevel.UnSaveAndKeep);
			}
			
			// The learned ability object is deleted from the user's ability bucket, consuming it;
			// as the last step, any earlier failure leaves it listed.
			KiiWrapperObject ret = KiiWrapperObject.CreateByUri (new System.Uri (data), KiiWrapper.SaveLevel.UnSaveAndKeep);
			ret.Delete(Setting.Bucket.User.AbilityList);
		}catch(System.Exception e){
			// Any exception reverts the user object, the units that held the equipment (on the device
			// too when the user update had kept them there) and the tower team (reloaded as last
			// saved), shows the localized message of the exception, and then saves the equipment back
			// with its old abilities; the error is already queued should that save fail too.
			mResource.User.Reburt ();
			foreach(KeyValuePair<int, string> unit in units)
			{
				mResource.User.charaData[unit.Key].data["Equipment" + (unit.Key + 1)] =
					mResource.User.meta["Equipment" + (unit.Key + 1)] = unit.Value;
				mResource.User.charaData[unit.Key].Update ();
			}
			if(units.Count > 0 && (reducePrizm > 0 || reduceRemover > 0)) { mResource.User.meta.Save (KiiWrapper.SaveLevel.UnSaveAndKeep); }
			if(mResource.Tower.isSet()) { mResource.Tower = TowerData.loadData (); }

			Debug.Log (e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			if(ability != null) { o["Ability"] = ability; o.Save (KiiWrapper.SaveLevel.Save); }
			yield break;
		}

		// The page may have been left during the saves; then no end step is queued.
		if (!isExist()) { yield break; }

		if (!isError) { mResource.Thread.main = setAbilityEnd (); }
	}

	private System.Collections.IEnumerator setAbilityEnd()
	{
		// The tower team is written only after every step succeeded.
		if(mResource.Tower.isSet()) { mResource.Tower.saveData (); }
		
		mResource.Audio.audioPlay (controller.sSuccess ());
		
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
					
		// Names the equipped ability from Setting.Ability.Data; closing calls
		// setAbilityEndConfimation, which leaves this page.
		WindowController.Init(
			"InfomationWindow",
			new InfomationWindow(
				// ウィンドウを呼び出したオブジェクト
				this.gameObject,
				"setAbilityEndConfimation",
				Localization.Get("Infomation"),
				string.Format(
					Localization.Get("AbilitySet"), 
					Setting.Ability.Data[uri2id[selectData]].text.name),
				new mButton("close", Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.SoundMute,
			WindowController.WindowOption.Show
		);

		yield break;
	}

	public void setAbilityEndConfimation(string mode)
	{
		controller.backModule (1);
	}

	public override void setControl(ModeData.ControlMode mode)
	{
		// Input is dropped during animations or when Control.Enable is cleared, as during a
		// favorite toggle.
		if( mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable) ) { return; }

		// 通信モードが不要なモードはここで処理します
		if( mode == ModeData.ControlMode.Null ) { return; }

		if (mode == ModeData.ControlMode.Sort) 
		{
			// Order cycles Name, Time, Attribution, Type, Level, Favorite and back to Name; any
			// other value restarts at Name.
			if(sortMode == ModeData.SortMode.Name) { sortMode = ModeData.SortMode.Time; }
			else if(sortMode == ModeData.SortMode.Time) { sortMode = ModeData.SortMode.Attribution; }
			else if(sortMode == ModeData.SortMode.Attribution) { sortMode = ModeData.SortMode.Type; }
			else if(sortMode == ModeData.SortMode.Type) { sortMode = ModeData.SortMode.Level; }
			else if(sortMode == ModeData.SortMode.Level) { sortMode = ModeData.SortMode.Favorite;}
			else { sortMode = ModeData.SortMode.Name; }
			
			mResource.Mode.setting.SortModeSkill = sortMode;
			// Stored in PlayerPrefs under a SHA-256 hashed key so the order survives restarts.
			PlayerPrefs.SetInt (mUtil.sha256 ("SettingSortModeSkill"), (int)sortMode); PlayerPrefs.Save ();
			update (mode);
		}
		
		if (mode == ModeData.ControlMode.Next)
		{
			// Paging forward needs hasNext and paging back needs seek above 0; each stores the new
			// index so setFrame restores it.
			if (!hasNext) { return; }
			seek++; mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}
		
		if (mode == ModeData.ControlMode.Prev)
		{
			if (seek <= 0) { return; }
			seek--; mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}

		if (mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}

	// モジュールコントロール
	protected override System.Collections.IEnumerator setInit(bool overwrite)
	{
		// 通信実行
		try
		{
			// One query capped at Setting.Common.LoadMaxCount; the page index is not part of it.
			query = new KiiQuery ();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			// The query is ordered by the current sort mode.
			result = bucket.Query (query, "MyList", sortMode);
			// Count is taken before the tutorial entry may be added.
			count = result.Count;
			
			data = new List<string>();
			newList = new List<string>();
			favList = new List<string>();
			uri2id = new Dictionary<string, string>();
			foreach(KiiWrapperObject obj in result)
			{
				data.Add (obj.Uri.ToString ());
				// Dictionary.Add throws on a repeated URI, which ends in the catch with an error.
				uri2id.Add (obj.Uri.ToString (), obj.GetString ("ID"));
				if(obj.Has("Favorite") && obj.GetInt ("Favorite") > 0) { favList.Add(obj.Uri.ToString ()); }
				if(obj.Has("CreateTime") && mUtil.DateTime2UnixTime (System.DateTime.UtcNow) < obj.GetLong ("CreateTime") + Setting.Main.NewTime)
				{
					newList.Add(obj.Uri.ToString ());
				}
			}

			// チュートリアル
			if(mResource.User.tutorialMode == TutorialController.Mode.Skill && data.Count < 1)
			{
				
				// In the skill tutorial with an empty bucket, a tutorial item's data ID is listed
				// so the grid is not empty; it gets no uri2id entry.
				count = 1;
				data.Add (Setting.Item.Data[Setting.InitUserData.TutorialItem[TutorialController.Mode.VSPlay]].item.dataID);
			}
			
			// 補助的生成
			if(mResource.Mode.isGet ("AbilityData"))
			{
				// sdata is set only when the mode holds "AbilityData"; otherwise it keeps its
				// previous value.
				sdata = mResource.Mode.get<string> ("AbilityData", string.Empty);
			}

			if(mResource.Mode.isGet ("EquipmentData"))
			{
				KiiWrapperObject o = KiiWrapperObject.CreateByUri (EquipmentData.getURI (
					mResource.Mode.get<string>("EquipmentData", string.Empty)
				), KiiWrapper.SaveLevel.UnSaveAndKeep);
				
				// The equipment shown alongside the list is wrapped with number 1.
				edata = new EquipmentData (o, 1);
			}

			setInitEndProcess();
		}catch(System.Exception e){
			Debug.Log (e.StackTrace);

			mResource.Thread.main = Error(Localization.Get(e.Message)); yield break;
		}

		if(!isError)
		{
			// The init end step is queued only when no error was raised during processing.
			mResource.Thread.main = setInitEnd(overwrite);
		}
		
		// 終了
		yield break;
	}
	
	/// <summary>
	/// Repeats setInit's query and list building but leaves sdata and edata as they are and logs no
	/// stack trace.
	/// </summary>
	protected override System.Collections.IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
	{
		// 通信実行
		try
		{
			query = new KiiQuery ();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			result = bucket.Query (query, "MyList", sortMode);
			count = result.Count;
			data = new List<string>();
			newList = new List<string>();
			favList = new List<string>();
			uri2id = new Dictionary<string, string>();
			foreach(KiiWrapperObject obj in result)
			{
				data.Add (obj.Uri.ToString ());
				uri2id.Add (obj.Uri.ToString (), obj.GetString ("ID"));
				if(obj.Has("Favorite") && obj.GetInt ("Favorite") > 0) { favList.Add(obj.Uri.ToString ()); }
				if(obj.Has("CreateTime") && mUtil.DateTime2UnixTime (System.DateTime.UtcNow) < obj.GetLong ("CreateTime") + Setting.Main.NewTime)
				{
					newList.Add(obj.Uri.ToString ());
				}
			}
			
			// チュートリアル
			if(mResource.User.tutorialMode == TutorialController.Mode.Skill && data.Count < 1)
			{
				count = 1;
				data.Add (Setting.Item.Data[Setting.InitUserData.TutorialItem[TutorialController.Mode.VSPlay]].item.dataID);
			}
			setReloadEndProcess();
		}catch(System.Exception e){
			mResource.Thread.main = Error(Localization.Get(e.Message)); yield break;
		}

		if(!isError)
		{
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
		
		// 終了
		yield break;
	}
}

/*
 * Pages through the user's list of unacquired items and lets the user claim or discard one.
 * setInit and setReload query the UnacquiredList bucket in the current sort order, fill data with
 * item IDs and set count to the number loaded; setContents and setUpdate build the scroll list
 * from data and set the paging buttons from seek and hasNext. Picking an item stores its ID in
 * tmpData and opens a window whose answer leads to the add or remove coroutine. That coroutine
 * locks input, deletes the matching bucket object on the load thread and hands off to an end step
 * on the main thread, which unlocks input and offers a reload.
 */
using UnityEngine;
using System.Collections;
using KiiCorp.Cloud.Storage;

public class ItemUnacquireMD : PageModule {
	/// <summary>
	/// ID of the item last picked in setSelect; the confirmation windows and the add and remove
	/// coroutines read it after the picking call has returned.
	/// </summary>
	public string tmpData = null;
	/// <summary>
	/// Item IDs from the last bucket query, in query order; null until setInit fills it, which
	/// setAdd checks before doing anything.
	/// </summary>
	public System.Collections.Generic.List<string> data = null;
	/// <summary>
	/// Number of objects the last query returned, so it is bounded by Setting.Common.LoadMaxCount;
	/// feeds the range text in the information bar.
	/// </summary>
	public int count = 0;
	public ScrollListModule unacquireList = null;
	/// <summary>
	/// Zero-based page index, restored in setFrame from the mode value "ListSeekCount" and written
	/// back on each page change.
	/// </summary>
	private int seek = 0;
	/// <summary>
	/// Next is ignored and its button disabled while this is false.
	/// </summary>
	private bool hasNext = false;
	private GenericButton prevButton = null;
	private GenericButton nextButton = null;
	private GenericButton sortButton = null;
	/// <summary>
	/// Order passed to the bucket queries; the Sort control toggles it and persists the choice.
	/// </summary>
	public ModeData.SortMode sortMode = ModeData.SortMode.Name;

	protected override void initData() {
		base.initData ("ItemUnacquire", "IItem", Localization.Get ("ItemUnacquirePage"), string.Empty, false, ModeData.Mode.Item, false, false, true, false, false);
	}

	/* Frame Control */
	protected override void setFrame() {
		base.setFrame ();
		controller.infomationModule.sub (pageName);
		controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.StatusAbilitySelect.LeftMenu, Setting.StatusAbilitySelect.RightMenu);
		
		// Restore the saved sort order and page before setContents and the queries read them.
		sortMode = mResource.Mode.setting.SortModeItem ;
		seek = mResource.Mode.now<int> ("ListSeekCount", 0);
	}

	protected override void setContents() {
		base.setContents ();
		// The paging and sort buttons are parented to the controller's button layer, not to this
		// page, which is why setExit destroys them itself; in landscape each position gets an
		// extra offset.
		prevButton = GenericButton.Initialize (0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton = GenericButton.Initialize (0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		
		// The label is looked up by the enum's integer value, so SortModeName needs an entry at
		// the index of every SortMode in use.
		sortButton = GenericButton.Initialize (0, gameObject, "setSort", null, Localization.Get (ModeData.SortModeName [(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));

		//背景画像
		mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, mLayout.setSprite (Setting.ItemUnacquire.Background.clone.set (contents.transform)));
		mLayout.setLabel(Setting.ItemUnacquire.Label.clone.set(string.Format(Localization.Get("ItemUnacquireExplain"), mResource.User.maxUnacquired)).set(contents.transform));

		//リスト
		unacquireList = ScrollListModule.Initialize ("UnacquireList", ScrollListModule.Type.ItemList, gameObject, "setSelect", Setting.ItemUnacquire.ListView, contents.transform,new Vector3(400,550,0), controller);
		unacquireList.add (data);
		if (unacquireList != null) 
			unacquireList.setShow (true);

		sortButton.label.text = Localization.Get (ModeData.SortModeName [(int)sortMode]);
		mLayout.setLabelWidth (1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		// Prev is usable on any page after the first, Next only when hasNext is set.
		if (seek > 0) {
			prevButton.setDisable(false);
		} else {
			prevButton.setDisable(true);
		}
		if (hasNext) {
			nextButton.setDisable(false);
		} else {
			nextButton.setDisable(true);
		}
	}
	protected override void setShow() {
		base.setShow ();
		// Shows the total, then the first index, seek*ListMaxCount+1 passed through mUtil.low with
		// 1 (or 0 when count is 0), then the last index, capped at count. Example: with
		// ListMaxCount 20, seek 1 and count 25, the last index is 25 since 25 is below 40; with
		// count 45 it would be 40.
		controller.infomationModule.set ("ListCountFormat", count.ToString (), (count > 0 ? mUtil.low ((seek * Setting.Common.ListMaxCount) + 1, 1) : 0).ToString (), (count < (seek + 1) * Setting.Common.ListMaxCount) ? count.ToString () : ((seek + 1) * Setting.Common.ListMaxCount).ToString ());
	}

	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate (mode);

		//リスト作り直し
		unacquireList = ScrollListModule.Initialize ("UnacquireList", ScrollListModule.Type.ItemList, gameObject, "setSelect", Setting.ItemUnacquire.ListView, contents.transform,new Vector3(400,550,0), controller);
		unacquireList.add (data);
		if (unacquireList != null) 
			unacquireList.setShow (true);

		sortButton.label.text = Localization.Get (ModeData.SortModeName [(int)sortMode]);
		mLayout.setLabelWidth (1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		if (seek > 0) {
			prevButton.setDisable(false);
		} else {
			prevButton.setDisable(true);
		}
		if (hasNext) {
			nextButton.setDisable(false);
		} else {
			nextButton.setDisable(true);
		}

		//背景画像
		mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, mLayout.setSprite (Setting.ItemUnacquire.Background.clone.set (contents.transform)));
		mLayout.setLabel(Setting.ItemUnacquire.Label.clone.set(string.Format(Localization.Get("ItemUnacquireExplain"), mResource.User.maxUnacquired)).set(contents.transform));

	}
	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow (mode);

		// Same range text as setShow, refreshed when the page is shown again.
		controller.infomationModule.set ("ListCountFormat", count.ToString (), (count > 0 ? mUtil.low ((seek * Setting.Common.ListMaxCount) + 1, 1) : 0).ToString (), (count < (seek + 1) * Setting.Common.ListMaxCount) ? count.ToString () : ((seek + 1) * Setting.Common.ListMaxCount).ToString ());
	}

	public override void setExit() {
		// These buttons live under the controller's button layer, so they are removed here; the
		// null checks cover an exit before setContents created them.
		if (nextButton != null && nextButton.gameObject != null) {
			Destroy (nextButton.gameObject);
		}
		
		if (prevButton != null && prevButton.gameObject != null) {
			Destroy (prevButton.gameObject);
		}
		if (sortButton != null && sortButton.gameObject != null) {
			Destroy (sortButton.gameObject);
		}
	}

	/* Button Control */
	public void setGesture(int direction) {
		// A zero direction does nothing.
		if (direction > 0) {
			setNext();
		} else if (direction < 0) {		
			setPrev();
		}
	}
	public void setPrev() {
		setControl (ModeData.ControlMode.Prev);
	}
	public void setNext() {
		setControl (ModeData.ControlMode.Next);
	}
	public void setSort() {
		setControl (ModeData.ControlMode.Sort);
	}
  public void setSelect(string item) {
	// Empty IDs and IDs missing from Setting.Item.Data are ignored, so the later name lookups with
	// this ID find their key.
	if (string.IsNullOrEmpty (item) || !Setting.Item.Data.ContainsKey (item))
		return;
	tmpData = item;

	//データ選択ウィンドウを表示
	WindowController.Init ("ItemWindow", new ItemInfomationWindow (gameObject, "setSelectConfimation", Localization.Get("ItemUnacquireWindow"), tmpData, 0, false, 
																   new mButton("get",Localization.Get("Get"),"SubmitIcon"), 
																   new mButton("remove",Localization.Get("Remove"),"MinusIcon"), 
																   new mButton("close",Localization.Get("CLOSE"),"CloseIcon")), WindowController.WindowOption.Show);
  }
	/// <summary>
	/// Receives the pressed button's name from the item window; "close" or any other value does
	/// nothing here.
	/// </summary>
	public void setSelectConfimation(string mode) {
		if (mode == "get") {
			setAdd();
		} else if (mode == "remove") {
			setRemove();
		}
	}
	public void setRemove() {
		// Removal needs a second confirmation; only the "submit" answer continues in
		// setRemoveConfimation.
		WindowController.Init ("RemoveConfimation", new ErrorWindow (gameObject, "setRemoveConfimation", Localization.Get ("Confimation"),string.Format(Localization.Get("ItemRemoveConfimation"),Setting.Item.Data[tmpData].text.name), new mButton ("submit", Localization.Get("ItemRemove"), "SubmitIcon"),new mButton ("cancel", Localization.Get ("CANCEL"), "MinusIcon")), WindowController.WindowOption.Show);
	}
	public void setRemoveConfimation(string mode) {
		if (mode != "submit")
			return;

		// Being offline is reported before input is locked, so this path has nothing to unlock.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError ("network related exception");
			return;
		}
		
		// Input stays locked until the end step or an error handler unlocks it; the bucket work
		// runs on the load thread.
		isCantInterrupt = true;
		mResource.Instance.Disable (true);

		mResource.Thread.load = setRemoveProcess (tmpData);
	}
	protected IEnumerator setRemoveProcess(string data) {

		try {
			// A fresh query with no limit reads the whole bucket, and only the first object whose
			// "ID" matches is deleted, so a duplicate entry would remain.
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			result = bucket.Query (new KiiQuery (), "MyList", ModeData.SortMode.None);
			foreach (KiiWrapperObject tmp in result) {
				if (tmp.GetString ("ID") == data) {
					tmp.Delete (Setting.Bucket.User.UnacquiredList);
					break;
				}
			}

			// Lower the user's counter by one through mUtil.low with 0, then save the user with
			// the same save level as the bucket.
			mResource.User.unacquiredItem = mUtil.low (mResource.User.unacquiredItem - 1, 0);

			mResource.User.Update (KiiWrapper.SaveLevel.UnSaveAndKeep);

		} catch (System.Exception e) {
			// Any failure ends here with Error on the main thread and skips the end step.
			Debug.Log (e.StackTrace);
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}
		
		// Continue only while isExist() holds, and hand off to the end step only when no error was
		// flagged.
		if(!isExist()) 
			yield break;
		if(!isError)
			mResource.Thread.main = setRemoveEnd (data);
	}
	protected IEnumerator setRemoveEnd(string data) {
		//再初期化
		isCantInterrupt = false;
		// Unlock input, play the remove sound and refresh the footer badge with the lowered
		// counter before showing the result.
		mResource.Audio.audioPlay (controller.sRemove ());
		mResource.Instance.Enable (false);
		
		controller.footerModule.setBatch (ModeData.Mode.Item, mResource.User.unacquiredItem);

		// Closing this window calls setRemoveNext, which reloads the module so data and count are
		// queried again.
		WindowController.Init ("InfomationWindow", new InfomationWindow (gameObject, "setRemoveNext", Localization.Get("Infomation"),string.Format(Localization.Get("ItemRemoveSuccess"),Setting.Item.Data[data].text.name), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.SoundMute, WindowController.WindowOption.Show);
		
		yield break;
	}
	protected void setRemoveNext(string mode) {
		controller.reloadModule ();
	}
	public void setAdd() {
		// Nothing happens before the list has been loaded.
		if (this.data == null)
			return;
		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError ("network related exception");
			return;
		}
		
		isCantInterrupt = true;
		mResource.Instance.Disable (true);
		
		mResource.Thread.load = setAddProcess (tmpData);
	}
	protected IEnumerator setAddProcess(string data) {
		
		try {
			// The drop is granted before the bucket entry is deleted. A null result ends the
			// process and unlocks input.
			string item = GameData.getDrop(data);
			if(item == null) {
				isCantInterrupt = false;
				mResource.Instance.Enable (false);
				yield break;
			}

			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			result = bucket.Query (new KiiQuery (), "MyList", ModeData.SortMode.None);
			foreach (KiiWrapperObject tmp in result) {
				if (tmp.GetString ("ID") == data) {
					tmp.Delete (Setting.Bucket.User.UnacquiredList);
					break;
				}
			}
			
			mResource.User.unacquiredItem = mUtil.low (mResource.User.unacquiredItem - 1, 0);
			
			mResource.User.Update (KiiWrapper.SaveLevel.UnSaveAndKeep);
			
		} catch (System.Exception e) {
			Debug.Log (e.StackTrace);
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}
		
		if(!isExist()) 
			yield break;
		if(!isError)
			mResource.Thread.main = setAddEnd (data);
	}
	protected IEnumerator setAddEnd(string data) {
		//再初期化
		isCantInterrupt = false;
		// Mirrors setRemoveEnd with the success sound; closing the window calls setAddNext, which
		// reloads the module.
		mResource.Audio.audioPlay (controller.sSuccess ());
		mResource.Instance.Enable (false);
		
		controller.footerModule.setBatch (ModeData.Mode.Item, mResource.User.unacquiredItem);

		// ゲット告知ウィンドウ
		WindowController.Init ("InfomationWindow", new InfomationWindow (gameObject, "setAddNext", Localization.Get("Infomation"),string.Format(Localization.Get("ItemAddSuccess"),Setting.Item.Data[data].text.name), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.SoundMute, WindowController.WindowOption.Show);
		yield break;
	}
	protected void setAddNext(string mode) {
		controller.reloadModule ();
	}

	/* Input */
	public override void setControl(ModeData.ControlMode mode) {
		// Input is dropped while an animation runs or the control flag is off.
		if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable))
			return;
		
		if (mode == ModeData.ControlMode.Null)
			return;
		if (mode == ModeData.ControlMode.Select) {

		}
		if (mode == ModeData.ControlMode.Sort) {
			// Sort flips Name to Time, and any other mode to Name, then stores the choice in the
			// settings and in PlayerPrefs under the key from mUtil.sha256, saving at once.
			if (sortMode == ModeData.SortMode.Name)
				sortMode = ModeData.SortMode.Time ;
			else
				sortMode = ModeData.SortMode.Name ;
			mResource.Mode.setting.SortModeItem = sortMode;
			PlayerPrefs.SetInt (mUtil.sha256 ("SettingSortModeItem"), (int)sortMode);
			PlayerPrefs.Save ();

			update (mode);
		}
		if (mode == ModeData.ControlMode.Next) {
			// Next and Prev move seek by one only when a page exists in that direction, persist it
			// as "ListSeekCount" and rebuild through update.
			if (!hasNext)
				return;
			seek ++;
			mResource.Mode.set ("ListSeekCount", seek);
			
			update (mode);
		}
		if (mode == ModeData.ControlMode.Prev) {
			if (seek <= 0)
				return;
			seek --;
			
			mResource.Mode.set ("ListSeekCount", seek);
			
			update(mode);
		}
		if (mode == ModeData.ControlMode.Back) {
			// Pages flagged disableBack go home instead of to the previous module.
			if (controller.nowPage.disableBack) {
				controller.backHome ();
			} else {
				controller.backModule ();
			}
		}
	}
	protected IEnumerator showError(string text) {
		// Unlocks input before showing the localized error text; the window calls back "close".
		isCantInterrupt = false;
		mResource.Instance.Enable (false);
		WindowController.Init ("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	/* Communication */
	protected override IEnumerator setInit(bool overwrite) {
		try {
			query = new KiiQuery ();
			// Only up to LoadMaxCount objects are fetched in sortMode order; count and data cover
			// just those.
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			result = bucket.Query (query, "MyList", sortMode);
			count = result.Count;
			
			data = new System.Collections.Generic.List<string>();
			foreach (KiiWrapperObject tmp in result) {
				data.Add (tmp.GetString ("ID"));
			}
			
			// setInitEndProcess runs inside the try, so its failure also takes the error path.
			setInitEndProcess();
		} catch (System.Exception e) {
			Debug.Log (e.StackTrace);
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}
		
		// Hand off to setInitEnd on the main thread unless an error was flagged.
		if(!isError)
			mResource.Thread.main = setInitEnd (overwrite);
	}

	protected override IEnumerator setReload(ModeData.ControlMode mode,bool overwrite) {
		try {
			query = new KiiQuery ();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			// Same query as setInit; unlike there, the stack trace is not logged on failure.
			result = bucket.Query (query, "MyList", sortMode);
			count = result.Count;
			
			data = new System.Collections.Generic.List<string>();
			foreach (KiiWrapperObject tmp in result) {
				data.Add (tmp.GetString ("ID"));
			}
			
			setReloadEndProcess();
		} catch (System.Exception e) {
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}

		if(!isError)
			mResource.Thread.main = setReloadEnd (mode,overwrite);
	}}

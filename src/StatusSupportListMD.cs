/*
 * Lists other players' characters that the user can pick as a support unit, then saves the chosen
 * one into the user's equipment. setInit builds the candidate list from friends first and then
 * other users, and caches it per UTC date. Picking a row leads through setSelect and the
 * confirmation coroutine to setSelectStart, which runs setSelectProcess on the load thread and
 * then setSelectEnd on the main thread. The fusion, tuner and skill methods open detail windows.
 * Each window's return callback reopens the previous window from ids kept in the fusion fields.
 * Window and list callbacks are passed as method-name strings, so renaming a method means updating
 * every string that names it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;


public class StatusSupportListMD : PageModule
{
	/// <summary>
	/// Number of candidates gathered by setInit, or the count restored from the same day's cache.
	/// </summary>
	public int count = 0;
	/// <summary>
	/// Data string of the last detail window opened, kept so setSkillReturn can reopen that same
	/// window after a skill window closes.
	/// </summary>
	public string rdata;

	/// <summary>
	/// The user's current support equipment, or null if there is none; when set, the confirmation
	/// button reads Exchange instead of Add.
	/// </summary>
	public EquipmentData sdata;
	
	/// <summary>
	/// The candidate being confirmed; setSelectStart clears it when the user declines.
	/// </summary>
	public CharaData selectData;
	public List<CharaData> selectList;
	public ScrollListModule list;

	/// <summary>
	/// The fusion fields hold the ids of the windows currently open in the fusion chain, so the
	/// *Return methods can rebuild the window the user came back from.
	/// </summary>
	protected EquipmentData fusionSelectData;
	protected string fusionSelectSkillData;
	protected string fusionData;
	protected string fusionSelectTuner;

	public ModeData.SortMode sortMode = ModeData.SortMode.Level;

	protected override void initData ()
	{
		base.initData("StatusSupportList", "IScout", Localization.Get("StatusSupportListPage"), string.Empty, false, ModeData.Mode.Status, false, false, true, false, true, new mDefine[0], new mDefine[0]);
	}

	protected override void setFrame()
	{
		base.setFrame();
		controller.infomationModule.sub(pageName);
		// The left and right menus for this page come from Setting.StatusSupportList.
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.StatusSupportList.LeftMenu, Setting.StatusSupportList.RightMenu);
	}

	protected override void setContents ()
	{
		base.setContents();
		// setSelect is named here as the row callback, so tapping an entry starts the confirmation
		// flow.
		list = ScrollListModule.Initialize(ID, ScrollListModule.Type.SupportUser, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400, 640), controller, true);
		// Displays selectList, which setInit fills or restores from the date-keyed cache.
		list.add(null, Color.white, selectList);

		if (list != null)
			list.setShow(true);
	}

	protected override void setShow ()
	{
		base.setShow();
		controller.infomationModule.set("StatusSupportList");

		// The hint appears only outside the tutorial controller, once UnitEditFinishInUnit is done
		// and while UnitAddInSupport is still pending.
		if (!TutorialController.isTutorial() && mResource.User.isTutorial("UnitEditFinishInUnit") && !mResource.User.isTutorial("UnitAddInSupport"))
			mResource.Instance.turoailWindow.set("UnitAddInSupport");
	}

	/// <summary>
	/// Opens the fusion list for a character id. Its callbacks lead back to the selection through
	/// setFusionListReturn, or on into the detail and character windows.
	/// </summary>
	public void setFusionList(string id)
	{
		WindowController.Init("FusionList", new FusionListWindow(gameObject, "setFusionListReturn", "setFusionDetail", "setFusionCharaList", id, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}
	
	public void setFusionDetail(string id)
	{
		fusionData = id;
		// selectData.leader must be set here; this is reached only from windows opened after a
		// selection.
		WindowController.Init("FusionDetail", new FusionInfomationWindow(gameObject, "setFusionReturn", "setFusionChara", "setFusionTuner", id, selectData.leader.ID, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}

	public void setFusionTuner(string id)
	{
		fusionSelectTuner = id;
		WindowController.Init("FusionDetail", new TunerInfomationWindow(gameObject, "setFusionCharaReturn", "setFusionCharaTunerSkill", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}
	
	public void setFusionChara(string id)
	{
		// The EquipmentData is kept so the skill window's return can rebuild this character window
		// from its ID.
		fusionSelectData = new EquipmentData(id);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setFusionCharaReturn", "setFusionCharaSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}

	public void setFusionCharaList(string id)
	{
		fusionSelectData = new EquipmentData(id);
		// Same window as setFusionChara, but its return callbacks lead back to the fusion list
		// rather than the fusion detail.
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setFusionListCharaReturn", "setFusionCharaListSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}
	
	public void setFusionCharaTunerSkill(string id) 
	{ 
		fusionSelectSkillData = id;
		// An empty skill id shows the "new ability" notice instead of skill details. An id that
		// Setting.Ability.Data does not contain opens nothing.
		if(string.IsNullOrEmpty(id))
			WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaTunerSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
		else if (Setting.Ability.Data.ContainsKey(id))
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaTunerSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}
	
	public void setFusionCharaSkill(string id) 
	{ 
		fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id))
			WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
		else if (Setting.Ability.Data.ContainsKey(id))
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}
	public void setFusionCharaListSkill(string id) 
	{ 
		fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id))
			WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaListSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
		else if (Setting.Ability.Data.ContainsKey(id))
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaListSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}

	/// <summary>
	/// Each return reopens the parent window: skill goes back to character, character to fusion
	/// detail, and fusion detail or the list character back to the fusion list.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode) { setFusionChara(fusionSelectData.ID); }
	public void setFusionCharaTunerSkillReturn(string mode) { setFusionTuner(fusionSelectTuner); }
	public void setFusionCharaReturn(string mode) { setFusionDetail(fusionData); }
	public void setFusionCharaListSkillReturn(string mode) { setFusionCharaList(fusionSelectData.ID); }
	public void setFusionListCharaReturn(string mode) { setFusionList(selectData.leader.ID); }
	/// <summary>
	/// Leaving the fusion list goes back to the confirmation window for the same candidate.
	/// </summary>
	public void setFusionListReturn(string mode) { setSelect(selectData); }
	public void setFusionReturn(string mode) { setFusionList(selectData.leader.ID); }
	
	public void setSelect(string id)
	{
		// Unknown or empty ids are ignored, so no confirmation opens for a row that is not in
		// selectList.
		if (string.IsNullOrEmpty(id))
			return;

		selectData = null;
		foreach (CharaData tmp in selectList)
		{
			if (tmp.ID == id)
			{
				selectData = tmp;
				break;
			}
		}
		
		if (selectData == null)
			return;

		// Confirmation runs as a coroutine because it has to wait for the previous window to
		// finish closing.
		StartCoroutine(setSelectConfimation());
	}

	public void setSelect(CharaData selectData)
	{
		if (selectData == null)
			return;

		this.selectData = selectData;

		if (this.selectData == null)
			return;
		
		StartCoroutine(setSelectConfimation());
	}

	public IEnumerator setSelectConfimation()
	{
		mResource.Instance.turoailWindow.Close();
		// Waits one frame at a time while the WindowExit flag is set, so the confirmation window
		// does not open during another window's exit.
		while (mResource.Status.chk(Setting.Flag.Process.WindowExit))
			yield return null;

		// Adjusts the candidate's exp with getSupportExp, using the user's chara and the leader's
		// maxLevel, then calls Restruct so the window shows the adjusted values.
		selectData.leader.exp = CharaData.getSupportExp(selectData.leader.exp, mResource.User.chara, selectData.leader.maxLevel);
		selectData.leader.Restruct();
		// Shows the current support unit (sdata) against the candidate. The yes button routes to
		// setSelectStart, detail to setSelectDetail, and fusion to setFusionList.
		WindowController.Init("SelectConfimation", new CharactorExchangeWindow(gameObject, "setSelectStart", "setSelectDetail", "setFusionList", Localization.Get("Confimation"), sdata, selectData.leader, sdata != null ? new mButton("yes", Localization.Get("Exchange"), "SubmitIcon") : new mButton("yes", Localization.Get("Add"), "SubmitIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}

	public void setSelectDetail (string data)
	{
		if (string.IsNullOrEmpty(data))
			return;
		
		rdata = data;
		
		// If the URI matches the candidate's leader, the candidate's details are shown; any other
		// value shows the current support unit.
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setSelectDetailReturn", "setSkill", "setFusionList", data == selectData.leader.URI ? selectData.leader : sdata, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}

	public void setSelectDetailReturn()
	{
		setSelect(selectData);
	}

	public void setSkill (string data)
	{
		if (string.IsNullOrEmpty(data))
			WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
		else
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setSkillReturn", data, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
	}

	public void setSkillReturn()
	{
		setSelectDetail(rdata);
	}

	public void setSelectStart(string mode)
	{
		// Any answer other than "yes" cancels the selection and saves nothing.
		if (mode != "yes")
		{
			selectData = null;
			return;
		}

		// Without network reachability the save is never started and only an error is shown.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		// Blocks interruption and input until setSelectEnd or the error path in setSelectProcess
		// enables them again.
		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = setSelectProcess(selectData);
	}

	/// <summary>
	/// Replaces the support entry in the current character set's equipment and saves it both to the
	/// character object and to the user meta.
	/// </summary>
	public IEnumerator setSelectProcess(CharaData data)
	{
		try
		{
			for (int i = 0; i < mResource.User.chara.equipment.Count; i++)
			{
				if (mResource.User.chara.equipment[i] == null)
					continue;

				if (mResource.User.chara.equipment[i].isSupport)
					mResource.User.chara.equipment.RemoveAt(i);
			}

			// The chosen leader is turned into a support slot: parentID points back to the owning
			// CharaData, number is 4, and isLeader is false.
			data.leader.exp = CharaData.getSupportExp(data.leader.exp, mResource.User.chara, selectData.leader.maxLevel);
			data.leader.parentID = data.ID;
			data.leader.number = 4;
			data.leader.isLeader = false;
			data.leader.Restruct();
			mResource.User.chara.equipment.Add(data.leader);

			KiiWrapperObject charaObject = mResource.User.chara.data;
			// The key follows the active character set, so a useChara of 0 gives "Equipment1" and
			// a useChara of 2 gives "Equipment3".
			string key = "Equipment" + (mResource.User.useChara + 1);
			object equipment = EquipmentData.GetEquipment2String(mResource.User.chara.equipment);
			// The same serialized string goes into the user meta and the character object so that
			// both saves hold the same equipment.
			mResource.User.meta["Equipment" + (mResource.User.useChara + 1)] = equipment;
			charaObject[key] = equipment;
			mResource.User.chara.Update();
			mResource.User.Update(KiiWrapper.SaveLevel.Save);
		}
		catch (Exception e)
		{
			// On failure, input is enabled again and the exception message is shown as a localized
			// error; setSelectEnd is not run.
			mResource.Instance.Enable();
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}

		// Stops if the page no longer exists after the save, so no UI on this page is touched.
		if (!isExist())
			yield break;
        
		if (!isError)
			mResource.Thread.main = setSelectEnd();
	}

	public IEnumerator setSelectEnd()
	{
		// Marks the UnitAddingInSupport tutorial step once UnitAddInSupport is done, outside the
		// tutorial controller.
		if (!TutorialController.isTutorial() && mResource.User.isTutorial("UnitAddInSupport") && !mResource.User.isTutorial("UnitAddingInSupport"))
			mResource.User.setTutorial("UnitAddingInSupport");
		
		controller.statusModule.updateEquipment();
		isCantInterrupt = false;
		mResource.Instance.Enable();
		// The status view's equipment is refreshed before leaving this page with backModule(1).
		controller.backModule(1);

		yield break;
	}
	
	public override void setControl(ModeData.ControlMode mode)
	{
		// Input is ignored while an animation runs or while the control flag is off; only Back is
		// handled.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
			return;

		if(mode == 0)
			return;

		if(mode == ModeData.ControlMode.Back)
			controller.backModule();
	}
	
	protected IEnumerator showError(string text)
	{
		// Allows interruption again before showing the error window.
		isCantInterrupt = false;
		WindowController.Init("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
		yield return null;
	}

	protected override IEnumerator setInit (bool overwrite)
	{
		try
		{
			int j = 0;
			
			// The list is cached under keys that end in the UTC short date string, so each date
			// gets one fresh query set and reopening the page the same day reuses it.
			if(mResource.Asset.data.ContainsKey("SupportEquipmentListData" + DateTime.UtcNow.ToShortDateString()))
			{
				count = (int)mResource.Asset.data["SupportEquipmentListCount" + DateTime.UtcNow.ToShortDateString()];
				selectList = (List<CharaData>)mResource.Asset.data["SupportEquipmentListData" + DateTime.UtcNow.ToShortDateString()];
			}
			else
			{
				selectList = new List<CharaData>();
				
				query = new KiiQuery();
				// Fetches at most SupportCount friend entries; their IDs become the Equals clauses
				// for friends and the NotEquals clauses for non-friends.
				query.Limit = Setting.InitUserData.SupportCount;
				KiiWrapperResult user = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);

				// The arrays are sized from the friend count through mUtil.range with
				// SupportCount; the loop below fills them and stops at SupportCount entries.
				KiiClause[] clause = new KiiClause[mUtil.range(user.Count, 0, Setting.InitUserData.SupportCount)];
				KiiClause[] notclause = new KiiClause[mUtil.range(user.Count, 0, Setting.InitUserData.SupportCount)];
				if (user.Count > 0)
				{
					int i = 0;
					user.sShuffle();
					foreach (KiiWrapperObject tmp in user)
					{
						clause[i] = KiiClause.Equals("ID", tmp.GetString("ID"));
						notclause[i++] = KiiClause.NotEquals("ID", tmp.GetString("ID"));
						if(i >= Setting.InitUserData.SupportCount)
							break;
					}
					
					// The friend query leaves out the hashed guest ID and the user's own ID,
					// accepts only Version at or below the app version, and matches any listed
					// friend, newest first.
					query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)), KiiClause.NotEquals("ID", mResource.User.ID), KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion), KiiClause.Or(clause)));
					query.SortByDesc("_modified");
					query.Limit = Setting.InitUserData.SupportFriendCount;
					KiiWrapperResult result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);
					foreach (KiiWrapperObject tmp in result)
					{
						selectList.Add(CharaData.GetCharaDataWithNumber(tmp).setType(mParams.UserType.Friend));
						j++;
					}
				}


				// Non-friends fill the remaining slots. For example, with SupportCount 10 and 3
				// friends found, up to 7 more are taken from result2.
				if (Setting.InitUserData.SupportCount > j)
				{
					if(user.Count > 0)
					{
						// When friends exist, they are excluded by the And of NotEquals clauses so
						// they are not listed twice.
						query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)), KiiClause.NotEquals("ID", mResource.User.ID), KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion), KiiClause.And(notclause)));
					}
					else
					{
						query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)), KiiClause.NotEquals("ID", mResource.User.ID), KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion)));
					}

					query.SortByDesc("_modified");
					query.Limit = Setting.InitUserData.SupportGetCount;
					KiiWrapperBucket bucket = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save);
					
					KiiWrapperResult result2 = bucket.Query(query, string.Empty, ModeData.SortMode.None);
					
					result2.sShuffle();
					
					foreach (KiiWrapperObject tmp in result2)
					{
						CharaData chara = CharaData.GetCharaDataWithNumber(tmp).setType(mParams.UserType.Random);
						
						// A first pass skips users whose leader is in FirstEquipment. A second
						// pass adds them only if the list is still short of SupportCount.
						if (Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID))
							continue;
						
						selectList.Add(chara);
						j++;
						
						if (Setting.InitUserData.SupportCount <= j)
							break;
					}
					if (Setting.InitUserData.SupportCount > j)
					{
						foreach (KiiWrapperObject tmp in result2)
						{
							CharaData chara = CharaData.GetCharaDataWithNumber(tmp).setType(mParams.UserType.Random);
							
							if (!Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID))
								continue;
							selectList.Add(chara);
							j++;
							
							if (Setting.InitUserData.SupportCount <= j)
								break;
						}
					}
				}

				count = j;

				foreach (CharaData tmp in selectList)
				{
					// Each candidate's exp is adjusted for the user's chara before caching, and
					// Restruct then updates the CharaData.
					tmp.leader.exp = CharaData.getSupportExp(tmp.leader.exp, mResource.User.chara, tmp.leader.maxLevel);
					tmp.Restruct();
				}
				
				// Add throws if the keys already exist; they are reached only when the ContainsKey
				// check found no data key.
				mResource.Asset.data.Add("SupportEquipmentListData" + DateTime.UtcNow.ToShortDateString(), selectList);
				mResource.Asset.data.Add("SupportEquipmentListCount" + DateTime.UtcNow.ToShortDateString(), count);
			}

			// If several equipment entries are marked as support, sdata ends up as the last one.
			foreach (EquipmentData tmp in mResource.User.chara.equipment)
				if (tmp.isSupport)
					sdata = tmp;

			setInitEndProcess();
		}
		catch (Exception e)
		{
			Debug.Log(e.StackTrace);
			// Any query or cache failure logs the stack trace and ends with an error, so
			// setInitEnd is not scheduled.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if (!isError)
			mResource.Thread.main = setInitEnd (overwrite);
	}
}

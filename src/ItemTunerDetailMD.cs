/*
 * Shows one tuner item chosen on the tuner list and lets the user remove it from their stored
 * list. The item key arrives in the "TunerData" mode value, which chkInit copies into data.
 * setFrame and setContents use that key to label the page and build the 3D view and detail panel.
 * Removal runs as a chain: setRemove opens a confirmation window, setRemoveConfimation starts
 * setRemoveProcess on the load thread, and setRemoveEnd marks the mode as "Removed" and shows a
 * notice whose close leads back one module. An item flagged as favourite (TunerIsFav) is refused
 * before any confirmation is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;

using Photon;

using UnityEngine;

public class ItemTunerDetailMD : PageModule
{
	/// <summary>
	/// Key into Setting.Tuner.Data, used both for display text and as the "ID" value matched when
	/// deleting the stored record.
	/// </summary>
	public string data;
	
	public Charactor3DImage chara3DImage;
	public CharactorDetailModule charaDetail;
	
	private GenericButton charaButton;
	/// <summary>
	/// Only created in portrait layout, so it stays null in landscape.
	/// </summary>
	private GenericButton removeButton;

	public ItemTunerDetailMD()
	{
	}

	protected override void initData()
	{
		base.initData("ItemTunerDetail",
		              "IItem",
		              Localization.Get("ItemTunerDetailPage"),
		              string.Empty,
		              false,
		              ModeData.Mode.Item,
		              false,
		              false,
		              true,
		              false,
		              false,
		              new mDefine[0],
		              new mDefine[0]);
	}

	/// <summary>
	/// Refuses to start when "TunerData" is missing or empty, because every later step indexes
	/// Setting.Tuner.Data with it.
	/// </summary>
	protected override bool chkInit()
	{
		if (string.IsNullOrEmpty(mResource.Mode.get<string>("TunerData", string.Empty)))
		{
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}
		
		// The "Removed" value is set by setRemoveEnd, so returning to this page after a removal
		// queues an error frame task.
		if (mResource.Mode.isGetNow("Removed"))
		{
			mResource.Thread.frameTask = Error(Localization.Get("ThisDataHasDestroid"));
		}
		
		data = mResource.Mode.get<string>("TunerData", string.Empty);
		
		return base.chkInit();
	}
	
	/// <summary>
	/// The page subtitle is the item's name from Setting.Tuner.Data, so data must already be a
	/// valid key here.
	/// </summary>
	protected override void setFrame()
	{
		base.setFrame();
		
		/// frame
		controller.infomationModule.sub(Setting.Tuner.Data[data].text.name);
		
		// In portrait the remove action is a separate red button calling setRemove. In landscape
		// only the menu set differs and no such button exists.
		if (mResource.Instance.scene.isLandscape == false)
		{
			controlModule = ControlModule.Initialize(gameObject,
			                                         transform,
			                                         controller,
			                                         Setting.ItemTunerDetail.LeftMenu,
			                                         Setting.ItemTunerDetail.RightMenu);
			
			removeButton = GenericButton.Initialize(1,
			                                        gameObject,
			                                        "setRemove",
			                                        "MinusIcon",
			                                        Localization.Get("ItemRemove"),
			                                        null,
			                                        GenericButton.Mode.BigMenu,
			                                        Setting.ColorSet.Red.c,
			                                        false,
			                                        transform,
			                                        Setting.GenericButton.SubmitButtonPosition);
		}
		else
		{
			controlModule = ControlModule.Initialize(gameObject,
			                                         transform,
			                                         controller,
			                                         Setting.ItemTunerDetail.LeftMenu,
			                                         Setting.ItemTunerDetail.RightMenuLandscape);
		}
	}
	
	protected override void setContents()
	{
		base.setContents();
		
		// The 3D image and the detail module both receive the same key and tuner mode, so they
		// always describe the same item.
		chara3DImage = Charactor3DImage.Initialize(0,
		                                           mResource.Component.getParticle(Setting.Common.Effect.SkillParticleName),
		                                           data,
		                                           Charactor3DImage.Mode.Tuner,
		                                           transform,
		                                           new Vector3(400, 640, 0));
		
		// The detail module calls back setSelect by name when an entry inside it is chosen.
		charaDetail = CharactorDetailModule.Initialize(gameObject,
		                                               "setSelect",
		                                               CharactorDetailModule.Mode.Tuner,
		                                               data,
		                                               contents.transform,
		                                               new Vector3(400, 640, 0));
	}
	
	protected override void setShow()
	{
		base.setShow();
		
		if (chara3DImage != null)
		{
			chara3DImage.setShow();
		}

		// The info bar message is the item's description text, shown after the 3D image starts.
		controller.infomationModule.msg(Setting.Tuner.Data[data].text.text);
	}
	
	public override void setExit()
	{
		base.setExit();
		
		if (chara3DImage != null)
		{
			// Ends the 3D image on exit so it does not keep running after the page leaves.
			chara3DImage.setEnd();
		}
	}

	protected override void setEnd()
	{
		base.setEnd();
		
		if (string.IsNullOrEmpty(data) ||
		    !Setting.Tuner.Data.ContainsKey(data))
		{
			return;
		}
	}
	
	/// <summary>
	/// Only ids that exist in Setting.Ability.Data open a window; null, empty or unknown ids are
	/// ignored. The "AbilityNumber" mode value is passed along with -1 as the fallback.
	/// </summary>
	public void setSelect(string id)
	{
		if (string.IsNullOrEmpty(id)) return;
		
		if (Setting.Ability.Data.ContainsKey(id) == true)
		{
			WindowController.Init("CharactorInfomation",
			                      new SkillInfomationWindow(gameObject,
			                                                "close",
			                                                id,
			                                                mResource.Mode.now<int>("AbilityNumber", -1),
			                                                false,
			                                                new mButton("close", Localization.Get("CLOSE"))),
			                      WindowController.WindowOption.Show);
		}
	}

	public void setRemove()
	{
		// TunerIsFav is written by ItemTunerListMD.setTuner as 1 or 0, so favourite items only get
		// an error window and the flow stops here.
		if (mResource.Mode.get<int>("TunerIsFav", 0) > 0)
		{
			WindowController.Init("RemoveError",
			                      new ErrorWindow(gameObject,
			                                      "close",
			                                      Localization.Get("ERROR"),
			                                      string.Format(Localization.Get("SkillIsLocked"), Setting.Tuner.Data[data].text.name),
			                                      new mButton("close", Localization.Get("CLOSE"))),
			                      WindowController.WindowOption.Show);
			return;
		}
		
		// The confirmation window reports the pressed button name to setRemoveConfimation. Only
		// the "submit" button continues the removal.
		WindowController.Init("RemoveConfimation",
		                      new ErrorWindow(gameObject,
		                                      "setRemoveConfimation",
		                                      Localization.Get("Confimation"),
		                                      string.Format(Localization.Get("TunerItemRemoveConfimation"), Setting.Tuner.Data[data].text.name),
		                                      new mButton("submit", Localization.Get("ItemRemove"), "SubmitIcon"),
		                                      new mButton("cancel", Localization.Get("CANCEL"), "MinusIcon")),
		                      WindowController.WindowOption.Show);
	}
	
	public override void setControl(ModeData.ControlMode mode)
	{
		// Input is ignored while an animation runs or while the control-enable flag is cleared.
		if (mResource.Status.anime() ||
		    !mResource.Status.chk(Setting.Flag.Control.Enable))
		{
			return;
		}
		
		if (mode == ModeData.ControlMode.Null) return;
		if (mode == ModeData.ControlMode.Remove)
		{
			setRemove();
		}
		
		if (mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}
	
	public void setRemoveConfimation(string mode)
	{
		// Cancel and any other button name end the flow with no change.
		if (mode != "submit") return;
		
		// Checks reachability before starting the delete and reports a network error instead.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			mResource.Thread.main = loadError("network related exception");
			return;
		}
		
		// Blocks interruption and disables input until setRemoveEnd restores both.
		isCantInterrupt = true;
		
		mResource.Instance.Disable(true);

		mResource.Thread.load = setRemoveProcess();
	}
	
	public IEnumerator setRemoveProcess()
	{
		try
		{
			ScrollListModule.deletePosition(ScrollListModule.Type.SkillList);
		
			// Matches the stored record by its "ID" field. Limit 1 plus the break below means at
			// most one record is deleted, even if several share the ID.
			query = new KiiQuery(KiiClause.Equals("ID", data));
			query.Limit = 1;
			
			var bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			var result = bucket.Query(query, string.Empty, ModeData.SortMode.None);
			
			foreach (KiiWrapperObject tmpObj in result)
			{
				tmpObj.Delete(Setting.Bucket.User.TunerList + "MyList");
				break;
			}
		}
		catch (Exception e)
		{
			// Any failure in the query or delete becomes an error frame keyed by the exception
			// message, and setRemoveEnd is not reached.
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		// Stops quietly if the page no longer exists by the time the delete has finished.
		if (isExist() == false) yield break;
		
		if (isError == false)
		{
			mResource.Thread.main = setRemoveEnd();
		}
	}

	public IEnumerator setRemoveEnd()
	{
		// Records the removal so chkInit rejects this item if the page is opened again.
		mResource.Mode.set("Removed", 1);
		
		isCantInterrupt = false;
		
		mResource.Audio.audioPlay(controller.sRemove());

		mResource.Instance.Enable(false);
		
		WindowController.Init("InfomationWindow",
		                      new InfomationWindow(gameObject,
		                                           "setRemoveEndConfimation",
		                                           Localization.Get("Infomation"),
		                                           string.Format(Localization.Get("TunerItemRemoved"), Setting.Tuner.Data[data].text.name),
		                                           new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
		                      WindowController.WindowOption.SoundMute,
		                      WindowController.WindowOption.Show);
		
		yield break;
	}
	
	/// <summary>
	/// Any button press on the final notice steps back one module, which leaves this page for the
	/// list.
	/// </summary>
	public void setRemoveEndConfimation(string mode)
	{
		controller.backModule(1);
	}
	
	/// <summary>
	/// Loads nothing from the network. The item data already comes from Setting.Tuner.Data, so it
	/// goes straight to the end of initialisation.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			setInitEndProcess();
		}
		catch (Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (isError == false)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}

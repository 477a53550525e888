/*
 * Shows the entries of the user's TunerList bucket in a paged grid that can be re-sorted, and lets
 * the player mark up to three of them in setList. setInit and setReload run the bucket query and
 * rebuild data, uri2id, favList and newList. setContents and setUpdate then build the grid, the
 * selected-items view and the page state of the prev/next buttons from those fields. A tap goes
 * through setSelect, TunerInfomationWindow and setSelectStart to setData, which toggles the URI
 * and stores the list as the comma-joined "TunerData" mode value. The page index and sort order
 * are also stored, so rebuilds keep them.
 */
using UnityEngine;

using KiiCorp.Cloud.Storage;

using System;
using System.Collections;
using System.Collections.Generic;

public class StatusFusionTunerSelectMD : PageModule
{
	#region Initialize Variable

	/// <summary>
	/// Object URIs in query order; the grid takes them as its item list.
	/// </summary>
	public List <string> data;

	/// <summary>
	/// Total query result count; it feeds the "ListCountFormat" range text.
	/// </summary>
	public int count;

	public ModeData.SortMode sortMode = ModeData.SortMode.Name;

	public ScrollListModule tunerList;

	/// <summary>
	/// Zero-based page index. setFrame restores it from "ListSeekCount", and each Next or Prev
	/// writes it back.
	/// </summary>
	private int seek;

	/// <summary>
	/// setControl ignores Next while this is false. setReload sets it false when count is exactly
	/// GridMaxCount * (seek + 1).
	/// </summary>
	private bool hasNext;

	private GenericButton prevButton;

	private GenericButton nextButton;

	private GenericButton sortButton;

	/// <summary>
	/// Maps each object URI to its "ID" string. A duplicate URI would make Dictionary.Add throw
	/// inside the load try block, which routes to Error.
	/// </summary>
	public Dictionary <string, string> uri2id;

	/// <summary>
	/// Selected URIs, seeded from the comma-split "TunerData" value. setData refuses to add a
	/// fourth.
	/// </summary>
	public List <string> setList;

	/// <summary>
	/// Built from "BaseData" in setInit. When set, its ID, groupID and attribution go to the grid
	/// along with the list.
	/// </summary>
	public EquipmentData edata;

	private ItemViewModule unitView;

	public List <string> newList;

	public List <string> favList;

	/// <summary>
	/// URI being handled. It is kept across the info and skill windows so setSkillReturn can reopen
	/// the same entry, and cleared on any answer other than "yes".
	/// </summary>
	public string sdata;

	#endregion

	public StatusFusionTunerSelectMD()
		: base()
	{

	}

	protected override void
	initData()
	{

		base.initData ("StatusFusionTunerSelect", "IStatus", Localization.Get ("StatusFusionTunerSelectPage"), string.Empty, false, ModeData.Mode.Status, false, false, true, false, false);
	}

	protected override void
	setFrame()
	{

		base.setFrame ();

		controller.infomationModule.sub (pageName);

		controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.StatusFusionTunerSelect.LeftMenu, Setting.StatusFusionTunerSelect.RightMenu);
		// The saved sort setting replaces the Name default before setContents builds the grid.
		sortMode = mResource.Mode.setting.SortModeItemTuner;

		// Falls back to page 0 when nothing is stored.
		seek = mResource.Mode.now<int> ("ListSeekCount", 0);
	}

	protected override void
	setContents()
	{

		base.setContents ();

		// The key joins ID, seek and sortMode, so each page and sort order gets a distinct list
		// key.
		tunerList = ScrollListModule.Initialize (ID + seek.ToString () + sortMode.ToString (), (ScrollListModule.Type.FusionTunerList)
			, gameObject, "setSelect", Setting.Common.GridView, contents.transform, new Vector3 (400f, 640f, 0f), controller, true)
				.setGesture (gameObject, "setGesture");

		prevButton = GenericButton.Initialize (0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null
			, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton = GenericButton.Initialize (0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null
			, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		(nextButton.transform).localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;

		sortButton = GenericButton.Initialize (0, gameObject, "setSort", null, Localization.Get (ModeData.SortModeName [(int)sortMode]), null
			, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));

		controller.footerModule.setAllDisable ();

		// With a base item, its ID goes in as a one-element list plus its group and attribution.
		// Otherwise null is passed and those two arguments are left out.
		if (edata != null) 
		{
			tunerList.add (data, setList, new List <string>()
				{
					edata.ID
				}, uri2id, edata.groupID, edata.attribution);
		} 
		else 
		{
			tunerList.add (data, setList, null, uri2id);
		}
		tunerList.setShow (true);

		mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically, mLayout.setSprite (Setting.StatusFusionMaterialSelect.Background.clone.set (contents.transform)));

		unitView = ItemViewModule.Initialize (gameObject, "setSelect", setList, uri2id, contents.transform, new Vector3 (260f, 905f, 0f), controller);
		(unitView.transform).localScale = new Vector3 (0.8f, 0.8f, 1);

		sortButton.label.text = Localization.Get (ModeData.SortModeName [(int)sortMode]);
		mLayout.setLabelWidth (1, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		// Prev is enabled only past the first page.
		if (seek > 0) 
		{
			prevButton.setDisable (false);
		}
		else 
		{
			prevButton.setDisable (true);
		}
		if (hasNext) 
		{
			nextButton.setDisable (false);
		}
		else 
		{
			nextButton.setDisable (true);
		}
	}

	protected override void
	setShow()
	{

		base.setShow ();

		// Passes total, first index (0 when empty) and last index capped at count. Example with
		// GridMaxCount 20 and seek 1: count 45 gives "45", "21", "40", and count 30 gives last
		// "30".
		controller.infomationModule.set ("ListCountFormat", count.ToString (), (count > 0 ? mUtil.low (seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString (), count < (seek + 1) * Setting.Common.GridMaxCount ? count.ToString () : ((seek + 1) * Setting.Common.GridMaxCount).ToString ());
	}

	protected override void
	setUpdate(ModeData.ControlMode mode)
	{

		base.setUpdate (mode);

		// Rebuilds the grid under the new page/sort key after a Sort, Next or Prev. The buttons
		// created in setContents are reused here, so setContents must have run first.
		tunerList = ScrollListModule.Initialize (ID + seek.ToString () + sortMode.ToString (), (ScrollListModule.Type.FusionTunerList)
			, gameObject, "setSelect", Setting.Common.GridView, contents.transform, new Vector3 (400f, 640f, 0f), controller, true)
				.setGesture (gameObject, "setGesture");

		if (edata != null) 
		{
			tunerList.add (data, setList, new List <string>()
				{ edata.ID }, uri2id, edata.groupID, edata.attribution);
		} 
		else 
		{
			tunerList.add (data, setList, null, uri2id);
		}
		tunerList.setShow (true);

		mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically, mLayout.setSprite (Setting.StatusFusionMaterialSelect.Background.clone.set (contents.transform)));

		unitView = ItemViewModule.Initialize (gameObject, "setSelect", setList, uri2id, contents.transform, new Vector3 (260f, 905f, 0f), controller);
		(unitView.transform).localScale = new Vector3 (0.8f, 0.8f, 1);

		sortButton.label.text = Localization.Get (ModeData.SortModeName [(int)sortMode]);
		mLayout.setLabelWidth (1, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		if (seek > 0) 
		{
			prevButton.setDisable (false);
		}
		else 
		{
			prevButton.setDisable (true);
		}
		if (hasNext) 
		{
			nextButton.setDisable (false);
		}
		else 
		{
			nextButton.setDisable (true);
		}
	}

	protected override void
	setReshow(ModeData.ControlMode mode)
	{

		base.setReshow (mode);
		// Refreshes the same range text when the page is shown again.
		controller.infomationModule.set ("ListCountFormat", count.ToString (), (count > 0 ? mUtil.low (seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString (), count < (seek + 1) * Setting.Common.GridMaxCount ? count.ToString () : ((seek + 1) * Setting.Common.GridMaxCount).ToString ());
	}

	public override void
	setExit()
	{

		// Restores the menu, disables the footer modes listed in Setting.Page.Disablemode, then
		// destroys the three buttons, which were parented to controller.buttonLayer rather than
		// this page.
		controller.setMenu ();

		foreach (ModeData.Mode buildMode in Setting.Page.Disablemode) 
		{
			controller.footerModule.setDisable (buildMode, true);
		}

		if (nextButton != null && nextButton.gameObject != null) Destroy (nextButton.gameObject);
		if (prevButton != null && prevButton.gameObject != null) Destroy (prevButton.gameObject);
		if (sortButton != null && sortButton.gameObject != null) Destroy (sortButton.gameObject);
	}

	public void
	setGesture(int direction)
	{

		// A positive swipe pages forward, a negative one pages back, and zero does nothing.
		if (direction > 0) 
		{
			setNext ();
		} 
		else if (direction < 0) 
		{
			setPrev ();
		}
	}

	public void
	setPrev()
	{

		setControl (ModeData.ControlMode.Prev);
	}

	public void
	setNext()
	{

		setControl (ModeData.ControlMode.Next);
	}

	public void
	setSort()
	{

		setControl (ModeData.ControlMode.Sort);
	}

	public void
	setSelect_long(string data)
	{

		// A long press skips the info window and toggles the entry at once, with the long-press
		// sound.
		if (string.IsNullOrEmpty (data)) return;
		mResource.Audio.audioPlay (controller.sLongPress ());
		sdata = data;
		setData ();
	}

	public void
	setSelect(string data)
	{

		if (string.IsNullOrEmpty (data)) return;
		sdata = data;
		string tunerId;
		// Taps on URIs missing from uri2id are ignored.
		if (!uri2id.TryGetValue (sdata, out tunerId)) return;
		// The confirm button reads "Out" for an already selected entry and "Select" otherwise.
		// Both answer "yes" to setSelectStart.
		WindowController.Init ("CharactorInfomation", new TunerInfomationWindow (gameObject, "setSelectStart", "setSkill", tunerId, 0, false
			, setList.Contains(sdata) 
			? new mButton ("yes", Localization.Get ("Out"), "MinusIcon")
			: new mButton ("yes", Localization.Get ("Select"), "SubmitIcon")
			, new mButton ("no", Localization.Get ("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
	}
		
	public void
	setSelectStart(string mode)
	{

		if (mode != "yes") 
		{
			sdata = null;
			return;
		}
		setData ();
	}

	public void
	setSkill(string id)
	{

		WindowController.Init ("CharactorInfomation", new SkillInfomationWindow (gameObject, "setSkillReturn", id, 0, false
			, new mButton ("back", Localization.Get ("Back"))), WindowController.WindowOption.Show);
	}

	public void
	setSkillReturn(string mode)
	{

		// Reopens the info window for the same entry, whatever the skill window returned.
		setSelect (sdata);
	}
		
	public void
	setData()
	{
		
		if (string.IsNullOrEmpty (sdata)) return;
		bool flag = false;
		// Walks backwards so RemoveAt keeps the remaining indices valid and every copy is removed.
		// If flag is set, the tap was a deselect.
		for (int i = setList.Count - 1; i >= 0; i--) 
		{
			if (setList[i] == sdata) 
			{
				flag = true;
				setList.RemoveAt (i);
			}
		}

		if (!flag) 
		{
			// Cap of three. With three selected, tapping a new entry shows the error and changes
			// nothing, while tapping one of the three removes it above.
			if (setList.Count >= 3) 
			{
				WindowController.Init ("ErrorWindow", new ErrorWindow (gameObject, "close", Localization.Get ("ERROR"), Localization.Get ("FusionTunerMaxError"), new mButton ("close", Localization.Get ("CLOSE"))), WindowController.WindowOption.Show);
				return;
			}
			setList.Add (sdata);
		}
		// setInit splits this value on ',' to restore the selection. An empty list stores an empty
		// string, which setInit treats as no selection.
		mResource.Mode.set ("TunerData", string.Join (",", setList.ToArray ()), 1);
		tunerList.setFav (new List <string> ()
			{ sdata });

		// The selected-items view is destroyed and rebuilt from the updated setList.
		if (unitView != null)
			Destroy (unitView.gameObject);
		unitView = ItemViewModule.Initialize (gameObject, "setSelect", setList, uri2id, contents.transform, new Vector3 (260f, 905f, 0f), controller);
		(unitView.transform).localScale = new Vector3 (0.8f, 0.8f, 1);
	}

	public override void
	setControl(ModeData.ControlMode mode)
	{

		// Input is dropped during animations or while the control flag is off.
		if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable))
			return;

		if (mode == ModeData.ControlMode.NonMode)
			return;

		// Cycles Name, Time, Attribution, Type, Level, Favorite and back to Name. Any other value
		// resets to Name, and the result is saved both in the setting and in PlayerPrefs under a
		// hashed key.
		if (mode == ModeData.ControlMode.Sort) 
		{
			if (sortMode == ModeData.SortMode.Name) 
			{
				sortMode = ModeData.SortMode.Time;
			} 
			else if (sortMode == ModeData.SortMode.Time) 
			{
				sortMode = ModeData.SortMode.Attribution;
			} 
			else if (sortMode == ModeData.SortMode.Attribution) 
			{
				sortMode = ModeData.SortMode.Type;
			}
			else if (sortMode == ModeData.SortMode.Type) 
			{
				sortMode = ModeData.SortMode.Level;
			}
			else if (sortMode == ModeData.SortMode.Level) 
			{
				sortMode = ModeData.SortMode.Favorite;
			}
			else 
			{
				sortMode = ModeData.SortMode.Name;
			}

			mResource.Mode.setting.SortModeItemTuner = sortMode;
			PlayerPrefs.SetInt (mUtil.sha256 ("SettingSortModeItemTuner"), (int)sortMode);
            PlayerPrefs.Save();
            update (mode);
		}

		if (mode == ModeData.ControlMode.Next) 
		{
			if (!hasNext)
				return;
			// seek is stored before update so the rebuild and a later setFrame see the new page.
			seek++;
			mResource.Mode.set ("ListSeekCount", seek);
			update (mode);
		}

		if (mode == ModeData.ControlMode.Prev) 
		{
			// Prev on page 0 is ignored.
			if (seek <= 0)
				return;
			seek--;
			mResource.Mode.set ("ListSeekCount", seek);
			update (mode);
		}

		if (mode == ModeData.ControlMode.Back) 
		{
			controller.backModule ();
		}
	}

	/// <summary>
	/// Queries the bucket (limit LoadMaxCount, ordered by sortMode) and fills the page fields, then
	/// loads the base item and the saved selection. Any exception logs the stack and switches the
	/// main thread to Error.
	/// </summary>
	protected override IEnumerator
	setInit (bool overwrite)
	{
		
		/* init start */
			try
				{
				query = new KiiQuery ();	
				query.Limit = Setting.Common.LoadMaxCount;

                KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
                result = bucket.Query(query, "MyList", sortMode);
				count = result.Count;

				data = new List <string> ();
				newList = new List <string> ();
				favList = new List <string> ();
				uri2id = new Dictionary <string, string> ();
				int _count = 0;
				KiiWrapperObject _object;

				foreach (KiiWrapperObject iterator in result) 
					{
						_object = iterator;
						data.Add (_object.Uri.ToString ());
						uri2id.Add (_object.Uri.ToString (), _object.GetString ("ID"));

						if (_object.Has ("Favorite") && _object.GetInt ("Favorite") > 0) 
						{
							favList.Add (_object.Uri.ToString ());
						}
						// Example: with CreateTime 1000 and NewTime 600, the entry is new at unix
						// time 1500 but not at 1700.
						if (_object.Has ("CreateTime") && mUtil.DateTime2UnixTime (DateTime.UtcNow) < _object.GetLong ("CreateTime") + Setting.Main.NewTime) 
						{
							newList.Add (_object.Uri.ToString ());
						}
						_count++;
					}
				if (!string.IsNullOrEmpty (mResource.Mode.get<string> ("BaseData", string.Empty))) 
				{
					KiiWrapperObject o = KiiWrapperObject.CreateByUri (EquipmentData.getURI (mResource.Mode.get<string> ("BaseData", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
					edata = new EquipmentData (o, 1);
				}

				setList = new List <string> ();
				// A non-empty saved selection also sets isPushCancel on the current page.
				if (!string.IsNullOrEmpty (mResource.Mode.get<string> ("TunerData", string.Empty))) 
				{
					controller.nowPage.isPushCancel = true;
					setList = new List <string> (mResource.Mode.get<string> ("TunerData", string.Empty).Split (',')); 
				}

				/* init end */

				setInitEndProcess ();

			}
		catch (Exception e) 
		{
			UnityEngine.Debug.Log (e.StackTrace);
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}

		// setInitEnd is scheduled only when no error was flagged.
		if (!isError)
			mResource.Thread.main = setInitEnd (overwrite);
	}

	/// <summary>
	/// Repeats the setInit query for the current sort but leaves edata and setList alone, so the
	/// selection survives paging and sorting.
	/// </summary>
	protected override IEnumerator
	setReload (ModeData.ControlMode mode, bool overwrite)
	{
		
		/* init start */

			try 
			{
				query = new KiiQuery ();	
				query.Limit = Setting.Common.LoadMaxCount;

                KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
                result = bucket.Query(query, "MyList", sortMode);

				count = result.Count;

				if (count == Setting.Common.GridMaxCount * (seek + 1))
				{
					hasNext = false;
				}

				data = new List <string> ();
				newList = new List <string> ();
				favList = new List <string> ();
				uri2id = new Dictionary <string, string> ();
				int _count = 0;
				KiiWrapperObject _object;

				foreach (KiiWrapperObject iterator in result) 
					{
						_object = iterator;
						data.Add (_object.Uri.ToString ());
						uri2id.Add (_object.Uri.ToString (), _object.GetString ("ID"));

						if (_object.Has ("Favorite") && _object.GetInt ("Favorite") > 0) 
						{
							favList.Add (_object.Uri.ToString ());
						}
						if (_object.Has ("CreateTime") && mUtil.DateTime2UnixTime (DateTime.UtcNow) < _object.GetLong ("CreateTime") + Setting.Main.NewTime) 
						{
							newList.Add (_object.Uri.ToString ());
						}
						_count++;
					}

				setReloadEndProcess ();

			}
		catch(Exception e)
		{
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}

		// setReloadEnd is scheduled only when no error was flagged.
		if (!isError)
			mResource.Thread.main = setReloadEnd (mode, overwrite);
	}
}

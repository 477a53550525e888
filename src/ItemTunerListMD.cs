/*
 * Lists the user's tuner records from the TunerList bucket as a paged, sortable grid and opens the
 * detail page for a tapped entry. setInit and setReload query the bucket in the current sortMode
 * and rebuild four parallel collections keyed by record URI: data, uri2id, favList and newList.
 * setContents and setUpdate hand these to a ScrollListModule and set the prev, next and sort
 * buttons from seek and hasNext. User input goes through setControl, which changes sortMode or
 * seek and calls update. A long press toggles a record's "Favorite" field on the server and
 * refreshes the marks, re-sorting when the list is sorted by favourite.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;

using Photon;

using UnityEngine;

public class ItemTunerListMD : PageModule
{
	/// <summary>
	/// Record URIs in query order. These strings are the keys the scroll list reports back to
	/// setTuner and setTuner_long.
	/// </summary>
	public string tmpData;
	public List<string> data;
	public List<string> newList;
	/// <summary>
	/// Subset of data whose "Favorite" value is above zero, kept in step when a long press toggles
	/// it.
	/// </summary>
	public List<string> favList;
	/// <summary>
	/// Maps each record URI to its "ID" field, which is the key into Setting.Tuner.Data.
	/// </summary>
	public Dictionary<string, string> uri2id;
	
	/// <summary>
	/// Number of records returned by the last query, used for the range text in the info bar.
	/// </summary>
	public int count;
	
	public ScrollListModule abilityList;
	public ModeData.SortMode sortMode = ModeData.SortMode.Name;
	
	/// <summary>
	/// Zero-based page index, saved as "ListSeekCount" so the page reopens on the same page.
	/// </summary>
	private int seek;
	/// <summary>
	/// Enables the next button. The only assignment here is the reset to false in setReload.
	/// </summary>
	private bool hasNext;
	
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;

	public ItemTunerListMD()
	{
	}

	protected override void initData()
	{
		base.initData("ItemTunerList",
		              "IItem",
		              Localization.Get("ItemTunerListPage"),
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
	
	protected override void setFrame()
	{
		base.setFrame();
		
		/// frame
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject,
		                                         transform,
		                                         controller,
		                                         Setting.StatusAbilitySelect.LeftMenu,
		                                         Setting.StatusAbilitySelect.RightMenu);
		
		// The sort mode and page are restored before setContents builds the list, because both go
		// into the list key.
		sortMode = mResource.Mode.setting.SortModeItemTuner;
		seek = mResource.Mode.now<int>("ListSeekCount", 0);
	}

	protected override void setContents()
	{
		base.setContents();

		/// ability item view
		abilityList = ScrollListModule.Initialize(ID + seek + sortMode.ToString(),
		                                          ScrollListModule.Type.TunerList,
		                                          gameObject,
		                                          "setTuner",
		                                          Setting.Common.GridView,
		                                          contents.transform,
		                                          new Vector3(400, 640, 0),
		                                          controller,
		                                          true).setGesture(gameObject, "setGesture");
		
		prevButton = GenericButton.Initialize(0,
		                                      gameObject,
		                                      "setPrev",
		                                      Setting.List.Pagenation.PrevButton,
		                                      Setting.List.Pagenation.PrevButton,
		                                      null,
		                                      GenericButton.Mode.Circle,
		                                      Setting.List.Pagenation.PrevColor,
		                                      false,
		                                      controller.buttonLayer.transform,
		                                      Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		
		nextButton = GenericButton.Initialize(0,
		                                      gameObject,
		                                      "setNext",
		                                      Setting.List.Pagenation.NextButton,
		                                      Setting.List.Pagenation.NextButton,
		                                      null,
		                                      GenericButton.Mode.Circle,
		                                      Setting.List.Pagenation.NextColor,
		                                      false,
		                                      controller.buttonLayer.transform,
		                                      Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		
		// Both circle buttons share one scale so that prev and next match.
		var s = Setting.List.Pagenation.CircleButtonScale;
		prevButton.transform.localScale = s;
		nextButton.transform.localScale = s;
		
		sortButton = GenericButton.Initialize(0,
		                                      gameObject,
		                                      "setSort",
		                                      null,
		                                      Localization.Get(ModeData.SortModeName[(int)sortMode]),
		                                      null,
		                                      GenericButton.Mode.SortButton,
		                                      Setting.List.Pagenation.SortColor,
		                                      false,
		                                      controller.buttonLayer.transform,
		                                      Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));
		
		// All four collections must be filled by setInit before this runs, or the list gets null
		// data.
		abilityList.add(data, newList, favList, uri2id);
		abilityList.setShow(true);
		
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		
		// Prev is usable only past the first page, and next only while hasNext is true.
		if (seek > 0)
		{
			prevButton.setDisable(false);
		}
		else
		{
			prevButton.setDisable(true);
		}
		
		if (hasNext == true)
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
		
		// Shows total count, first index and last index of the current page. For example, with
		// GridMaxCount 20 and count 45, seek 1 ends at 40 because 45 is not below 40, while seek 2
		// ends at 45. The first index is seek*GridMaxCount+1 passed through mUtil.low, or 0 when
		// count is 0.
		controller.infomationModule.set(
			"ListCountFormat",
			count.ToString(),
			(count > 0 ? mUtil.low(seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString(),
			(count < (seek + 1) * Setting.Common.GridMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString())
		);
	}
	
	/// <summary>
	/// Rebuilds the list under a new key after a sort, page or favourite change. It repeats
	/// setContents but reuses the existing buttons.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode)
	{
		base.setUpdate(mode);

		/// ability item view
		abilityList = ScrollListModule.Initialize(ID + seek + sortMode.ToString(),
		                                          ScrollListModule.Type.TunerList,
		                                          gameObject,
		                                          "setTuner",
		                                          Setting.Common.GridView,
		                                          contents.transform,
		                                          new Vector3(400, 640, 0),
		                                          controller,
		                                          true).setGesture(gameObject, "setGesture");
		
		abilityList.add(data, newList, favList, uri2id);
		abilityList.setShow(true);
		
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		
		if (seek > 0)
		{
			prevButton.setDisable(false);
		}
		else
		{
			prevButton.setDisable(true);
		}
		
		if (hasNext == true)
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
		
		controller.infomationModule.set(
			"ListCountFormat",
			count.ToString(),
			(count > 0 ? mUtil.low(seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString(),
			(count < (seek + 1) * Setting.Common.GridMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString())
		);
	}
	
	/// <summary>
	/// The three buttons live under controller.buttonLayer rather than this page's transform, so
	/// they are destroyed here explicitly.
	/// </summary>
	public override void setExit()
	{
		if (nextButton != null && nextButton.gameObject != null)
		{
			UnityEngine.Object.Destroy(nextButton.gameObject);
		}
		
		if (prevButton != null && prevButton.gameObject != null)
		{
			UnityEngine.Object.Destroy(prevButton.gameObject);
		}
		
		if (sortButton != null && sortButton.gameObject != null)
		{
			UnityEngine.Object.Destroy(sortButton.gameObject);
		}
	}
	
	/// <summary>
	/// Positive swipe direction moves to the next page, negative to the previous one, and zero does
	/// nothing.
	/// </summary>
	public void setGesture(int direction)
	{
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

	/// <summary>
	/// data must be a URI from the current list, because uri2id is indexed directly and throws for
	/// an unknown key. It sets "TunerData", "TunerDataURI" and "TunerIsFav", which
	/// ItemTunerDetailMD reads in chkInit and setRemove.
	/// </summary>
	public void setTuner(string data)
	{
		if (string.IsNullOrEmpty(data)) return;
		
		// Entries whose ID is not in Setting.Tuner.Data cannot be opened.
		if (Setting.Tuner.Data.ContainsKey(uri2id[data]) == false) return;
		
		mResource.Mode.set("TunerData", uri2id[data]);
		mResource.Mode.set("TunerDataURI", data);
		
		if (favList.Contains(data))
		{
			mResource.Mode.set("TunerIsFav", 1);
		}
		else
		{
			mResource.Mode.set("TunerIsFav", 0);
		}
		
		controller.loadModule(ModeData.Mode.Item_Tuner_Detail);
	}

	public void setTuner_long(string data)
	{
		if (string.IsNullOrEmpty(data)) return;
		
		if (Setting.Tuner.Data.ContainsKey(uri2id[data]) == false) return;

		mResource.Audio.audioPlay(controller.sLongPress());

		// Clears the control flag so setControl ignores input while the save is pending.
		mResource.Status.unset(Setting.Flag.Control.Enable);
		
		mResource.Thread.load = setTunerFavoriteCalc(data);
	}
	
	/// <summary>
	/// Toggles the record's "Favorite" field: exactly 1 becomes 0, while a missing field or any
	/// other value becomes 1. favList is changed in the same way, then the object is saved back to
	/// its URI.
	/// </summary>
	private IEnumerator setTunerFavoriteCalc(string data)
	{
		if (Setting.Tuner.Data.ContainsKey(uri2id[data]) == false)
		{
			mResource.Thread.main = Error("DataInvalid");
			yield break;
		}
		
		try
		{
			var tmpObj = KiiWrapperObject.CreateByUri(new Uri(data), KiiWrapper.SaveLevel.UnSaveAndKeep);
			
			if (tmpObj.Has("Favorite") && tmpObj.GetInt("Favorite") == 1)
			{
				tmpObj["Favorite"] = 0;
				
				if (favList != null)
				{
					favList.Remove(data);
				}
			}
			else
			{
				tmpObj["Favorite"] = 1;
				
				if (favList != null)
				{
					favList.Add(data);
				}
			}
			
			tmpObj.Save(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch (Exception e)
		{
			Debug.Log(e.StackTrace);
			// A failed load or save becomes an error frame, and favList may already hold the new
			// state.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (isExist() == false) yield break;
		
		if (isError == false)
		{
			mResource.Thread.main = setTunerFavoriteEnd();
		}
	}
	
	/// <summary>
	/// Refreshes the favourite marks and re-enables the instance. Under Favorite sort the order
	/// itself depends on the flag, so the list is also reloaded.
	/// </summary>
	private IEnumerator setTunerFavoriteEnd()
	{
		abilityList.setFav(favList);
		mResource.Instance.Enable(false);

		if (sortMode == ModeData.SortMode.Favorite)
		{
			update(ModeData.ControlMode.Fab);
		}
		
		yield break;
	}
	
	/// <summary>
	/// Each mode below is checked separately. Sort, Next and Prev each end in update(mode), and
	/// Back returns to the previous module.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if (mResource.Status.anime() ||
		    !mResource.Status.chk(Setting.Flag.Control.Enable))
		{
			return;
		}
		
		if (mode == ModeData.ControlMode.Null) return;

		// Sort order cycles Name, Time, Attribution, Type, Level, Favorite, then back to Name. Any
		// other mode also resets to Name. seek is left unchanged.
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
			// Saves the choice under a sha256-hashed key, so it survives a restart and is also
			// kept in the runtime settings.
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeItemTuner"), (int)sortMode);
			PlayerPrefs.Save();
			
			update(mode);
		}
		
		if (mode == ModeData.ControlMode.Next)
		{
			// Next is ignored unless hasNext is set, and Prev below is ignored on page 0, so seek
			// never goes negative.
			if (hasNext == false) return;
			
			seek += 1;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}
		
		if (mode == ModeData.ControlMode.Prev)
		{
			if (seek <= 0) return;
			
			seek -= 1;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}
		
		if (mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}
	
	/// <summary>
	/// Loads up to Setting.Common.LoadMaxCount records from the "MyList" view in the current
	/// sortMode. It fills the collections that setContents reads, then finishes through setInitEnd
	/// unless an error was raised.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			
			var bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			result = bucket.Query(query, "MyList", sortMode);
			
			count = result.Count;
			
			data = new List<string>();
			newList = new List<string>();
			favList = new List<string>();
			uri2id = new Dictionary<string, string>();
			
			foreach (KiiWrapperObject tmpObj in result)
			{
				data.Add(tmpObj.Uri.ToString());
				// uri2id.Add throws on a repeated URI, and the catch below turns that into an
				// error frame.
				uri2id.Add(tmpObj.Uri.ToString(), tmpObj.GetString("ID"));
				
				if (tmpObj.Has("Favorite") && tmpObj.GetInt("Favorite") > 0)
				{
					favList.Add(tmpObj.Uri.ToString());
				}
				
				// A record counts as new while the current Unix time is below CreateTime +
				// Setting.Main.NewTime. For example, with NewTime 3600, a record made 1800 units
				// ago is new. Records without CreateTime are never new.
				if (tmpObj.Has("CreateTime") && mUtil.DateTime2UnixTime(DateTime.UtcNow) < tmpObj.GetLong("CreateTime") + Setting.Main.NewTime)
				{
					newList.Add(tmpObj.Uri.ToString());
				}
			}
			
			setInitEndProcess();
		}
		catch (Exception e)
		{
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (isError == false)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	/// <summary>
	/// Repeats the setInit query with the current sortMode and rebuilds the collections, then hands
	/// off to setReloadEnd.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode,
	                                         bool overwrite)
	{
		try
		{
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			
			var bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			result = bucket.Query(query, "MyList", sortMode);

			count = result.Count;
			
			// hasNext is cleared when count equals exactly GridMaxCount*(seek+1). With
			// GridMaxCount 20 and seek 0 that is 20 records. Other counts leave it as it was.
			if (count == Setting.Common.GridMaxCount * (seek + 1))
			{
				hasNext = false;
			}

			data = new List<string>();
			newList = new List<string>();
			favList = new List<string>();
			uri2id = new Dictionary<string, string>();
			
			foreach (KiiWrapperObject tmpObj in result)
			{
				data.Add(tmpObj.Uri.ToString());
				uri2id.Add(tmpObj.Uri.ToString(), tmpObj.GetString("ID"));

				if (tmpObj.Has("Favorite") && tmpObj.GetInt("Favorite") > 0)
				{
					favList.Add(tmpObj.Uri.ToString());
				}
				
				if (tmpObj.Has("CreateTime") && mUtil.DateTime2UnixTime(DateTime.UtcNow) < tmpObj.GetLong("CreateTime") + Setting.Main.NewTime)
				{
					newList.Add(tmpObj.Uri.ToString());
				}
			}
			
			setReloadEndProcess();
		}
		catch (Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (isError == false)
		{
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}

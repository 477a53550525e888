/*
 * Runs the scout page, which lists the maps a player can scout in pages, with prev, next and sort
 * buttons and swipe gestures. setInit and setReload read the user's scout-map bucket and the fixed
 * map table, and fill the map, ticket, uri, newList, basic and eventMap fields and the count.
 * setContents and setUpdate then build the scroll list from those fields. The seek page index is
 * shared by the list, the count label and the buttons, and is saved under "ListSeekCount" so the
 * page comes back at the same position. Picking a map stores its ID and any object URI, then opens
 * the scout confirmation page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class ScoutMD : PageModule {

	#region ObscuredVariables
	/// <summary>
	/// Built fresh on each load from every enabled, non-event map that the fixed table marks as
	/// basic; only shown in Basic sort mode.
	/// </summary>
	protected List<string> basic;
	/// <summary>
	/// IDs of the user's own scout maps, deduplicated, in the order the Time-sorted query returned
	/// them.
	/// </summary>
	protected List<string> map;
	/// <summary>
	/// Per map ID, the ticket amount from the first ScoutTicket-type object for that map; handed to
	/// the list with the special maps.
	/// </summary>
	protected Dictionary<string, int> ticket;
	/// <summary>
	/// IDs whose CreateTime is still within Setting.Main.NewTime of now.
	/// </summary>
	public List<string> newList;
	/// <summary>
	/// Event maps whose start and term enclose the current time.
	/// </summary>
	protected List<string> eventMap;
	protected ScrollListModule scoutList;
	/// <summary>
	/// Map ID to the URI of the first bucket object seen for that ID; read by setSelect.
	/// </summary>
	protected Dictionary<string, string> uri;

	/// <summary>
	/// Total shown in the list-count label: bucket rows, or the basic count in Basic mode, plus the
	/// event count on the first page.
	/// </summary>
	public int count;
	/// <summary>
	/// Zero-based page index; a page holds Setting.Common.ListMaxCount entries.
	/// </summary>
	private int seek;
	/// <summary>
	/// Gates both the next button and the Next control; while false, paging forward is refused.
	/// </summary>
	private bool hasNext;
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;
	public ModeData.SortMode sortMode = ModeData.SortMode.ScoutMap;
	#endregion

	#region initialize
	public ScoutMD () : base() {}

	#region Initialize
	protected override void initData() {
		base.initData(
			"Scout",
			"IScout",
			Localization.Get("ScoutPage"),
			null,
			true,
			ModeData.Mode.Scout,
			true,
			false,
			true
		);
	}

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, transform, controller, Setting.Scout.LeftMenu, Setting.Scout.RightMenu);

		sortMode = mResource.Mode.setting.SortModeMap;

		// The saved page index is used unless a positive "CursorOrigin" is set. In that case the
		// page is the one holding that cursor: with a ListMaxCount of 20, a cursor of 45 gives
		// floor(45 / 20) = 2.
		seek = mResource.Mode.now<int>("ListSeekCount", 0);
		if (mResource.Mode.get<int>("CursorOrigin", 0) > 0) {
			seek = Mathf.FloorToInt(
				(float)mResource.Mode.get<int>("CursorOrigin", 0) /
				(float)Setting.Common.ListMaxCount
			);
		}
	}

	protected override void setContents() {
		base.setContents();
		// The list sends taps to setSelect and swipes to setGesture by method name.
		scoutList = ScrollListModule.Initialize(
			ID,
			ScrollListModule.Type.MapList,
			this.gameObject,
			"setSelect",
			Setting.Common.ScrollView,
			contents.transform,
			new Vector3(400.0f, 640.0f, 0.0f),
			controller
		).setGesture(this.gameObject, "setGesture");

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
			Setting.List.Pagenation.PrevPosition +
			(mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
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
			Setting.List.Pagenation.NextPosition +
			(mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
		);
		// Both paging buttons share one scale so the circles match.
		nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		sortButton = GenericButton.Initialize(
			0,
			this.gameObject,
			"setSort",
			null,
			Localization.Get(ModeData.SortModeName[(int)sortMode]),
			null,
			GenericButton.Mode.SortButton,
			Setting.List.Pagenation.SortColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.SortPosition +
			(mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero)
		);

		// Visiting the page marks the Scout mode as allowed for the user if it was not already.
		if (!mResource.User.isAllowMode(ModeData.Mode.Scout)) {
			mResource.User.setAllowMode(ModeData.Mode.Scout);
		}
		if (mResource.User.tutorialMode >= TutorialController.Mode.Ver100) {
			controller.footerModule.setAllEnable();
		}

		// Until the user has finished "ScoutSelectFinishInUnit", only the tutorial map list is
		// shown, as long as one is set up for the Unit tutorial. Otherwise the regular sections
		// are added.
		if (
			!mResource.User.isTutorial("ScoutSelectFinishInUnit")
			&& Setting.InitUserData.TutorialMapList.ContainsKey(TutorialController.Mode.Unit)
			) {
			scoutList.add(
				Setting.InitUserData.TutorialMapTitle[TutorialController.Mode.Unit],
				Setting.ColorSet.Blue.c,
				Setting.InitUserData.TutorialMapList[TutorialController.Mode.Unit]
			);
		} else {
			// Event maps appear only on the first page and outside any tutorial. This matches
			// setInit, which adds the event count to count only when seek is 0.
			if (
				seek == 0 &&
				eventMap != null && eventMap.Count > 0 &&
				!TutorialController.isTutorial()
			) {
				scoutList.add(
					Localization.Get("EventMap"),
					Setting.ColorSet.Blue.c,
					eventMap
				);
			}
			// The sort mode picks which single section follows: the user's special maps, with
			// their ticket counts, or the basic maps.
			if (sortMode == ModeData.SortMode.ScoutMap && map != null && map.Count > 0) {
				scoutList.add(
					Localization.Get("SpecialMap"),
					Setting.ColorSet.Green.c,
					map,
					ticket
				);
			}
			if (sortMode == ModeData.SortMode.Basic && basic != null && basic.Count > 0) {
				scoutList.add(
					Localization.Get("BasicMap"),
					Setting.ColorSet.Yellow.b,
					basic
				);
			}
		}
		if (scoutList != null) {
			scoutList.setShow(true);
		}

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		// Sorting is turned off when the user owns no special maps, since Basic would then be the
		// only mode with content.
		if (map.Count < 1) {
			sortButton.setDisable(true);
		}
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
		base.setShow();
		// Label arguments are the total, the first entry number and the last entry number of the
		// current page. Example with count 45, seek 2 and a ListMaxCount of 20: the first is
		// 2*20+1 = 41 passed through mUtil.low with 1; the last is 45, because 45 < 60. An empty
		// list shows 0 as the first entry number.
		controller.infomationModule.set(
			"ListCountFormat",
			new string[] {
				count.ToString(),
				(count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(),
				(
					count < (seek + 1) * Setting.Common.ListMaxCount ?
					count.ToString() :
					((seek + 1) * Setting.Common.ListMaxCount).ToString()
				)
			}
		);
		if (
			!TutorialController.isTutorial() &&
			!mResource.User.isTutorial("ScoutInUnit")
			) {
			mResource.Instance.turoailWindow.set("ScoutInUnit");
		}
	}

	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);
		// A new scroll list is built on every update, filled with the same sections as in
		// setContents using the freshly reloaded fields.
		scoutList = ScrollListModule.Initialize(
			ID,
			ScrollListModule.Type.MapList,
			this.gameObject,
			"setSelect",
			Setting.Common.ScrollView,
			contents.transform,
			new Vector3(400.0f, 640.0f, 0.0f),
			controller
		).setGesture(this.gameObject, "setGesture");

		if (
			!mResource.User.isTutorial("ScoutSelectFinishInUnit") &&
			Setting.InitUserData.TutorialMapList.ContainsKey(TutorialController.Mode.Unit)
		) {
			scoutList.add(
				Setting.InitUserData.TutorialMapTitle[TutorialController.Mode.Unit],
				Setting.ColorSet.Blue.c,
				Setting.InitUserData.TutorialMapList[TutorialController.Mode.Unit]
			);
		} else {
			if (
				seek == 0 &&
				eventMap != null && eventMap.Count > 0 &&
				!TutorialController.isTutorial()
			) {
				scoutList.add(
					Localization.Get("EventMap"),
					Setting.ColorSet.Blue.c,
					eventMap
				);
			}
			if (sortMode == ModeData.SortMode.ScoutMap && map != null && map.Count > 0) {
				scoutList.add(
					Localization.Get("SpecialMap"),
					Setting.ColorSet.Green.c,
					map,
					ticket
				);
			}
			if (sortMode == ModeData.SortMode.Basic && basic != null && basic.Count > 0) {
				scoutList.add(
					Localization.Get("BasicMap"),
					Setting.ColorSet.Yellow.b,
					basic
				);
			}
		}
		if (scoutList != null) {
			scoutList.setShow(true);
		}

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		if (map.Count < 1) {
			sortButton.setDisable(true);
		}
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

	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow(mode);
		controller.infomationModule.set(
			"ListCountFormat",
			new string[] {
				count.ToString(),
				(count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(),
				(
					count < (seek + 1) * Setting.Common.ListMaxCount ?
					count.ToString() :
					((seek + 1) * Setting.Common.ListMaxCount).ToString()
				)
			}
		);
	}

	/// <summary>
	/// Empty IDs are ignored. The URI is removed when the ID has no object, so a URI from an
	/// earlier choice is not carried over to the confirmation page.
	/// </summary>
	public void setSelect(string ID) {
		if (string.IsNullOrEmpty(ID)) return;

		mResource.Mode.set("MapData", ID);
		if (uri.ContainsKey(ID)) {
			mResource.Mode.set("MapDataURI", uri[ID]);
		} else {
			mResource.Mode.delNow("MapDataURI");
		}
		controller.loadModule(ModeData.Mode.ScoutConfimation);
	}

	/// <summary>
	/// The paging and sort buttons are created under controller.buttonLayer rather than this page,
	/// so they are destroyed here one by one.
	/// </summary>
	public override void setExit() {
		if (nextButton != null && nextButton.gameObject != null) {
			GameObject.Destroy(nextButton.gameObject);
		}
		if (prevButton != null && prevButton.gameObject != null) {
			GameObject.Destroy(prevButton.gameObject);
		}
		if (sortButton != null && sortButton.gameObject != null) {
			GameObject.Destroy(sortButton.gameObject);
		}
	}

	/// <summary>
	/// A positive direction pages forward, a negative one back, and zero does nothing.
	/// </summary>
	public void setGesture(int direction) {
		if (direction > 0) {
			setNext();
		} else if (direction < 0) {
			setPrev();
		}
	}

	public void setPrev() {
		setControl(ModeData.ControlMode.Prev);
	}

	public void setNext() {
		setControl(ModeData.ControlMode.Next);
	}

	public void setSort() {
		setControl(ModeData.ControlMode.Sort);
	}

	public override void setControl(ModeData.ControlMode mode) {
		// Input is ignored while an animation runs or while the control-enable flag is off.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if (mode == ModeData.ControlMode.Null) return;

		// Sort swaps between Basic and ScoutMap; any other current mode becomes Basic. The choice
		// goes to the mode settings and to PlayerPrefs under a sha256-hashed key. The page then
		// resets to 0, because page numbers differ between the two lists.
		if (mode == ModeData.ControlMode.Sort) {
			if (sortMode == ModeData.SortMode.Basic) {
				sortMode = ModeData.SortMode.ScoutMap;
			} else {
				sortMode = ModeData.SortMode.Basic;
			}
			mResource.Mode.setting.SortModeMap = sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeMap"), (int)sortMode);
			PlayerPrefs.Save();
			seek = 0;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}

		if (mode == ModeData.ControlMode.Next) {
			// Next stops when hasNext is false, and Prev stops at page 0, so seek never goes below
			// zero here.
			if (!hasNext) return;
			seek++;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}

		if (mode == ModeData.ControlMode.Prev) {
			if (seek <= 0) return;
			seek--;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}
	}

	/// <summary>
	/// Loads up to LoadMaxCount rows from the user's scout map bucket, sorted by time. Rows whose
	/// ID is not in Setting.Map.Data, or whose map is disabled, are skipped. Note that count starts
	/// as the raw row count, skipped rows included.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			query = new KiiCorp.Cloud.Storage.KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(
				Setting.Bucket.User.ScoutMapList,
				KiiWrapper.SaveLevel.UnSaveAndKeep
			);
			// The wrapper call runs synchronously inside the try, so any failure is caught below
			// and shown through Error instead of finishing the load.
			result = bucket.Query(query, "MyList", ModeData.SortMode.Time);
			this.count = result.Count;
			map = new List<string>();
			ticket = new Dictionary<string, int>();
			uri = new Dictionary<string, string>();
			newList = new List<string>();
			foreach (KiiWrapperObject o in result) {
				if (Setting.Map.Data.ContainsKey(o.GetString("ID"))) {
					FixedSetting.Map tmp = Setting.Map.Data[o.GetString("ID")];
					if (!tmp.map.enable) {
						continue;
					}
				} else {
					continue;
				}
				if (!map.Contains(o.GetString("ID"))) {
					map.Add(o.GetString("ID"));
				}
				if (!uri.ContainsKey(o.GetString("ID"))) {
					uri.Add(o.GetString("ID"), o.Uri.ToString());
				}
				if (!ticket.ContainsKey(o.GetString("ID")) && o.GetInt("Type") == (int)mParams.ItemType.ScoutTicket) {
					ticket.Add(o.GetString("ID"), o.Has("Num") ? o.GetInt("Num") : 1);
				}
				// A map counts as new while the current Unix time is below CreateTime plus
				// Setting.Main.NewTime; rows without CreateTime are never new.
				if (
					o.Has("CreateTime") &&
					mUtil.DateTime2UnixTime(DateTime.UtcNow) < o.GetLong("CreateTime") + Setting.Main.NewTime
				) {
					newList.Add(o.GetString("ID"));
				}
			}
			// With no usable special maps, the page falls back to Basic mode whatever was saved.
			if (map == null || map.Count < 1) {
				sortMode = ModeData.SortMode.Basic;
			}
			int count = 0;
			int eventcount = 0;
			basic = new List<string>();
			eventMap = new List<string>();
			// The loop variable map hides the map field inside this loop, so the field is not
			// touched here.
			foreach (FixedSetting.Map map in Setting.Map.Data.Values) {
				if (!map.map.enable) {
					continue;
				} else if (map.isEvent) {
					// An event is listed only when startDate <= now <= term; outside that window
					// it is skipped.
					if (mUtil.DateTime2UnixTime(DateTime.UtcNow) > map.map.term) {
						continue;
					}
					if (mUtil.DateTime2UnixTime(DateTime.UtcNow) < map.map.startDate) {
						continue;
					}
					eventcount++;
					eventMap.Add(map.ID);
				} else if (map.map.isBasic) {
					count++;
					basic.Add(map.ID);
				}
			}
			// In Basic mode the whole basic list is one page: count becomes the basic total, and
			// paging is reset and turned off.
			if (sortMode == ModeData.SortMode.Basic) {
				this.count = count;
				hasNext = false;
				seek = 0;
			}
			if (seek == 0) {
				this.count += eventcount;
			}
			setInitEndProcess();
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError) mResource.Thread.main = setInitEnd(overwrite);
	}

	/// <summary>
	/// Does the same as setInit. It differs only in not logging the stack trace, and in finishing
	/// through setReloadEnd with the control mode that started the reload.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) {
		try {
			query = new KiiCorp.Cloud.Storage.KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(
				Setting.Bucket.User.ScoutMapList,
				KiiWrapper.SaveLevel.UnSaveAndKeep
			);
			result = bucket.Query(query, "MyList", ModeData.SortMode.Time);
			this.count = result.Count;
			map = new List<string>();
			ticket = new Dictionary<string, int>();
			uri = new Dictionary<string, string>();
			newList = new List<string>();
			foreach (KiiWrapperObject o in result) {
				if (Setting.Map.Data.ContainsKey(o.GetString("ID"))) {
					FixedSetting.Map tmp = Setting.Map.Data[o.GetString("ID")];
					if (!tmp.map.enable) {
						continue;
					}
				} else {
					continue;
				}
				if (!map.Contains(o.GetString("ID"))) {
					map.Add(o.GetString("ID"));
				}
				if (!uri.ContainsKey(o.GetString("ID"))) {
					uri.Add(o.GetString("ID"), o.Uri.ToString());
				}
				if (!ticket.ContainsKey(o.GetString("ID")) && o.GetInt("Type") == (int)mParams.ItemType.ScoutTicket) {
					ticket.Add(o.GetString("ID"), o.Has("Num") ? o.GetInt("Num") : 1);
				}
				if (
					o.Has("CreateTime") &&
					mUtil.DateTime2UnixTime(DateTime.UtcNow) < o.GetLong("CreateTime") + Setting.Main.NewTime
				) {
					newList.Add(o.GetString("ID"));
				}
			}
			if (map == null || map.Count < 1) {
				sortMode = ModeData.SortMode.Basic;
			}
			int count = 0;
			int eventcount = 0;
			basic = new List<string>();
			eventMap = new List<string>();
			foreach (FixedSetting.Map map in Setting.Map.Data.Values) {
				if (!map.map.enable) {
					continue;
				} else if (map.isEvent) {
					if (mUtil.DateTime2UnixTime(DateTime.UtcNow) > map.map.term) {
						continue;
					}
					if (mUtil.DateTime2UnixTime(DateTime.UtcNow) < map.map.startDate) {
						continue;
					}
					eventcount++;
					eventMap.Add(map.ID);
				} else if (map.map.isBasic) {
					count++;
					basic.Add(map.ID);
				}
			}
			if (sortMode == ModeData.SortMode.Basic) {
				this.count = count;
				hasNext = false;
				seek = 0;
			}
			if (seek == 0) {
				this.count += eventcount;
			}
			setReloadEndProcess();
		} catch (Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError) mResource.Thread.main = setReloadEnd(mode, overwrite);
	}
	#endregion
	#endregion
}

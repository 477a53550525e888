/*
 * Shows a paged ranking of player ratings for the music chosen by the "MusicID" mode value, along
 * with that song's thumbnail. setInit first finds the player's own rating, from a URI cached in
 * musicGameList or from a bucket query. It then fetches up to RankingMaxCount entries with Rating
 * above zero, sorted in descending order, and keeps the slice for the current page. Swipes and the
 * prev/next buttons go through setControl, which moves seek, stores it in "ListSeekCount" and
 * calls update. setReload re-slices the cached rankingResult without querying again, and setUpdate
 * rebuilds the scroll list from that slice.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using KiiCorp.Cloud.Storage;
public class OtherMusicRankingMD : PageModule {

	// データ系
	protected UserListData	userRanking;

	// オブジェクト系
	protected ScrollListModule	listModule;

	// システム系
	protected string		selectID;
	protected int myRating;
	/// <summary>
	/// Number of ranked entries fetched, clamped to RankingMaxCount; shown as the total in the list
	/// count header.
	/// </summary>
	public	    int		count;
	/// <summary>
	/// Zero-based page index; each page holds Setting.Common.ListMaxCount entries.
	/// </summary>
	private     int		seek;
	private   bool		hasNext;

	/// <summary>
	/// Used only as part of the scroll list's ID; every query here passes SortMode.None.
	/// </summary>
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;

	private GenericButton prevButton;
	private GenericButton nextButton;

	/// <summary>
	/// Full ranking fetched once in setInit; setReload slices pages from it, so paging never
	/// queries the bucket again.
	/// </summary>
	KiiWrapperResult rankingResult = null;

	protected override void initData () {
		base.initData(
		              "OtherMusicRanking",
		              "RankingIcon",
		              Localization.Get("OtherMusicRankingPage"),
		              string.Empty,
		              false,
		              ModeData.Mode.Other,
		              false,
		              false,
		              true,
		              false,
		              true,
		              new mDefine[0],
		              new mDefine[0]
		              );
	}
	protected override bool chkInit () {
		// Every later step indexes Setting.Music.Data and builds bucket names from this value, so
		// a missing MusicID ends in an error page before anything is built.
		if (string.IsNullOrEmpty(mResource.Mode.get<string> ("MusicID", string.Empty))) {
			mResource.Thread.frameTask		= Error("InvalidData");
			return false;
		}
		return base.chkInit ();
	}

	protected override void setFrame () {
		base.setFrame ();

		// オブジェクトの生成
		controller.infomationModule.sub (this.pageName);

		controlModule	= ControlModule.Initialize(gameObject, transform, controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);

		// Restores the page last stored by setControl; a positive CursorOrigin overrides it, e.g.
		// CursorOrigin 45 with a page size of 20 gives seek = floor(45 / 20) = 2.
		seek = mResource.Mode.now<int>("ListSeekCount", 0);
		if (mResource.Mode.get("CursorOrigin", 0) > 0) {
			seek = Mathf.FloorToInt ((float)mResource.Mode.get("CursorOrigin", 0) / (float)Setting.Common.ListMaxCount);
		}

		// Before tutorial Support the list gets no select target, so a row cannot open a profile.
		// Only swipes and page buttons work then.
		if (mResource.User.tutorialMode < TutorialController.Mode.Support) {
				// The list ID includes seek and sortMode, so each page gets its own list instance.
				listModule	= ScrollListModule.Initialize(
					ID + seek + sortMode,
					ScrollListModule.Type.RateRank,
					null,
					null,
					Setting.Common.ScrollView,
					contents.transform,
					new Vector3(400f, 640f, 0f),
					controller,
					true).setGesture (gameObject, "setGesture");
		} else {
				listModule	= ScrollListModule.Initialize(
					ID + seek + sortMode,
					ScrollListModule.Type.RateRank,
					gameObject,
					"setSelect",
					Setting.Common.ScrollView,
					contents.transform,
					new Vector3(400f, 640f, 0f),
					controller,
					true).setGesture (gameObject, "setGesture");
		}

		var loadImage			= gameObject.AddComponent<LoadImage> ();
		loadImage.init(
			Setting.Music.Data[mResource.Mode.get("MusicID", string.Empty)].ID,
			LoadImage.getURL(LoadImage.Type.MusicThumb),
			Setting.Music.Data[mResource.Mode.get("MusicID", string.Empty)].music.thumb,
			Setting.Music.Data[mResource.Mode.get("MusicID", string.Empty)].music.thumb,
			Setting.CharactorIcon.Chara.scale,
			null,
			mResource.Asset.getAlternativeImage (mLayout.AlternativeImageType.Music));
		
		var setSongImage		= gameObject.AddComponent<SetLoadedImage> ();
		setSongImage.init (
			Setting.Music.Data[mResource.Mode.get("MusicID", string.Empty)].ID,
			mResource.Instance.Background.thumbImage);
		
		// ボタンを貼付
		prevButton	= GenericButton.Initialize(
			0,
			gameObject,
			"setPrev",
			Setting.List.Pagenation.PrevButton,
			Setting.List.Pagenation.PrevButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.PrevColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.PrevPosition + ((mResource.Instance.scene.isLandscape) ? Setting.List.Pagenation.LandscapePosition: Vector3.zero)
			);
		
		nextButton	= GenericButton.Initialize(
			0,
			gameObject,
			"setNext",
			Setting.List.Pagenation.NextButton,
			Setting.List.Pagenation.NextButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.NextColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.NextPosition + ((mResource.Instance.scene.isLandscape) ? Setting.List.Pagenation.LandscapePosition: Vector3.zero)
			);
		nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;

		if (mResource.Mode.get("PushDisableMode", 0) > 0) {
			controller.nowPage.isPushCancel		= true;
		}

		// Disables the whole footer but then re-enables back and scout on the current page.
		if (mResource.Mode.get("DisableMode", 0) > 0) {
			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
		}
	}

	protected override void setContents () {
		base.setContents ();

		// ユーザー一覧の生成
		if (userRanking.isSet() && userRanking.Count > 0) {
			listModule.add(null, mParams.UserTypeColor[1], userRanking);
		}

		listModule.setShow(true);
		// Prev is enabled only when seek is past the first page; Next follows hasNext as computed
		// by setInit or setReload.
		if (seek > 0) { prevButton.setDisable(false); } else { prevButton.setDisable(true); }
		if (hasNext) { nextButton.setDisable(false); } else { nextButton.setDisable(true); }

		if (mResource.Mode.get("IsFooterDisable", 0) > 0) {
			controller.footerModule.setAllDisable();
		}
	}

	protected override void setShow () {
		base.setShow ();

		mResource.Instance.Background.setThumb();
		
		// The header shows the total, then the first and last positions on the page, e.g. count
		// 35, seek 1 and page size 20 give 35, 21 and 35, because 35 < 40 caps the last position
		// at count.
		controller.infomationModule.set(
			"ListCountFormat",
			count.ToString(),
			(count > 0)? mUtil.low(seek * Setting.Common.ListMaxCount + 1 , 1).ToString() : 0.ToString(),
			(count < (seek + 1) * Setting.Common.ListMaxCount)? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString()
			);
	}

	protected override void setUpdate (ModeData.ControlMode mode) {

		base.setUpdate (mode);

		// Recreates the list for the new seek, with the same tutorial gate on row selection as
		// setFrame.
		if (mResource.User.tutorialMode < TutorialController.Mode.Support) {
			listModule = ScrollListModule.Initialize(
				ID + seek + sortMode,
				ScrollListModule.Type.RateRank,
				null,
				null,
				Setting.Common.ScrollView,
				contents.transform,
				new Vector3(400f, 640f, 0f),
				controller,
				true).setGesture(gameObject, "setGesture");
		} else {
			listModule = ScrollListModule.Initialize(
				ID + seek + sortMode,
				ScrollListModule.Type.RateRank,
				gameObject,
				"setSelect",
				Setting.Common.ScrollView,
				contents.transform,
				new Vector3(400f, 640f, 0f),
				controller,
				true).setGesture(gameObject, "setGesture");
		}

		// ユーザー一覧の生成
		if (userRanking.isSet() && userRanking.Count > 0) {
			listModule.add(null, mParams.UserTypeColor[1], userRanking);
		}

		if (listModule != null) {
			listModule.setShow(true);
		}
		if (seek > 0) { prevButton.setDisable(false); } else { prevButton.setDisable(true); }
		if (hasNext) { nextButton.setDisable(false); } else { nextButton.setDisable(true); }
	}

	protected override void setReshow (ModeData.ControlMode mode) {
		base.setReshow(mode);
		
		controller.infomationModule.set(
			"ListCountFormat",
			count.ToString(),
			(count > 0)? mUtil.low(seek * Setting.Common.ListMaxCount + 1 , 1).ToString() : 0.ToString(),
			(count < (seek + 1) * Setting.Common.ListMaxCount)? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString()
			);
	}

	// 遷移の直前の処理
	public override void setExit () {
		// Clears the background thumbnail that setShow put up, then removes the pager buttons that
		// sit outside this page's hierarchy.
		mResource.Instance.Background.unsetThumb();
		if (nextButton != null && nextButton.gameObject != null) {
			Destroy(nextButton.gameObject);
		}
		if (prevButton != null && prevButton.gameObject != null) {
			Destroy(prevButton.gameObject);		
		}
	}
	
	// ジェスチャー
	public void setGesture (int direction) {
		// Positive direction pages forward, negative pages back, and zero does nothing.
		if (direction > 0) {
			setNext ();
		} else if (direction < 0) { 
			setPrev ();
		}
	}
	
	// 前のリストに戻る
	public void setPrev () {
		setControl (ModeData.ControlMode.Prev);
	}
	// 次のリストに進む
	public void setNext () {
		setControl (ModeData.ControlMode.Next);
	}
	
	// 選択
	public void setSelect (string id) {
		
		// An empty ID is ignored and leaves the previous selectID unchanged.
		if (id == null || id.Length < 1) {
			return;
		}
		
		selectID = id;
		setControl (ModeData.ControlMode.Select);
	}

	// コントロールモードの変更
	public override void setControl (ModeData.ControlMode mode) {
		
		// 動作中は無効
		if (mResource.Status.anime() == true						||		// 演出中フラグが立っている
		    mResource.Status.chk(Setting.Flag.Control.Enable) != true) {		// 操作無効フラグが立っている
			return;																// 操作を受け付けない
		}
		if (mode == ModeData.ControlMode.None) {
			return;
		}
		// ユーザー画面
		if (mode == ModeData.ControlMode.Select) {
			if (selectID == null || selectID.Length < 1) {
				return;
			}
			
			// Passes the selected user's URI and carries IsFooterDisable over before opening the
			// user page.
			mResource.Mode.set("UserData",	userRanking.data[selectID].Uri);
			mResource.Mode.transfer("IsFooterDisable");
			mResource.Mode.set("UserViewMode", 2);

			controller.loadModule(ModeData.Mode.Other_User);
		}
		
		// ページを送る
		if (mode == ModeData.ControlMode.Next) {
				// Paging stops at the last page, and the new seek is stored in "ListSeekCount" so
				// setFrame lands on this page again.
				if (!hasNext) {
					return;
				}
				seek++;
				
				mResource.Mode.set ("ListSeekCount", seek);
				// 再読込
				update (mode);
		}
		// ページを戻す
		if (mode == ModeData.ControlMode.Prev) {
				// Going back from the first page is ignored, so seek never goes negative.
				if (seek <= 0) {
					return;
				}
				seek--;
				
				mResource.Mode.set ("ListSeekCount", seek);
				// 再読込
				update (mode);
		}
		
		if (mode == ModeData.ControlMode.Back) {
			controller.backModule ();
		}
	}

	// 初期化
	protected override	System.Collections.IEnumerator setInit (bool overwrite) {
		
		try {
			// ランダムシード
			mResource.Random.srand	= new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString()));
			
			// ユーザーを取得
			if (mResource.User.musicGameList.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty))) {
				KiiWrapperObject obj = null;
				if (!string.IsNullOrEmpty(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID", string.Empty)])) {
					obj = KiiWrapperObject.CreateByUri(new Uri(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID", string.Empty)]), KiiWrapper.SaveLevel.UnSaveAndLocalKeep);
				}
				if (obj != null) {
					myRating			= obj.GetInt("Rating");
				} else {
					myRating			= 0;
				}
			} else {
				// Looks up the player's own row in the music's user bucket, then caches its URI,
				// or an empty string, under the MusicID so later visits take the branch above.
				query = new KiiQuery(KiiClause.Equals("ID", mResource.User.ID));
				query.Limit = 1;
				result = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID", string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, string.Empty, ModeData.SortMode.None);
				
				// ユーザーが存在しなかったら
				
				if (result.Count > 0) {
					myRating			= result[0].GetInt("Rating");
				} else {
					myRating			= 0;
				}

				if (result.Count > 0) {
					mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID", string.Empty), result[0].Uri.ToString());
				} else {
					mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID", string.Empty), string.Empty);
				}
			}

			// Only players with a positive rating are ranked, highest first, up to RankingMaxCount
			// rows.
			query = new KiiQuery(KiiClause.GreaterThan("Rating", 0));
			query.Limit = Setting.Common.RankingMaxCount;
			query.SortByDesc("Rating");
			KiiWrapperBucket bucket = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID", string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndLocalKeep);
			rankingResult = bucket.Query(query, "MyList", ModeData.SortMode.None);

			result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
			int cnt = 0;
			foreach (KiiWrapperObject rankObj in rankingResult) {
				// Keeps indices seek*L through (seek+1)*L-1, where L is ListMaxCount, e.g. L 20
				// and seek 2 keep indices 40 to 59; all others are counted and skipped.
				if (cnt < seek * Setting.Common.ListMaxCount) {
					cnt++;
					continue;
				} else if (cnt >= (seek + 1) * Setting.Common.ListMaxCount) {
					cnt++;
					continue;
				}
				result.Add(rankObj);
				cnt++;
			}

			count				= mUtil.range(rankingResult.Count, 0, Setting.Common.RankingMaxCount);
			// A next page exists only if it starts below RankingMaxCount and at least one entry
			// lies past this page, e.g. L 20, maximum 100, seek 1 and 41 results: 40 < 100 and 41
			// >= 41.
			hasNext				= (seek + 1) * Setting.Common.ListMaxCount < Setting.Common.RankingMaxCount && rankingResult.Count >= (seek + 1) * Setting.Common.ListMaxCount + 1;
			// ユーザー一覧を取得
			userRanking			= new UserListData(result, seek * Setting.Common.ListMaxCount, Setting.Common.ListMaxCount, mParams.UserType.Ranker, mResource.User.ID, false);
			
			setInitEndProcess();
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			// On any exception the page is replaced by an error screen that uses the exception
			// message as a localization key, and the coroutine ends.
			mResource.Thread.main		= Error(Localization.Get(e.Message));
			yield break;
		}

		// エラーじゃなかったらメインスレッドに初期化終了を申請
		if (isError != true) {
			mResource.Thread.main		= setInitEnd(overwrite);
		}
	}

	// 再読込
	protected override	System.Collections.IEnumerator setReload (ModeData.ControlMode mode, bool overwrite) {
		try {
			// Re-slices the cached ranking with the same rule as setInit, using the seek that
			// setControl just changed.
			result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
			int cnt = 0;
			foreach (KiiWrapperObject rankObj in rankingResult) {
				if (cnt < seek * Setting.Common.ListMaxCount) {
					cnt++;
					continue;;
				} else if (cnt >= (seek + 1) * Setting.Common.ListMaxCount) {
					cnt++;
					continue;
				}
				result.Add(rankObj);
				cnt++;
			}
			// Recomputed on every reload because it depends on seek; count stays as set in
			// setInit.
			hasNext				= (seek + 1) * Setting.Common.ListMaxCount < Setting.Common.RankingMaxCount && rankingResult.Count >= (seek + 1) * Setting.Common.ListMaxCount + 1;
			userRanking	= new UserListData(result, seek * Setting.Common.ListMaxCount, Setting.Common.ListMaxCount, mParams.UserType.Ranker, mResource.User.ID, false);
			
			setReloadEndProcess();
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main	= Error(Localization.Get(e.Message));
			yield break;
		}
		
		// エラーじゃなかったらメインスレッドに再読込終了を申請
		if (isError != true) {
			mResource.Thread.main		= setReloadEnd(mode, overwrite);
		}
	}
}

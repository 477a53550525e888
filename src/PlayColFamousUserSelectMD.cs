/*
 * Shows a list of famous players as solo opponents for the chosen famous category, and starts a
 * match against one after the player confirms. setInit runs first, queries the cloud buckets and
 * builds userPickUp; setFrame then creates the scroll list, and setContents fills it from
 * userPickUp. Tapping a row calls setSelect, which opens a yes/no window over the shared asset
 * entry UserVSData. A yes in setDetail copies that opponent into the mode store and moves to the
 * music select page. The number stored under FamousCategory picks both the query path and the
 * header text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

//-------------------------------------
// ソロでプレーする際に対戦相手を決める画面のライブラリ
//-------------------------------------
public class PlayColFamousUserSelectMD : PageModule
{
	public override void setControl(ModeData.ControlMode mode)
	{
		// Input is ignored while a page animation runs or control is disabled, so Back cannot fire
		// in the middle of a transition.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))		return;
		switch(mode)
		{
			case ModeData.ControlMode.None:
				break;

			case ModeData.ControlMode.Back:
				controller.backModule();
				break;
		}
	}

	public CharaData		data;

	protected ScrollListModule	menuList;
	protected UserListData	userPickUp;
	//-------------------------------


	//-------------------------------
	// データ初期化
	//-------------------------------
	protected override void initData()
	{
		base.initData(
			"PlayColFamousUserSelect",				// ページ名
			"ICol",							// アイキャッチ画像番号
			Localization.Get("PlayColFamousUserSelectPage"),	// ページタイトル
			Localization.Get("ColMode"),			// ウィンドウタイトル（ゲームモード名）
			false,									// メニュー割り込み
			ModeData.Mode.Play,						// 戻り先ページ
			false,									// 左右同時タッチ可能フラグ
			false,									// 連打可能フラグ
			true,									// 画面背景を使用するか
			false,									// ページング可能か
			true);									// ページング可能か

	}


	//-------------------------------
	// 初期化失敗？
	//-------------------------------
	protected override bool chkInit()
	{
		// A negative FamousCategory aborts the page with an InvalidData error before any query
		// runs; this includes the -1 default used when no category was stored.
		if(mResource.Mode.get<int>("FamousCategory", -1) < 0)
		{
			mResource.Thread.frameTask		= Error("InvalidData");
			return false;
		}

		return base.chkInit();
	}


	//-------------------------------
	//-------------------------------
	protected override void setFrame()
	{
		// 親の表示
		base.setFrame();

		// The stored category number is cast to FamousPlayerType, and the enum name is used as the
		// localization key for the header line.
		controller.infomationModule.sub(Localization.Get( ((mParams.FamousPlayerType)mResource.Mode.get<int>("FamousCategory", -1)).ToString()));

		// ページ情報のモジュールをアタッチ
		controlModule	= ControlModule.Initialize(this.gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
		// Rows call back into setSelect on this object by method name, so renaming that method
		// breaks selection.
		menuList		= ScrollListModule.Initialize(
			ID,
			ScrollListModule.Type.FamousUser,
			this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);

	}


	//-------------------------------
	//-------------------------------
	protected override void setContents()
	{
		base.setContents();

		// Only a set, non-empty userPickUp is added, in the pick-up color; otherwise the list is
		// shown empty.
		if(userPickUp.isSet() && userPickUp.Count > 0)	menuList.add(null, mParams.UserTypeColor[(int)mParams.UserType.PickUp], userPickUp);

		menuList.setShow(true);
	}


	//-------------------------------
	// 表示終了
	//-------------------------------
	protected override void setShow()
	{
		base.setShow();

		// 案内追加
		controller.infomationModule.set("ColFamousUserSelect");
	}


	//-------------------------------
	//-------------------------------
	public void setSelect(string ID)
	{
		// The opponent comes from the shared asset entry UserVSData; if that entry is absent, no
		// window opens.
		if(!mResource.Asset.data.ContainsKey("UserVSData"))		return;
		data						= (CharaData)mResource.Asset.data["UserVSData"];
		// The pick-up type and a cleared tmpImage are written onto the stored object before the
		// window shows it.
		data.type					= mParams.UserType.PickUp;
		data.leader.tmpImage		= null;

		WindowController.Init("CharactorWindow", new UserInfomationWindow(
			this.gameObject, "setDetail",
			Localization.Get("ColFamousPlayerVS"),
			data, 
			new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
			new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
	}


	//-------------------------------
	//-------------------------------
	public void setDetail(string mode)
	{
		// Only the yes button proceeds; no, or any other key, leaves the page as it is.
		if(mode != "yes")		return;

		// These mode values carry the opponent to the following pages. Dummy is stored as 1 or 0,
		// and the party points and exp are read again from the UserVSData entry.
		mResource.Mode.set("VSUserID",				data.ID);
		mResource.Mode.set("VSUserType",			(int)mParams.UserType.PickUp);
		mResource.Mode.set("VSUserIsDummy",			(((CharaData)mResource.Asset.data["UserVSData"]).isDummy	? 1 : 0));
		mResource.Mode.set("VSUserPartyPoint",		((CharaData)mResource.Asset.data["UserVSData"]).partyPoint);
		mResource.Mode.set("VSUserExp",				((CharaData)mResource.Asset.data["UserVSData"]).exp);

		controller.loadModule(ModeData.Mode.Play_Col_Famous_MusicSelect);
	}


	//-------------------------------
	// 初期化
	//-------------------------------
	protected override IEnumerator setInit(bool overwrite)
	{
		// The body contains no yield return, so every query runs in the first step of the
		// iterator, and any exception lands in the catch below.
		try
		{
			List<KiiClause> cList		= new List<KiiClause>();
			// The ranking category first loads up to 100 rows from the rank bucket, sorted by
			// MPoint ascending. It later uses those rows both to filter users and to score them.
			if(mResource.Mode.get<int>("FamousCategory", -1) == (int)mParams.FamousPlayerType.FamousRanking)
			{
				query		= new KiiQuery();
				query.SortByAsc	("MPoint");
				query.Limit		= 100;
				KiiWrapperResult	response		= KiiWrapper.Bucket(Setting.Bucket.App.FamousPlayerRank, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "MyList", ModeData.SortMode.None);
				if(response.Count > 0)
				{
					// Collects one ID clause for each configured famous player with a non-empty
					// ID. It skips entries whose nonzero date is already before now, and entries
					// whose nonzero term is still after now.
					foreach(KeyValuePair<string, FixedSetting.FamousPlayer>	v in Setting.FamousPlayer.Data)
					{
						if(String.IsNullOrEmpty(v.Value.ID)                                 )		continue;
						if(v.Value.player.date  > 0 && v.Value.player.date  < mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;
						if(v.Value.player.term  > 0 && v.Value.player.term  > mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;

						cList.Add(KiiClause.Equals("ID", v.Value.ID));
					}

					if(cList != null && cList.Count > 0)
					{
						KiiClause[]	clause		= cList.ToArray();

						// The clauses are OR-ed, so one query fetches the meta of every collected
						// ID, newest change first, capped at LoadMaxCount.
						query		= new KiiQuery(
							KiiClause.And(
								KiiClause.Or(clause)
								));
						query.SortByDesc("_modified");
						query.Limit									= Setting.Common.LoadMaxCount;

						KiiWrapperResult	userData		= new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
						KiiWrapperResult	users			= KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "FamousList", ModeData.SortMode.None);
						foreach(KiiWrapperObject    v in users)
						{
							// On this path the hashed guest ID and users on a newer app version
							// are filtered on the client; the other categories filter them in the
							// query.
							if(v.GetString("ID") == mUtil.sha256(Setting.InitUserData.GuestID)                          )		continue;		// 隠しユーザ
							if(v.GetInt("Version") > mResource.Instance.scene.AppVersion                                )		continue;		// バージョン上がってたら飛ばす
							foreach(KiiWrapperObject    tmp in response)
							{
								// A user is kept only if a rank row has the same ID and a positive
								// MPoint. For example, rows A with 5 and B with 0 keep A and drop
								// B. The stored name is replaced by the configured famous name.
								if(v.GetString("ID") == tmp.GetString("ID") && tmp.GetInt("MPoint") > 0)
								{
									v["Name"]       = Setting.FamousPlayer.Data[v.GetString("ID")].text.name;
									userData.Add(v);
									break;
								}
							}
						}

						userPickUp		= new UserListData(userData, Setting.Common.ListMaxCount, mParams.UserType.Ranker, mResource.User.ID);
						foreach(KeyValuePair<string, CharaData> v in userPickUp.data)
						{
							if(!Setting.FamousPlayer.Data.ContainsKey(v.Value.ID))                      continue;

							// Each list entry takes its point from the matching rank row's MPoint
							// and its picture from the configured image.
							foreach(KiiWrapperObject    tmp in response)
							{
								if(v.Value.ID == tmp.GetString("ID"))
								{
									v.Value.point	= tmp.GetInt("MPoint");
								}
							}
							v.Value.leader.tmpImage	= Setting.FamousPlayer.Data[v.Value.ID].image;
						}
					}
				}
			}
			else
			{
				// Other categories collect the IDs the same way, then let the server exclude the
				// hashed guest ID, the current user and newer app versions.
				foreach(KeyValuePair<string, FixedSetting.FamousPlayer>	v in Setting.FamousPlayer.Data)
				{
					if(String.IsNullOrEmpty(v.Value.ID)                                 )		continue;
					if(v.Value.player.date  > 0 && v.Value.player.date  < mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;
					if(v.Value.player.term  > 0 && v.Value.player.term  > mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;

					cList.Add(KiiClause.Equals("ID", v.Value.ID));
				}

				if(cList != null && cList.Count > 0)
				{
					KiiClause[]	clause		= cList.ToArray();
					query		= new KiiQuery(
						KiiClause.And(
							KiiClause.NotEquals	("ID",      mUtil.sha256(Setting.InitUserData.GuestID)),
							KiiClause.NotEquals	("ID",      mResource.User.ID),
							KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
							KiiClause.Or(clause)
							));
					query.SortByDesc("_modified");
					query.Limit									= Setting.Common.LoadMaxCount;

					KiiWrapperResult	userData		= new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
					KiiWrapperResult	users			= KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "FamousList", ModeData.SortMode.None);
					foreach(KiiWrapperObject    v in users)
					{
						// Only users whose configured player type equals the chosen category are
						// kept, and their name is replaced by the configured one.
						if(Setting.FamousPlayer.Data.ContainsKey(v.GetString("ID")))
						{
							if(Setting.FamousPlayer.Data[v.GetString("ID")].player.type == (mParams.FamousPlayerType)mResource.Mode.get<int>("FamousCategory", -1))
							{
								v["Name"]       = Setting.FamousPlayer.Data[v.GetString("ID")].text.name;
								userData.Add(v);
							}
						}
					}

					userPickUp		= new UserListData(userData, Setting.Common.ListMaxCount, null, mParams.UserType.PickUp, true);
					foreach(KeyValuePair<string, CharaData> v in userPickUp.data)
					{
						if(!Setting.FamousPlayer.Data.ContainsKey(v.Value.ID))                      continue;

						v.Value.leader.tmpImage	= Setting.FamousPlayer.Data[v.Value.ID].image;
					}
				}
			}

			setInitEndProcess();
		}
		catch(Exception e)
		{
			// On an exception the stack trace is logged, and the main task becomes an error page
			// built from the localized exception message.
			Debug.Log(e.StackTrace);

			//-------------------------------
			//
			//-------------------------------
			mResource.Thread.main			= Error(Localization.Get(e.Message));
			yield break;
		}

		// Moves on to setInitEnd only when isError is not set.
		if(!isError)		mResource.Thread.main	= setInitEnd(overwrite);
	}
}

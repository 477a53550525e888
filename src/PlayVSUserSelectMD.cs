using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using KiiWrapper;

public class PlayVSUserSelectMD : PageModule{
	protected UserListData userEvent;
    protected UserListData userRanking;
    protected UserListData userRandom;
    protected UserListData userPickUp;
    protected UserListData userFriend;

	protected ScrollListModule listModule;
	protected string selectID;
	protected int myRating;

    //ページごとのセットアップ：１回だけ	
	protected override void initData() {
        //初期化設定
        //enableReset:falseの場合：何回きても事前読み込みはしない
        initData("PlayVSUserSelect",
				"IVS",
                Localization.Get("PlayUserSelectPage"),
                Localization.Get("VSMode"),
                false,
                ModeData.Mode.Play,
				false
				);
	}

    /// <summary>
    /// MusicID is required because the frame, the artwork and every query are keyed by it. Without
    /// it, an error task is queued and setup stops.
    /// </summary>
    protected override bool chkInit(){
		if(string.IsNullOrEmpty(mResource.Mode.get("MusicID",string.Empty))){
            mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}

        return base.chkInit();
    }

	//画面作成
    protected override void setFrame(){
        //モジュール作成
		base.setFrame();

        controller.infomationModule.sub(pageName);

        controlModule = ControlModule.Initialize(
			gameObject,
			transform,
			controller,
            Setting.PlayVS.LeftMenu,
            Setting.PlayVS.RightMenu
		);

        // The list ID includes MusicID, so each song gets its own list instance key.
        listModule = ScrollListModule.Initialize(
            ID + mResource.Mode.get("MusicID",string.Empty),
			ScrollListModule.Type.VSUser,
			gameObject,
			"setSelect",
			Setting.Common.ScrollView,
			contents.transform,
			new Vector3(400,640,0),
			controller,
			true
		);

		//楽曲ジャケット
        LoadImage loadImage = gameObject.AddComponent<LoadImage>();
        loadImage.init(
            Setting.Music.Data[
                mResource.Mode.get("MusicID",string.Empty)
            ].ID,
            LoadImage.getURL(LoadImage.Type.MusicThumb),
            Setting.Music.Data[
                mResource.Mode.get("MusicID",string.Empty)
            ].music.thumb,
            Setting.Music.Data[
                mResource.Mode.get("MusicID",string.Empty)
            ].music.thumb,
            Setting.CharactorIcon.Chara.scale,
            null,
            mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)
        );

        gameObject.AddComponent<SetLoadedImage>().init(
            Setting.Music.Data[
                mResource.Mode.get("MusicID",string.Empty)
            ].ID,
            mResource.Instance.Background.thumbImage
        );
    }

    protected override void setContents(){
        base.setContents();
        // Sections are only added when set and non-empty, in the fixed order Event, PickUp,
        // Ranker, Friend, Random. That order is the order shown on screen.
        if(userEvent.isSet() && userEvent.Count > 0) {
            listModule.add("Event",mParams.UserTypeColor[(int)mParams.UserType.Event],userEvent);
        }
        if(userPickUp.isSet() && userPickUp.Count > 0) {
            listModule.add("PickUp",mParams.UserTypeColor[(int)mParams.UserType.PickUp],userPickUp);
        }
        if(userRanking.isSet() && userRanking.Count > 0) {
			listModule.add("Ranker",mParams.UserTypeColor[(int)mParams.UserType.Ranker],userRanking);
        }
        if(userFriend.isSet() && userFriend.Count > 0) {
			// This section is filled from userPickUp while being guarded by userFriend's count.
			listModule.add("Friend",mParams.UserTypeColor[(int)mParams.UserType.Friend],userPickUp);
        }
        if(userRandom.isSet() && userRandom.Count > 0) { 
            // During a tutorial, the random section can take a tutorial-specific title when one is
            // configured for the current tutorial mode.
            if(TutorialController.isTutorial() && Setting.InitUserData.TutorialUserTitle.ContainsKey(mResource.User.tutorialMode)){
				listModule.add(Setting.InitUserData.TutorialUserTitle[mResource.User.tutorialMode],mParams.UserTypeColor[(int)mParams.UserType.Random],userRandom);
            }else{
                listModule.add("Random",mParams.UserTypeColor[(int)mParams.UserType.Random],userRandom);
            }
        }
		listModule.setShow(true);
    }

    protected override void setShow(){
        base.setShow();
        mResource.Instance.Background.setThumb();

        controller.infomationModule.set("UserSelectVS");

        if(mResource.Instance.scene.DemoMode){//チュートリアル
            foreach(UserBoxModule tmp in listModule.ObjectList) {
                if(tmp == null) {
                    continue;
                }

                // In demo mode this picks the first listed rival with strongPoint at or below 40.
                // It stores that rival as the VS data before selecting, because setControl reads
                // UserVSData when the selection is confirmed.
                if(tmp.strongPoint <= 40) {
                    mResource.Asset.data["UserVSData"] = tmp.data;
                    setSelect(tmp.data.ID);
                    return;
                }
            }
        }

        if(mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("UserSelectInPlay")) {
            mResource.Instance.turoailWindow.set("UserSelectInPlay");
        }
    }

    protected override IEnumerator thumbCheck(){
        mResource.Loading.progress(Setting.Flag.State.ImageLoad);

        float time = mResource.Time.time;

        int count = 0;
        if(userPickUp.isSet())count += userPickUp.Count;
        if(userRanking.isSet())count += userRanking.Count;
        if(userFriend.isSet())count += userFriend.Count;
        if(userRandom.isSet())count += userRandom.Count;

		// Polls once per frame until every thumbnail of the listed rivals is in the image cache,
		// or until ThumbCheckWaitTime has passed. Progress is the fraction of entries already
		// checked. A timeout still finishes the loading state, so the page opens even if some
		// images are missing.
		while(true){
			yield return null;

            int i = 0;

            bool flag = true;

            if(userPickUp.isSet()) {
                foreach(KeyValuePair<string,CharaData> tmp in userPickUp.data) {
                    if(!mResource.Asset.images.ContainsKey(tmp.Value.image)) {
                        flag = false;
                    } else {
                        mResource.Progress.set(Setting.Flag.State.ImageLoad,(float)i / (float)count);
                    }
                    ++i;
                }
            }

            if(userRanking.isSet()) {
                foreach(KeyValuePair<string,CharaData> tmp in userRanking.data) {
                    if(!mResource.Asset.images.ContainsKey(tmp.Value.image)) {
                        flag = false;
                    } else {
                        mResource.Progress.set(Setting.Flag.State.ImageLoad,(float)i / (float)count);
                    }
                    ++i;
                }
            }

            if(userFriend.isSet()) {
                foreach(KeyValuePair<string,CharaData> tmp in userFriend.data) {
                    if(!mResource.Asset.images.ContainsKey(tmp.Value.image)) {
                        flag = false;
                    } else {
                        mResource.Progress.set(Setting.Flag.State.ImageLoad,(float)i / (float)count);
                    }
                    ++i;
                }
            }

            if(userRandom.isSet()) {
                foreach(KeyValuePair<string,CharaData> tmp in userRandom.data) {
                    if(!mResource.Asset.images.ContainsKey(tmp.Value.image)) {
                        flag = false;
                    } else {
                        mResource.Progress.set(Setting.Flag.State.ImageLoad,(float)i / (float)count);
                    }
                    ++i;
                }
            }

            // The timeout is checked before the completion flag, so a slow download cannot hold
            // the loading screen open indefinitely.
            if(time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time) {
                break;
            }

            //すべてダウンロード完了
            if(flag){
                break;
            }
        }
        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    public override void setExit(){
        mResource.Instance.Background.unsetThumb();
    }

    public void setSelect(string id){

        // Null or empty IDs are ignored, so a tap on an empty cell cannot start a selection.
        if(id == null || id.Length < 1){
            return;
        }

        selectID = id;

		setControl(ModeData.ControlMode.Select);
    }

	public override void setControl(ModeData.ControlMode mode){
		// Input is dropped while an animation runs or while controls are disabled.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
            return;
        }

		if(mode == ModeData.ControlMode.Menu1){
			return;
		}

		if(mode == ModeData.ControlMode.Select){

			// Select does nothing until setSelect has stored an ID.
			if(selectID == null || selectID.Length < 1){
				return;
			}

            // Carries the song choice forward so that unit selection sees the same MusicID and
            // purchase state.
            mResource.Mode.transfer("MusicID");
            mResource.Mode.transfer("MusicBaught");

			mResource.Mode.set("VSUserID",selectID);

			// The type is always None here, so the Ranker branch below never runs as written.
			mParams.UserType type = mParams.UserType.None;

			mResource.Mode.set("VSUserType",(int)type);
            // Reads the CharaData stored under "UserVSData", not the entry for selectID. Whatever
            // was stored there last is what gets passed on as the opponent's dummy flag, party
            // points and exp.
            mResource.Mode.set("VSUserIsDummy",((CharaData)mResource.Asset.data["UserVSData"]).isDummy?1:0);

			if(type == mParams.UserType.Ranker){
				mResource.Mode.set("VSUserRanking",userRanking.data[selectID].ranking);
			}

            mResource.Mode.set("VSUserPartyPoint",((CharaData)mResource.Asset.data["UserVSData"]).partyPoint);
            mResource.Mode.set("VSUserExp",((CharaData)mResource.Asset.data["UserVSData"]).exp);

			controller.loadModule(ModeData.Mode.Play_VS_UnitSelect);
		}

		if(mode == ModeData.ControlMode.Back){
			controller.backModule();
        }
    }

    protected override IEnumerator setInit(bool overwrite=false){
        //初期化待ち
        yield return StartCoroutine(base.setInit(overwrite));

        KiiWrapperResult result;
		List<string> ids;
        // -- 自身ランク取得
        // -- 自分のランク情報を取得
        ids = new List<string>();
        ids.Add(MainController.UserData.ID);
        result = new KiiWrapperResult();

        //ユーザを取得設定
        yield return StartCoroutine(
            CWWrapper_CharaData.listUserID(
                result,
                ids,
                KiiClauseList.Query(KiiRankingMaster.MusicID + " = " + '"' + mResource.Mode.get(KiiRankingMaster.MusicID,string.Empty) + '"',mBase.UserRank.Total.Length,mBase.UserRank.Total)
            )
        );

		if(!result.success){
			//エラーページに切り替え
			yield return mResource.Thread.frameTask = StartCoroutine(Error(result));

			yield break;
		}

            // Uses only the first returned record as the player's own entry. An empty result list
            // throws here rather than reaching the error page.
            myRating = ((List<CharaData>)result.data)[0].partyPoint;

		// -- 友達を取得
		string friend_nick = string.Empty;
		List<CharaData> friendList = new List<CharaData>();
        ids = new List<string>();

		foreach(CharaData tmp in mResource.UserLocal.Kii.nick) {
            if(tmp.ID == MainController.UserData.ID)continue;

            friend_nick += tmp.nick + ",";
            // Every friend except the player adds to the nickname string, but at most
            // useFriendCount non-empty IDs are queried. The rest are counted only in the string.
            if(ids.Count >= mBase.UserRank.useFriendCount)continue;
            if(string.IsNullOrEmpty(tmp.ID))continue;
            ids.Add(tmp.ID);
        }

        if(ids.Count > 0){
            if(friend_nick.Length > 0) {
                // Drops the trailing comma left by the loop above.
                friend_nick = friend_nick.Remove(friend_nick.Length - 1);
            }

            result = new KiiWrapperResult();

            // -- 友達を取得
            yield return StartCoroutine(CWWrapper_CharaData.listQuery(result,KiiClauseList.Query(Kii.ANDOR_TYPE.In,Kii.KEY.id,ids),KiiClauseList.Query(friend_nick.Length + " 1 " + KiiRankingMaster.MusicID + " " + mResource.Mode.get(KiiRankingMaster.MusicID,string.Empty),mBase.UserRank.Friend.Length,mBase.UserRank.Friend)));

			if(!result.success){
				//エラーページに切り替え
				yield return mResource.Thread.frameTask = StartCoroutine(Error(result));

				yield break;
			}

			// A null result leaves friendList null instead of an empty list.
			friendList = result.data!=null ? ((List<CharaData>)result.data) : null;
		}

        // -- VSレベルの上下を設定
        int lvUp = mCalculate.getLevel(myRating,0,mBase.Level.List);

        // Indexes List[lvUp + 1], so it depends on getLevel never returning the last index of the
        // level list. At level 0 the rating-band query is skipped and userRanking keeps whatever
        // it held before.
        if(lvUp > 0){
            // The search centre is myRating lowered by half the width of the current level band.
            // With band bounds 1000 and 1200 and a rating of 1150, the centre is 1150 - 100 =
            // 1050. getDiff then widens it using the first two Total values.
            int[] p = mCalculate.getDiff((myRating - ((mBase.Level.List[lvUp + 1] - mBase.Level.List[lvUp]) / 2)),mBase.UserRank.Total[0],mBase.UserRank.Total[1]);
            int start = p[0];
            int end = p[1];

            //ユーザを取得設定
            result = new KiiWrapperResult();
            yield return StartCoroutine(
                CWWrapper_CharaData.listQuery(
                    result,
                    KiiClauseList.Query(
                        Kii.Params.sort(Kii.KEY.partypoint,Kii.ORDER.ASC),
                        "(" + KiiRankingMaster.MusicID + " = " + '"' + mResource.Mode.get(KiiRankingMaster.MusicID,string.Empty) + '"' + ")",
                        KiiClause.GreaterThan(KiiUserMaster.PartyPoint,start),
                        KiiClause.LessThanOrEqual(KiiUserMaster.PartyPoint,end)
                    )

                )
            );

            if(!result.success){
                //エラーページに切り替え
                yield return mResource.Thread.frameTask = StartCoroutine(Error(result));

                yield break;
            }

            userRanking.setData((List<CharaData>)result.data);
        }

        // -- 自分のレベル以上のランクを取得
        result = new KiiWrapperResult();
        yield return StartCoroutine(
            CWWrapper_CharaData.listQuery(
                result,
                KiiClauseList.Query(
                    Kii.ANDOR_TYPE.And,
                    KiiClause.LessThan(KiiUserMaster.PartyPoint ,mBase.UserRank.Upper.To
                    )
                ),
                result
            )
        );

        if(!result.success){
            //エラーページに切り替え
            yield return mResource.Thread.frameTask = StartCoroutine(Error(result));

            yield break;
        }

        // Copies the first result, because result is reused by the next query.
        List<CharaData> list1 = ((List<CharaData>)result.data).Clone();

        result = new KiiWrapperResult();
        yield return StartCoroutine(
            CWWrapper_CharaData.listQuery(
                result,
                KiiClauseList.Query(
                    Kii.ANDOR_TYPE.And,
                    KiiClause.GreaterThan(KiiUserMaster.PartyPoint ,mBase.UserRank.Upper.From
                    )
                ),
                result
            )
        );

        if(!result.success){
            //エラーページに切り替え
            yield return mResource.Thread.frameTask = StartCoroutine(Error(result));

            yield break;
        }

        List<CharaData> list2 = ((List<CharaData>)result.data);
        int cnt = 0;
        
        // Interleaves the two result lists one by one, so entries alternate list1, list2, list1,
        // ... while both have items. When one list runs out, the rest of the longer one follows in
        // order. For example, with 3 and 1 entries the order is a0, b0, a1, a2.
        while(cnt < list1.Count || cnt < list2.Count){

            if(cnt < list1.Count){
                userRanking.add(list1[cnt]);
            }
            if(cnt < list2.Count){
                userRanking.add(list2[cnt]);
            }

            ++cnt;
        }

        bool isFriend = false;

        //パーティ設定なし
        userRandom.setData(new List<CharaData>());

        userEvent.setData(new List<CharaData>());
        userPickUp.setData(new List<CharaData>());

        // isFriend is false at this point, so the friend list fetched above is never shown. The
        // random, event and pick-up lists are likewise set empty.
        userFriend.setData(isFriend?friendList:new List<CharaData>());


		// Repeats the same empty assignments for tutorial sessions, so these lists stay empty
		// there as well.
		if(TutorialController.isTutorial()){

			isFriend = false;

            userRandom.setData(new List<CharaData>());

			userEvent.setData(new List<CharaData>());
            userPickUp.setData(new List<CharaData>());

			userFriend.setData(isFriend?friendList:new List<CharaData>());
        }

        // In the play tutorial, the configured tutorial user IDs are moved up via sortData. Each
        // ID is looked for in the friend list first and only then in the ranking list. IDs found
        // in neither list are ignored.
        if(mResource.User.tutorialMode == TutorialController.Mode.Play && Setting.InitUserData.TutorialUser.ContainsKey(mResource.User.isTutorial(TutorialController.Mode.Initial))) {
            string[] tmpArray = Setting.InitUserData.TutorialUser[mResource.User.isTutorial(TutorialController.Mode.Initial)].Value;

            bool flag;
            foreach(string tmp in tmpArray) {
                flag = true;
                for(int i = 0;i < userFriend.Count;++i) {
                    if(tmp == userFriend.get(i).ID) {
                        userFriend.sortData(i);
                        flag = false;
                        break;
                    }
                }

                if(flag) {
                    for(int i = 0;i < userRanking.Count;++i) {
                        if(tmp == userRanking.get(i).ID) {
                            userRanking.sortData(i);
                            break;
                        }
                    }
                }
            }
        }
    }

}

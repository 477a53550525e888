/*
 * Shows the rival picker for VS play on the song whose MusicID was stored in mode data by an
 * earlier page, and refuses to start without it. setInit fills the player's rating and the rival
 * lists from that song's user-list bucket, setContents turns each set, non-empty list into a
 * titled group in the scroll list, and thumbCheck waits for their thumbnails. Picking a rival goes
 * through setSelect into setControl, which passes the song and rival details on through mode data
 * and opens unit selection. The background thumbnail is turned on in setShow and off again in
 * setExit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayVSUserSelectMD : PageModule{
	/// <summary>
	/// Rival groups built in setInit before setContents and thumbCheck read them; each needs isSet
	/// and a non-zero Count to be shown.
	/// </summary>
	protected UserListData userEvent;
    protected UserListData userRanking;
    protected UserListData userRandom;
    protected UserListData userPickUp;
    protected UserListData userFriend;

	protected ScrollListModule listModule;
	/// <summary>
	/// Rival ID from setSelect, read by the Select branch of setControl; null or empty stops that
	/// branch.
	/// </summary>
	protected string selectID;
	/// <summary>
	/// The player's Rating on this song, or 0 with no record; every rating search in setInit is
	/// measured from it.
	/// </summary>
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
    /// Every later step keys on MusicID (bucket name, scroll list ID, song jacket), so an empty one
    /// schedules the error frame task and fails before the base check.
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

        // The list ID joins the page ID with MusicID, so each song gets its own list identity. The
        // string "setSelect" matches the method below that takes a chosen ID; keep both in step
        // when renaming.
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
        // Every song-specific argument is looked up in Setting.Music.Data by the current MusicID;
        // the music alternative image is passed last.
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

        // Ties the song ID to the background's thumbImage, which setShow and setExit switch with
        // setThumb and unsetThumb.
        gameObject.AddComponent<SetLoadedImage>().init(
            Setting.Music.Data[
                mResource.Mode.get("MusicID",string.Empty)
            ].ID,
            mResource.Instance.Background.thumbImage
        );
    }

    protected override void setContents(){
        base.setContents();
        // Groups are added in a fixed order: Event, PickUp, Ranker, Friend, then Random.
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
			listModule.add("Friend",mParams.UserTypeColor[(int)mParams.UserType.Friend],userPickUp);
        }
        if(userRandom.isSet() && userRandom.Count > 0) { 
            // During a tutorial with a title set for the current tutorial mode, the Random group
            // takes that title instead of "Random".
            if(TutorialController.isTutorial() && Setting.InitUserData.TutorialUserTitle.ContainsKey(mResource.User.tutorialMode)){
				listModule.add(Setting.InitUserData.TutorialUserTitle[mResource.User.tutorialMode],mParams.UserTypeColor[(int)mParams.UserType.Random],userRandom);
            }else{
                listModule.add("Random",mParams.UserTypeColor[(int)mParams.UserType.Random],userRandom);
            }
        }
		// Shown only after all groups are added.
		listModule.setShow(true);
    }

    protected override void setShow(){
        base.setShow();
        mResource.Instance.Background.setThumb();

        controller.infomationModule.set("UserSelectVS");

        // In demo mode the first non-null entry with strongPoint of 40 or less is stored as
        // UserVSData and selected at once; the return also skips the tutorial window below. If
        // none qualify, setup goes on as normal.
        if(mResource.Instance.scene.DemoMode){//チュートリアル
            foreach(UserBoxModule tmp in listModule.ObjectList) {
                if(tmp == null) {
                    continue;
                }

                if(tmp.strongPoint <= 40) {
                    mResource.Asset.data["UserVSData"] = tmp.data;
                    setSelect(tmp.data.ID);
                    return;
                }
            }
        }

        // The window opens only in the play tutorial and only while isTutorial reports false for
        // this key.
        if(mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("UserSelectInPlay")) {
            mResource.Instance.turoailWindow.set("UserSelectInPlay");
        }
    }

    /// <summary>
    /// Polls every frame until each listed rival's image is in mResource.Asset.images or
    /// ThumbCheckWaitTime passes. count sums the set lists as the progress denominator; Event
    /// entries are neither counted nor checked. Each loaded entry sets progress to its running
    /// index over count, so with 3 PickUp and 5 Ranker entries, a loaded fourth entry reports 3/8,
    /// and later loaded entries overwrite it.
    /// </summary>
    protected override IEnumerator thumbCheck(){
        mResource.Loading.progress(Setting.Flag.State.ImageLoad);

        float time = mResource.Time.time;

        int count = 0;
        if(userPickUp.isSet())count += userPickUp.Count;
        if(userRanking.isSet())count += userRanking.Count;
        if(userFriend.isSet())count += userFriend.Count;
        if(userRandom.isSet())count += userRandom.Count;

		while(true){
			// Yields first, so at least one frame passes before any check.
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

            // Timeout is tested before the all-loaded flag, so the wait ends even while images are
            // missing.
            if(time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time) {
                break;
            }

            //すべてダウンロード完了
            if(flag){
                break;
            }
        }
        // Cleared on both exits, timeout or complete.
        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    public override void setExit(){
        mResource.Instance.Background.unsetThumb();
    }

    /// <summary>
    /// Null or empty IDs are ignored; otherwise the Select branch runs, which can still return
    /// early while input is blocked.
    /// </summary>
    public void setSelect(string id){

        if(id == null || id.Length < 1){
            return;
        }

        selectID = id;

		setControl(ModeData.ControlMode.Select);
    }

	public override void setControl(ModeData.ControlMode mode){
		// Every mode is ignored while an animation runs or control is disabled.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
            return;
        }

		// Menu1 has no action on this page.
		if(mode == ModeData.ControlMode.Menu1){
			return;
		}

		if(mode == ModeData.ControlMode.Select){

			if(selectID == null || selectID.Length < 1){
				return;
			}

            // Carries the song choice over to the next page.
            mResource.Mode.transfer("MusicID");
            mResource.Mode.transfer("MusicBaught");

			mResource.Mode.set("VSUserID",selectID);

			mParams.UserType type = mParams.UserType.None;

			mResource.Mode.set("VSUserType",(int)type);
            // Dummy flag, party point and experience are read from the CharaData stored under
            // UserVSData, so that entry must be set before Select runs.
            mResource.Mode.set("VSUserIsDummy",((CharaData)mResource.Asset.data["UserVSData"]).isDummy?1:0);

			if(type == mParams.UserType.Ranker){
				mResource.Mode.set("VSUserRanking",userRanking.data[selectID].ranking);
			}

            mResource.Mode.set("VSUserPartyPoint",((CharaData)mResource.Asset.data["UserVSData"]).partyPoint);
            mResource.Mode.set("VSUserExp",((CharaData)mResource.Asset.data["UserVSData"]).exp);

			// Opens unit selection once all rival details are in mode data.
			controller.loadModule(ModeData.Mode.Play_VS_UnitSelect);
		}

		if(mode == ModeData.ControlMode.Back){
			controller.backModule();
        }
    }

    /// <summary>
    /// The rivals come from this song's user list (MusicID + Setting.Bucket.App.UserList), whose
    /// "Rating" is the VS rating, as on the VS confirmation page. Any failed query ends init on the
    /// error page.
    /// </summary>
    protected override IEnumerator setInit(bool overwrite=false){
        //初期化待ち
        yield return null;

        // All queries sit in one try, so any exception skips setInitEnd and switches to the error
        // page.
        try{
        KiiWrapperResult result;
		List<string> ids;
        KiiQuery query;
        // One bucket, named from MusicID plus the UserList suffix, serves every query below.
        KiiWrapperBucket bucket = KiiWrapper.Bucket(mResource.Mode.get("MusicID",string.Empty) + Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.UnSaveAndKeep);
        // Starts empty so the nearest-rating merge can add to it even when the rating-band query
        // is skipped.
        userRanking = new UserListData(null,0);

        // -- 自身ランク取得
        // -- 自分のランク情報を取得
        ids = new List<string>();
        ids.Add(mResource.User.ID);

        //ユーザを取得設定
        query = new KiiQuery(KiiClause.Equals("ID",ids[0]));
        query.Limit = 1;
        result = bucket.Query(query,string.Empty,ModeData.SortMode.None);

            // Uses only the first returned record as the player's own entry. A player with no
            // record on this song rates 0.
            myRating = result.Count > 0 ? result[0].GetInt("Rating") : 0;

		// -- 友達を取得
		UserListData friendList = new UserListData(null,0);
        ids = new List<string>();

		// Friends come from the player's own FriendList bucket, leaving out the player's own ID.
		foreach(KiiWrapperObject tmp in KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList,KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(),"MyList",ModeData.SortMode.None)) {
            if(tmp.GetString("ID") == mResource.User.ID)continue;
            // Pre-registered friends are left out, and at most ListMaxCount non-empty IDs are
            // queried.
            if(tmp.Has("PreRegist") && tmp.GetBoolean("PreRegist"))continue;
            if(ids.Count >= Setting.Common.ListMaxCount)continue;
            if(string.IsNullOrEmpty(tmp.GetString("ID")))continue;
            ids.Add(tmp.GetString("ID"));
        }

        // Fetches all friends' entries on this song in one OR query; friends with no record on the
        // song are absent.
        if(ids.Count > 0){
            List<KiiClause> clauses = new List<KiiClause>();
            foreach(string id in ids) clauses.Add(KiiClause.Equals("ID",id));

            // -- 友達を取得
            friendList = new UserListData(bucket.Query(new KiiQuery(KiiClause.Or(clauses.ToArray())),"FriendList",ModeData.SortMode.None),ids.Count);
		}

        // -- VSレベルの上下を設定
        int lvUp = (int)mParams.getRank(myRating);

        // Indexes threshold[lvUp + 1], so a rating in the last rank band throws into the error
        // page. At rank 0 the rating-band query is skipped.
        if(lvUp > 0){
            // The search centre is myRating lowered by half the width of the current rank band,
            // and the band searched reaches MatchingPartyPointRange either side of it.
            int center = myRating - ((mParams.threshold[lvUp + 1] - mParams.threshold[lvUp]) / 2);
            int start = center - Setting.www.MatchingPartyPointRange;
            int end = center + Setting.www.MatchingPartyPointRange;

            //ユーザを取得設定
            query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID",mResource.User.ID),KiiClause.GreaterThan("Rating",start),KiiClause.LessThanOrEqual("Rating",end)));
            query.SortByAsc("Rating");
            userRanking = new UserListData(bucket.Query(query,"RankingList",ModeData.SortMode.None),Setting.Common.ListMaxCount);
        }

        // -- 自分のレベル以上のランクを取得
        // The nearest ratings below the player's, nearest first, and the nearest above it.
        query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID",mResource.User.ID),KiiClause.LessThan("Rating",myRating)));
        query.SortByDesc("Rating");
        query.Limit = Setting.Common.ListMaxCount;
        // Strict comparisons on both sides mean rivals with exactly myRating appear in neither
        // list, only through the rating band.
        List<CharaData> list1 = new List<CharaData>(new UserListData(bucket.Query(query,"LowerList",ModeData.SortMode.None),Setting.Common.ListMaxCount).Values);

        query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID",mResource.User.ID),KiiClause.GreaterThan("Rating",myRating)));
        query.SortByAsc("Rating");
        query.Limit = Setting.Common.ListMaxCount;
        List<CharaData> list2 = new List<CharaData>(new UserListData(bucket.Query(query,"UpperList",ModeData.SortMode.None),Setting.Common.ListMaxCount).Values);
        int cnt = 0;
        
        // Interleaves the two result lists one by one, so entries alternate list1, list2, list1,
        // ... while both have items. When one list runs out, the rest of the longer one follows in
        // order. For example, with 3 and 1 entries the order is a0, b0, a1, a2. Rivals already
        // listed by the rating band keep their place.
        while(cnt < list1.Count || cnt < list2.Count){

            if(cnt < list1.Count && !userRanking.data.ContainsKey(list1[cnt].ID)){
                userRanking.data.Add(list1[cnt].ID,list1[cnt]);
            }
            if(cnt < list2.Count && !userRanking.data.ContainsKey(list2[cnt].ID)){
                userRanking.data.Add(list2[cnt].ID,list2[cnt]);
            }

            ++cnt;
        }

        bool isFriend = false;

        //パーティ設定なし
        userRandom = new UserListData(null,0);

        userEvent = new UserListData(null,0);
        userPickUp = new UserListData(null,0);

        userFriend = isFriend?friendList:new UserListData(null,0);


		if(TutorialController.isTutorial()){

			isFriend = false;

            userRandom = new UserListData(null,0);

			userEvent = new UserListData(null,0);
            userPickUp = new UserListData(null,0);

			userFriend = isFriend?friendList:new UserListData(null,0);
        }

        // In the play tutorial, the tutorial user IDs set for this tutorial mode are moved to the
        // top, each looked for in the friend list first and only then in the ranking list. IDs
        // found in neither list are ignored.
        if(mResource.User.tutorialMode == TutorialController.Mode.Play && Setting.InitUserData.TutorialUserList.ContainsKey(mResource.User.tutorialMode)) {
            foreach(string tmp in Setting.InitUserData.TutorialUserList[mResource.User.tutorialMode]) {
                if(userFriend.data.ContainsKey(tmp)) {
                    moveTop(ref userFriend,tmp);
                } else if(userRanking.data.ContainsKey(tmp)) {
                    moveTop(ref userRanking,tmp);
                }
            }
        }

        // Runs inside the try, so a throw here also leads to the error page.
        setInitEndProcess();
        }catch(System.Exception e){
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        // setInitEnd starts only when no error was flagged.
        if(!isError) mResource.Thread.main = setInitEnd(overwrite);
    }

    /// <summary>
    /// Puts the entry of this ID first in the list, the others keeping their order.
    /// </summary>
    private static void moveTop(ref UserListData list,string id){
        // Throws if id is absent, so callers check ContainsKey first.
        CharaData top = list.data[id];
        // Copies the entries before Clear, since the dictionary is rebuilt from that copy.
        List<KeyValuePair<string,CharaData>> rest = new List<KeyValuePair<string,CharaData>>(list.data);
        list.data.Clear();
        list.data.Add(id,top);
        foreach(KeyValuePair<string,CharaData> tmp in rest) {
            if(tmp.Key != id) list.data.Add(tmp.Key,tmp.Value);
        }
        // topData follows the moved entry.
        list.topData = top;
    }

}

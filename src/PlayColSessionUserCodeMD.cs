/*
 * Lets the player invite another user into a collaborative session by entering their code.
 * setFrame builds the input form and parses the stored LocationList into locationList. Submitting
 * looks up the code in the UserMeta bucket, checks its version and builds CharaData, then asks for
 * confirmation. Once confirmed, the page connects to Photon, opens a hidden room if needed, and
 * sends the invite through the target user's topic. setSelectEnd then registers the user in the
 * network data, writes LocationList back and stores CharaData_<SetNumber>. The steps are
 * coroutines chained through mResource.Thread.main and load, and isCantInterrupt with
 * Disable/Enable brackets the network work.
 */
using UnityEngine;
using System.Collections;
using KiiCorp.Cloud.Storage;
using System.Collections.Generic;

public class PlayColSessionUserCodeMD : PageModule
{
    /// <summary>
    /// Filled by PlayColSessionUserCodeProcessComunicate and read by the confirmation window, the
    /// invite and setSelectEnd.
    /// </summary>
    public CharaData data;
    /// <summary>
    /// The raw form value; the lookup coroutine narrows its own copy.
    /// </summary>
    public string requestID;
    /// <summary>
    /// Maps user ID to set number, loaded from the LocationList mode string and saved back to it in
    /// setSelectEnd.
    /// </summary>
    public Dictionary<string, int> locationList;

    protected override void initData()
    {
        base.initData("PlayColSessionUserCode", "ICol", Localization.Get("PlayColSessionUserCodePage"), Localization.Get("ColMode"), false, ModeData.Mode.Other, false, false, false, true, false, new mDefine[] { }, new mDefine[] { });
    }

    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);
        controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.OtherFriendRegister.LeftMenu, Setting.OtherFriendRegister.RightMenu);

        // Each field gets its index as count and is linked as the next item of the field before
        // it, so focus moves through FormList in enumeration order.
        int count = 0;
        InputText tmp = null;
        foreach (KeyValuePair<string, InputText.InputTextStructure> tmpData in Setting.OtherFriendRegister.FormList)
        {
            tmpData.Value.itemModule = InputText.Initialize(count, gameObject, "setForm", tmpData.Value, mLayout.LinePosition.Bottom, contents.transform, Vector3.zero, controller);

            if (tmp != null)
                tmp.setNextItem(tmpData.Value.itemModule.label);

            tmp = tmpData.Value.itemModule;

            count++;
        }

        GenericButton.Initialize(0, gameObject, "setPlayColSessionUserCode", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform, (!mResource.Instance.scene.isLandscape) ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);

        controller.footerModule.setAllDisable();

        // ロケーションリスト取得
        locationList = new Dictionary<string, int>();

        // The string has the form "id.number,id.number". For "abc.1,def.3" the result is {abc:1,
        // def:3}, and a repeated id keeps its first number. An entry without a dot or with a
        // non-numeric number throws from the index or from int.Parse.
        if (!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList", null)))
        {
            string[] array = mResource.Mode.get<string>("LocationList", null).Split(",".ToCharArray());
            foreach (string tmpString in array)
            {
                string[] tmpArray = tmpString.Split(".".ToCharArray());
                if (!locationList.ContainsKey(tmpArray[0]))
                    locationList.Add(tmpArray[0], int.Parse(tmpArray[1]));
            }
        }

        isDemoUnUseCancel = true;

        // isPushCancel is set here only when the room data already lists more than one user.
        if (mResource.NetworkController.data.userList.size > 1)
        {
            controller.nowPage.isPushCancel = true;
        }
    }
    protected override void setContents()
    {
        base.setContents();
    }

    protected override void setShow()
    {
        base.setShow();
        controller.infomationModule.set("OtherFriendRequest");

        // The tutorial hint plays only in Present mode at sequence step 0.
        if (mResource.User.tutorialMode == TutorialController.Mode.Present
            && mResource.User.tutorialModeSeq == 0)
        {
            mResource.Instance.turoailWindow.Play("FriendRequestInSupport");
        }

    }

    /// <summary>
    /// Three outcomes: empty gives InputNull, a length outside limitLow..limitHigh gives
    /// InputInvalid, and anything else clears the error. With limits 4..10, "ab" is invalid and
    /// "abcd" clears.
    /// </summary>
    public void setForm(string ID)
    {
        if (Setting.OtherFriendRegister.FormList[ID].itemModule == null)
            return;

        string value = Setting.OtherFriendRegister.FormList[ID].get();

        if (value == null || value.Length < 1)
            Setting.OtherFriendRegister.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
        else if (value.Length < Setting.OtherFriendRegister.FormList[ID].limitLow || value.Length > Setting.OtherFriendRegister.FormList[ID].limitHigh)
            Setting.OtherFriendRegister.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
        else
            Setting.OtherFriendRegister.FormList[ID].itemModule.setError(string.Empty);
    }

    public void setPlayColSessionUserCode()
    {
        if (!mResource.Status.chk(Setting.Flag.Control.Enable))
            return;

        // The offline check runs before the UI is disabled, so this return leaves the page
        // interactive.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            mResource.Thread.main = loadError("network related exception");
            return;
        }

        // From here on, every exit must re-enable the UI; showError and the confirmation coroutine
        // both reset isCantInterrupt and call Enable.
        isCantInterrupt = true;

        mResource.Instance.Disable(true);
        mResource.Audio.audioPlay(controller.sClick());

        requestID = Setting.OtherFriendRegister.FormList["FriendCode"].get();

        // 重複チェック
        if (mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0)
        {
            foreach (NetworkData.UserData user in mResource.NetworkController.data.userList)
            {
                if (requestID == user.ID)
                {
                    mResource.Thread.main = showError("AlreadyExistMatching");
                    return;
                }
            }
        }

        controller.nowPage.isPushCancel = true;

        // The lookup runs on the load thread, while windows and errors are routed to main.
        mResource.Thread.load = PlayColSessionUserCodeProcessComunicate(requestID);
    }

    protected IEnumerator PlayColSessionUserCodeProcessComunicate(string id)
    {
        try{

            // The id is normalised before the self check and the query, so the match uses the
            // converted text.
            id = mUtil.String2Narrow(id, false);

            if (id == mResource.User.ID){
                mResource.Thread.main = showError("ThisIsMyFriendCode");
                yield break;
            }

            // Limit 1, because only the first matching record is used.
            query = new KiiQuery(KiiClause.Equals("ID", id));
            query.Limit = 1;

            // 検索
            KiiWrapperResult result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);

            // 値が取れなければエラー
            if (result == null || result.Count < 1){
                mResource.Thread.main = showError("NullFriendData");
                yield break;
            }

            // バージョンチェック
            if (!result[0].Has("Version") || result[0].GetInt("Version") > mResource.Instance.scene.AppVersion)
            {
                mResource.Thread.main = VersionError("VersionInvalidData", true);
                yield break;
            }

            // UseChara from the record picks which character the CharaData describes.
            data = new CharaData(result[0], result[0].GetInt("UseChara"));
        }catch(System.Exception e){
            // The exception message is used as a localisation key for the error window.
            mResource.Thread.main = showError(Localization.Get(e.Message));
            yield break;
        }

        if (!isExist())
            yield break;

        mResource.Thread.main = PlayColSessionUserCodeComfimation();
    }

    /// <summary>
    /// Waits one frame, then gives control back before opening the user window, whose buttons call
    /// PlayColSessionUserCodeStart.
    /// </summary>
    protected IEnumerator PlayColSessionUserCodeComfimation()
    {
        yield return null;

        isCantInterrupt = false;
        mResource.Instance.Enable(false);

        // ユーザー情報ウィンドウを表示
        WindowController.Init("UserInfomation", new UserInfomationWindow(gameObject, "PlayColSessionUserCodeStart", Localization.Get("PlayColSingleUserCodeComfimation"), data, new mButton("yes", Localization.Get("Submit"), "SubmitIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }
    public void PlayColSessionUserCodeStart(string mode)
    {
        // Any answer other than "yes" just closes, and the UI is already enabled.
        if (mode == "yes") {
            mResource.Instance.Disable(true);
            mResource.Thread.main = setSelectPreCalc();
        }
    }
    /// <summary>
    /// If Connect returns false the lobby wait is skipped and setSelectCalc is still queued.
    /// </summary>
    public IEnumerator setSelectPreCalc()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            mResource.Thread.main = loadError("network related exception");
            yield break;
        }

        // photon ロビー未接続なら接続
        if (!PhotonNetwork.connected)
        {
            if (mResource.NetworkController.Connect(false))
            {
                // ロビー接続待ち
                while (!PhotonNetwork.insideLobby)
                {
                    yield return null;
                    if (isError){
                        mResource.Thread.main = Error(Localization.Get("Invalid Data"));
                        yield break;
                    }
                }
            }
        }
        mResource.Thread.load = setSelectCalc();
    }
    /// <summary>
    /// When the player is not yet in a room, a ColSession room is created for the MediaID's event.
    /// If CreateRoom returns false, the page goes straight to setSelectEnd without sending any
    /// invite.
    /// </summary>
    public IEnumerator setSelectCalc()
    {
        // 既に部屋に入ってたらスキップ
        if (!PhotonNetwork.inRoom)
        {
            // 部屋を立てる
            if (mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSession, false, Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID", null)), false))
            {
                // 部屋に入るまで待機
                while (mResource.NetworkController.inRoomProcess)
                {
                    yield return null;
                    if (isError)
                    {
                        mResource.Thread.main = Error(Localization.Get("Can't go into room"));
                        yield break;
                    }
                }
            }
            else
            {
                mResource.Thread.main = setSelectEnd();
                yield break;
            }

            // The new room is made invisible, so players can reach it only through the invite.
            PhotonNetwork.room.visible = false;
        }

        isCantInterrupt = true;

        try
        {
            // A user that cannot be found sends nothing, but the flow still reaches setSelectEnd.
            KiiWrapperUser u = KiiWrapperUser.FindUserByUserName(data.ID);

            if (u != null)
            {
                // ユーザートピックを取得
                KiiWrapperTopic topic = u.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save);

                // 取得できなかったらエラー
                if (topic != null)
                {
                    // 送信
                    topic.SendMessage(ModeData.Mode.Play_Col_Session_UserSelect, string.Format(Localization.Get("ColBattleSubject"), mResource.User.name), string.Format(Localization.Get("ColBattleRequest"), mResource.User.name), mResource.NetworkController.room.name, mResource.Mode.get<string>("MediaID", null));
                }
                else
                {
                    // A missing topic becomes an exception handled by the catch below.
                    throw new System.Exception();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.StackTrace);
            mResource.Thread.main = Error(Localization.Get(ex.Message));
            yield break;
        }

        if (!isExist())
            yield break;

        if (!isError)
        {
            mResource.Thread.main = setSelectEnd();
        }
    }
    public IEnumerator setSelectEnd()
    {
        // マスターなら自分をメンバーに加える
        if(PhotonNetwork.isMasterClient)
            mResource.NetworkController.data.addTeam(mResource.User.ID, 1);

        // 置き換え番号があるなら置き換え
        if (!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID", null)))
        {
            locationList.Remove(mResource.Mode.get<string>("ReplaceID", null));
            mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID", null));
        }

        mResource.NetworkController.data.addUser(data.ID);
        mResource.NetworkController.data.addID(data.ID);
        mResource.NetworkController.data.setCharaData(data.ID, data);
        // Set numbers of 3 and up go to team 2, lower ones to team 1; SetNumber 3 gives team 2 and
        // 2 gives team 1.
        mResource.NetworkController.data.addTeam(data.ID, (mResource.Mode.get<int>("SetNumber", 0) >= 3) ? 2 : 1);

        locationList[data.ID] = mResource.Mode.get<int>("SetNumber", 0);

        if (locationList.Count > 0)
        {
            List<string> tmpArray = new List<string>();

            foreach (KeyValuePair<string, int> tmp in locationList)
            {
                // Each entry is written back as "id.number" and joined with commas, matching the
                // format parsed in setFrame.
                tmpArray.Add(tmp.Key + "." + tmp.Value);
            }

            mResource.Mode.set("LocationList", string.Join(",", tmpArray.ToArray()), ModeData.Option.Override);
        }

        isCantInterrupt = false;
        mResource.Instance.Enable(false);

        WindowController.Init("Selected", new ErrorWindow(gameObject, "setSelectEndConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("ColBattleRequestSent"), data.userName), new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });

        yield return null;
    }


    public void setSelectEndConfimation(string mode)
    {
        // The chosen user's Uri is stored under "CharaData_" plus SetNumber, e.g. "CharaData_2",
        // and then two pages are popped.
        mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber", 0), data.Uri, ModeData.Option.Override);
        controller.backModule(2);
    }

    public void moveTop(string mode)
    {
        controller.backModule(1);
    }

    protected override void setEnd()
    {
        base.setEnd();
        // Item modules are kept on the shared FormList entries, so each one created in setFrame is
        // ended here.
        foreach (KeyValuePair<string, InputText.InputTextStructure> tmpData in Setting.OtherFriendRegister.FormList)
        {
            if (tmpData.Value.itemModule != null) tmpData.Value.itemModule.setEnd();
        }
    }

    /// <summary>
    /// Back is the only control this page handles.
    /// </summary>
    public override void setControl(ModeData.ControlMode mode)
    {
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
            return;
        if (mode == ModeData.ControlMode.NULL)
            return;

        if (mode == ModeData.ControlMode.Back)
        {
            controller.backModule();
        }
    }

    /// <summary>
    /// Ends the failure paths: it restores interrupt and UI state before showing the error.
    /// </summary>
    protected IEnumerator showError(string text)
    {
        isCantInterrupt = false;
        mResource.Instance.Enable(false);
        WindowController.Init("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        yield return null;
    }

    /// <summary>
    /// Same as the unit page: an init exception shows Error, and otherwise setInitEnd is queued
    /// unless an error flag is set.
    /// </summary>
    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            setInitEndProcess();
        }
        catch (System.Exception e)
        {
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if (!isError)
        {
            mResource.Thread.main = setInitEnd(overwrite);
        }
    }
}

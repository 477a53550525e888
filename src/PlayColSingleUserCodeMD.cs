/*
 * Lets the player enter another user's code, looks that user up, and invites them into a hidden
 * single-player Col room. setPlayColSingleUserCode checks the input and starts the lookup in
 * PlayColSingleUserCodeProcessComunicate, and the lookup result is shown in a confirmation window.
 * Confirming runs setSelectPreCalc, setSelectCalc and setSelectEnd in that order, handed from one
 * to the next through mResource.Thread. The steps share the data and locationList fields, and the
 * LocationList and SetNumber mode values. The last step records the user in the network data,
 * saves the slot map, and goes back two pages once the window is closed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using KiiCorp.Cloud.Storage;
using MiniJSON;

public class PlayColSingleUserCodeMD : PageModule
{
  /// <summary>
  /// Profile of the looked-up user, built in the lookup coroutine and read by every later step.
  /// </summary>
  public CharaData data;
  public string requestID;
  /// <summary>
  /// Maps a user ID to a slot number. It is read from and written back to the LocationList mode
  /// value as "id.slot" pairs joined by commas.
  /// </summary>
  public Dictionary<string, int> locationList;

  protected override void initData ()
  {
    initData("PlayColSingleUserCode", "ICol", Localization.Get("PlayColSingleUserCodePage"), Localization.Get("ColMode"), false,
             ModeData.Mode.Other, false, false, false, true, false,
             new mDefine[] {},
             new mDefine[] {
    });
  }

  protected override void setFrame ()
  {
    base.setFrame();

    controller.infomationModule.sub(pageName);
    controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.OtherFriendRegister.LeftMenu, Setting.OtherFriendRegister.RightMenu);

    int i = 0;
    InputText before = null;
    // Builds one input per form entry, linking each input's next item to the label of the one that
    // follows, in the dictionary's enumeration order.
    foreach (KeyValuePair<string, InputText.InputTextStructure> item in Setting.OtherFriendRegister.FormList) {
      item.Value.itemModule = InputText.Initialize(i, gameObject, "setForm", item.Value, mLayout.LinePosition.Bottom, 
                                                   contents.transform, Vector3.zero, 
                                                   controller);
      if (before != null) {
        before.setNextItem(item.Value.itemModule.label);
      }
      before = item.Value.itemModule;
      i++;
    }

    GenericButton.Initialize(0, gameObject, "setPlayColSingleUserCode", "SubmitIcon",  Localization.Get("Submit"), null,
      GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform, !mResource.Instance.scene.isLandscape ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);

    controller.footerModule.setAllDisable();
    locationList = new Dictionary<string, int>();
    if (!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList", null))) {
      // Parses a value such as "abc.1,def.3" into {abc: 1, def: 3}; if an ID appears twice, its
      // first slot wins.
      string[] t = mResource.Mode.get<string>("LocationList", null).Split(",".ToCharArray());
      foreach (string _t in t) {
        string[] _d = _t.Split(".".ToCharArray());
        if (!locationList.ContainsKey(_d[0])) {
          locationList.Add(_d[0], int.Parse(_d[1]));
        }
      }
    }
    isDemoUnUseCancel = true;
    // Cancel is allowed right away only when the room's user list already holds more than one
    // user.
    if (mResource.NetworkController.data.userList.size > 1) {
      controller.nowPage.isPushCancel = true;
    }
  }

  protected override void setContents ()
  {
    base.setContents();
  }

  protected override void setShow ()
  {
    base.setShow();

    controller.infomationModule.set("OtherFriendRequest");
    // tutorial
    if ((mResource.User.tutorialMode == TutorialController.Mode.Present) &&
        (mResource.User.tutorialModeSeq == 0)) {
      // notify
      mResource.Instance.turoailWindow.Play("FriendRequestInSupport");
    }
  }

  public void setForm (string ID)
  {
    if (Setting.OtherFriendRegister.FormList[ID].itemModule == null) {
      return;
    }
    string tmp = Setting.OtherFriendRegister.FormList[ID].get();
    // An empty input gets the "InputNull" error, and a length outside limitLow..limitHigh gets
    // "InputInvalid". A length equal to either limit passes and clears the error.
    if (tmp == null || tmp.Length < 1) {
      Setting.OtherFriendRegister.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
    } else if (tmp.Length < Setting.OtherFriendRegister.FormList[ID].limitLow || 
               tmp.Length > Setting.OtherFriendRegister.FormList[ID].limitHigh) {
      Setting.OtherFriendRegister.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
    } else {
      Setting.OtherFriendRegister.FormList[ID].itemModule.setError(string.Empty);
    }
  }
  
  public void setPlayColSingleUserCode ()
  {
    if (!mResource.Status.chk(Setting.Flag.Control.Enable)) {
      return;
    }

    // With no network, the request stops before input is disabled or any flags are set.
    if(Application.internetReachability == NetworkReachability.NotReachable) {
      mResource.Thread.main = loadError("network related exception");
      return;
    }
    // Input is disabled for the whole request; showError or the confirmation window turns it back
    // on.
    isCantInterrupt = true;
    mResource.Instance.Disable(true);
    mResource.Audio.audioPlay(controller.sClick());
    requestID = Setting.OtherFriendRegister.FormList["FriendCode"].get();
    // ルーム内にいる場合チェック
    if (mResource.NetworkController.InRoom &&
        mResource.NetworkController.data.userList != null &&
        mResource.NetworkController.data.userList.size > 0) {
      foreach (NetworkData.UserData user in mResource.NetworkController.data.userList) {
        if (requestID == user.ID) {
          mResource.Thread.main = showError("AlreadyExistMatching");
          return;
        }
      }
    }

    controller.nowPage.isPushCancel = true;

    // The lookup runs on the load thread, and its outcome is passed back to the main thread.
    mResource.Thread.load = PlayColSingleUserCodeProcessComunicate(requestID);
  }
  
  // フレンドコード入力時の処理
  protected IEnumerator PlayColSingleUserCodeProcessComunicate (string id)
  {
    try {
      // フレンド登録処理
      id = mUtil.String2Narrow(id, false);
      if (id == mResource.User.ID) {
        mResource.Thread.main = showError("ThisIsMyFriendCode");
        yield break;
      }
      query = new KiiQuery(KiiClause.Equals("ID", id));
      // Only the first match is needed.
      query.Limit = 1;
      KiiWrapperResult done = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);
      if ((done == null || done.Count < 1)) {
        mResource.Thread.main = showError("NullFriendData");
        yield break;
      }
      // A record with no Version, or one newer than this app, leads to a version error instead of
      // a profile.
      if (!done[0].Has("Version") || done[0].GetInt("Version") > mResource.Instance.scene.AppVersion) {
        mResource.Thread.main = VersionError("VersionInvalidData", true);
        yield break;
      }
      // The profile is built from the found record together with its UseChara value.
      data = new CharaData(done[0], done[0].GetInt("UseChara"));
    } catch (Exception e) {
      mResource.Thread.main = showError(Localization.Get(e.Message));
      yield break;
    }
    if (!isExist()){
      yield break;
    }
    mResource.Thread.main = PlayColSingleUserCodeComfimation();
  }
  
  // フレンド登録Comfimation
  protected IEnumerator PlayColSingleUserCodeComfimation ()
  {
    // Waits one frame before turning input back on and showing the profile window, whose answer
    // goes to PlayColSingleUserCodeStart.
    yield return null;
    mResource.Instance.Enable(false);
    isCantInterrupt = false;
    WindowController.Init("UserInfomation",
                          new UserInfomationWindow(gameObject, "PlayColSingleUserCodeStart",
                                       Localization.Get("PlayColSingleUserCodeComfimation"),
                                       data,
                                       new mButton("yes", Localization.Get("Submit"), "SubmitIcon"),
                                       new mButton("no", Localization.Get("CLOSE"), "CloseIcon")),
                          WindowController.WindowOption.Show);
  }
  
  // Comfimation選択後
  public void PlayColSingleUserCodeStart (string mode)
  {
    // Any answer other than "yes" just closes the window and changes nothing.
    if (mode == "yes") {
      mResource.Instance.Disable(true);
      mResource.Thread.main = setSelectPreCalc();
    }
  }

  // ルーム作成前チェック
  public IEnumerator setSelectPreCalc ()
  {
    if(Application.internetReachability == NetworkReachability.NotReachable) {
      mResource.Thread.main = loadError("network related exception");
      yield break;
    }
    
    // 未接続なら
    if (!PhotonNetwork.connected) {
      // When Connect returns true, this waits frame by frame until the lobby is reached, and stops
      // with an error if isError is set meanwhile. When it returns false, the room step is queued
      // anyway.
      if (mResource.NetworkController.Connect(false)) {
        while (!PhotonNetwork.insideLobby) {
          yield return null;
          if (isError) {
            mResource.Thread.main = Error(Localization.Get("Invalid Data"));
            yield break;
          }
        }
      }
    }
    mResource.Thread.load = setSelectCalc();
  }
  // ルーム作成
  public IEnumerator setSelectCalc ()
  {
    // ルーム未入室なら
    if (!PhotonNetwork.inRoom) {
      // If room creation cannot start, setSelectEnd is queued at once and this step ends there.
      if (mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSingle, false, Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID", null)), false)) {
        // Waits for room entry to finish, stopping with an error if isError is set meanwhile.
        while (mResource.NetworkController.inRoomProcess) {
          yield return null;
          if (isError) {
            mResource.Thread.main = Error(Localization.Get("Can't go into room"));
            yield break;
          }
        }
      } else {
        mResource.Thread.main = setSelectEnd();
        yield break;
      }
      // ルームを非公開にする
      PhotonNetwork.room.visible = false;
    }
    isCantInterrupt = true;
    try {
      // uri通知
      KiiWrapperUser u = KiiWrapperUser.FindUserByUserName(data.ID);
      if (u != null) {
        KiiWrapperTopic ut = u.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save);
        if (ut != null) {
          ut.SendMessage(ModeData.Mode.Play_Col_Single_UserSelect, 
                         string.Format(Localization.Get("ColBattleSubject"), mResource.User.name), 
                         string.Format(Localization.Get("ColBattleRequest"), mResource.User.name),
                         mResource.NetworkController.room.name,
                         mResource.Mode.get<string>("MediaID", null));
        } else {
          throw new Exception();
        }
      }
    } catch (Exception e) {
      UnityEngine.Debug.Log(e.StackTrace);
      mResource.Thread.main = Error(Localization.Get(e.Message));
      yield break;
    }
    if(!isExist()) {
      yield break;
    }
    if (!isError) {
      mResource.Thread.main = setSelectEnd();
    }
  }
  // 選択終了
  public IEnumerator setSelectEnd ()
  {
    // マスタかどうか
    if (PhotonNetwork.isMasterClient) {
      // Only the master client adds the local player, to team 1.
      mResource.NetworkController.data.addTeam(mResource.User.ID, 1);
    }
    // ユーザのキャッシュ
    if (!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID", null))) {
      locationList.Remove(mResource.Mode.get<string>("ReplaceID", null));
      mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID", null));
    }
    mResource.NetworkController.data.addUser(data.ID);
    mResource.NetworkController.data.addID(data.ID);
    mResource.NetworkController.data.setCharaData(data.ID, data);
    // The slot decides the team: SetNumber 3 or higher gives team 2, so slot 3 goes to team 2 and
    // slot 2 to team 1.
    mResource.NetworkController.data.addTeam(data.ID, mResource.Mode.get<int>("SetNumber", 0) >= 3 ? 2 : 1);
    
    // The new user's slot overwrites any slot stored earlier, and the whole map is then saved back
    // to LocationList.
    locationList[data.ID] = mResource.Mode.get<int>("SetNumber", 00);
    
    if (locationList.Count > 0) {
      List<string> tmpArray = new List<string>();
      foreach (KeyValuePair<string, int> tmp in locationList) {
        tmpArray.Add(tmp.Key + "." + tmp.Value);
      }
      mResource.Mode.set("LocationList", string.Join(",", tmpArray.ToArray()));
    }
    isCantInterrupt = false;
    mResource.Instance.Enable(false);
    WindowController.Init("Selected",
      new ErrorWindow(gameObject, "setSelectEndConfimation",
                      Localization.Get("Confimation"),
                      string.Format(Localization.Get("ColBattleRequestSent"), data.userName), 
                      new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")),
                          WindowController.WindowOption.Show);
    yield return null;
  }

  public void setSelectEndConfimation (string mode)
  {
    // Stores the user's Uri under a slot key, for example "CharaData_3" for slot 3, before going
    // back two pages.
    mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber", 0), data.Uri);
    controller.backModule(2);
  }

  public void moveTop (string mode)
  {
    // Top Scene
    controller.backModule(1);
  }

  protected override void setEnd ()
  {
    base.setEnd();
    
    foreach (KeyValuePair<string, InputText.InputTextStructure> item in Setting.OtherFriendRegister.FormList) {
      if (item.Value.itemModule != null) {
        item.Value.itemModule.setEnd();
      }
    }
  }

  public override void setControl (ModeData.ControlMode mode)
  {
    if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
      return;
    }
    if (mode == ModeData.ControlMode.None) {
      return;
    }

    // Back is the only control this page handles.
    if (mode == ModeData.ControlMode.Back) {
      controller.backModule();
    }
  }

  protected IEnumerator showError (string text)
  {
    // Clears the interrupt lock and turns input back on so the error window can be closed.
    isCantInterrupt = false;
    mResource.Instance.Enable(false);
    WindowController.Init("InputError",
      new ErrorWindow(gameObject, "close",
                      Localization.Get("ERROR"),
                      Localization.Get(text),
                      new mButton("Close", Localization.Get("CLOSE"))),
                          WindowController.WindowOption.Show);
    yield return null;
  }

  /// <summary>
  /// Works like the other pages: the init work either queues setInitEnd or turns an exception into
  /// an error screen.
  /// </summary>
  protected override IEnumerator setInit(bool overwrite)
  {
    try {
      setInitEndProcess();
    } catch (Exception e){
      mResource.Thread.main = Error(Localization.Get(e.Message));
      yield break;
    }
    if (!isError) {
      mResource.Thread.main = setInitEnd(overwrite);
    }
  }
}

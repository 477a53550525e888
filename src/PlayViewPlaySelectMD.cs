/*
 * Builds a selectable list of plays to watch from two sources: live rooms in the Photon lobby and
 * stored play logs from a Kii bucket. setInit runs as a coroutine that fills the online list and
 * then splits the stored records into media-event entries and music entries, and setContents shows
 * the non-empty lists in the order media, online, stored. Choosing an entry opens a confirmation
 * window whose answer comes back through setSelectConfimation. That method stores the network flag
 * and URI in mResource.Mode, joins the Photon room for live entries, then loads the user-select
 * module. setFrame starts a network connection, and setEnd disconnects unless a room join was
 * confirmed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using KiiCorp.Cloud.Storage;
using ExitGames.Client.Photon;
 
public class PlayViewPlaySelectMD : PageModule {
    /*
		データ
    */
    public PlayViewBoxModule.BoxStructure selectData;


    /*
		初期化
    */
    protected override void initData() {
        base.initData("PlayViewPlaySelect", "ICol", Localization.Get("PlayViewPlaySelectPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play, false, false, true, false, true, new mDefine[0], new mDefine[0]);
    }

    /// <summary>
    /// Filled by setInit from stored records without a MediaID; the lists are created inside the
    /// Kii try block, so they stay unset if the query throws before that point.
    /// </summary>
    protected List<PlayViewBoxModule.BoxStructure>	menuData;
    protected List<PlayViewBoxModule.BoxStructure>	menuDataMedia;
    /// <summary>
    /// Live rooms from the Photon lobby; created at the start of setInit, so it is empty rather
    /// than unset when no lobby is reached.
    /// </summary>
    protected List<PlayViewBoxModule.BoxStructure>	menuDataOnLine;
    protected ScrollListModule menuList;
    /// <summary>
    /// Result of the Connect call in setFrame; setInit reads it to decide whether to wait for the
    /// lobby.
    /// </summary>
    public bool isConnect = false;
    /// <summary>
    /// Set when the lobby is not entered before the timeout, in which case the online list stays
    /// empty.
    /// </summary>
    public bool isRoomError = false;
    /// <summary>
    /// Set when a live room is joined, so that setEnd keeps the connection.
    /// </summary>
    public bool unLeaveRoom = false;
    /*
		セットアップ
  */
    protected override void setFrame() {
        base.setFrame();

        controller.infomationModule.sub(pageName);
        controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.PlayCol.LeftMenu,Setting.PlayCol.RightMenu);
        menuList = ScrollListModule.Initialize(ID,ScrollListModule.Type.PlayView,gameObject,"setSelect",Setting.Common.ScrollView,contents.transform,new Vector3(400.0f,640.0f,0.0f),controller,true);
        isConnect = mResource.NetworkController.Connect(false);
        isDemoUnUseCancel = true;
        if(mResource.Instance.scene.DemoMode) {
            controller.footerModule.setAllDisable();
        }
    }
    /// <summary>
    /// Empty lists are not added, and media entries always appear above live rooms, which appear
    /// above ordinary stored plays.
    /// </summary>
    protected override void setContents() {
        base.setContents();

        if(menuDataMedia.Count > 0) {
            menuList.add(menuDataMedia);
        }
        if(menuDataOnLine.Count > 0) {
            menuList.add(menuDataOnLine);
        }
        if(menuData.Count > 0) {
            menuList.add(menuData);
        }
        menuList.setShow(true);
    }
    protected override void setShow() {
        base.setShow();
        controller.infomationModule.set("PlayViewPlaySelect");

        // The colosseum tutorial window opens only outside the tutorial and only while the user's
        // "HomeInColosseumView" flag is unset.
        if(!TutorialController.isTutorial()) {
            if(!mResource.User.isTutorial("HomeInColosseumView")){
                mResource.Instance.turoailWindow.set("HomeInColosseumView");
            }


        }
    }

    /*
    コンテンツ イベント
    */
    public void setSelect(PlayViewBoxModule.BoxStructure data) {
        // Entries without a URI open no window and leave selectData unchanged.
        if(string.IsNullOrEmpty(data.uri)) {
            return;
        }
        selectData = data;
        // The window calls setSelectConfimation on this object with the id of the pressed button,
        // "yes" or "no".
        WindowController.Init("PlayViewInfo", new PlayViewInfomationWindow(gameObject, "setSelectConfimation", data, Localization.Get("PlayViewSelectConfimation"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon"))
                            ,WindowController.WindowOption.Show);
    }
    public void setSelectConfimation(string mode) {
        // Any answer other than "yes" returns without touching Mode or the network.
        if(mode != "yes") {
            return;
        }
        // For live entries the URI is the Photon room name, so it is passed to JoinRoom; for
        // stored entries it is the Kii object's Uri string.
        if(selectData.isNetwork) {
            Debug.Log(selectData.uri);
            mResource.NetworkController.JoinRoom(selectData.uri, NetworkData.RoomType.None, selectData.mediaID, true);
            // Set before loading the next module, so that setEnd skips Disconnect and the joined
            // room is kept.
            unLeaveRoom = true;
            mResource.Mode.set("PlayViewNetwork",1);
            mResource.Mode.set("PlayViewURI",selectData.uri);
        }
        else {
            mResource.Mode.set("PlayViewNetwork",0);
            mResource.Mode.set("PlayViewURI",selectData.uri);
        }

        // Both branches set PlayViewNetwork (1 for live, 0 for stored) and PlayViewURI before
        // loading this module.
        controller.loadModule(ModeData.Mode.Play_View_UserSelect);
    }
    protected override void setEnd() {
        base.setEnd();

        if(!unLeaveRoom) {
            mResource.NetworkController.Disconnect(true,true);
        }
    }

    /*
		コントロール
    */
    public override void setControl(ModeData.ControlMode mode) {

        // Input is ignored while an animation runs or while the control-enable flag is off.
        if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

        switch(mode) {
        case ModeData.ControlMode.None:
            break;

        /*	戻る	*/
        case ModeData.ControlMode.Back:
        // ReturnHomeMode defaults to 0, so the plain module back is used unless the mode stores a
        // positive value.
        if(mResource.Mode.get<int>("ReturnHomeMode",0) > 0) {
            // ホーム画面から来ている時の戻る
            controller.backHome();
        }
        else {
            controller.backModule();
        }
            break;
        }
    }
    protected override IEnumerator setInit(bool overwrite) {

        /*PhotonServerのリストの取得*/
        menuDataOnLine = new List<PlayViewBoxModule.BoxStructure>();
        // Rooms are listed only if Connect returned true or the client is already in the lobby;
        // otherwise the online list stays empty.
        if(isConnect || PhotonNetwork.insideLobby) {

            // ロビー入室状態になる迄待つ
            var time = mResource.Time.time + Setting.www.NetworkTimeout;
            while(!PhotonNetwork.insideLobby && time > mResource.Time.time) {
                yield return null;
                // An error raised while waiting ends the coroutine before any lists or contents
                // are set.
                if(isError) yield break;
            }

            // ロビー入室していない場合はルーム情報の取得に失敗
            if(!PhotonNetwork.insideLobby) {
                isRoomError = true;
            }
            else {
                // ルーム一覧のプロパティからデータを取得
                foreach(var info in PhotonNetwork.GetRoomList()) {
                    try {
                    // A room is listed only if it has Music, IsClose and IsView, both flags are
                    // above 0 and Music is non-empty; a wrongly typed value throws and the catch
                    // below skips the room.
                    if(!info.customProperties.ContainsKey("Music")) continue;
                    if(!info.customProperties.ContainsKey("IsClose")) continue;
                    if(!info.customProperties.ContainsKey("IsView")) continue;
                    if((int)info.customProperties["IsView"] <= 0) continue;
                    if((int)info.customProperties["IsClose"] <= 0) continue;
                    if(string.IsNullOrEmpty((string)info.customProperties["Music"])) continue;

                    string me = null,enemy = null;
                    List<string> mes = new List<string>();
                    List<string> enemies= new List<string>();
                    Dictionary<string,string> name = new Dictionary<string, string>(),unit = new Dictionary<string, string>(),uri = new Dictionary<string, string>(),data = new Dictionary<string, string>();

                    // Player ids sit in slots ID1 to ID6, and each id's team decides its side, for
                    // example ID1=a team 1, ID2=b team 1, ID3=c team 2 gives me=a, mes=[b],
                    // enemy=c.
                    for(int i = 1; i <= 6; ++i) {
                        if(!info.customProperties.ContainsKey("ID" + i)) continue;
                        if(string.IsNullOrEmpty((string)info.customProperties["ID" + i])) continue;
                        string id = (string)info.customProperties["ID" + i];
                        if(info.customProperties.ContainsKey(id + "_Team")) {
                            if((int)info.customProperties[id + "_Team"] == 1) {
                                if(string.IsNullOrEmpty(me)) me = id;
                                else if(me != id && !mes.Contains(id)) mes.Add(id);
                            }
                            else {
                                if(string.IsNullOrEmpty(enemy)) enemy = id;
                                else if(enemy != id && !enemies.Contains(id)) enemies.Add(id);
                            }
                        }
                        // Only the first value seen for an id is kept, so an id repeated in two
                        // slots does not throw on Add.
                        if(info.customProperties.ContainsKey(id + "_Data") && !data.ContainsKey(id)) data.Add(id,(string)info.customProperties[id + "_Data"]);
                        if(info.customProperties.ContainsKey(id + "_Name") && !name.ContainsKey(id)) name.Add(id,(string)info.customProperties[id + "_Name"]);
                        if(info.customProperties.ContainsKey(id + "_Unit") && !unit.ContainsKey(id)) unit.Add(id,(string)info.customProperties[id + "_Unit"]);
                        if(info.customProperties.ContainsKey(id + "_URI") && !uri.ContainsKey(id)) uri.Add(id,(string)info.customProperties[id + "_URI"]);
                    }

                    CharaData meData = null, enemyData = null;
                    List<CharaData> mesData = new List<CharaData>(), enemiesData = new List<CharaData>();
                    if(!string.IsNullOrEmpty(me)) {
                        // Needs URI, Name, Unit and Data for the id, or the dictionary lookup
                        // throws and the room is skipped; without a per-id version the app's own
                        // version is used.
                        meData = CharaData.GetCharaData(me,uri[me],name[me],unit[me],data[me],info.customProperties.ContainsKey(me + "_Version") ? (int)info.customProperties[me + "_Version"] : mResource.Instance.scene.AppVersion);
                    }
                    if(!string.IsNullOrEmpty(enemy)) {
                        enemyData = CharaData.GetCharaData(enemy,uri[enemy],name[enemy],unit[enemy],data[enemy],info.customProperties.ContainsKey(enemy + "_Version") ? (int)info.customProperties[enemy + "_Version"] : mResource.Instance.scene.AppVersion);
                    }
                    foreach(var tmp in mes) {
                        if(string.IsNullOrEmpty (tmp)) continue;
                        mesData.Add(CharaData.GetCharaData(tmp,uri[tmp],name[tmp],unit[tmp],data[tmp],info.customProperties.ContainsKey(tmp + "_Version") ? (int)info.customProperties[tmp + "_Version"] : mResource.Instance.scene.AppVersion));
                    }
                    foreach(var tmp in enemies) {
                        if(string.IsNullOrEmpty (tmp)) continue;
                        enemiesData.Add(CharaData.GetCharaData(tmp,uri[tmp],name[tmp],unit[tmp],data[tmp],info.customProperties.ContainsKey(tmp + "_Version") ? (int)info.customProperties[tmp + "_Version"] : mResource.Instance.scene.AppVersion));
                    }

                    // Media rooms take their title and text from the media entry linked to the
                    // MediaID event, and other rooms from the Music table; Time must be stored as
                    // a long.
                    if(info.customProperties.ContainsKey("MediaID") && !string.IsNullOrEmpty((string)info.customProperties["MediaID"])) {
                        menuDataOnLine.Add(new PlayViewBoxModule.BoxStructure(true,info.name,Setting.Media.Data[Setting.MediaEvent.Data[(string)info.customProperties["MediaID"]].media.mediaID].text.name,Setting.Media.Data[Setting.MediaEvent.Data[(string)info.customProperties["MediaID"]].media.mediaID].text.text,(string)info.customProperties["Music"],(long)info.customProperties["Time"],(string)info.customProperties["MediaID"],meData,enemyData,mesData.ToArray(),enemiesData.ToArray()));
                    }
                    else {
                        menuDataOnLine.Add(new PlayViewBoxModule.BoxStructure(true,info.name,Setting.Music.Data[(string)info.customProperties["Music"]].text.name,Setting.Music.Data[(string)info.customProperties["Music"]].text.text,(string)info.customProperties["Music"],(long)info.customProperties["Time"],null,meData,enemyData,mesData.ToArray(),enemiesData.ToArray()));
                    }
                    }
                    catch(Exception e) {
                        // A room whose properties cannot be read here is skipped.
                        Debug.Log(e.StackTrace);
                    }
                }
            }
        }

        /*KiiCloud通信*/
        // クエリの作成
        try {
            // Only records with PlayerData equal to 0 are fetched, newest Time first, up to
            // LoadMaxCount.
            query = new KiiQuery(KiiClause.Equals("PlayerData",0));
            query.Limit = Setting.Common.LoadMaxCount;

            // データの取得
            var bucket = KiiWrapper.Bucket(Setting.Bucket.App.PlayLogList, KiiWrapper.SaveLevel.UnSaveAndLocalKeep);
            query.SortByDesc("Time");
            result = bucket.Query(query,"MyList",ModeData.SortMode.None);

            menuData = new List<PlayViewBoxModule.BoxStructure>();
            menuDataMedia = new List<PlayViewBoxModule.BoxStructure>();

            // 取得データから情報を抽出する
            if(result != null && result.Count > 0) {
                // Re-sorted locally with the module's Time sort after the query.
                result.Sort(ModeData.SortMode.Time);
                foreach(var tmp in result) {
                    string me = null,enemy = null;
                    List<string> mes = new List<string>();
                    List<string> enemies= new List<string>();
                    Dictionary<string,string> name = new Dictionary<string, string>(),unit = new Dictionary<string, string>(),uri = new Dictionary<string, string>(),data = new Dictionary<string, string>();
                    // Each per-player key is split at '_', for example "abc_Team" gives id "abc"
                    // and field "Team"; keys without '_' and the four record-wide keys are
                    // skipped.
                    foreach(var key in tmp.Keys) {
                        if(key == "Music") continue;
                        if(key == "Time") continue;
                        if(key == "MediaID") continue;
                        if(key == "Version") continue;
                        string[] spt = key.Split('_');
                        if(spt.Length <= 1) continue;
                        if(spt[1] == "Team") {
                            if(tmp.GetInt(key) == 1) {
                                if(string.IsNullOrEmpty(me)) me = spt[0];
                                else if(me != spt[0] && !mes.Contains(spt[0])) mes.Add(spt[0]);
                            }
                            else {
                                if(string.IsNullOrEmpty(enemy)) enemy = spt[0];
                                else if(enemy != spt[0] && !enemies.Contains(spt[0])) enemies.Add(spt[0]);
                            }
                        }
                        // Stored logs use the Chara and UnitName field names where live rooms use
                        // _Data and _Unit, and again the first value per id wins.
                        if(spt[1] == "Chara" && !data.ContainsKey(spt[0])) data.Add(spt[0],tmp.GetString(key));
                        if(spt[1] == "Name" && !name.ContainsKey(spt[0])) name.Add(spt[0],tmp.GetString(key));
                        if(spt[1] == "UnitName" && !unit.ContainsKey(spt[0])) unit.Add(spt[0],tmp.GetString(key));
                        if(spt[1] == "URI" && !uri.ContainsKey(spt[0])) uri.Add(spt[0],tmp.GetString(key));
                    }
                    CharaData meData = null, enemyData = null;
                    List<CharaData> mesData = new List<CharaData>(), enemiesData = new List<CharaData>();
                    if(!string.IsNullOrEmpty(me)) {
                        // One Version per record is used for every character in it.
                        meData = CharaData.GetCharaData(me,uri[me],name[me],unit[me],data[me],tmp.GetInt("Version"));
                    }
                    if(!string.IsNullOrEmpty(enemy)) {
                        enemyData = CharaData.GetCharaData(enemy,uri[enemy],name[enemy],unit[enemy],data[enemy],tmp.GetInt("Version"));
                    }
                    foreach(var data2 in mes) {
                        if(string.IsNullOrEmpty (data2)) continue;
                        mesData.Add(CharaData.GetCharaData(data2,uri[data2],name[data2],unit[data2],data[data2],tmp.GetInt("Version")));
                    }
                    foreach(var data2 in enemies) {
                        if(string.IsNullOrEmpty (data2)) continue;
                        enemiesData.Add(CharaData.GetCharaData(data2,uri[data2],name[data2],unit[data2],data[data2],tmp.GetInt("Version")));
                    }

                    if(tmp.Has("MediaID") && !string.IsNullOrEmpty(tmp.GetString("MediaID"))) {
                        var mediaEvent = Setting.MediaEvent.Data[tmp.GetString("MediaID")];
                        // Media records are listed only while their event's OnViewNow returns
                        // true; otherwise they are dropped and do not fall back into menuData.
                        if(mediaEvent.media.OnViewNow()) {
                            menuDataMedia.Add(new PlayViewBoxModule.BoxStructure(false,tmp.Uri.ToString(),Setting.Media.Data[Setting.MediaEvent.Data[tmp.GetString("MediaID")].media.mediaID].text.name,Setting.Media.Data[Setting.MediaEvent.Data[tmp.GetString("MediaID")].media.mediaID].text.text,tmp.GetString("Music"),tmp.GetLong("Time"),tmp.GetString("MediaID"),meData,enemyData,mesData.ToArray(),enemiesData.ToArray()));
                        }
                    }
                    else {
                        menuData.Add(new PlayViewBoxModule.BoxStructure(false,tmp.Uri.ToString(),Setting.Music.Data[tmp.GetString("Music")].text.name,Setting.Music.Data[tmp.GetString("Music")].text.text,tmp.GetString("Music"),tmp.GetLong("Time"),tmp.GetString("MediaID"),meData,enemyData,mesData.ToArray(),enemiesData.ToArray()));
                    }
                }
            }

            setInitEndProcess ();
        }
        catch(Exception e) {
            Debug.Log (e.StackTrace);
            // Any exception in the Kii block shows the localized error and ends the coroutine, so
            // setInitEnd is not reached.
            mResource.Thread.main = Error (Localization.Get (e.Message));
            yield break;
        }

        // An error flagged elsewhere also prevents setInitEnd, even after the lists were built.
        if(!isError) {
            mResource.Thread.main = setInitEnd (overwrite);
        }
    }
}

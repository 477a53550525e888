/*
 * Lists live network rooms as entries a user can pick to watch, then hands the chosen room to the
 * next module. setFrame starts a network connection and stores whether it began in isConnect. The
 * setInit coroutine waits for the lobby, filters each room by its custom properties, builds team
 * character data and fills menuDataOnLine; setContents then pushes that list into the scroll list.
 * Picking an entry goes setSelect, then a confirmation window, then setSelectConfimation, which
 * records the choice in mode data and may join the room. setEnd disconnects unless unLeaveRoom was
 * set by that join.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayMediaPlayViewMD : PageModule
{
    /// <summary>
    /// The entry last passed to setSelect; setSelectConfimation reads it after the confirmation
    /// window answers.
    /// </summary>
    public PlayViewBoxModule.BoxStructure selectData;
    /// <summary>
    /// Null until setInit assigns a fresh list, and setContents reads its Count, so setContents
    /// needs setInit to have run first.
    /// </summary>
    protected List<PlayViewBoxModule.BoxStructure> menuDataOnLine = null;
    protected ScrollListModule menuList = null;
    /// <summary>
    /// Result of the Connect call in setFrame; setInit only scans rooms when this is true or the
    /// client is already in the lobby.
    /// </summary>
    public bool isConnect = false;
    /// <summary>
    /// Set by setInit when the lobby is not reached before the timeout; the room list then stays
    /// empty.
    /// </summary>
    public bool isRoomError = false;
    /// <summary>
    /// Set once a room is joined, so setEnd keeps the connection open for the module that follows.
    /// </summary>
    public bool unLeaveRoom = false;

    protected override void initData()
    {
        base.initData(
            "PlayMediaPlayView",
            "ICol",
            Localization.Get( "PlayMediaPlayViewPage"),
            Localization.Get( "ColMode"),
            false,
            ModeData.Mode.Play,
            false, false,
            true, false, true

        );
    }

    protected override void setFrame()
    {
        base.setFrame();

        controller.infomationModule.sub(pageName);

        controlModule = ControlModule.Initialize(
            gameObject,
            transform,
            controller,
            Setting.PlayCol.LeftMenu,
            Setting.PlayCol.RightMenu
        );

        // "setSelect" is the callback name and matches the public method setSelect below, so
        // renaming one means renaming the other.
        menuList = ScrollListModule.Initialize(
            ID,
            ScrollListModule.Type.PlayView,
            gameObject,
            "setSelect",
            Setting.Common.ScrollView,
            contents.transform,
            new Vector3(400f, 640f, 0f),
            controller,
            true
        );

        isConnect = mResource.NetworkController.Connect(false);
        isDemoUnUseCancel = true;

        // In demo mode every footer button is disabled.
        if (mResource.Instance.scene.DemoMode)
        {
            controller.footerModule.setAllDisable();
        }
    }

    protected override void setContents()
    {
        base.setContents();

        // Empty lists are not added, so with no rooms the list is shown with no entries.
        if (menuDataOnLine.Count > 0) { menuList.add(menuDataOnLine); }
        menuList.setShow(true);
    }

    protected override void setShow()
    {
        base.setShow();

        controller.infomationModule.set("PlayMediaPlayView");

        // The colosseum tutorial window opens only outside a running tutorial and only while the
        // user's isTutorial check for that key is false.
        if (!TutorialController.isTutorial() && !mResource.User.isTutorial("HomeInColosseum"))
        {
            mResource.Instance.turoailWindow.set("HomeInColosseum");
        }
    }

    public void setSelect(PlayViewBoxModule.BoxStructure data)
    {
        // Entries with no uri are ignored, and selectData keeps its earlier value.
        if (string.IsNullOrEmpty(data.uri)) { return; }
        selectData = data;

        // The window calls back setSelectConfimation with the id of the pressed button, "yes" or
        // "no".
        WindowController.Init(
            "PlayViewInfo",
            new PlayViewInfomationWindow(gameObject, "setSelectConfimation",
                data,
                Localization.Get("PlayViewSelectConfimation"),
                new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
                new mButton("no", Localization.Get("NO"), "CloseIcon")
            ),
            WindowController.WindowOption.Show
        );
    }

    public void setSelectConfimation(string mode)
    {
        // Any answer other than "yes" leaves the mode data and the connection as they were.
        if (mode != "yes") { return; }
        if (selectData.isNetwork)
        {
            Debug.Log(selectData.uri);
            // Joining the room sets unLeaveRoom, so the later setEnd does not disconnect from the
            // room just joined.
            mResource.NetworkController.JoinRoom(selectData.uri, NetworkData.RoomType.None, selectData.mediaID, true);
            unLeaveRoom = true;
            // PlayViewNetwork is 1 for a network entry and 0 otherwise, and PlayViewURI is stored
            // in both cases before the user-select module loads.
            mResource.Mode.set("PlayViewNetwork", 1);
            mResource.Mode.set("PlayViewURI", selectData.uri);
        }
        else
        {
            mResource.Mode.set("PlayViewNetwork", 0);
            mResource.Mode.set("PlayViewURI", selectData.uri);
        }
        
        controller.loadModule(ModeData.Mode.Play_View_UserSelect);
    }

    protected override void setEnd()
    {
        base.setEnd();
        // After a room join the connection is left open; in every other case the page disconnects
        // as it ends.
        if (unLeaveRoom == true) { return; }
        mResource.NetworkController.Disconnect(true, true);
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is ignored while an animation runs or while the control flag is off.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
        if (mode == ModeData.ControlMode.None) { return; }

        if (mode == ModeData.ControlMode.Back)
        {
            // A ReturnHomeMode above 0 goes straight home; otherwise it returns to the previous
            // module. No mode other than Back does anything here.
            if (mResource.Mode.get<int>("ReturnHomeMode", 0) > 0) { controller.backHome(); }
            else { controller.backModule(); }
        }
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        // The list is created anew on each init, so running init again does not duplicate rooms.
        menuDataOnLine = new List<PlayViewBoxModule.BoxStructure>();

        // Without a connection or a lobby the list stays empty, and init goes straight to the end
        // process.
        if (isConnect || PhotonNetwork.insideLobby)
        {
            // Deadline is now plus NetworkTimeout; with time 10.0 and a timeout of 5, the loop
            // runs each frame until the lobby is reached or time passes 15.0.
            float time = mResource.Time.time + Setting.www.NetworkTimeout;
            while (!PhotonNetwork.insideLobby && time > mResource.Time.time)
            {
                yield return 0;
                // An error raised while waiting stops init here, so setInitEnd is never scheduled.
                if (isError) { yield break; }
            }

            if (!PhotonNetwork.insideLobby)
            {
                isRoomError = true;
            }
            else
            {
                foreach (var room in PhotonNetwork.GetRoomList())
                {
                    // A room is kept only if Music is a non-empty string and IsClose is an int
                    // greater than 0.
                    if (!room.customProperties.ContainsKey("Music") ||
                        !room.customProperties.ContainsKey("IsClose") ||
                        !(room.customProperties["IsClose"] is int) ||
                        (int)room.customProperties["IsClose"] <= 0 ||
                        String.IsNullOrEmpty(room.customProperties["Music"] as string)) { continue; }

                    if (!room.customProperties.ContainsKey("MediaID") ||
                        String.IsNullOrEmpty(room.customProperties["MediaID"] as string)) { continue; }

                    // Time must be boxed as a long, because it is cast to long when the entry is
                    // built and an int value would fail this is check.
                    if (!room.customProperties.ContainsKey("Time") ||
                        !(room.customProperties["Time"] is long)) { continue; }

                    var mediaID = (string)room.customProperties["MediaID"];
                    // The MediaID must name a MediaEvent entry whose media ID exists in
                    // Setting.Media.Data, so the two-step lookups used when building the entry
                    // cannot throw.
                    if (!Setting.MediaEvent.Data.ContainsKey(mediaID) ||
                        !Setting.Media.Data.ContainsKey(Setting.MediaEvent.Data[mediaID].media.mediaID)) { continue; }

                    string me = null;
                    string enemy = null;
                    List<string> mes = new List<string>();
                    List<string> enemies = new List<string>();
                    Dictionary<string, string> name = new Dictionary<string, string>();
                    Dictionary<string, string> unit = new Dictionary<string, string>();
                    Dictionary<string, string> uri = new Dictionary<string, string>();
                    Dictionary<string, string> data = new Dictionary<string, string>();

                    // Player slots ID1 to ID6 are scanned; missing or empty slots are skipped.
                    for (int i = 1; i <= 6; i++)
                    {
                        if (!room.customProperties.ContainsKey("ID" + i)) { continue; }

                        var id = room.customProperties["ID" + i] as string;

                        if (String.IsNullOrEmpty(id)) { continue; }

                        // The first value recorded for an id is kept, so an id repeated in two
                        // slots is not added again.
                        if (room.customProperties.ContainsKey(id + "_Data") && !data.ContainsKey(id)) { data.Add(id, room.customProperties[id + "_Data"] as string); }
                        if (room.customProperties.ContainsKey(id + "_Name") && !name.ContainsKey(id)) { name.Add(id, room.customProperties[id + "_Name"] as string); }
                        if (room.customProperties.ContainsKey(id + "_Unit") && !unit.ContainsKey(id)) { unit.Add(id, room.customProperties[id + "_Unit"] as string); }
                        if (room.customProperties.ContainsKey(id + "_URI") && !uri.ContainsKey(id)) { uri.Add(id, room.customProperties[id + "_URI"] as string); }

                        // A player is placed on a side only if _Team is an int and all four of
                        // Data, Name, Unit and URI were recorded, which keeps the dictionary
                        // lookups below from failing.
                        if (room.customProperties.ContainsKey(id + "_Team") &&
                            room.customProperties[id + "_Team"] is int &&
                            data.ContainsKey(id) && name.ContainsKey(id) && unit.ContainsKey(id) && uri.ContainsKey(id))
                        {
                            // Team 1 fills the first side and any other int fills the second. The
                            // first id on a side becomes its lead and later distinct ids go to the
                            // extra list; with ID1 = a on team 1, ID2 = b on team 2 and ID3 = c on
                            // team 1, me is a, enemy is b and mes is [c].
                            if ((int)room.customProperties[id + "_Team"] == 1)
                            {
                                if (string.IsNullOrEmpty(me)) { me = id; }
                                else if (me != id && !mes.Contains(id)) { mes.Add(id); }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(enemy)) { enemy = id; }
                                else if (enemy != id && !enemies.Contains(id)) { enemies.Add(id); }
                            }
                        }
                    }

                    CharaData meData = null;
                    CharaData enemyData = null;
                    List<CharaData> mesData = new List<CharaData>();
                    List<CharaData> enemiesData = new List<CharaData>();

                    if (!string.IsNullOrEmpty(me))
                    {
                        // The version comes from the player's _Version when it is an int;
                        // otherwise the app version is used.
                        meData = CharaData.GetCharaData(
                        me,
                        uri[me],
                        name[me],
                        unit[me],
                        data[me],
                        room.customProperties.ContainsKey(me + "_Version") && room.customProperties[me + "_Version"] is int ? (int)room.customProperties[me + "_Version"] : mResource.Instance.scene.AppVersion
                        );
                    }
                    
                    if (!string.IsNullOrEmpty(enemy))
                    {
                        enemyData = CharaData.GetCharaData(
                        enemy,
                        uri[enemy],
                        name[enemy],
                        unit[enemy],
                        data[enemy],
                        room.customProperties.ContainsKey(enemy + "_Version") && room.customProperties[enemy + "_Version"] is int ? (int)room.customProperties[enemy + "_Version"] : mResource.Instance.scene.AppVersion
                        );
                    }

                    foreach (string tmp in mes)
                    {
                        if (string.IsNullOrEmpty(tmp)) { continue; }
                        mesData.Add(CharaData.GetCharaData(
                        tmp,
                        uri[tmp],
                        name[tmp],
                        unit[tmp],
                        data[tmp],
                        room.customProperties.ContainsKey(tmp + "_Version") && room.customProperties[tmp + "_Version"] is int ? (int)room.customProperties[tmp + "_Version"] : mResource.Instance.scene.AppVersion
                        ));
                    }

                    foreach (string tmp in enemies)
                    {
                        if (string.IsNullOrEmpty(tmp)) { continue; }
                        enemiesData.Add(CharaData.GetCharaData(
                        tmp,
                        uri[tmp],
                        name[tmp],
                        unit[tmp],
                        data[tmp],
                        room.customProperties.ContainsKey(tmp + "_Version") && room.customProperties[tmp + "_Version"] is int ? (int)room.customProperties[tmp + "_Version"] : mResource.Instance.scene.AppVersion
                        ));
                    }

                    if (room.customProperties.ContainsKey("MediaID") && !string.IsNullOrEmpty((string)room.customProperties["MediaID"]))
                    {
                        // The title and text come from the media entry reached through the event
                        // entry checked above.
                        menuDataOnLine.Add(
                            new PlayViewBoxModule.BoxStructure(
                                true,
                                room.name,
                                Setting.Media.Data[Setting.MediaEvent.Data[(string)room.customProperties["MediaID"]].media.mediaID].text.name,
                                Setting.Media.Data[Setting.MediaEvent.Data[(string)room.customProperties["MediaID"]].media.mediaID].text.text,
                                (string)room.customProperties["Music"],
                                (long)room.customProperties["Time"],
                                (string)room.customProperties["MediaID"],
                                meData,
                                enemyData,
                                mesData.ToArray(),
                                enemiesData.ToArray()
                            )
                        );
                    }
                    else
                    {
                        menuDataOnLine.Add(
                            new PlayViewBoxModule.BoxStructure(
                                true,
                                room.name,
                                Setting.Music.Data[(string)room.customProperties["Music"]].text.name,
                                Setting.Music.Data[(string)room.customProperties["Music"]].text.text,
                                (string)room.customProperties["Music"],
                                (long)room.customProperties["Time"],
                                null,
                                meData,
                                enemyData,
                                mesData.ToArray(),
                                enemiesData.ToArray()
                            )
                        );
                    }
                }
            }
        }

        try
        {
            // If setInitEndProcess throws, the stack trace is logged, the main thread switches to
            // an error coroutine with the localized exception message, and init stops.
            setInitEndProcess();
        }
        catch (Exception ex)
        {
            Debug.Log(ex.StackTrace);

            mResource.Thread.main = Error(Localization.Get(ex.Message));
            yield break;
        }

        // setInitEnd is scheduled only when no error was raised during init.
        if (!isError) { mResource.Thread.main = setInitEnd(overwrite); }
    }
}

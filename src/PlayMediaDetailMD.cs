/*
 * Shows the detail page for one media entry, whose key an earlier page stores in the "MediaID"
 * mode value, and lets the user enter that media's current event. chkInit reads the key. setInit
 * finds the matching event, looks up the user's existing row in the media's user-list bucket, and
 * merges the music, artist and master IDs from the event and the media record. setContents then
 * builds images, buttons and labels from that state. An entry goes through a confirmation window
 * and a phone-number window, is saved by setEntryRegist on the load thread, and is finished by
 * setEntryEnd on the main thread.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using KiiCorp.Cloud.Storage;

public class PlayMediaDetailMD : PageModule
{
    /// <summary>
    /// Media key taken from the "MediaID" mode value in chkInit. It indexes Setting.Media.Data and
    /// is the prefix of the user-list bucket name.
    /// </summary>
    protected string id;
    /// <summary>
    /// Filled in setInit, first from the event and then from the media record. If the current
    /// user's ID is in this list or in masterID, setContents shows the admin button in place of the
    /// view or entry button.
    /// </summary>
    protected List<string> artistID;
    protected List<string> masterID;
    /// <summary>
    /// The event's musicID wins. The media record's musicID is used only when the event left this
    /// null or empty.
    /// </summary>
    protected string musicID;
    /// <summary>
    /// Result of Setting.MediaEvent.IDsearch(id). When it is null or empty, images, link and labels
    /// use only the media record.
    /// </summary>
    protected string eventID;
    /// <summary>
    /// The current user's row from the user-list query, limited to one. When it holds a row,
    /// setEntryRegist overwrites that row instead of creating a new object.
    /// </summary>
    protected KiiWrapperResult data;
    /// <summary>
    /// Set true in setInit only during the event's entry period, and only if the user has no row or
    /// a row for a different event. It decides whether the entry and view buttons are lit or
    /// disabled, and whether setEntry asks for confirmation or shows an error.
    /// </summary>
    protected bool isEnable;

    /// <summary>
    /// Soft-clipped panel that parents the background texture, the character icon, its frame and
    /// the event labels.
    /// </summary>
    protected UIPanel clipPanel;
    protected int selectData;
    protected UserListData userRanking;

    protected override void initData()
    {
        base.initData("PlayMediaDetail",
            "IMedia",
            Localization.Get("PlayMediaDetailPage"),
            Localization.Get("MediaMode"),
            false,
            ModeData.Mode.Play,
            false,
            false,
            true,
            false,
            false,
            new mDefine[0],
            new mDefine[0]
        );
    }

    protected override bool chkInit()
    {
        // A missing or empty MediaID schedules the error frame task and returns false before the
        // base check runs.
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID", string.Empty)))
        {
            mResource.Thread.frameTask = Error("InvalidData");
            return false;
        }

        id = mResource.Mode.get<string>("MediaID", string.Empty);

        return base.chkInit();
    }

    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(string.Empty);
        controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayMediaDetail.Image.Background.clone.set(contents.transform)));
    }

    protected override void setContents()
    {
        base.setContents();
        InfomationModule infomationmodule = controller.infomationModule;
        UITexture BackGround;
        {
            // Sets the information bar's sub-title to the media's name.
            var _ = Setting.Media.Data[id];
            infomationmodule.sub(_.text.name);
        }

        clipPanel = mLayout.setClip(mLayout.setPanel(Setting.PlayMediaDetail.Image.Clip.clone.set(new mScale(1.0f, 1.0f, 1.0f)).set(contents.transform)), Setting.PlayMediaDetail.Image.Clip, UIDrawCall.Clipping.SoftClip, new Vector3(0.0f, 30.0f, 0.0f));
        // The background starts as the menu alternative image. A loader component attached below
        // replaces it once the real image arrives.
        BackGround = mLayout.setTexture(Setting.PlayMediaDetail.Image.Texture.clone.set(clipPanel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.MenuImage)));

        // The event image is used, through LoadTexture, only when an event exists and its image is
        // non-empty. Otherwise the media's imageJP is fetched through LoadImage with the
        // TwitterIcon URL type. In every branch SetLoadedImage receives the same key string as the
        // loader's first argument, together with the texture to fill.
        if (!string.IsNullOrEmpty(eventID))
        {
            if (!string.IsNullOrEmpty(Setting.MediaEvent.Data[eventID].media.image))
            {
                var loader = gameObject.AddComponent<LoadTexture>();
                loader.init(Setting.MediaEvent.Data[eventID].media.image, Setting.MediaEvent.Data[eventID].media.image, null, Path.GetFileName(Setting.MediaEvent.Data[eventID].media.image), Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage));
                var script = gameObject.AddComponent<SetLoadedImage>();
                script.init(Setting.MediaEvent.Data[eventID].media.image, BackGround);
            }
            else
            {
                var loader = gameObject.AddComponent<LoadImage>();
                loader.init(Setting.Media.Data[id].media.imageJP, LoadImage.getURL(LoadImage.Type.TwitterIcon), Setting.Media.Data[id].media.imageJP, Setting.Media.Data[id].media.imageJP, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage));
                var script = gameObject.AddComponent<SetLoadedImage>();
                script.init(Setting.Media.Data[id].media.imageJP, BackGround);
            }
        }
        else
        {
            var loader = gameObject.AddComponent<LoadImage>();
            loader.init(Setting.Media.Data[id].media.imageJP, LoadImage.getURL(LoadImage.Type.TwitterIcon), Setting.Media.Data[id].media.imageJP, Setting.Media.Data[id].media.imageJP, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage));
            var script = gameObject.AddComponent<SetLoadedImage>();
            script.init(Setting.Media.Data[id].media.imageJP, BackGround);
        }

        // The character icon is shown only for an event with a non-empty icon and is hidden
        // otherwise. The frame sprite at the same position is drawn in every case.
        var texture = mLayout.setTexture(Setting.CharactorIcon.Chara.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara)).set(Setting.PlayMediaDetail.Image.IconPosition).set(clipPanel.transform));
        if (!string.IsNullOrEmpty(eventID))
        {
            if (!string.IsNullOrEmpty(Setting.MediaEvent.Data[eventID].media.icon))
            {
                var loader = gameObject.AddComponent<LoadTexture>();
                loader.init(Setting.MediaEvent.Data[eventID].media.icon, Setting.MediaEvent.Data[eventID].media.icon, null, Path.GetFileName(Setting.MediaEvent.Data[eventID].media.icon), Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara));
                var script = gameObject.AddComponent<SetLoadedImage>();
                script.init(Setting.MediaEvent.Data[eventID].media.icon, texture);
            }
            else
            {
                texture.gameObject.SetActive(false);
            }
        }
        else
        {
            texture.gameObject.SetActive(false);
        }
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorIcon.Frame.clone.set(clipPanel.transform).set(Setting.PlayMediaDetail.Image.IconPosition)));

        // Music box for musicID. The chosen track comes back through setMusic.
        MusicBoxModule.Initialize(0, gameObject, "setMusic", MusicBoxModule.Mode.Media, musicID, Setting.ColorSet.Yellow.b, contents.transform, new Vector3(0.0f, -160.0f, 0.0f));

        // The left button slot holds exactly one button. It is the admin button for a listed
        // master or artist, otherwise the view button while the event is viewable, otherwise the
        // entry button. For example, a user who is not listed, with an event that is not viewable
        // now and isEnable false, gets a disabled entry button.
        if (masterID.Contains(mResource.User.ID) || artistID.Contains(mResource.User.ID))
        {
            var admin = GenericButton.Initialize(0, gameObject, "setAdmin", "AtkIcon", Localization.Get("SettingAdminMenu"), null, GenericButton.Mode.FullSizeBig, Setting.ColorSet.Green.c, false, contents.transform, new Vector3(-188.0f, -310.0f, 0.0f));
        }
        else if (!string.IsNullOrEmpty(eventID) && Setting.MediaEvent.Data[eventID].media.OnViewNow())
        {
            var generic = GenericButton.Initialize(0, gameObject, "setView", "SearchIcon", Localization.Get("MediaView"), null, GenericButton.Mode.FullSizeBig, Setting.ColorSet.Green.c, false, contents.transform, new Vector3(-188.0f, -310.0f, 0.0f));
            if (isEnable)
            {
                generic.setLight();
            }
            else
            {
                generic.setDisable(true);
            }
        }
        else
        {
            var generic = GenericButton.Initialize(0, gameObject, "setEntry", "AtkIcon", Localization.Get("EntryMedia"), null, GenericButton.Mode.FullSizeBig, Setting.ColorSet.Green.c, false, contents.transform, new Vector3(-188.0f, -310.0f, 0.0f));
            if (isEnable)
            {
                generic.setLight();
            }
            else
            {
                generic.setDisable(true);
            }
        }

        // The right slot always holds the link button, which opens the event URL or the media URL
        // through setLink.
        GenericButton.Initialize(0, gameObject, "setLink", "SearchIcon", string.Format(Localization.Get("ArtistLink")), null, GenericButton.Mode.FullSizeBig, Setting.ColorSet.Green.c, mResource.Instance.scene.isSmartPath, contents.transform, new Vector3(188.0f, -310.0f, 0.0f));
        // The guest heading, the gradient guest name and the event text appear only when an event
        // exists.
        if (!string.IsNullOrEmpty(eventID))
        {
            mLayout.setLabel(Setting.PlayMediaDetail.Image.GuestLabel.clone.set(Localization.Get("WeeklyGuest")).set(clipPanel.transform));
            mLayout.setLabelWidth(1.0f, Setting.PlayMediaDetail.Image.Subject, mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start, Setting.ColorSet.Yellow.e.End, mLayout.setLabel(Setting.PlayMediaDetail.Image.Subject.clone.set(Setting.MediaEvent.Data[eventID].text.guest).set(clipPanel.transform))));
            mLayout.setLabel(Setting.PlayMediaDetail.Image.Label.clone.set(Setting.MediaEvent.Data[eventID].text.text).set(clipPanel.transform));
        }
    }

    protected override void setShow()
    {
        base.setShow();
        InfomationModule infomationmodule = controller.infomationModule;
        // Shows "OnAir" when an event is found for this media and it is on air now. Otherwise
        // shows the media's channel and time separated by a space.
        infomationmodule.msg((!string.IsNullOrEmpty(Setting.MediaEvent.IDsearch(id)) && Setting.MediaEvent.Data[Setting.MediaEvent.IDsearch(id)].media.OnAirNow()) ? Localization.Get("OnAir") : Setting.Media.Data[id].text.channel + " " + Setting.Media.Data[id].text.time);

        // Opens the program tutorial window only outside the tutorial, after the user has seen
        // "HomeInOnAir" and only until "HomeInOnAirProgram" has been seen.
        if (!TutorialController.isTutorial() && mResource.User.isTutorial("HomeInOnAir") && !mResource.User.isTutorial("HomeInOnAirProgram"))
        {
            mResource.Instance.turoailWindow.set("HomeInOnAirProgram");
        }
    }

    public void setMusic(string id)
    {
        // The track ID and a SamplePlay flag of 1 are passed through mode values before the music
        // module loads.
        mResource.Mode.set("MusicID", id);
        mResource.Mode.set("SamplePlay", 1);
        controller.loadModule(ModeData.Mode.Other_Music);
    }

    public void setView()
    {
        // Hands the "MediaID" mode value on with transfer before loading the next module, like the
        // other navigation handlers below.
        mResource.Mode.transfer("MediaID");
        controller.loadModule(ModeData.Mode.Play_View_PlaySelect);
    }

    public void setAdmin()
    {
        mResource.Mode.transfer("MediaID");
        controller.loadModule(ModeData.Mode.Play_Media_AdminMenu);
    }

    public void setSingle()
    {
        mResource.Mode.transfer("MediaID");
        controller.loadModule(ModeData.Mode.Play_Col_Single_UserSelect);
    }

    public void setSession()
    {
        mResource.Mode.transfer("MediaID");
        controller.loadModule(ModeData.Mode.Play_Col_Session_UserSelect);
    }

    public void setLink()
    {
        if (!string.IsNullOrEmpty(eventID))
        {
            Application.OpenURL(Setting.MediaEvent.Data[eventID].media.url);
        }
        else
        {
            Application.OpenURL(Setting.Media.Data[id].media.url);
        }
    }

    public void setEntry()
    {
        // When entry is not allowed, only an error window appears. Otherwise a yes/no confirmation
        // reports the pressed button's name to setEntryConfimation.
        if (!isEnable)
        {
            WindowController.Init("EntryWindow", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get("MediaEntryError"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
        else
        {
            WindowController.Init("EntryWindow", new ErrorWindow(gameObject, "setEntryConfimation", Localization.Get("Confimation"), Localization.Get("MediaEntryConfimation"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
    }

    public void setEntryConfimation(string mode)
    {
        // Any answer other than "yes", including "no", ends the flow here.
        if (mode != "yes")
        {
            return;
        }

        // The phone window is prefilled from PlayerPrefs under the SHA-256 of "PhoneNumber". Its
        // result goes to setEntryPhoneEdit.
        WindowController.Init("UnitNameEdit", new TextWindow(gameObject, "setEntryPhoneEdit", Setting.PlayMediaDetail.FormList["Phone"], Setting.PlayMediaDetail.FormList["Phone"].title, Setting.PlayMediaDetail.FormList["Phone"].infomation, PlayerPrefs.GetString(mUtil.sha256("PhoneNumber")), new mButton("close", Localization.Get("OK")), new mButton("close", Localization.Get("CLOSE"))), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }

    /// <summary>
    /// mode is the text entered in the phone window. An empty value shows the phone error and
    /// nothing is saved.
    /// </summary>
    public void setEntryPhoneEdit(string mode)
    {
        if (string.IsNullOrEmpty(mode))
        {
            WindowController.Init("EntryWindow", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get("MediaEntryPhoneError"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
        else
        {
            // Saving the number before registering means the next entry is prefilled even if
            // registration then fails.
            PlayerPrefs.SetString(mUtil.sha256("PhoneNumber"), mode);
            PlayerPrefs.Save();

            // When offline, a network error is scheduled and the method returns before the UI is
            // locked.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                mResource.Thread.main = loadError("network related exception");
                return;
            }
            // Blocks interruption and disables input until setEntryEnd reverses both. Registration
            // then runs as the load-thread task.
            isCantInterrupt = true;
            mResource.Instance.Disable(true);
            mResource.Thread.load = setEntryRegist(mode);
        }
    }

    public IEnumerator setEntryRegist(string mode)
    {
        try
        {
            // An existing row from setInit's query, for example the user's row from an earlier
            // event, is overwritten field by field and saved. Time is the current UTC time as Unix
            // time.
            if (data != null && data.Count > 0)
            {
                data[0]["Time"] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
                data[0]["Phone"] = mode;
                data[0]["Favorite"] = 0;
                data[0]["ID"] = mResource.User.ID;
                data[0]["EventID"] = eventID;
                data[0]["Name"] = mResource.User.name;
                data[0].Save(KiiWrapper.SaveLevel.SaveAndKeep);
            }
            else
            {
                // Without a row, a new object is created in the bucket named id plus the user-list
                // suffix. It is also added to the cache under that name plus "MyList", the name
                // setInit's query passes.
                var list = KiiWrapper.Bucket(id + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.SaveAndKeep).NewKiiObject();
                list["Time"] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
                list["Phone"] = mode;
                list["Favorite"] = 0;
                list["ID"] = mResource.User.ID;
                list["EventID"] = eventID;
                list["Name"] = mResource.User.name;
                list.Save(KiiWrapper.SaveLevel.SaveAndKeep);
                KiiCacheSystem.AddItem(id + Setting.Bucket.App.UserList + "MyList", list.origin, KiiWrapper.SaveLevel.SaveAndKeep);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        // Stops without finishing when isExist() is false or an error has been flagged. Otherwise
        // setEntryEnd runs on the main thread.
        if (!isExist())
        {
            yield break;

        }
        if (isError)
        {
            yield break;
        }

        mResource.Thread.main = setEntryEnd();
    }

    public IEnumerator setEntryEnd()
    {
        // Undoes the lock set in setEntryPhoneEdit, then shows the completion window. Its OK
        // button leads to setEntryEndConfimation.
        isCantInterrupt = false;
        mResource.Instance.Enable(false);
        WindowController.Init("EntryWindow", new ErrorWindow(gameObject, "setEntryEndConfimation", Localization.Get("Confimation"), Localization.Get("MediaEntryEnd"), new mButton("close", Localization.Get("OK"), "SubmitIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        yield return(null);
    }

    public void setEntryEndConfimation(string mode)
    {
        // Returns to the previous module whatever mode holds.
        controller.backModule();
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is ignored while an animation runs or while the control-enable flag is unset.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            return;
        }

        if (mode == ModeData.ControlMode.NULL)
        {
            return;
        }

        if (mode == ModeData.ControlMode.Back)
        {
            // A ReturnHomeMode above zero sends Back straight home instead of to the previous
            // module.
            if (mResource.Mode.get<int>("ReturnHomeMode", 0) > 0)
            {
                controller.backHome();
            }
            else
            {
                controller.backModule();
            }
        }
    }

    public IEnumerator ShowError(string key)
    {
        // Only the first error opens a window. Later calls return at once while isError stays set.
        if (isError)
        {
            yield break;
        }
        else
        {
            Debug.Log(key);
            isError = true;
            // Hides the loading display and clears the load-process flag so the retry/home window
            // can take input. The window reports to the controller's "exit" handler.
            mResource.Loading.hidden(false, true);
            mResource.Status.unset(Setting.Flag.Process.LoadProcess);
            WindowController.Init("InputError", new ErrorWindow(controller.cachedGameObject, "exit", Localization.Get("ERROR"), key, new mButton("retry", Localization.Get("RETRY")), new mButton("home", Localization.Get("HomePage"))), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }

        yield return(null);
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            // The lists are recreated on every init, so a repeated init does not add the same IDs
            // twice.
            artistID = new List<string>();
            masterID = new List<string>();
            eventID = Setting.MediaEvent.IDsearch(id);

            if (!string.IsNullOrEmpty(eventID))
            {
                // The user-list query, the isEnable decision and the event's music and ID lists
                // apply only while the event's entry period is open.
                if (Setting.MediaEvent.Data[eventID].media.EntryNow())
                {
                    query = new KiiQuery(KiiClause.Equals("ID", mResource.User.ID));
                    query.Limit = 1;

                    data = KiiWrapper.Bucket(id + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(
                        query,
                        "MyList",
                        ModeData.SortMode.None
                    );

                    // A row with no EventID, or with one that differs from the current event,
                    // allows entry. A row for this event means the user has already entered. No
                    // row at all also allows entry.
                    if (data != null && data.Count > 0)
                    {
                        if (!data[0].Has("EventID") || data[0].GetString("EventID") != eventID)
                        {
                            isEnable = true;
                        }
                    }
                    else
                    {
                        isEnable = true;
                    }

                    musicID = Setting.MediaEvent.Data[eventID].media.musicID;
                    artistID.AddRange(Setting.MediaEvent.Data[eventID].media.artistIDs);
                    masterID.AddRange(Setting.MediaEvent.Data[eventID].media.masterIDs);
                }
            }

            // The media record is merged after the event, so its artist and master IDs are added
            // to the event's.
            if (Setting.Media.Data.ContainsKey(id))
            {
                if (string.IsNullOrEmpty(musicID))
                {
                    musicID = Setting.Media.Data[id].media.musicID;
                }
                artistID.AddRange(Setting.Media.Data[id].media.artistIDs);
                masterID.AddRange(Setting.Media.Data[id].media.masterIDs);
            }

            setInitEndProcess();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if (isError)
        {
            yield break;
        }

        // Hands off to setInitEnd on the main thread only if the try block finished and no error
        // was flagged.
        mResource.Thread.main = setInitEnd(overwrite);
    }
}

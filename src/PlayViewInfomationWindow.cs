/*
 * Shows the details of one play view entry while a sample of its music plays: a title and time
 * taken from either its media event or its music, a thumbnail, an info module and an optional info
 * box. The mode, fixed by the constructor used, decides whether the window offers only close,
 * change and close, or change, remove and close. setWindow builds the frame and buttons at once,
 * and setShow then fills in the slower parts over several frames. PlayViewInfomationWindowReceiver
 * reports the function ID of the pressed button, and the set overloads refresh an already built
 * window in place.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイビュー情報ウインドウ。
/// </summary>
public class PlayViewInfomationWindow : Window
{
    public enum Mode
    {
        Edit,
        Normal,
        Select
    }

    public bool isLoadUse;
    /// <summary>
    /// Normal has only close, Select adds change, and Edit adds change and remove; setWindow picks
    /// the button layout from this value.
    /// </summary>
    public Mode mode;
    public PlayViewBoxModule.BoxStructure data;
    public string label;
    /// <summary>
    /// setWindow always looks up music from data.musicID, and fills media only when data.mediaID is
    /// not empty.
    /// </summary>
    public FixedSetting.Music music;
    public FixedSetting.MediaEvent media;
    public mButton change;
    public mButton remove;
    public mButton close;

    public UILabel infomation;
    public UITexture texture;
    public GenericButton closeButton;
    public GenericButton changeButton;
    public GenericButton removeButton;

    public UITexture thumb;
    public PlayViewInfoModule playViewInfo;
    /// <summary>
    /// Created in setWindow. Every receiver handler destroys it before reporting, so setWindow must
    /// have run before any button is pressed.
    /// </summary>
    public SampleSoundPlayer samplePlayer;
    
    /// <summary>
    /// Each constructor fixes the mode by its buttons: close alone gives Normal, change and close
    /// give Select, and change, remove and close give Edit.
    /// </summary>
    public PlayViewInfomationWindow (GameObject target, string functionName, PlayViewBoxModule.BoxStructure data, string label, mButton close)
    {
        this.target = target;
        this.functionName = functionName;
        mode = Mode.Normal;
        this.label = label;
        this.data = data;
        this.close = close;
    }

    public PlayViewInfomationWindow (GameObject target, string functionName, PlayViewBoxModule.BoxStructure data, string label, mButton change, mButton close)
    {
        this.target = target;
        this.functionName = functionName;
        mode = Mode.Select;
        this.data = data;
        this.label = label;
        this.change = change;
        this.close = close;
    }

    public PlayViewInfomationWindow (GameObject target, string functionName, PlayViewBoxModule.BoxStructure data, string label, mButton change, mButton remove, mButton close)
    {
        this.target = target;
        this.functionName = functionName;
        mode = Mode.Edit;
        this.data = data;
        this.label = label;
        this.remove = remove;
        this.change = change;
        this.close = close;
    }
    
    /// <summary>
    /// Rewrites the already built labels for new data. A non-empty mediaID takes the title from the
    /// media event, otherwise the title comes from the music; both cases show data.time as a
    /// formatted date. The window is then re-registered with its existing receiver. The buttons are
    /// not rebuilt, so only buttons that exist in the current layout can be relabelled.
    /// </summary>
    public PlayViewInfomationWindow set (GameObject target, string functionName, PlayViewBoxModule.BoxStructure data, mButton close)
    {
        this.target = target;
        this.functionName = functionName;
        mode = Mode.Normal;
        label = label;
        this.data = data;
        this.close = close;
        if (!string.IsNullOrEmpty(data.mediaID))
        {
            this.titleLabel.text = Setting.MediaEvent.Data[this.data.mediaID].text.name;
            this.infomation.text = string.Format(Localization.Get("PlayViewTime"), mUtil.UnixTime2DateTime(this.data.time).ToString(Localization.Get("PlayViewTimeFormat")));
        }
        else
        {
            this.titleLabel.text = Setting.Music.Data[this.data.musicID].text.name;
            this.infomation.text = string.Format(Localization.Get("PlayViewTime"), mUtil.UnixTime2DateTime(this.data.time).ToString(Localization.Get("PlayViewTimeFormat")));
        }
        this.closeButton.text = close.label;
        
        reiniWindow(controller);
        
        return this;
    }

    /// <summary>
    /// The Select version; changeButton exists only if the window was built in Select or Edit mode.
    /// </summary>
    public PlayViewInfomationWindow set (GameObject target, string functionName, PlayViewBoxModule.BoxStructure data, string label, mButton change, mButton close)
    {
        this.target = target;
        this.functionName = functionName;
        mode = Mode.Select;
        this.data = data;
        this.label = label;
        this.change = change;
        this.close = close;
        
        if (!string.IsNullOrEmpty(data.mediaID))
        {
            this.titleLabel.text = Setting.MediaEvent.Data[this.data.mediaID].text.name;
            this.infomation.text = string.Format(Localization.Get("PlayViewTime"), mUtil.UnixTime2DateTime(this.data.time).ToString(Localization.Get("PlayViewTimeFormat")));
        }
        else
        {
            this.titleLabel.text = Setting.Music.Data[this.data.musicID].text.name;
            this.infomation.text = string.Format(Localization.Get("PlayViewTime"), mUtil.UnixTime2DateTime(this.data.time).ToString(Localization.Get("PlayViewTimeFormat")));
        }
        this.closeButton.text = close.label;

        this.changeButton.text = change.label;

        reiniWindow(controller);
        
        return this;
    }

    /// <summary>
    /// The Edit version; it also relabels removeButton, which is built only in Edit mode.
    /// </summary>
    public PlayViewInfomationWindow set (GameObject target, string functionName, PlayViewBoxModule.BoxStructure data, string label, mButton change, mButton remove, mButton close)
    {
        this.target = target;
        this.functionName = functionName;
        mode = Mode.Edit;
        this.data = data;
        this.label = label;
        this.remove = remove;
        this.change = change;
        this.close = close;
        
        if (!string.IsNullOrEmpty(data.mediaID))
        {
            this.titleLabel.text = Setting.MediaEvent.Data[this.data.mediaID].text.name;
            this.infomation.text = string.Format(Localization.Get("PlayViewTime"), mUtil.UnixTime2DateTime(this.data.time).ToString(Localization.Get("PlayViewTimeFormat")));
        }
        else
        {
            this.titleLabel.text = Setting.Music.Data[this.data.musicID].text.name;
            this.infomation.text = string.Format(Localization.Get("PlayViewTime"), mUtil.UnixTime2DateTime(this.data.time).ToString(Localization.Get("PlayViewTimeFormat")));
        }
        this.closeButton.text = close.label;
        this.removeButton.text = remove.label;
        this.changeButton.text = change.label;

        reiniWindow(controller);
        
        return this;
    }
    
    /// <summary>
    /// The first initialisation attaches a new PlayViewInfomationWindowReceiver to a fresh
    /// GameObject.
    /// </summary>
    public override void iniWindow (WindowController controller)
    {
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<PlayViewInfomationWindowReceiver>());
    }

    /// <summary>
    /// Reuses the stored receiver and controller, so the buttons already wired to them stay valid.
    /// </summary>
    public override void reiniWindow (WindowController controller)
    {
        base.iniWindow(target, functionName, this.controller, receiver);
    }
    
    public override void setWindow (UIPanel panel)
    {
        if (receiver == null)
        {
            return;
        }

        // Close is the default result, the same ID that setFrame reports when the frame itself is
        // closed.
        functionValue = close.functionID;
        
        (receiver as PlayViewInfomationWindowReceiver).init(this);

        // The music entry is needed even for a media entry, because setShow loads the thumbnail
        // from it.
        music = Setting.Music.Data[data.musicID];

        if (!string.IsNullOrEmpty(data.mediaID))
        {
            media = Setting.MediaEvent.Data[data.mediaID];
        }
        
        // For a media entry, the time shown comes from the media event's view date. For plain
        // music it comes from data.time, converted from Unix time. The set overloads use data.time
        // in both cases.
        if (!string.IsNullOrEmpty(data.mediaID))
        {
            setFrame(Setting.MediaEvent.Data[data.mediaID].text.name, Setting.PlayViewInfomationWindow.Height, close.functionID, panel);
            this.infomation = mLayout.setLabel(Setting.PlayViewInfomationWindow.Infomation.clone.set(string.Format(Localization.Get("PlayViewTime"), Setting.MediaEvent.Data[data.mediaID].media.getViewDate().ToString(Localization.Get("PlayViewTimeFormat")))).set(panel.transform));
        }
        else
        {
            setFrame(Setting.Music.Data[data.musicID].text.name, Setting.PlayViewInfomationWindow.Height, close.functionID, panel);
            this.infomation = mLayout.setLabel(Setting.PlayViewInfomationWindow.Infomation.clone.set(string.Format(Localization.Get("PlayViewTime"), mUtil.UnixTime2DateTime(data.time).ToString(Localization.Get("PlayViewTimeFormat")))).set(panel.transform));
        }
        // Starts with the alternative music image; setShow later attaches loaders that put the
        // music's mini thumbnail into this texture.
        this.texture = mLayout.setTexture(Setting.PlayViewInfomationWindow.Thumb.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)).set(panel.transform));

        // The info box is prepared here only for a non-empty label, and it is shown at the end of
        // setShow.
        if (!string.IsNullOrEmpty(label))
        {
            setInfomationBox(label, false);
        }

        // The sample player gets a list that holds only this entry's music ID, the same ID that
        // setShow plays.
        this.samplePlayer = SampleSoundPlayer.Initialize(new List<string>(){ data.musicID });

        // Edit places close, remove and change in the three-button slots Button01 to Button03,
        // with change as the big green button. Close and remove both pass index 1.
        if (mode == Mode.Edit)
        {
            this.closeButton = GenericButton.Initialize(1, this.receiver.gameObject, "setClose", string.IsNullOrEmpty(this.close.image) ? "MinusIcon" : this.close.image, this.close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button01);
            this.removeButton = GenericButton.Initialize(1, this.receiver.gameObject, "setRemove", string.IsNullOrEmpty(this.remove.image) ? "MinusIcon" : this.remove.image, this.remove.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button02);
            this.changeButton = GenericButton.Initialize(2, this.receiver.gameObject, "setChange", string.IsNullOrEmpty(this.change.image) ? "ExchangeIcon" : this.change.image, this.change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Three.Button03);
        }
        else if (mode == Mode.Select)
        {
            // Select puts close in the first of the two slots and change in the second.
            this.closeButton = GenericButton.Initialize(1, this.receiver.gameObject, "setClose", string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : this.close.image, this.close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Two.Button01);
            this.changeButton = GenericButton.Initialize(2, this.receiver.gameObject, "setChange", string.IsNullOrEmpty(this.change.image) ? "ExchangeIcon" : this.change.image, this.change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
        }
        else
        {
            // Normal has a single close button, drawn big.
            this.closeButton = GenericButton.Initialize(1, this.receiver.gameObject, "setClose", string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : this.close.image, this.close.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
        }
    }

    /// <summary>
    /// Runs after setWindow and spreads the slow work over frames: it builds the info module, loads
    /// the thumbnail, waits for the sample sound, shows the info box and finally calls
    /// EnableWindow.
    /// </summary>
    public override IEnumerator setShow ()
    {
        // The module sits at a fixed local position under the panel and is scaled by the window's
        // setting.
        this.playViewInfo = PlayViewInfoModule.Initialize (null, null, PlayViewInfoModule.Mode.PlayViewWindow, this.data, panel.transform, new Vector3 (0, 35, -601), null);
        this.playViewInfo.transform.localScale = Setting.PlayViewInfomationWindow.Scale;

        // One frame passes between creating the module and calling set() on it.
        yield return null;
        
        this.playViewInfo.set();
        
        // Both components are keyed by music.ID. LoadImage fetches the music's mini thumbnail,
        // with the alternative image as fallback, and SetLoadedImage puts the result into texture.
        this.receiver.gameObject.AddComponent <LoadImage>().init(music.ID, LoadImage.getURL(LoadImage.Type.MusicThumb), music.music.miniThumb, music.music.miniThumb, Setting.PlayViewInfomationWindow.Thumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
        this.receiver.gameObject.AddComponent <SetLoadedImage>().init(music.ID, this.texture);
        
        yield return null;

        // Waits for the sample audio stored under "Sample" plus the music ID, for example
        // "Sampleabc" for music ID "abc". With sample sound off, the loop ends at once. If sample
        // sound is switched off while waiting, the loop ends and nothing is played.
        while ((!mResource.Asset.audios.ContainsKey("Sample" + data.musicID)) && mResource.Mode.setting.SampleSound)
        {
            yield return null;
        }

        if (mResource.Mode.setting.SampleSound)
        {
            this.samplePlayer.Play(data.musicID);
        }

        showInfomationBox();

        // EnableWindow is reached only after every step above, including the wait for the sample.
        mResource.Instance.EnableWindow(false);
    }
}

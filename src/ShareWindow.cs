/*
 * Shows a share window either for a finished battle (Game mode) or for a given text and image
 * (Page mode), and hands the content to SocialConnector.Share. The Game constructors and set
 * overloads take a GameController, while the Page ones take shareText and shareImage instead.
 * setWindow builds the widgets, setAfterShow loads the picture and enables the buttons, and
 * setShare composes the text and grants the battle share bonus once. ShareWindowReceiver relays
 * button taps, and through OnApplicationPause it shows the bonus and an ad when the app is paused
 * and resumed after sharing.
 */
using UnityEngine;
using System.Collections;

public class ShareWindow : Window {

    /// <summary>
    /// Game shares the battle result together with the ss02.png screenshot; Page shares shareText
    /// together with the shareImage file.
    /// </summary>
    public enum Mode {
        Game,
        Page,
    }

    public bool       isLoadUse;
    public Mode       mode;
    public string     title;
    public string     msg;
    public string     thumbPath;
    public mButton    close;
    public mButton    share;
    public bool       isStart;
    public UILabel    msgLabel;
    public GenericButton closeButton;
    public GenericButton shareButton;
    public ThumbButton  tex;
    public GameController gController;
    /// <summary>
    /// Set by setShare, and in Game mode also by setAfterShow when the bonus was already taken; the
    /// receiver's pause handler acts only while this is true.
    /// </summary>
    public bool isShared;
    public UISpriteAnimation wait;
    public string shareText;
    public string shareImage;

    public ShareWindow( GameObject target, string functionName, string title, string msg,
                        GameController gCongroller, mButton submit, mButton close) {
        this.mode    = Mode.Game;
        this.target      = target;
        this.isShared = false;
        this.gController = gCongroller;
        this.functionName = functionName;
        this.title        = title;
        this.msg          = msg;
        this.share        = submit;
        this.close        = close;
    }

    /// <summary>
    /// Overload without a share button leaves share null; the window is then built without the
    /// share button, and the picture alone shares.
    /// </summary>
    public ShareWindow( GameObject target, string functionName, string title, string msg,
                         GameController gCongroller, mButton close) {
        this.mode    = Mode.Game;
        this.target      = target;
        this.isShared = false;
        this.gController = gCongroller;
        this.functionName = functionName;
        this.title        = title;
        this.msg          = msg;
        this.close        = close;
    }


    /// <summary>
    /// Page mode leaves gController unassigned; the code here reads it only on Game-mode paths.
    /// </summary>
    public ShareWindow( GameObject target, string functionName, string title, string msg,
                           string shareText, string shareImage, mButton submit, mButton close) {
        this.mode    = Mode.Page;
        this.target      = target;
        this.isShared = false;
        this.functionName = functionName;
        this.shareImage    = shareImage;
        this.title        = title;
        this.shareText    = shareText;
        this.msg          = msg;
        this.share        = submit;
        this.close        = close;
    }

    /// <summary>
    /// Like the other full set overloads, this needs a window that setWindow has already built,
    /// because its labels and buttons are written before the rebuild.
    /// </summary>
    public ShareWindow set( GameObject target, string functionName, string title, string msg,
                         GameController gCongroller, mButton submit, mButton close) {
        this.mode    = Mode.Game;
        this.target      = target;
        this.isShared = false;
        this.functionName = functionName;
        this.gController = gCongroller;
        this.title        = title;
        this.msg          = msg;
        this.share        = submit;
        this.close        = close;
        titleLabel.text   = title;
        msgLabel.text     = msg;
        closeButton.text  = close.label;
        shareButton.text   = submit.label;
        reiniWindow(controller);
        setContents();
        return this;
    }

    public ShareWindow set( GameObject target, string functionName, string title, string msg,
                         GameController gCongroller, mButton close) {
        this.mode    = Mode.Game;
        this.target      = target;
        this.isShared = false;
        this.functionName = functionName;
        this.gController = gCongroller;
        this.title        = title;
        this.msg          = msg;
        this.close        = close;
        titleLabel.text   = title;
        msgLabel.text     = msg;
        closeButton.text  = close.label;
        reiniWindow(controller);
        setContents();
        return this;
    }

    /// <summary>
    /// Changes only the message text in place, with no rebuild.
    /// </summary>
    public ShareWindow set( string msg) {
        this.msg = msg;
        msgLabel.text = msg;
        return this;
    }

    public ShareWindow set( GameObject target, string functionName, string title, string msg,
                           string shareText, string shareImage, mButton submit, mButton close) {
        this.mode    = Mode.Page;
        this.shareImage = shareImage;
        this.target      = target;
        this.isShared = false;
        this.functionName = functionName;
        this.title        = title;
        this.shareText    = shareText;
        this.msg          = msg;
        this.share        = submit;
        this.close        = close;
        titleLabel.text   = title;
        msgLabel.text     = msg;
        closeButton.text  = close.label;
        shareButton.text   = submit.label;
        reiniWindow(controller);
        setContents();
        return this;
    }

    public override void iniWindow(WindowController controller) {
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<ShareWindowReceiver>());
    }

    public override void reiniWindow(WindowController controller) {
        base.iniWindow(target, functionName, this.controller, receiver);
    }

    public override void setWindow(UIPanel panel) {
        if (receiver == null) return;
        functionValue = close.functionID;

        ( (ShareWindowReceiver)receiver ).init(this);

        setFrame(title, Setting.ShareWindow.Height, close.functionID, panel);
 
        msgLabel = mLayout.setLabel( Setting.ShareWindow.Label.clone.set(msg).set(panel.transform) );
        tex = ThumbButton.Initialize(
            0,
            receiver.gameObject,
            "setShare",
			ThumbButton.Mode.PicShare,
            string.Empty,
            string.Empty,
			null,
            Setting.ColorSet.Blue.c,
            false,
            this.panel.transform,
            new Vector3(400.0f, 645.0f, 0.0f)
        );
            
        tex.transform.localScale = Setting.ShareWindow.Scale;

        // Practice, tutorial, adjust, automatic play and every Page-mode window show the plain
        // shared text. A Game-mode battle otherwise shows the rise that setShare will apply:
        // maxMoney 1000 with ShareBonus 1.5 gives (int)(1000 * 0.5) = 500.
        if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || 
            mResource.Game.mode == GameData.GameMode.Adjust || mResource.Game.isAutomatic != GameData.AutomaticMode.None)
        {
            setInfomationBox( Localization.Get("Shared") );
        } else {
            setInfomationBox( mode == Mode.Page ? Localization.Get("Shared") : 
               string.Format(Localization.Get("ShareBonus"), (int)( mResource.Game.battle.maxMoney*(Setting.Game.ShareBonus-1.0f) )) );
        }

        // Both buttons pass true here where the other windows pass false, and setAfterShow calls
        // setDisable(false) on them once the picture load has started.
        closeButton = GenericButton.Initialize(
            1,
            receiver.gameObject,
            "setClose",
            string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,
            close.label,
            null,
            GenericButton.Mode.MenuWindow,
            Setting.ColorSet.Red.c, 
            true,
            panel.transform,
            this.buttonPos+Setting.Window.Two.Button01
        );

        // shareButton stays null when this is skipped, which is why setAfterShow tests it before
        // enabling.
        if (share != null) shareButton = GenericButton.Initialize(
            2,
            receiver.gameObject,
            "setShare",
            string.IsNullOrEmpty(share.image) ? "ShareIcon" : share.image,
            share.label,
            null,
            GenericButton.Mode.BigMenuWindow,
            Setting.ColorSet.Green.c,
            true,
            panel.transform,
            this.buttonPos+Setting.Window.Two.Button02
        );

        wait = mLayout.setSpriteAnimation( Setting.ShareWindow.LoadingIcon.clone.set(panel.transform), 15, 
            Setting.ShareWindow.LoadingIcon.name, true );
    }

    /// <summary>
    /// In Page mode the cached image asset is dropped by name, and the coroutine waits on
    /// mUtil.CacheFileWait for its file in persistent data; Game mode calls mResource.Ad.initFree
    /// instead. In both modes a LoadTexture on the receiver's object loads the file (shareImage or
    /// ss02.png), and a SetLoadedImage binds it under the same name to the thumbnail background.
    /// </summary>
    public override System.Collections.IEnumerator setAfterShow() {
        closeButton.setDisable(false);

        if (mode == Mode.Page) {
            mResource.Asset.destroyImage( shareImage );

            yield return controller.StartCoroutine(
                mUtil.CacheFileWait( Application.persistentDataPath, mode == Mode.Page ? shareImage: "ss02.png" , 5.0f)
            );
        } else {
            mResource.Ad.initFree();
        }

		( (ShareWindowReceiver)receiver ).gameObject.AddComponent<LoadTexture>().init(
            mode == Mode.Page ? shareImage: "ss02.png", LoadTexture.getURL(LoadTexture.Type.LobiImage), 
            mode == Mode.Page ? shareImage: "ss02.png", mode == Mode.Page ? shareImage: "ss02.png", 
            Setting.ThumbButton.Image.scale, null, null,
            mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music), 
            false, Application.persistentDataPath
        );
		tex.bg.gameObject.AddComponent<SetLoadedImage>().init(mode == Mode.Page ? shareImage: "ss02.png", tex.bg);

        // When a Game-mode window is reopened after the bonus was already granted, it is marked
        // shared and shows the info box with a sound, so the pause handler will also act.
        if (mode == Mode.Game && mResource.Game.battle.isShareBonus ) {
            isShared = true;
            mResource.Audio.audioPlay("Quation");
            showInfomationBox();
        }

        yield return null; 
        if (shareButton != null) shareButton.setDisable(false);
        wait.gameObject.SetActive(false);
    }

    /// <summary>
    /// The talk key depends on the mode and the misses. With no miss it is FullComboPlay in
    /// practice, tutorial or automatic play and FullCombo otherwise; with any miss it is Clear or
    /// Win. Adjust is absent from this first test but present in the text and bonus tests below, so
    /// an adjust run picks FullCombo or Win yet uses the free text with play points.
    /// </summary>
    public void setShare() {
        mResource.Audio.audioPlay("Click01");
        string _share = string.Empty;
        isShared = true;
        if (mode == Mode.Game) {
            if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial 
                || mResource.Game.isAutomatic != GameData.AutomaticMode.None
            ) {
                if (mResource.Game.battle.numMiss < 1) {
                    _share = mParams.GetTalk("FullComboPlay", mResource.Game.me.talk);
                } else {
                    _share = mParams.GetTalk("Clear", mResource.Game.me.talk);
                }
            } else {
                if (mResource.Game.battle.numMiss < 1) {
                    _share = mParams.GetTalk("FullCombo", mResource.Game.me.talk);
                } else {
                    _share = mParams.GetTalk("Win", mResource.Game.me.talk);
                }
            }

            if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || 
                mResource.Game.mode == GameData.GameMode.Adjust || mResource.Game.isAutomatic != GameData.AutomaticMode.None)
            {
                _share = string.Format(Localization.Get("ShareTwitterTextFreeValue"), _share, mResource.Game.music.music.text.name,
                    mResource.Game.music.artist.text.name, Mathf.RoundToInt(mResource.Game.battle.playPoint));
            } else {
                _share = string.Format(Localization.Get("ShareTwitterTextValue"), _share, mResource.Game.music.music.text.name,
                    mResource.Game.music.artist.text.name, Mathf.RoundToInt(mResource.Game.me.life), Mathf.RoundToInt(mResource.Game.enemy.life));
            }

            // Only normal, non-automatic battles get the bonus, and the isShareBonus flag limits
            // it to once per battle. For example, maxMoney 1000 with ShareBonus 1.5 becomes 1500,
            // which matches the amount shown in the info box, and the game state is saved at once.
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && 
                mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
            {
                if( !mResource.Game.battle.isShareBonus) {
                    mResource.Game.battle.isShareBonus = true;
                    mResource.Game.battle.maxMoney =  (long) ( mResource.Game.battle.maxMoney*Setting.Game.ShareBonus );
                    gController.saveState(false, false);
                }
            }
            SocialConnector.Share(_share, Setting.www.ShareHomeURL, Application.persistentDataPath + "/ss02.png");
        } else {
            // Page mode shares the given text and the shareImage file from persistent data as they
            // are.
            _share = shareText;
            SocialConnector.Share(_share, Setting.www.ShareHomeURL, Application.persistentDataPath + "/" + shareImage);
        }
    }
}

/// <summary>
/// Relays the buttons' named callbacks to the window; init from setWindow must run before any of
/// them, because each one reads window.
/// </summary>
public class ShareWindowReceiver : WindowReceiver {

	ShareWindow window;

    public void init(ShareWindow window) {
        this.window = window;

    }

    public void setClose() {
        set(functionName, window.close.functionID);
    }

    public void setShare() {
        window.setShare();
    }

    /// <summary>
    /// Unity calls this when the app is paused and resumed, for instance while another app is in
    /// front. It acts only for a Game-mode window after sharing. isShared is not cleared here, so
    /// every later pause repeats the sound, the info box and the header update to maxMoney (cast to
    /// int). Every resume shows an ad unless the scene is on the smart path.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (window.mode != ShareWindow.Mode.Game || !window.isShared) return;

        if (pause) {
            window.gController.audio.Combo.Play();
            window.showInfomationBox();
            window.gController.header.updateCount(GameHeaderModule.Type.Point, (int)mResource.Game.battle.maxMoney); 
        } else {
            if (mResource.Instance.scene.isSmartPath) {
                return;
            }
            mResource.Ad.show();
        }
    }
}

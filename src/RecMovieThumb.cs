/*
 * Shows a window after play with a recorded-movie thumbnail, a message, an info box and close and
 * share buttons, and opens the recording SDK's share screens. setWindow builds the widgets and
 * gives the window to a RecMovieThumbReceiver, whose public methods the buttons call by name and
 * whose Update checks mResource.Game.isUpload every frame. setShow loads the screenshot, hides the
 * spinner and then calls setShare by itself. Once the upload flag is set, the receiver changes the
 * share label and grants the share bonus a single time per battle, guarded by battle.isShareBonus.
 */
using UnityEngine;

public class RecMovieThumb : Window {
    public bool       isLoadUse;
    public string     title;
    public string     msg;
    public string     thumbPath;
    public mButton    close;
    public mButton    share;
    public bool       isStart;
    public UILabel    msgLabel;
    public GenericButton closeButton;
    public GenericButton shareButton;
    public UISprite   thumbClick;
    public ThumbButton  tex;
    public GameController gController;
    public UISpriteAnimation wait;

    public RecMovieThumb( GameObject target, string functionName, string title, string msg, string thumbPath,
                          GameController gController, mButton share, mButton close) {
        this.target   = target;
        this.gController = gController;
        this.functionName = functionName;
        this.title        = title;
        this.msg          = msg;
        this.share        = share;
        this.close        = close;
        this.thumbPath    = thumbPath;
    }

    /// <summary>
    /// Reuses a window that setWindow has already built: the labels and buttons must exist, because
    /// their text is written before reiniWindow and setContents rebuild the contents from the new
    /// fields.
    /// </summary>
    public RecMovieThumb set(GameObject target, string functionName, string title, string msg, string thumbPath,
        GameController gController, mButton share, mButton close) {
        this.target   = target;
        this.gController = gController;
        this.functionName = functionName;
        this.title        = title;
        this.msg          = msg;
        this.share        = share;
        this.close        = close;
        this.thumbPath    = thumbPath;
        titleLabel.text   = title;
        msgLabel.text     = msg;
        shareButton.text  = share.label;
        closeButton.text  = close.label;
        reiniWindow(controller);
        setContents();
        return this;
    }

    public override void iniWindow(WindowController controller) {
        // A first initialisation makes a new GameObject carrying the receiver; reiniWindow passes
        // the existing receiver back instead, so repeated set calls keep one receiver.
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<RecMovieThumbReceiver>());
    }

    public override void reiniWindow(WindowController controller) {
        base.iniWindow(target, functionName, this.controller, receiver);
    }

    public override void setWindow(UIPanel panel) {
        // Nothing is built until a receiver exists. The close button's function id becomes
        // functionValue, the same id that setClose reports.
        if (receiver == null) return;
        functionValue = close.functionID;

        ( (RecMovieThumbReceiver)receiver ).init(this);

        setFrame(title, Setting.RecMovieThumb.Height, close.functionID, panel);

        msgLabel = mLayout.setLabel( Setting.RecMovieThumb.Label.clone.set(msg).set(panel.transform) );
        // The thumbnail is itself a button wired to the receiver's setShare, so tapping the
        // picture does the same as the share button.
        tex = ThumbButton.Initialize(
            0,
            receiver.gameObject,
            "setShare",
            ThumbButton.Mode.MovieShare,
            string.Empty,
            string.Empty,
            null,
            Setting.ColorSet.Blue.c,
            false,
            this.panel.transform,
            new Vector3(400.0f, 645.0f, 0.0f)
        );
        tex.transform.localScale = Setting.RecMovieThumb.Scale;
        // Practice, practice tutorial, adjust and any automatic play get only the plain shared
        // text. Otherwise a win shows how much money the share adds: with maxMoney 1000 and
        // ShareMovieBonus 1.5, (int)(1000 * 1.5) - 1000 = 500, the same rise that the receiver's
        // Update later applies to maxMoney.
        if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || 
                mResource.Game.mode == GameData.GameMode.Adjust || mResource.Game.isAutomatic != GameData.AutomaticMode.None)
        {
            setInfomationBox( Localization.Get("Shared") );
        } else {
            setInfomationBox(mResource.Game.battle.result == GameData.GameResult.WIN
                 ? string.Format(Localization.Get("ShareBonus"),
                (int)( mResource.Game.battle.maxMoney*Setting.Game.ShareMovieBonus ) - mResource.Game.battle.maxMoney)
                 : Localization.Get("Shared"));
        }

        // An empty image name on the mButton falls back to a default icon; the share button below
        // does the same.
        closeButton = GenericButton.Initialize(
            1,
            receiver.gameObject,
            "setClose",
            string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,
            close.label,
            null,
            GenericButton.Mode.MenuWindow,
            Setting.ColorSet.Red.c,
            false,
            panel.transform,
            this.buttonPos+Setting.Window.Two.Button01
        );

        shareButton = GenericButton.Initialize(
            2,
            receiver.gameObject,
            "setShare",
            string.IsNullOrEmpty(share.image) ? "ShareIcon" : share.image,
            share.label,
            null,
            GenericButton.Mode.BigMenuWindow,
            Setting.ColorSet.Green.c,
            false,
            panel.transform,
            this.buttonPos+Setting.Window.Two.Button02
        );

        wait = mLayout.setSpriteAnimation( Setting.RecMovieThumb.LoadingIcon.clone.set(panel.transform), 15, 
            Setting.RecMovieThumb.LoadingIcon.name, true );

        // This is set only after every widget is built; the early return on a missing receiver
        // leaves it false.
        isStart = true;
    }

    /// <summary>
    /// This coroutine loads the file ss01.png through LoadImage into persistent data and binds it
    /// to the thumbnail background under the same key. It then hides the spinner and opens sharing,
    /// with single-frame yields that spread these steps over separate frames.
    /// </summary>
    public override System.Collections.IEnumerator setShow() {
        yield return null; 

		controller.gameObject.AddComponent<LoadImage>().init(
            "ss01.png", LoadImage.getURL(LoadImage.Type.MusicThumb), "ss01.png", "ss01.png",
            Setting.ThumbButton.Image.scale, null, null,
            mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music), 
            false, Application.persistentDataPath
        );


		tex.bg.gameObject.AddComponent<SetLoadedImage>().init("ss01.png", tex.bg);

        yield return null; 
        wait.gameObject.SetActive(false);

        yield return null; 
        // Opens the share screen straight away, without waiting for a tap.
        setShare();
    }

    /// <summary>
    /// Once mResource.Game.isUpload is set, the SDK's play screen opens instead of the post screen.
    /// The post title takes the user name, music name, artist, level label and rounded score.
    /// Practice, practice tutorial and adjust use the free text and pass play points as the value.
    /// Other modes use the battle text with both players' names and rounded lives and pass the
    /// score; automatic play is not tested here, so it follows its game mode.
    /// </summary>
    public void setShare() {
        if (mResource.Game.isUpload) {
            Kayac.Lobi.SDK.LobiRecBridge.PresentLobiPlay();
        } else {
            Kayac.Lobi.SDK.LobiRecBridge.PresentLobiPost(string.Format(Localization.Get("ShareMovieTitle"),
                mResource.User.name,
                mResource.Game.music.music.text.name,
                mResource.Game.music.artist.text.name,
                GameData.GameLevelLabel[(int)mResource.Game.gameLevel],
                Mathf.RoundToInt(mResource.Game.battle.score)
            ),
            ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial 
                || mResource.Game.mode == GameData.GameMode.Adjust) ?
                    string.Format(Localization.Get("ShareMovieTextFree"),
                    mResource.Game.music.music.text.name,
                    mResource.Game.music.artist.text.name,
                    Mathf.RoundToInt( mResource.Game.battle.playPoint)
                ) :
                string.Format(Localization.Get("ShareMovieText"),
                mResource.Game.music.music.text.name,
                mResource.Game.music.artist.text.name,
                mResource.Game.me.name,
                Mathf.RoundToInt(mResource.Game.me.life),
                mResource.Game.enemy.name,
                Mathf.RoundToInt(mResource.Game.enemy.life)
            ),
            ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust) ? 
                    Mathf.RoundToInt(mResource.Game.battle.playPoint)
                    : Mathf.RoundToInt(mResource.Game.battle.score),
            mResource.Game.music.ID
            );
        }
    }
}


public class RecMovieThumbReceiver : WindowReceiver {

    /// <summary>
    /// Set by init from setWindow; Update does nothing while this, or its share button, is still
    /// null.
    /// </summary>
    RecMovieThumb window;

    public void init(RecMovieThumb window) {
        this.window = window;
    }

    /// <summary>
    /// Reports the close button's function id to the window's target through the base set method.
    /// </summary>
    public void setClose() {
        set(functionName, window.close.functionID);
    }

    public void setShare() {
        window.setShare();
    }

    /// <summary>
    /// Runs every frame. While isUpload holds, the share label reads the Confimation text;
    /// otherwise it is reset to the share button's own label on each frame. isShareBonus is set
    /// first, so the sound, the info box and the money rise happen once per battle. Only a won
    /// battle outside practice, tutorial, adjust and automatic play multiplies maxMoney: 1000 with
    /// a bonus of 1.5 becomes 1500, and the header point count is updated to match.
    /// </summary>
    void Update() {
        if (window == null || window.shareButton == null) return;

        if (mResource.Game.isUpload) {
            window.shareButton.text = Localization.Get("Confimation");
            if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || 
                mResource.Game.mode == GameData.GameMode.Adjust || mResource.Game.isAutomatic != GameData.AutomaticMode.None)
            {
                if( !mResource.Game.battle.isShareBonus) {
                    mResource.Game.battle.isShareBonus = true;
                    window.gController.audio.Combo.Play();
                    window.showInfomationBox();
                }
            } else {
                if( !mResource.Game.battle.isShareBonus) {
                    mResource.Game.battle.isShareBonus = true;
                    window.gController.audio.Combo.Play();
                    window.showInfomationBox();
                    if (mResource.Game.battle.result == GameData.GameResult.WIN) {
                        mResource.Game.battle.maxMoney =  (int) ( mResource.Game.battle.maxMoney*Setting.Game.ShareMovieBonus );
                        window.gController.header.updateCount(GameHeaderModule.Type.Point, (int)mResource.Game.battle.maxMoney); 
                    }
                }
            }

        } else {
            window.shareButton.text = window.share.label;
        }
    }
}

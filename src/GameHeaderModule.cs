/*
 * Builds the in-game header once and then deactivates it. The header's object is placed by the
 * portrait or landscape design and drawn over a background. The music title and artist are shown
 * in the free-play color in the Practice, PracticeTutorial and Adjust modes. A hidden REC label is
 * placed per mode, and a pause button targets the controller's setPauseWindow. Battle Tower adds a
 * treasure count, network play adds a connection icon, and a time label starts with placeholder
 * text. Landscape uses its own design set, with no background sprite, one combined title/artist
 * label and an extra back-key label box. updateCount and setShow have empty bodies, and setPause
 * forwards to the controller.
 */
using UnityEngine;

public class GameHeaderModule : mObject
{
    /// <summary>
    /// Passed into the design to name this module's GameObject.
    /// </summary>
    public string ModuleName = "GameHeaderModule";
    /// <summary>
    /// Accepted by updateCount, whose body is empty.
    /// </summary>
    public enum Type
    {
        Exp,
        Point,
        Score,
    }

    public	GameController		controller			=	null;
    public	Transform			parent				=	null;
    /// <summary>
    /// Created inactive in both orientations; its position depends on the game mode.
    /// </summary>
    public	UILabel				recLabel			=	null;
    /// <summary>
    /// Assigned only in landscape, so it stays null in portrait.
    /// </summary>
    public	KeyLabelBoxModule	keylabelBox			=	null;
    public	UISprite			networkIcon		=	null;	// 通信アイコン

    /// <summary>
    /// Starts as "--:-- / --:--" on its own panel, scaled to half width.
    /// </summary>
    public UILabel timeLabel = null;




    /// <summary>
    /// Creates a new GameObject with this component, stores controller and parent, and then builds
    /// the frame. setFrame depends on both fields, so the assignment order matters.
    /// </summary>
    public static GameHeaderModule Initialize (Transform transform, GameController controller)
    {
        GameObject	obj			=	new GameObject();
        GameHeaderModule	module		=	obj.AddComponent<GameHeaderModule>();

        module.controller			=	controller;
        module.parent				=	transform;

        module.setFrame();

        return module;
    }

    /// <summary>
    /// Creates every header element under controller.transform, then sets Started and deactivates
    /// the module's GameObject.
    /// </summary>
    public virtual void setFrame()
    {
        if (!mResource.Instance.scene.isLandscape)
        {
            // Portrait places this module's own GameObject using ModuleName and parent.
            mLayout.setObject(gameObject, Setting.Game.MusicInfomation.Design.clone.set(ModuleName).set(parent));
            if (mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.mode == GameData.GameMode.Adjust)
            {
                // In the three practice-style modes, the background uses FreePlayColor and both
                // labels switch to the Mono.e text color.
                mLayout.setSprite(Setting.Game.MusicInfomation.Background.clone.setStatic().set(Setting.Game.MusicInfomation.FreePlayColor).set(controller.transform));
                mLayout.setLabelWidth(1f, Setting.Game.MusicInfomation.Music.Title, mLayout.setLabel(Setting.Game.MusicInfomation.Music.Title.clone.setStatic().
                                                                                                 set(Setting.ColorSet.Mono.e).
                                                                                                 set("♪ " + mResource.Game.music.music.text.name).
                                                                                                 set(controller.transform)));
                mLayout.setLabelWidth(1f, Setting.Game.MusicInfomation.Music.Artist, mLayout.setLabel(Setting.Game.MusicInfomation.Music.Artist.clone.setStatic().
                                                                                                  set(Setting.ColorSet.Mono.e).
                                                                                                  set(mResource.Game.music.artist.text.name).
                                                                                                  set(controller.transform)));
            }
            else
            {
                mLayout.setSprite(Setting.Game.MusicInfomation.Background.clone.setStatic().set(controller.transform));
                mLayout.setLabelWidth(1f, Setting.Game.MusicInfomation.Music.Title, mLayout.setLabel(Setting.Game.MusicInfomation.Music.Title.clone.setStatic().
                                                                                                 set("♪ " + mResource.Game.music.music.text.name).
                                                                                                 set(controller.transform)));
                mLayout.setLabelWidth(1f, Setting.Game.MusicInfomation.Music.Artist, mLayout.setLabel(Setting.Game.MusicInfomation.Music.Artist.clone.setStatic().
                                                                                                  set(mResource.Game.music.artist.text.name).
                                                                                                  set(controller.transform)));
            }
            if (mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.mode == GameData.GameMode.Adjust)
            {
                // REC uses FreePlayPosition in the practice-style modes, BattleTowerPosition in
                // Battle Tower, and the design default otherwise.
                recLabel	=	mLayout.setLabel(Setting.Game.MusicInfomation.Rec.clone.set(Setting.Game.MusicInfomation.FreePlayPosition).set(controller.transform).set("● REC").set(false));
            }
            else if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            {
                recLabel	=	mLayout.setLabel(Setting.Game.MusicInfomation.Rec.clone.set(controller.transform).set(Setting.Game.MusicInfomation.BattleTowerPosition).set("● REC").set(false));
            }
            else
            {
                recLabel	=	mLayout.setLabel(Setting.Game.MusicInfomation.Rec.clone.set(controller.transform).set("● REC").set(false));
            }
            // The button targets the controller's GameObject with the method name "setPauseWindow"
            // and sits at (350, 480). The next line pushes it 150 units along negative z.
            GenericButton	pause	=	GenericButton.Initialize(0, controller.gameObject, "setPauseWindow", "PauseIcon", null, null, GenericButton.Mode.Pause,
                                                                 Setting.ColorSet.Yellow.b, false, controller.transform, new Vector3(350, 480, 0));
            pause.transform.localPosition	+=	new Vector3(0, 0, -150);

            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            {
                GameObject	treasure	=	mLayout.setObject(Setting.Game.MusicInfomation.Treasure.Design.clone.set(controller.transform));
                // The label shows the number of entries in mResource.Tower.item.
                mLayout.setLabel(Setting.Game.MusicInfomation.Treasure.Label.clone.set("" + mResource.Tower.item.Count).set(treasure.transform));
                mLayout.setSprite(Setting.Game.MusicInfomation.Treasure.Icon.clone.set(treasure.transform));
            }

            // 通信アイコン (ネットワーク通信時、画面上部表示)
            if (mResource.Game.network.isNetwork)
            {
                // The connection icon is created only during network play and stays null
                // otherwise.
                networkIcon = mLayout.setSprite(Setting.Game.MusicInfomation.Network.Icon.clone.set(controller.transform).set(Setting.Game.MusicInfomation.Network.Connect));
            }
            // The time label gets its own panel named "TimePanel" under the controller, with -5
            // passed as the third argument.
            UIPanel	timePanel	=	mLayout.setPanel("TimePanel", controller.transform, -5);
            timeLabel	=	mLayout.setLabel(Setting.Game.MusicInfomation.Time.clone.set("--:-- / --:--").set(timePanel.transform));
            // Halving only the x scale narrows the time text horizontally.
            timeLabel.transform.localScale	=	new Vector3(0.5f, 1, 1);
        }
        else
        {
            // Landscape uses the landscape design set and draws no background sprite.
            mLayout.setObject(gameObject, Setting.Game.MusicInfomationLandscape.Design.clone.set(ModuleName).set(parent));

            if (mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.mode == GameData.GameMode.Adjust)
            {
                // Landscape shows title and artist in one label joined by " / ", recolored in the
                // practice-style modes.
                mLayout.setLabelWidth(1f, Setting.Game.MusicInfomationLandscape.Music.Title, mLayout.setLabel(Setting.Game.MusicInfomationLandscape.Music.Title.clone.setStatic().
                                                                                                          set(Setting.ColorSet.Mono.e).
                                                                                                          set("♪ "+mResource.Game.music.music.text.name + " / " + mResource.Game.music.artist.text.name).
                                                                                                          set(controller.transform)));
            }
            else
            {
                mLayout.setLabelWidth(1f, Setting.Game.MusicInfomationLandscape.Music.Title, mLayout.setLabel(Setting.Game.MusicInfomationLandscape.Music.Title.clone.setStatic().
                                                                                                          set("♪ "+mResource.Game.music.music.text.name + " / " + mResource.Game.music.artist.text.name).
                                                                                                          set(controller.transform)));

            }
            if (mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.mode == GameData.GameMode.Adjust)
            {
                // The REC positions follow the same mode rules as portrait, using the landscape
                // positions.
                recLabel	=	mLayout.setLabel(Setting.Game.MusicInfomationLandscape.Rec.clone.set(Setting.Game.MusicInfomationLandscape.FreePlayPosition).set(controller.transform).set("● REC").set(false));
            }
            else if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            {
                recLabel	=	mLayout.setLabel(Setting.Game.MusicInfomationLandscape.Rec.clone.set(controller.transform).set(Setting.Game.MusicInfomationLandscape.BattleTowerPosition).set("● REC").set(false));
            }
            else
            {
                recLabel	=	mLayout.setLabel(Setting.Game.MusicInfomationLandscape.Rec.clone.set(controller.transform).set("● REC").set(false));
            }
            // The landscape pause button sits at (545, 180) and is pushed back 150 units along
            // negative z, like the portrait one.
            GenericButton	pause	=	GenericButton.Initialize(0, controller.gameObject, "setPauseWindow", "PauseIcon", null, null, GenericButton.Mode.Pause,
                                                                 Setting.ColorSet.Yellow.b, false, controller.transform, new Vector3(545, 180, 0));
            pause.transform.localPosition	+=	new Vector3(0, 0, -150);

            // A mini key label with the localized "Button_Back" text is placed at (945, 525).
            keylabelBox	=	KeyLabelBoxModule.Initialize(Localization.Get("Button_Back"), KeyLabelBoxModule.Mode.Mini, controller.transform, new Vector3(945, 525, 0));
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            {
                GameObject	treasure	=	mLayout.setObject(Setting.Game.MusicInfomationLandscape.Treasure.Design.clone.set(controller.transform));
                mLayout.setLabel(Setting.Game.MusicInfomationLandscape.Treasure.Label.clone.set("" + mResource.Tower.item.Count).set(treasure.transform));
                mLayout.setSprite(Setting.Game.MusicInfomationLandscape.Treasure.Icon.clone.set(treasure.transform));
            }

            // 通信アイコン (ネットワーク通信時、画面上部表示)
            if (mResource.Game.network.isNetwork)
            {
                networkIcon	=	mLayout.setSprite(Setting.Game.MusicInfomationLandscape.Network.Icon.clone.set(controller.transform).set(Setting.Game.MusicInfomationLandscape.Network.Connect));
            }

            UIPanel	timePanel	=	mLayout.setPanel("TimePanel", controller.transform, -5);
            timeLabel	=	mLayout.setLabel(Setting.Game.MusicInfomationLandscape.Time.clone.set("--:-- / --:--").set(timePanel.transform));
            timeLabel.transform.localScale	=	new Vector3(0.5f, 1, 1);

        }



        // Everything is built first, and then the object is deactivated, so the header stays
        // hidden after setFrame.
        Started = true;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The body is empty, so calls change nothing.
    /// </summary>
    public void updateCount(Type type, float next)
    {
    }

    /// <summary>
    /// Forwards the pause request to the controller's keyDownBack.
    /// </summary>
    public void setPause()
    {
        controller.keyDownBack();
    }
    
    /// <summary>
    /// Virtual with an empty body; setFrame has already set Started.
    /// </summary>
    public virtual void setShow()
    {
    }
}

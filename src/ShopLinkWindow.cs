/*
 * Shows a music thumbnail with a message and close and buy buttons, and reports the user's choice
 * through a receiver. setWindow builds the widgets and gives the window to a
 * ShopLinkWindowReceiver. The thumbnail and the buy button both call its setBuy, which reports the
 * buy button's function id, while setClose reports the close id. setShow then loads the thumbnail
 * keyed by musicID and hides the spinner a frame later.
 */
using UnityEngine;
using System.Collections;

public class ShopLinkWindow : Window {

    public bool       isLoadUse;
    public string     title;
    public string     msg;
    /// <summary>
    /// Used as the image name, the cache file name and the display key for the thumbnail.
    /// </summary>
    public string musicID;
    public string     thumbPath;
    public mButton    close;
    public mButton    buy;
    public UILabel    msgLabel;
    public GenericButton closeButton;
    public GenericButton buyButton;
    public ThumbButton  tex;
    public UISpriteAnimation wait;

    public ShopLinkWindow( GameObject target, string functionName, string title, string msg, string musicID,
                      mButton buy, mButton close) {
        this.target      = target;
        this.functionName = functionName;
        this.title        = title;
        this.musicID      = musicID;
        this.msg          = msg;
        this.buy          = buy;
        this.close        = close;
    }

    /// <summary>
    /// Needs a window that setWindow has already built, because its labels and buttons are written
    /// before reiniWindow and setContents rebuild it.
    /// </summary>
    public ShopLinkWindow set( GameObject target, string functionName, string title, string msg,
                         string musicID, mButton buy, mButton close) {
        this.target      = target;
        this.musicID      = musicID;
        this.functionName = functionName;
        this.title        = title;
        this.msg          = msg;
        this.buy          = buy;
        this.close        = close;
        titleLabel.text   = title;
        msgLabel.text     = msg;
        closeButton.text  = close.label;
        buyButton.text     = buy.label;
        reiniWindow(controller);
        setContents();
        return this;
    }

    /// <summary>
    /// Swaps only the music and rebuilds, keeping the current title, message and buttons.
    /// </summary>
    public ShopLinkWindow set(string musicID) {
        this.musicID       = musicID;
        reiniWindow(controller);
        setContents();
        return this;
    }

    public override void iniWindow(WindowController controller) {
       base.iniWindow(target, functionName, controller, new GameObject().AddComponent<ShopLinkWindowReceiver>());
    }

    public override void reiniWindow(WindowController controller) {
        base.iniWindow(target, functionName, this.controller, receiver);
    }

    public override void setWindow(UIPanel panel) {
        if (receiver == null) return;
        // The close id is the starting functionValue, as in the other windows.
        functionValue = close.functionID;

        ( (ShopLinkWindowReceiver)receiver ).init(this);

        setFrame(title, Setting.ShopLinkWindow.Height, close.functionID, panel);
 
        msgLabel = mLayout.setLabel( Setting.ShopLinkWindow.Label.clone.set(msg).set(panel.transform) );
        // The thumbnail calls setBuy, so tapping the picture acts like the buy button.
        tex = ThumbButton.Initialize(
            0,
            receiver.gameObject,
            "setBuy",
			ThumbButton.Mode.PicShare,
            string.Empty,
            string.Empty,
			null,
            Setting.ColorSet.Blue.c,
            false,
            this.panel.transform,
            new Vector3(400.0f, 645.0f, 0.0f)
        );
            
        tex.transform.localScale = Setting.ShopLinkWindow.Scale;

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

        buyButton = GenericButton.Initialize(
            2,
            receiver.gameObject,
            "setBuy",
            string.IsNullOrEmpty(buy.image) ? "ShopIcon" : buy.image,
            buy.label,
            null,
            GenericButton.Mode.BigMenuWindow,
            Setting.ColorSet.Green.c,
            false,
            panel.transform,
            this.buttonPos+Setting.Window.Two.Button02
        );

        wait = mLayout.setSpriteAnimation( Setting.ShopLinkWindow.LoadingIcon.clone.set(panel.transform), 15, 
            Setting.ShopLinkWindow.LoadingIcon.name, true );
    }

    /// <summary>
    /// LoadImage on the controller's object fetches musicID from the music thumbnail URL and passes
    /// the music alternative image. SetLoadedImage then shows it on the thumbnail background under
    /// the same key, and the spinner is hidden after one frame.
    /// </summary>
    public override System.Collections.IEnumerator setShow() {

		controller.gameObject.AddComponent<LoadImage>().init(
            musicID, LoadImage.getURL(LoadImage.Type.MusicThumb), musicID, musicID,
            Setting.ThumbButton.Image.scale, null,
            mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)
        );


		tex.bg.gameObject.AddComponent<SetLoadedImage>().init(musicID, tex.bg);

        yield return null; 
        wait.gameObject.SetActive(false);
    }
}

public class ShopLinkWindowReceiver : WindowReceiver {

	ShopLinkWindow window;

    /// <summary>
    /// Must run before either handler, because both read window.
    /// </summary>
    public void init(ShopLinkWindow window) {
        this.window = window;

    }

    public void setClose() {
        set(functionName, window.close.functionID);
    }

    /// <summary>
    /// Reports the buy button's function id through the base set method, using the window's
    /// function name.
    /// </summary>
    public void setBuy() {
        set(functionName, window.buy.functionID);
    }

}

/*
 * Shows a review prompt with a picture, a message and close and review buttons. Tapping the
 * picture or the review button opens the review URL and saves when the user last reviewed.
 * setShare calls update with an id, and setUpdate checks it and queues setReload on the load
 * thread. setReload writes the time and the user record, and setReshow re-enables the window and
 * closes it through the receiver with the close button's id. Failures go to the main thread slot
 * as an Error coroutine.
 */
using UnityEngine;
using System.Collections;
using System;

public class ReviewWindow : Window {

    /// <summary>
    /// Page is the only value, and every constructor and set call assigns it.
    /// </summary>
    public enum Mode {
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
    public bool isShared;
    public UISpriteAnimation wait;
    public string shareText;

    /// <summary>
    /// The submit button is kept in the share field, so the share button and setShare both act on
    /// it.
    /// </summary>
    public ReviewWindow( GameObject target, string functionName, string title, string msg, string shareText,
                           mButton submit, mButton close) {
        this.mode    = Mode.Page;
        this.target      = target;
        this.isShared = false;
        this.functionName = functionName;
        this.title        = title;
        this.shareText    = shareText;
        this.msg          = msg;
        this.share        = submit;
        this.close        = close;
    }

    /// <summary>
    /// Needs a window that setWindow has already built, because its labels and buttons are written
    /// before the rebuild.
    /// </summary>
    public ReviewWindow set( GameObject target, string functionName, string title, string msg, string shareText,
                           mButton submit, mButton close) {
        this.mode    = Mode.Page;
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
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<ReviewWindowReceiver>());
    }

    public override void reiniWindow(WindowController controller) {
        base.iniWindow(target, functionName, this.controller, receiver);
    }

    public override void setWindow(UIPanel panel) {
        if (receiver == null) return;
        functionValue = close.functionID;

        ( (ReviewWindowReceiver)receiver ).init(this);

        setFrame(title, Setting.ReviewWindow.Height, close.functionID, panel);
 
        msgLabel = mLayout.setLabel( Setting.ReviewWindow.Label.clone.set(msg).set(panel.transform) );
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
            
        tex.transform.localScale = Setting.ReviewWindow.Scale;

        // The info box text is fixed to the Reviewed message, with no game-mode test.
        setInfomationBox( Localization.Get("Reviewed") );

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
            string.IsNullOrEmpty(share.image) ? "EditIcon" : share.image,
            share.label,
            null,
            GenericButton.Mode.BigMenuWindow,
            Setting.ColorSet.Green.c,
            false,
            panel.transform,
            this.buttonPos+Setting.Window.Two.Button02
        );

        wait = mLayout.setSpriteAnimation( Setting.ReviewWindow.LoadingIcon.clone.set(panel.transform), 15, 
            Setting.ReviewWindow.LoadingIcon.name, true );
    }

    /// <summary>
    /// Starts loading Review.png from the advertise thumbnail URL, passing the music alternative
    /// image, and binds it under the same key to the thumbnail background. The spinner is hidden
    /// one frame later.
    /// </summary>
    public override System.Collections.IEnumerator setShow() {

		controller.gameObject.AddComponent<LoadImage>().init(
            "Review.png", LoadImage.getURL(LoadImage.Type.AdvertiseThumb), "Review.png", "Review.png",
            Setting.ThumbButton.Image.scale, null,
            mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)
        );
		tex.bg.gameObject.AddComponent<SetLoadedImage>().init("Review.png", tex.bg);

        yield return null; 
        wait.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the store review page, then runs the update path so the review time is saved.
    /// </summary>
    public void setShare() {

        mResource.Audio.audioPlay("Click01");
        isShared = true;
        Application.OpenURL(Setting.www.GooglePlayReviewURL);
        // Passes a non-empty id so setUpdate runs the save path.
        this.update("Review");  
    }


    /// <summary>
    /// A null or empty id schedules an error on the main thread and saves nothing. Otherwise window
    /// input is disabled and setReload is queued in the load thread slot.
    /// </summary>
    public override void setUpdate(string id) {
        if (string.IsNullOrEmpty(id)) {
            mResource.Thread.main = Error( Localization.Get("Payment Invalid") );
            return;
        }
        mResource.Instance.DisableWindow(true);
        mResource.Thread.load = setReload(id);
    }

    /// <summary>
    /// The save runs inside try, so an exception from the time conversion or from User.Update ends
    /// the coroutine. The exception's message is then looked up as a localisation key for the
    /// error. setReloadEnd is queued only while isError is still false.
    /// </summary>
    protected override IEnumerator setReload(string id) {
        try {
            mResource.User.lastReview = mUtil.DateTime2UnixTime(DateTime.UtcNow);
            mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
        } catch (Exception e) {
            mResource.Thread.main = Error( Localization.Get( e.Message ) );
            yield break;
        }

        if (!isError) {
            mResource.Thread.main = setReloadEnd(id);
        }
    }

    /// <summary>
    /// EnableWindow balances the DisableWindow call made in setUpdate, and the receiver then closes
    /// the window with the close button's function id.
    /// </summary>
    protected override IEnumerator setReshow(string id) {

        mResource.Instance.EnableWindow(false);
        ( (ReviewWindowReceiver)receiver ).setClose();
        yield return null;
    }
}

/// <summary>
/// Target of the buttons' named callbacks; init must run before either handler, because both read
/// the window.
/// </summary>
public class ReviewWindowReceiver : WindowReceiver {

	ReviewWindow window;

    public void init(ReviewWindow window) {
        this.window = window;

    }

    /// <summary>
    /// setReshow also calls this after the save, so closing after a review reports the same id as
    /// the close button.
    /// </summary>
    public void setClose() {
        set(functionName, window.close.functionID);
    }

    public void setShare() {
        window.setShare();
    }

}

/*
 * Shows a short banner window that slides in from the right, plays a sound, holds for a set time
 * and then closes itself with the back button's function ID. setWindow must run first: it builds
 * the label and a background texture and prewarms the slide effect that setShow plays. Once init
 * has linked the receiver component to the window, it scrolls that texture sideways every frame.
 * isPlaying and isFinish track the show from start to exit.
 */
using UnityEngine;
using System.Collections;

public class ChallengeWindow : Window {
    public bool isLoadUse;

    public bool isPlaying;

    public bool isFinish;

    public mButton back;

    public EffectController<MoveDirection> fadeIn;
	protected UILabel challenge;
	public UITexture challengeBG;
	public ChallengeWindow (GameObject target, string functionName, mButton back) {
		this.target = target;
		this.functionName = functionName;
		this.back = back;
	}
	
	public override void iniWindow(WindowController controller) {
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<ChallengeWindowReceiver>());
	}
	public override void reiniWindow(WindowController controller) {
		// reiniWindow ignores its argument and reuses this.controller and the existing receiver
		// instead of creating a new one.
		base.iniWindow(target, functionName, this.controller, receiver);
	}
    public override void setWindow(UIPanel panel) {
		// Without a receiver nothing is built and fadeIn stays unset, and setShow depends on it.
		if ( receiver == null ) {
			return;
		}
		((ChallengeWindowReceiver)receiver).init(this);
		setFrame(panel);
		functionValue = back.functionID;
		// Back input and controller sound stay off for the whole banner; nothing in this class
		// turns them back on.
		controller.disableBack = true;
		controller.isSound = false;
		challenge = mLayout.setLabelWidth(1f,
                                          Setting.ChallengeWindow.Text,
                                          mLayout.setLabel(Setting.ChallengeWindow.Text.clone
                                                           .set(this.panel.transform)
                                                           .set("CHALLENGE"))
                                          );
		challengeBG = mLayout.setTexture(Setting.ChallengeWindow.Background.clone.set(this.panel.transform)
                                                               .set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed))
                                                               .set(Setting.ColorSet.Blue.c));
        // The window is placed at the same point the slide starts from, so it does not jump when
        // the effect begins.
        controller.transform.localPosition = mLayout.Right;
		challenge.transform.localEulerAngles = Setting.ChallengeWindow.Angle;

		fadeIn = EffectController<MoveDirection>.Prewarm(
			mResource.Instance.rootPanel.gameObject, "GameInfoWindow",
			new MoveDirection(mLayout.Right, Vector3.zero, mTransform.EASETYPE.BACK_OUT),
			new EffectController.EffectOption[] {EffectController.EffectOption.Manual}
		);
    }
    public override IEnumerator setShow() {
		isPlaying = true;
		isFinish = false;
		mResource.Audio.audioPlay("Challenge");
		mResource.Status.unset(Setting.Flag.Control.EnableWindow);
		fadeIn.Play(controller.gameObject, controller.transform, 500, fadeIn.clone);
        while(fadeIn.next) {yield return null;}
		// Holds the banner for the configured time after the slide ends, then closes it.
		yield return Setting.ChallengeWindow.AnimationTime;
		exit();
	}
	/// <summary>
	/// exit is public, so it can end the banner before the hold finishes; it clears the same flag
	/// and sets the end state either way.
	/// </summary>
	public void exit() {
        mResource.Status.unset(Setting.Flag.Control.EnableWindow);
        isPlaying = false;
        isFinish  = true;
        // Z 0
        mResource.Instance.rootPanel.transform.localPosition = Vector3.zero;
		controller.shutdown(target, functionName, back.functionID);
	}
}

public class ChallengeWindowReceiver : WindowReceiver {
	ChallengeWindow window;
	public void init(ChallengeWindow window) {
		this.window = window;
	}
	public void setClose() {
		set(functionName, window.back.functionID);
	}
	void Update () {
		// Update runs every frame, but does nothing until init has linked a window and setWindow
		// has created its texture.
		if ( window == null || window.challengeBG == null ) {
			return;
		}
		// The horizontal UV offset grows by UVMoveX each frame with no time scaling; at, say, 0.01
		// per frame, the texture shifts one full width every 100 frames, so scroll speed follows
		// the frame rate.
		window.challengeBG.uvRect = new Rect(window.challengeBG.uvRect.x + Setting.Common.Repeatile.UVMoveX,
											 window.challengeBG.uvRect.y, 
											 window.challengeBG.uvRect.width,
											 window.challengeBG.uvRect.height);
	}
}

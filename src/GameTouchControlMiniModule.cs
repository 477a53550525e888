/*
 * Per-note touch zone: this component is added to an existing object, bound to one score entry
 * through Enable, and forwards presses, releases and qualifying swipes on its collider to the
 * controller's groove clickProcess, together with the current tick. Initialize must run before
 * Enable, because setFrame is what assigns the collider that Enable resizes. setFrame and Disable
 * switch the object off with disableScore. isClick tracks a held press, and isClicked marks that a
 * swipe has already been judged for this binding.
 */
using UnityEngine;

public class GameTouchControlMiniModule : mObject {

    public GameController controller;
    public UnityEngine.Transform parent;
    public int number;
    public bool isClick;
    public bool isClicked;
    /// <summary>
    /// Touch captured on press; its pos is read again on release, and a null here makes both
    /// handlers send a zero position.
    /// </summary>
    public UICamera.MouseOrTouch touch;

    /// <summary>
    /// Index into mResource.Game.me.score.mdata of the note this zone answers for; a negative value
    /// makes both input handlers ignore input.
    /// </summary>
    public int seq;

    public GrooveScoreModule groove;

    public string ModuleName = "GameTouchControlMiniModule";
    public BoxCollider collider;

    public static GameTouchControlMiniModule Initialize(GameObject target, int number, UnityEngine.Transform transform, GameController controller)
    {
        GameObject g = target;

        GameTouchControlMiniModule module = g.AddComponent<GameTouchControlMiniModule>();
        module.controller = controller;
        module.parent = transform;
        module.number = number;
        module.setFrame();

        return module;
    }

    public virtual void setFrame()
    {
        // The collider starts at unit size with no offset, and Enable later sets its real size and
        // center.
        seq = 0;
        if (mResource.Instance.scene.isLandscape)
        {
            this.collider = mLayout.AddWidgetCollider(this.gameObject, Vector3.one, new Vector3(0f, 0f, 0f));
        }
        else
        {
            this.collider = mLayout.AddWidgetCollider(this.gameObject, Vector3.one, new Vector3(0f, 0f, 0f));
        }
        // The zone stays switched off until Enable binds it to a note.
        mUtil.disableScore(cachedGameObject);
    }

    public void Enable(int n, int number, float depth, GrooveScoreModule groove)
    {
        this.seq = n;
        this.isClick = false;
        this.isClicked = false;
        this.number = number;
        this.groove = groove;

        if (mResource.Instance.scene.isLandscape)
        {
            // Size and center come from the current orientation's tables, indexed by lane number;
            // subtracting depth shifts the center along z, so depth 2 turns a table z of 0 into
            // -2.
            this.collider.size = Setting.Game.TouchControlLandscape.AreaSize[this.number];
            this.collider.center = Setting.Game.TouchControlLandscape.AreaPosition[this.number] + new Vector3(0, 0, -depth);
        }
        else
        {
            this.collider.size = Setting.Game.TouchControl.AreaSize[this.number];
            this.collider.center = Setting.Game.TouchControl.AreaPosition[this.number] + new Vector3(0, 0, -depth);
        }
        mUtil.enableScore(cachedGameObject);
    }

    public void Disable()
    {
        mUtil.disableScore(cachedGameObject);
    }

    void OnDrag(Vector2 delta)
    {
        // A swipe counts only during a press this zone recorded, and only if no earlier swipe in
        // that press has already cleared isClick.
        if (!isClick)
            return;

        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
            return;

        if (this.groove == null || this.seq < 0 || this.number < 0)
            return;

        if (mResource.Status.chk(Setting.Flag.State.GamePause) || !mResource.Status.chk(Setting.Flag.Control.EnableGame))
            return;

        // Only flick notes, or notes wrapped as supporting flick, react to dragging.
        if (mResource.Game.me.score.mdata[this.seq].type != MusicScoreData.Type.Flick
            && mResource.Game.me.score.mdata[this.seq].wapperType != MusicScoreData.WrapperType.SupportFlick)
            return;


        // judgeSwipe checks the note's required direction against the note object's beforeClick
        // value and the current touch position in layout coordinates.
        if (MusicScoreData.judgeSwipe(mResource.Game.me.score.mdata[this.seq].getDirection(), mResource.Game.me.score.mdata[this.seq].obj.beforeClick, mLayout.input(UICamera.currentTouch.pos)))
        {
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox || this.touch == null)
            {
                // Because of the isClick guard above, the press flag sent in this branch is true
                // with a zero position; the other branch sends false with the touch position.
                this.controller.groove.clickProcess(this.seq, mResource.Time.tick, this.number, this.isClick, Vector2.zero);
            }
            else
            {
                this.controller.groove.clickProcess(this.seq, mResource.Time.tick, this.number, false, mLayout.input(UICamera.currentTouch.pos));
            }
            // Clearing isClick ignores further drags in the same press, and the later release in
            // OnPress still reports false.
            isClick = false;
            isClicked = true;
        }
    }

    void OnPress(bool isDown)
    {
        if (this.groove == null || this.seq < 0 || this.number < 0)
            return;

        if (mResource.Status.chk(Setting.Flag.State.GamePause) || !mResource.Status.chk(Setting.Flag.Control.EnableGame))
            return;

        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
            return;

        // Press and release each call clickProcess with the current tick, passing isDown through
        // as the press flag.
        if (isDown)
        {
            this.isClick = true;
            // Stored so the release can report the position of the touch that started the press.
            this.touch = UICamera.currentTouch;

            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox || this.touch == null)
            {
                this.controller.groove.clickProcess(this.seq, mResource.Time.tick, this.number, isDown, Vector2.zero);
            }
            else
            {
                this.controller.groove.clickProcess(this.seq, mResource.Time.tick, this.number, isDown, mLayout.input(this.touch.pos));
            }
        }
        else
        {
            this.isClick = false;
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox || this.touch == null)
            {
                this.controller.groove.clickProcess(this.seq, mResource.Time.tick, this.number, isDown, Vector2.zero);
            }
            else
            {
                this.controller.groove.clickProcess(this.seq, mResource.Time.tick, this.number, isDown, mLayout.input(this.touch.pos));
            }
        }
    }
}

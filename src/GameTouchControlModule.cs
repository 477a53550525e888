/*
 * Lane button: Initialize creates its own object, and setFrame lays it out from the orientation's
 * design, size and position tables and adds a collider. Touch presses, keys polled in Update, the
 * public Press and ClickTimer all go through OnPress, which reports to controller.groove.click.
 * isClick records whether the lane is held and decides what each OnPress call sends. Every path is
 * ignored while paused, while the game-enable flag is off, or in any automatic mode.
 */
using UnityEngine;

public class GameTouchControlModule : mObject {

    public GameController controller;
    public UnityEngine.Transform parent;
    /// <summary>
    /// Lane index; it selects the layout table entries and, in getKeyCode, the keys that drive this
    /// lane, and only lanes 0, 1 and 2 have keys.
    /// </summary>
    public int number;
    /// <summary>
    /// True while the lane is held; OnPress branches on this value rather than on its isDown
    /// argument.
    /// </summary>
    public bool isClick;
    public UICamera.MouseOrTouch touch;

    public string ModuleName = "GameTouchControlModule";

    public static GameTouchControlModule Initialize(int number, UnityEngine.Transform transform, GameController controller)
    {
        GameObject g = new GameObject();

        GameTouchControlModule module = g.AddComponent<GameTouchControlModule>();
        module.controller = controller;
        module.parent = transform;
        module.number = number;
        module.setFrame();

        return module;
    }

    public virtual void setFrame()
    {
        if (!mResource.Instance.scene.isLandscape)
        {
            // Portrait and landscape use separate tables, both indexed by lane number, for size
            // and position.
            mLayout.setObject(this.gameObject, Setting.Game.TouchControl.Design.clone
                  .set(ModuleName)
                  .set(parent)
                  .set(new mScale(Setting.Game.TouchControl.AreaSize[number]))
                  .set(Setting.Game.TouchControl.AreaPosition[number])
                    );
        }
        else
        {

            mLayout.setObject(this.gameObject, Setting.Game.TouchControlLandscape.Design.clone
                 .set(ModuleName)
                 .set(parent)
                 .set(new mScale(Setting.Game.TouchControlLandscape.AreaSize[number]))
                 .set(Setting.Game.TouchControlLandscape.AreaPosition[number])
                   );
        }

        // The collider uses unit size with a z offset of 500 relative to the object.
        mLayout.AddWidgetCollider(this.gameObject, Vector3.one, new Vector3(0f, 0f, 500f));

        this.isClick = false;
    }

    void OnPress(bool isDown)
    {
        if (mResource.Status.chk(Setting.Flag.State.GamePause) || !mResource.Status.chk(Setting.Flag.Control.EnableGame))
            return;

        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
            return;


        // When the lane is not held, the call starts a hold and sends true, whatever isDown is.
        if (!this.isClick)
        {
            this.isClick = true;
            this.touch = UICamera.currentTouch;

            // SmartTVBox mode or a missing touch sends a zero position; otherwise mLayout.input
            // converts the touch position.
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox || this.touch == null)
            {
                this.controller.groove.click(this.number, this.isClick, Vector2.zero);
            }
            else
            {
                this.controller.groove.click(this.number, this.isClick, mLayout.input(this.touch.pos));
            }
        }
        else if (this.isClick)
        {
            // When the lane is held, the hold is always released first, and if isDown is true a
            // new hold follows at once: a held lane given OnPress(true) sends click(n,false) and
            // then click(n,true).
            this.isClick = false;

            // The release reports the position of the touch stored when the hold began.
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox || this.touch == null)
            {
                this.controller.groove.click(this.number, this.isClick, Vector2.zero);
            }
            else
            {
                this.controller.groove.click(this.number, this.isClick, mLayout.input(this.touch.pos));
            }
            if (isDown)
            {
                this.isClick = true;
                this.touch = UICamera.currentTouch;

                if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox || this.touch == null)
                {
                    this.controller.groove.click(this.number, this.isClick, Vector2.zero);
                }
                else
                {
                    this.controller.groove.click(this.number, this.isClick, mLayout.input(this.touch.pos));
                }
            }
        }
    }

    /// <summary>
    /// Lets other code drive the lane through the same guards and hold logic as a touch.
    /// </summary>
    public void Press(bool press)
    {
        this.OnPress(press);
    }


    /// <summary>
    /// Polls keys each frame; if a key goes down and up in the same frame, the press is handled
    /// before the release.
    /// </summary>
    void Update()
    {
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
            return;

        if (this.getKeyCode(true))
        {
            this.OnPress(true);
        }
        if (this.getKeyCode(false))
        {
            this.OnPress(false);
        }
    }

    /// <summary>
    /// Returns whether a key mapped to this lane went down this frame (isDown true) or went up this
    /// frame (isDown false).
    /// </summary>
    public bool getKeyCode(bool isDown)
    {
        if (isDown)
        {
            // On SmartTVBox, lanes 0 to 2 use arrow keys and joystick buttons and return here, so
            // the number keys below apply only in other modes; lane 1 answers to both the up and
            // down arrows.
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox)
            {

                if (this.number == 0)
                {
                    return (Input.GetKeyDown(KeyCode.JoystickButton15) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.JoystickButton0));
                }
                else if (this.number == 1)
                {
                    return (Input.GetKeyDown(KeyCode.JoystickButton16) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.JoystickButton2));
                }
                else if (this.number == 2)
                {
                    return (Input.GetKeyDown(KeyCode.JoystickButton17) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.JoystickButton13));
                }
            }

            // Number keys 1, 2 and 3 map to lanes 0, 1 and 2.
            if (this.number == 0)
            {
                return Input.GetKeyDown(KeyCode.Alpha1);
            }
            else if (this.number == 1)
            {
                return Input.GetKeyDown(KeyCode.Alpha2);
            }
            else if (this.number == 2)
            {
                return Input.GetKeyDown(KeyCode.Alpha3);
            }
        }
        else
        {
            // The release mapping mirrors the press mapping above key for key.
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox)
            {

                if (this.number == 0)
                {
                    return (Input.GetKeyUp(KeyCode.JoystickButton15) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.JoystickButton0));
                }
                else if (this.number == 1)
                {
                    return (Input.GetKeyUp(KeyCode.JoystickButton16) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.JoystickButton1) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.JoystickButton2));
                }
                else if (this.number == 2)
                {
                    return (Input.GetKeyUp(KeyCode.JoystickButton17) || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.JoystickButton13));
                }
            }
            if (this.number == 0)
            {
                return Input.GetKeyUp(KeyCode.Alpha1);
            }
            else if (this.number == 1)
            {
                return Input.GetKeyUp(KeyCode.Alpha2);
            }
            else if (this.number == 2)
            {
                return Input.GetKeyUp(KeyCode.Alpha3);
            }
        }
        // Lanes other than 0, 1 and 2 never match a key.
        return false;
    }

    /// <summary>
    /// Ends a hold by sending a release; if the pause, game-enable or automatic guards block
    /// OnPress, isClick stays true and nothing is sent.
    /// </summary>
    public void ClickTimer()
    {
        if (this.isClick)
            this.OnPress(false);
    }
}

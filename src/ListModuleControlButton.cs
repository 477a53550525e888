/*
 * Gives a list module left, right and enter controls that respond both to touch and to the tab
 * keys. Initialize attaches the component to an existing object, stores its mode, module and
 * scale, then adds a collider and registers the object for keyboard navigation with the main key
 * manager, or the window one when isWindow is set. A press forwards to touch, and a release or a
 * tab key starts a list move or the module's send process.
 */
using UnityEngine;

public class ListModuleControlButton : MonoBehaviour {
    public Mode mode;
    public bool isWindow = false;
    public Vector3 scale;
    public ListModule module;

    public enum Mode {
        Left,
        Right,
        Enter
    }

    public static ListModuleControlButton Initialize(ListModule module, GameObject obj, Mode mode, Vector3 scale) {
        ListModuleControlButton component = obj.AddComponent<ListModuleControlButton>();
        component.mode = mode;
        component.module = module;
        component.scale = scale;
        component.setFrame();
        return component;
    }

    protected void setFrame() {
        mLayout.AddWidgetCollider(gameObject);
        if(isWindow) {
            if(mResource.WinKeyManager != null) {
                mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, scale);;
            }
        } else {
            if(mResource.MainKeyManager != null) {
                mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, scale);
            }
        }
    }

    void OnPress(bool isDown) {
        if(module == null) return;
        // A press only forwards to touch; the move or send runs on release, and its returned task
        // replaces the task held in the thread slot.
        if(isDown) {
             touch(isDown);
        } else {
            if(mode == Mode.Left) {
                // Left passes a step of 1 and Right a step of -1.
                mResource.Thread.frameTask = module.listMove(false, Setting.List.AnimationTime, 1);
            }
            if(mode == Mode.Right) {
                mResource.Thread.frameTask = module.listMove(false, Setting.List.AnimationTime, -1);
            }
            if(mode == Mode.Enter) {
                mResource.Thread.fixedTask = module.sendMessageProcess();
            }
        }
    }
    
    /// <summary>
    /// The tab keys repeat the left and right release moves, so keyboard and touch behave alike;
    /// Enter has no key path here.
    /// </summary>
    void Update() {
        if(module == null) return;
        if(mode == Mode.Left && KeyboardManager.isTabLeft(KeyboardManager.KeyState.Down)) {
            mResource.Thread.frameTask = module.listMove(false, Setting.List.AnimationTime, 1);
        }
        if(mode == Mode.Right && KeyboardManager.isTabRight(KeyboardManager.KeyState.Down)) {
            mResource.Thread.frameTask = module.listMove(false, Setting.List.AnimationTime, -1);
        }
    }

    /// <summary>
    /// Before calling the module, each mode writes its own fixed touch point (x = -2400, 1600 or
    /// 400, with y = 640 for all three).
    /// </summary>
    public void touch(bool isDown) {
        if(mode == Mode.Left) {
            UICamera.lastTouchPosition = new Vector2(-2400f, 640f);
            if(isDown) {
                module.PressDown();
                module.setProcessDown();
            } else {
                module.PressUp();
            }
        } else if(mode == Mode.Right) {
            UICamera.lastTouchPosition = new Vector2(1600f, 640f);
            if(isDown) {
                module.PressDown();
                module.setProcessDown();
            } else {
                module.PressUp();
            }
        } else if(mode == Mode.Enter) {
            UICamera.lastTouchPosition = new Vector2(400f, 640f);
            if(isDown) {
                module.PressDown();
                module.setProcessDown();
            } else {
                module.PressUp();
            }
        }
    }
}

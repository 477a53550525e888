/*
 * A tap target that opens a tutorial tip. Initialize places an object under a parent and adds a
 * collider of the given size. A press shows the stored text in the tutorial window, positioned at
 * the input point plus offset.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour {
    string text;
    bool blackOut;
    public Vector3 position;
    Vector3 scale;
    public Transform parent;
    public Vector3 offset;

    public static TutorialButton Initialize(string text, Vector3 offset, Vector3 scale, Transform transform, Vector3 position) {
        GameObject obj = new GameObject();
        TutorialButton btn = obj.AddComponent<TutorialButton>();
        // blackOut is always true here and is passed on to showTips.
        btn.blackOut = true;
        btn.offset = offset;
        btn.text = text;
        btn.parent = transform;
        btn.scale = scale;
        btn.position = position;
        btn.setFrame();
        return btn;
    }

    virtual protected void setFrame() {
        mLayout.setObject(gameObject, Setting.Common.Design.clone.set(parent).set(position));
        mLayout.AddWidgetCollider(gameObject, scale);
    }

    void OnPress(bool isDown) {
        if(!isDown) return;
        // Ignores the press while the window is already showing or control is not enabled.
        if(mResource.Instance.turoailWindow.cachedGameObject.activeSelf) return;
        if(!mResource.Status.chk(Setting.Flag.Control.Enable)) return;
        mResource.Instance.turoailWindow.showTips(text, blackOut, (mLayout.input() + offset));
    }
}

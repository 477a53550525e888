/*
 * Holds the contents and callback data of one dialog that a WindowController drives. The
 * controller creates it, calls initData and iniWindow, and hands it the frame panel through
 * setWindow. While the dialog opens the controller calls setContents, startSound, setShow and
 * setAfterShow, and while it closes it calls setExit and then setEnd. The class is not a
 * MonoBehaviour, so every coroutine it needs is started on the controller. target, functionName
 * and functionValue are what the controller sends back on close, isLoad decides whether opening
 * goes through setInit on the load thread, and isError suppresses that callback once Error has
 * taken over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Window
{
    /// <summary>
    /// On a normal close the controller calls SendMessage on target with functionName and the close
    /// value; the same name and value go to the command manager through sendCommand.
    /// </summary>
    public GameObject target;//呼び出し元
    public string functionName;//終了時に呼ぶ関数名
    /// <summary>
    /// Used as the close value by the back key, Close and ErrorExit, and resent by the Space-key
    /// debug check; a null or empty value makes sendCommand send nothing.
    /// </summary>
    public string functionValue;//終了時に返す値
    public WindowReceiver receiver;//WIndowの入り口になるスクリプト
    /// <summary>
    /// Assigned only by the four-argument iniWindow here; the one-argument overload that the
    /// controller calls leaves it unset unless a subclass assigns it, yet startSound, setInit,
    /// setScrollColider, setReloadEnd and Error all use it.
    /// </summary>
    protected WindowController controller;//送信コマンドの情報取得用
    public UIPanel contents;//中身用
    //リロードBool
    public bool isLoad = false;
    /// <summary>
    /// Read when the back key is pressed while the loading screen shows: if true, the running load
    /// is interrupted through Error.
    /// </summary>
    public bool isLoadUse = false;//ロード使用中
    public string loadID;//ロード更新ID
    public Dictionary<string, object> query;//更新情報
    /// <summary>
    /// Set once by Error; while true, further Error calls return at once and the closing controller
    /// skips its SendMessage callback.
    /// </summary>
    public bool isError;//エラー状態

    public GameObject disableObj;//中身のを無効化する用のオブジェクト
    protected UILabel titleLabel;
    public UIPanel panel;
    //フレーム設定
    private int height;
    //down
    public Vector3 buttonPos;
    //情報ボックス
    protected UIPanel infomationBox;
    protected UILabel infomationLabel;
    protected UILabel infomationPrizm;
    /// <summary>
    /// Prewarmed by setInfomationBox and played by showInfomationBox, so the box must be built
    /// before it is shown.
    /// </summary>
    protected EffectController<Scale> infomatioEffect;

    public virtual void initData()
    {

    }
    public virtual void initData(string ID,bool isLoad)
    {
        loadID = ID;
        this.isLoad = isLoad;
    }
    public virtual void iniWindow(WindowController controller)
    {

    }

    public virtual void iniWindow(GameObject target, string functionName, WindowController controller, WindowReceiver receiver)
    {

        this.controller = controller;
        this.target = target;
        this.functionName = functionName;
        this.receiver = receiver;
        // Without a receiver only the callback data and controller are stored.
        if (this.receiver == null)
            return;
        this.receiver.initBase(target, functionName, controller);
        // Parented under the controller so it moves with the dialog and goes away when the dialog
        // object is destroyed.
        this.receiver.transform.parent = controller.transform;
        this.receiver.name = "Reciever";
        this.receiver.transform.localScale = mLayout.scale();
        this.receiver.transform.localPosition = mLayout.position();

    }
    //更新時用ウィンドウ内部情報更新
    public virtual void reiniWindow(WindowController controller)
    {
    }
    public virtual void reiniWindow(GameObject target, string functionName)
    {
        this.target = target;
        this.functionName = functionName;
        // Relies on controller and receiver having been set by the four-argument iniWindow.
        receiver.initBase(target, functionName, controller);
    }
    public virtual void startSound()
    {
        // The controller calls this only when SoundMute was not passed; isSound is a second switch
        // on the controller itself.
        if (controller.isSound)
        {
            mResource.Audio.audioPlay
                (controller.sAppear());
        }
    }
    public virtual void setWindow(UIPanel panel)
    {
        
    }
    public virtual void setContents()
    {

    }
    //破棄時
    public virtual void setEnd()
    {

    }
    //終了時（破棄された時）
    public virtual void setExit()
    {

    }
    public virtual IEnumerator setShow()
    {
        yield break;
    }
    //表示完了後1回だけ起動
    public virtual IEnumerator setAfterShow()
    {
        yield break;
    }
    //操作時
    public virtual void click(bool isDown)
    {
    }
    public virtual void drag(Vector2 delta)
    {
    }
    public virtual IEnumerator setInit()
    {
        // This is the isLoad path: initProcess hands this coroutine to mResource.Thread.load
        // instead of starting startProcess, so the dialog only finishes opening once the load runs
        // it.
        controller.StartCoroutine(controller.startProcess());
        yield return null;
    }
    public virtual void setUpdate(string id)
    {
            
    }
    public virtual void setUpdate(string id, bool loading)
    {

    }
    //ユーザーデータなどを更新したい場合
    public void update(string id)
    {
        // This overload always disables with true, while update(id, loading) passes its flag; the
        // matching setReshow later hands the same value back to EnableWindow.
        mResource.Instance.DisableWindow(true);//常時ロードを入れる
        mResource.Thread.load = setReload(id);
    }
    //ユーザーデータなどを更新したい場合
    public void update(string id,bool loading)
    {
        mResource.Instance.DisableWindow(loading);//ロードの有無を設定可能
        mResource.Thread.load = setReload(id,loading);
    }
    protected virtual IEnumerator setReload(string id)
    {
        yield return null;
    }
    protected virtual IEnumerator setReload(string id,bool loading)
    {
        // By default the loading flag is dropped and the one-argument reload runs, so a subclass
        // can override just that one.
        return setReload(id);
    }
    protected IEnumerator setReloadEnd(string id)
    {
        // A reload coroutine ends through here so that setReshow runs on the controller and turns
        // window input back on.
        controller.StartCoroutine(setReshow(id));
        yield return null;
    }
    protected IEnumerator setReloadEnd(string id, bool loading)
    {
        controller.StartCoroutine(setReshow(id,loading));
        yield return null;
    }

    protected virtual IEnumerator setReshow(string id)
    {
        mResource.Instance.EnableWindow(true);
        yield break;
    }
    protected virtual IEnumerator setReshow(string id,bool loading)
    {
        mResource.Instance.EnableWindow(loading);//常時ロードを入れる場合はfalse
        yield break;
    }

    //表示タイプ
    protected void setFrame(UIPanel panel)
    {
        this.panel = panel;
    }
    protected void setFrame(string title, int height, string backFunction, UIPanel panel)
    {

        this.panel = panel;
        // Stored for setScrollColider, which places its colliders half this height from the
        // centre.
        this.height = height;
        //Sizeおかしくない場合はタイトルとBGが中央に出るはず
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.Window.Background.clone.set(panel.transform).set(new mScale(Setting.Window.Background.scale.x, height, 1))));
        // Frame pieces are placed around the panel centre. For height 400 the background is 400
        // tall, the foreground strip and buttonPos sit at y -200, and the title sits at y 200.
        mLayout.setSprite(Setting.Window.Foreground.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled).add(new Vector3(0, -height / 2f, 0)));
        titleLabel = mLayout.setLabelWidth(Setting.Window.Title, mLayout.setLabel(Setting.Window.Title.clone.set(panel.transform).add(new Vector3(0, height / 2f, 0)).set(title)));
        buttonPos = new Vector3(0, -height / 2f, 0);
    }
    //TitleとDownを使用する場合コリジョンを使い中身が見えない部分でのスクロールを防ぐ
    public void setScrollColider()
    {
        // Needs setFrame to have set height and needs the controller to exist. Both colliders go
        // under the controller transform and are shifted half the frame height in opposite
        // directions from their configured positions.
        GameObject upper = mLayout.setObject(Setting.Window.UpperCollider.clone.add(new Vector3(0, -height / 2f, 0)).set(new mScale(1, 1, 1)).set(controller.transform));
        mLayout.AddWidgetCollider(upper, Setting.Window.UpperCollider.scale, new Vector3(0, 0, 1));
        GameObject downer = mLayout.setObject(Setting.Window.DownerCollider.clone.add(new Vector3(0, height / 2f, 0)).set(new mScale(1, 1, 1)).set(controller.transform));
        mLayout.AddWidgetCollider(downer, Setting.Window.DownerCollider.scale, new Vector3(0, 0, 1));
    }
    //装備が増やせないメッセージのみ使用
    public void setInfomationBox(string label)
    {
        setInfomationBox(label, false);
    }
    public void setInfomationBox(string label,bool prizm)
    {
        // Needs the frame panel from setFrame; without it no box is built and showInfomationBox
        // does nothing.
        if (panel == null)
            return;
        // Built inactive under the frame panel; showInfomationBox turns it on.
        infomationBox = mLayout.setPanel
            (Setting.Window.InfomationBox.Design.clone.set(panel.transform).set(false));
        // Only z is reset to 0; x and y keep the design position.
        infomationBox.transform.localPosition = new Vector3(infomationBox.transform.localPosition.x, infomationBox.transform.localPosition.y, 0);
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.Window.InfomationBox.Background.clone.set(infomationBox.transform)));
        infomationLabel = mLayout.setLabel(Setting.Window.InfomationBox.Label.clone.set(label).set(infomationBox.transform));
        if (prizm)
        {
            mLayout.setLabel(Setting.Window.InfomationBox.Prizm.Subject.clone.set(Localization.Get("HavePrizm")).set(infomationBox.transform));
            // Shows the sum of charged and free prizm, so 30 charged and 20 free display 50.
            infomationPrizm = mLayout.setLabel(Setting.Window.InfomationBox.Prizm.Label.clone.set("" + (mResource.User.prizm_charge+mResource.User.prizm_free)).set(infomationBox.transform));
        }
        //アニメーション
        infomatioEffect = EffectController<Scale>.Prewarm(controller.gameObject, "InfomationAppear", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT));

    }
    public void showInfomationBox()
    {
        if (infomationBox == null)
            return;
        // Starting at zero scale matches the effect's start value, so the box grows to full size
        // without a jump.
        infomationBox.cachedTransform.localScale = Vector3.zero;
        infomationBox.cachedGameObject.SetActive(true);

        infomatioEffect.Play(infomationBox.cachedGameObject, infomationBox.cachedTransform, Setting.Window.InfomationBox.AnimationTime, infomatioEffect.clone);

    }



    //中身のパネルだけ必要な場合
    public void setContentsPanel()
    {
        if (panel == null)
            return;
        //中身表示部分
        contents = mLayout.setPanel
            (Setting.Window.Contents.clone.set(0).set(panel.transform)
            );
        contents.cachedTransform.localPosition += new Vector3(0, 0, 5);//明るさ調整
        // setBackground on the controller replaces this depth when it is called.
        contents.depth = 605;
    }
    //ロード中にキャンセルできるようにする場合（ユーザーデータ更新したい時）
    public virtual IEnumerator Error(string key)
    {

        //既にエラー状態なら処理しない
        if (isError)
            yield break;
        // Only the first call gets past the check above. Setting isError before closing makes the
        // controller skip its SendMessage, so the ErrorWindow opened below carries the target and
        // function instead.
        isError = true;//エラー発生状態

        //キー動作を復帰したいので有効化
        mResource.Instance.EnableWindow(isLoad);
        controller.ErrorExit();
        //終了処理が終わるまで待機
        while (mResource.Status.chk(Setting.Flag.Process.WindowExit))
        {
            // ErrorExit sets WindowExit; waiting for it to clear keeps the error dialog from
            // opening while this one is still fading out.
            yield return null;
        }
        //エラー用メッセージウィンドウ表示
        WindowController.Init("ErrorWindow",
            new ErrorWindow(target, functionName, Localization.Get("ERROR"), key,
            new mButton("close", Localization.Get("CLOSE"))),
            WindowController.WindowOption.Show);
        yield return null;
    }
}

/*
 * Builds and runs a vertically scrolling tower map that shows stage buttons one page at a time,
 * each page holding up to ten regular stages. Initialize creates the component and setFrame builds
 * the scroll panel and the first page root. add then fills the current page from an ordered ID
 * list, and setShow attaches the drag watcher and snaps to the saved stage. update moves to
 * another page by building a new page root and snapping to its edge, and onFinish destroys the old
 * root and re-allows input once the snap lands. The nested UpdateScroll turns an over-drag at
 * either end into a "next" or "prev" message, while recPosition and adjustPosition save and
 * restore the scroll position under keys suffixed with the prefix.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TowerMapModule : mObject
{
    /// <summary>
    /// Passed as the index of every stage and event button and published as "SeqCount"; setFrame
    /// resets it to zero.
    /// </summary>
    protected int seq;
    protected Controller controller;
    protected mScrollPanel scrollDesign;
    public UIDragScrollView scrollPanel;
    public BoxCollider colider;
    public Transform parent;
    public Vector3 position;
    protected GameObject target;
    protected string functionID;
    protected string controlID;

    /// <summary>
    /// Suffix for the "ListPositionX_", "ListPositionY_", "ListOffset_" and "ListCenter_" keys, so
    /// each map instance keeps its own saved scroll state.
    /// </summary>
    protected string adjustName;
    /// <summary>
    /// Markers under the current page root that bound centering: a snap target above Upper or below
    /// Downer is replaced by the marker itself.
    /// </summary>
    protected GameObject UpperObj;
    protected GameObject DownerObj;
    /// <summary>
    /// Snap component in use; its onCenter and onFinish handlers are detached again once it reaches
    /// its target.
    /// </summary>
    protected UICenterOnChild centerObj;
    protected List<GenericButton> list;
    /// <summary>
    /// Current page index. Page n shows regular stages found after skipping the first n*10 entries
    /// of the ID list, and update clamps it to 0..999.
    /// </summary>
    protected int seek;
    protected string posID;
    /// <summary>
    /// Page used when no saved page exists, and the only page on which event stages are placed.
    /// </summary>
    protected int defaultSeek;
    /// <summary>
    /// Page left by the last update, whose root onFinish destroys; it is -1 until a page change, so
    /// no root matches it.
    /// </summary>
    protected int prevSeek;
    /// <summary>
    /// Free slots for event stage buttons, taken from the front one per event stage and refilled
    /// from Setting.TowerMap.EventPosition on each page build.
    /// </summary>
    protected List<Vector3> posList;
    /// <summary>
    /// Root object per page index; during a page change both the old and the new root exist until
    /// onFinish removes the old one.
    /// </summary>
    protected Dictionary<int, GameObject> seekObj;
    /// <summary>
    /// Gates drag-driven page changes and press handling; false while a page change is in progress.
    /// </summary>
    protected bool isEnable;
    /// <summary>
    /// Whether the current page has a neighbour above or below; an over-drag can arm only toward a
    /// neighbour that exists.
    /// </summary>
    protected bool isUp;
    protected bool isDown;
    /// <summary>
    /// Set by UpdateScroll when a drag starts near the matching end; the next drag movement in the
    /// matching direction triggers the page change.
    /// </summary>
    protected bool isUpDragged;
    protected bool isDownDragged;

    public int Count { get { return seq; } }

    /// <summary>
    /// Creates a new GameObject with this component, copies the arguments into fields and builds
    /// the frame. setFrame reads these fields, so they must be set first. The returned map has no
    /// stage buttons until add is called.
    /// </summary>
    public static TowerMapModule Initialize(string prefix, GameObject target, string functionID, string controlID, mScrollPanel scrollDesign, int defaultSeek, Transform transform, Vector3 position, Controller controller)
    {
        GameObject obj = new GameObject();
        TowerMapModule result = obj.AddComponent<TowerMapModule>();
        result.controller = controller;
        result.scrollDesign = scrollDesign;
        result.target = target;
        result.functionID = functionID;
        result.parent = transform;
        result.defaultSeek = defaultSeek;
        result.position = position;
        result.adjustName = prefix;
        result.controlID = controlID;
        result.setFrame();

        return result;
    }

    // 画面を作る
    protected virtual void setFrame()
    {
        // Event slot positions are rebuilt here; each event stage later takes the first remaining
        // entry.
        posList = new List<Vector3>();
        mUtil.sShuffle(posList);

        foreach (Vector3 pos in Setting.TowerMap.EventPosition) posList.Add(pos);

        // Creates the container at the given position under the parent, then a drag scroll view
        // cloned from the supplied design, with its panel and scroll bar parented to this object.
        mLayout.setObject(gameObject, Setting.Common.ScrollDesign.clone.set(position).set(parent));
        scrollPanel = mLayout.setDragScrollView(mScrollPanel.clone(
            scrollDesign,
            scrollDesign.panelDesign.clone.set(transform),
            scrollDesign.design.clone,
            mScrollBar.clone(scrollDesign.scrollBar, scrollDesign.scrollBar.design.clone.set(transform))
            ).set(Setting.Flag.Control.Enable));
        // The vertical bar is hidden, and bars otherwise appear only while dragging. Momentum
        // keeps the list moving after release; onCenter and onFinish restore the momentum amount
        // to 60 after update zeroes it.
        scrollPanel.scrollView.verticalScrollBar.gameObject.SetActive(false);
        scrollPanel.scrollView.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
        scrollPanel.scrollView.dragEffect = UIScrollView.DragEffect.Momentum;
        colider = scrollPanel.GetComponent<BoxCollider>();

        prevSeek = -1;

        // A saved page below zero falls back to defaultSeek. The saved stage ID is kept in posID.
        seek = mResource.Mode.setting.TowerSeek;
        if (seek < 0) seek = defaultSeek;
        posID = mResource.Mode.setting.TowerSeekID;

        seekObj = new Dictionary<int, GameObject>();
        // Page roots are offset by Grid plus one GridNext per page above the first: page 3 sits at
        // Grid + 2 * GridNext, and page 0 at the origin. The same offset moves the collider below.
        seekObj.Add(seek, mLayout.setObject(Setting.TowerMap.SeekObj.clone.set(scrollPanel.transform).set(seek > 0 ? Setting.TowerMap.GridNext * (float)(seek - 1) + Setting.TowerMap.Grid : Vector3.zero)));

        list = new List<GenericButton>();
        // Both markers are created under the page root, so they move with the page.
        UpperObj = mLayout.setObject(Setting.TowerMap.Upper.clone.set(seekObj[seek].transform));
        mLayout.setObject("Dummy", UpperObj.transform);
        DownerObj = mLayout.setObject(Setting.TowerMap.Downer.clone.set(seekObj[seek].transform));
        mLayout.setObject("Dummy", DownerObj.transform);

        // コライダーのリサイズ
        scrollPanel.GetComponent<BoxCollider>().size = Setting.TowerMap.ColliderSize;
        // The collider keeps a fixed size but is shifted by the page offset, so it covers the page
        // being shown.
        scrollPanel.GetComponent<BoxCollider>().center = Setting.TowerMap.ColliderPosition + (seek > 0 ? Setting.TowerMap.GridNext * (float)(seek - 1) + Setting.TowerMap.Grid : Vector3.zero);

        // 背景アトラスの設定
        if (seek == 0)
        {
            // Page 0 gets the full tiled background plus a bottom piece. Higher pages get one
            // background tile stretched to a single GridNext height, placed at the page root's
            // origin.
            mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.TowerMap.Background.clone.set(seekObj[seek].transform)));
            mLayout.setSprite(Setting.TowerMap.BackgroundBottom.clone.set(seekObj[seek].transform));
        }
        else mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(
            Setting.TowerMap.Background.clone
            .set(Vector3.zero)
            .set(new mScale(Setting.TowerMap.Background.scale.x, Setting.TowerMap.GridNext.y, 1f))
            .set(seekObj[seek].transform)));

        // 位置情報の保存
        if (mResource.Mode.isGetNow("ListPositionX_" + adjustName))
        {
            // When mode state holds a scroll position for this prefix, it is copied into
            // Asset.data, replacing any older entry, so adjustPosition can restore it. Missing
            // sub-keys read as 0.
            if (mResource.Asset.data.ContainsKey("ListPositionX_" + adjustName))
            {
                mResource.Asset.data["ListPositionX_" + adjustName] = mResource.Mode.now<float>("ListPositionX_" + adjustName, 0);
                mResource.Asset.data["ListPositionY_" + adjustName] = mResource.Mode.now<float>("ListPositionY_" + adjustName, 0);
                mResource.Asset.data["ListOffset_" + adjustName] = mResource.Mode.now<float>("ListOffset_" + adjustName, 0);
                mResource.Asset.data["ListCenter_" + adjustName] = mResource.Mode.now<float>("ListCenter_" + adjustName, 0);
            }
            else
            {
                mResource.Asset.data.Add("ListPositionX_" + adjustName, mResource.Mode.now<float>("ListPositionX_" + adjustName, 0));
                mResource.Asset.data.Add("ListPositionY_" + adjustName, mResource.Mode.now<float>("ListPositionY_" + adjustName, 0));
                mResource.Asset.data.Add("ListOffset_" + adjustName, mResource.Mode.now<float>("ListOffset_" + adjustName, 0));
                mResource.Asset.data.Add("ListCenter_" + adjustName, mResource.Mode.now<float>("ListCenter_" + adjustName, 0));
            }
        }
        seq = 0;
    }

    public void add(List<string> idList)
    {
        // Builds the page and centres the view on the last button created.
        add(idList, true);
    }

    public void add(List<string> idList, bool center)
    {
        // A null list builds nothing and leaves the flags and centering untouched.
        if (idList == null) return;

        // ライン設定
        Vector3 prevPosition = Vector3.zero;
        Vector3 position = Vector3.zero;
        Vector3 current;
        GameObject target = null;
        GameObject upper = null;
        GameObject downer = null;
        string upId = null;
        string downId = null;

        // 最大到達階を取得
        int prevFloor = 0;
        // prevFloor ends as the start floor of the last known, non-event entry in list order. The
        // upward line and arrow appear only when the page's top stage starts below it.
        foreach (string key in idList) 
        { 
            if (!Setting.BattleTower.Data.ContainsKey(key)) continue;
            if (Setting.BattleTower.Data[key].battleTower.isEvent) continue;
            prevFloor = Setting.BattleTower.Data[key].battleTower.startFloor;
        }

        // 作成
        FixedSetting.BattleTower data;
        GenericButton button;
        mScale scale;
        UISprite sprite;
        int cnt = 0;
        foreach (string key in idList)
        {
            // The first seek*10 entries are skipped by raw position, including unknown and event
            // IDs. After that, cnt advances only for stages that get a button, so the break below
            // stops at ten buttons. With seek 2, entries 0-19 are skipped and buttons are made
            // while cnt runs from 20 to 29.
            if (seek * 10 > cnt) { cnt++; continue; }

            if (!Setting.BattleTower.Data.ContainsKey(key)) continue;
            data = Setting.BattleTower.Data[key];

            // イベントはスキップ
            if (data.battleTower.isEvent) continue;

            // テストモードの制御
            if (mResource.Instance.scene.TestMode && !data.battleTower.isEnableTest) continue;

            // 未解放は表示しない
            if (data.battleTower.startFloor > mResource.User.MaxTowerNum + 1) continue;

            // Stage positions are shifted by seek * Grid into page-root space. The first placed
            // stage only records its position; each later one gets a line sprite at its own
            // position, whose length is the distance back to the previous stage.
            current = new Vector3(data.battleTower.position.x, data.battleTower.position.y, 0f) - Setting.TowerMap.Grid * (float)seek;
            if (prevPosition == Vector3.zero) prevPosition = position = current;
            else
            {
                sprite = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(
                    Setting.TowerMap.Line.clone
                    .set(current)
                    .set(seekObj[seek].transform)
                    .set(new mScale(Setting.TowerMap.Line.scale.x, Vector3.Distance(current, prevPosition), 1f))
                    ));
                // The first segment on page 0 uses the raw angle between the two points. Every
                // other segment adds 220 degrees when the new stage is left of centre (x < 0), and
                // 320 otherwise.
                if (prevPosition == position && seek == 0) sprite.transform.localEulerAngles = new Vector3(0f, 0f, -mLayout.GetAngle(current, prevPosition));
                else if (current.x < 0) sprite.transform.localEulerAngles = new Vector3(0f, 0f, -mLayout.GetAngle(current, prevPosition) + 220f);
                else sprite.transform.localEulerAngles = new Vector3(0f, 0f, -mLayout.GetAngle(current, prevPosition) + 320f);
                prevPosition = current;
            }

            // Stages starting above MaxTowerNum + 1 were skipped, so the one starting exactly
            // there gets NextColor and a highlight. The button carries the stage ID as its data,
            // which setPosition matches against, and uses the same seek * Grid shift as the line.
            button = GenericButton.Initialize(seq, this.target, functionID, null, null, key, GenericButton.Mode.MapIcon,
                data.battleTower.startFloor == (mResource.User.MaxTowerNum + 1) ? Setting.TowerMap.NextColor : Setting.TowerMap.NormalColor, false, seekObj[seek].transform,
                (Vector3)(data.battleTower.position - (Vector2)(Setting.TowerMap.Grid * (float)seek)));
            if (mResource.Instance.scene.isLandscape) button.set(scrollPanel);
            if (data.battleTower.startFloor == mResource.User.MaxTowerNum + 1) button.setLight();
            // downer and downId remember the first button on the page. upper and target follow the
            // latest one, and event buttons may later replace target.
            if (string.IsNullOrEmpty(downId))
            {
                downer = button.gameObject;
                downId = key;
            }
            target = upper = button.gameObject;
            list.Add(button);

            // After the tenth button (cnt = seek*10 + 9), the loop stops and that ID marks the
            // page top. A page with fewer buttons leaves upId null, so no upward line or arrow is
            // made.
            if (cnt >= seek * 10 + 9)
            {
                upId = key;
                break;
            }
            cnt++;
        }

        // イベントステージ
        if (defaultSeek == seek)
        {
            // Event stages are placed only on the default page. Each is mirrored to the same side
            // as the last regular button (the sign of upper's x) and raised by that button's y.
            // Once the slots run out, remaining events are dropped.
            foreach (string key in idList)
            {
                if (!Setting.BattleTower.Data.ContainsKey(key)) continue;
                data = Setting.BattleTower.Data[key];
                if (!data.battleTower.isEvent) continue;
                if (posList.Count <= 0) continue;

                Vector3 pos = posList[0];
                posList.RemoveAt(0);

                button = GenericButton.Initialize(seq, this.target, functionID, null, null, key, GenericButton.Mode.MapIcon,
                    Setting.TowerMap.EventColor, false, seekObj[seek].transform, new Vector3((upper.transform.localPosition.x > 0 ? 1 : -1) * pos.x, pos.y + upper.transform.localPosition.y, 1f));
                button.setLight();
                target = button.gameObject;
                list.Add(button);
            }
        }

        // 次へ
        if (seek != 0 && !string.IsNullOrEmpty(downId))
        {
            // Pages above 0 get a line of length 300, rotated 180 degrees, from the first stage,
            // leading toward the page below.
            sprite = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(
                Setting.TowerMap.Line.clone
                .set(downer.transform.localPosition)
                .set(seekObj[seek].transform)
                .set(new mScale(Setting.TowerMap.Line.scale.x, 300, 1f))
                )); sprite.transform.localEulerAngles = new Vector3(0f, 0f, -180f);
        }

        // 下端より少し下で切る
        if (!string.IsNullOrEmpty(upId) && (Setting.BattleTower.Data[upId].battleTower.startFloor + Setting.BattleTower.Data[upId].battleTower.floorCount <= mResource.User.MaxTowerNum + 1) && Setting.BattleTower.Data[upId].battleTower.startFloor < prevFloor && cnt < 10 + seek * 10)
        {
            // Same test as the upward arrow: the page is full, its top stage's floor range ends at
            // or below MaxTowerNum + 1, and a later regular stage starts above it. cnt < 10 +
            // seek*10 holds after the break because cnt is not incremented on that pass. An
            // unrotated line of length 300 then starts at the last stage.
            sprite = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(
                Setting.TowerMap.Line.clone
                .set(upper.transform.localPosition)
                .set(seekObj[seek].transform)
                .set(new mScale(Setting.TowerMap.Line.scale.x, 300, 1f))
                ));
        }

        // スクロールポジション最下層に移動
        if (target != null && center)
        {
            // The snap target is clamped to the page markers. For example, a last stage at y 2500
            // with Upper at y 2000 centres on Upper instead.
            if (target.transform.localPosition.y < DownerObj.transform.localPosition.y)
            {
                centerObj = DownerObj.AddComponent<UICenterOnChild>();
            }
            else if (target.transform.localPosition.y > UpperObj.transform.localPosition.y)
            {
                centerObj = UpperObj.AddComponent<UICenterOnChild>();
            }
            else
            {
                centerObj = target.gameObject.AddComponent<UICenterOnChild>();
            }
            // Centering uses a spring; the handlers restore momentum and detach themselves when it
            // lands.
            centerObj.springStrength = 10;
            centerObj.onCenter += onCenter;
            centerObj.onFinished += onFinish;
        }

        // The arrow flags are recomputed for every page built, and UpdateScroll reads them to
        // decide which over-drag may arm.
        isUp = isDown = false;

        // 上へ
        if (!string.IsNullOrEmpty(upId) && (Setting.BattleTower.Data[upId].battleTower.startFloor + Setting.BattleTower.Data[upId].battleTower.floorCount <= mResource.User.MaxTowerNum + 1) && Setting.BattleTower.Data[upId].battleTower.startFloor < prevFloor && cnt < 10 + seek * 10)
        {
            isUp = true;

            if (mResource.Instance.scene.isLandscape)
            {
                // The landscape arrow sends "next" through controlID and is labelled with the
                // floor right after the top stage's range (startFloor + floorCount). It sits at y
                // 2350 on higher pages and at 2250 on page 0.
                GenericButton.Initialize(0,
                this.target, controlID, null,
                string.Format(Localization.Get("TowerMapUpper"), Setting.BattleTower.Data[upId].battleTower.startFloor + Setting.BattleTower.Data[upId].battleTower.floorCount),
                    "next", GenericButton.Mode.MapSeekIconUp, Setting.ColorSet.Blue.c, false, seekObj[seek].transform, seek > 0 ? new Vector3(0f, 2350f, 0f) : new Vector3(0f, 2250f, 0f)).set(scrollPanel);
            }
        }

        // 下へ
        if (seek > 0)
        {
            // Every page above 0 has a way down. Its landscape arrow sends "prev" and shows the
            // floor just below the page's first stage, or 0 if the page has no stage.
            isDown = true;
            if (mResource.Instance.scene.isLandscape)
            {
                GenericButton.Initialize(0,
                this.target, controlID, null,
                    string.Format(Localization.Get("TowerMapDowner"), !string.IsNullOrEmpty(downId) ? Setting.BattleTower.Data[downId].battleTower.startFloor - 1 : 0),
                    "prev", GenericButton.Mode.MapSeekIconDown, Setting.ColorSet.Blue.c, false, seekObj[seek].transform, new Vector3(0f, 50f, 0f)).set(scrollPanel);
            }
        }
        
        // Publishes seq as "SeqCount" in mode state.
        mResource.Mode.set("SeqCount", seq);
    }

    // 表示開始
    public void setShow()
    {
        // Attaches the drag watcher, centres on the saved stage ID and then allows page changes.
        // Call this after add, so setPosition can find the buttons.
        scrollPanel.gameObject.AddComponent<UpdateScroll>().init(this);
        setPosition(mResource.Mode.setting.TowerSeekID);
        isEnable = true;
        base.Started = true;
    }

    // 更新
    public void update(int seek, List<string> idList)
    {
        // 操作無効化
        isEnable = false;

        // イベントマップ情報を再取得
        posList = new List<Vector3>();
        // The seek parameter is a relative step, not a page: positive moves up a page and negative
        // moves down. The field this.seek holds the page.
        mUtil.sShuffle(posList);
        foreach (Vector3 pos in Setting.TowerMap.EventPosition) posList.Add(pos);

        // 表示内容を変更
        prevSeek = this.seek;
        // Clamped to 0..999, so at page 0 a step of -1 stays at 0. The new page is saved as a
        // setting, so a fresh map reopens on it.
        this.seek = mUtil.range(this.seek + seek, 0, 999);
        mResource.Mode.setSetting("SettingTowerSeek", this.seek);

        // The new page root is added beside the old one; the old root stays until onFinish
        // destroys it, so both pages exist while the view scrolls across.
        seekObj.Add(this.seek, mLayout.setObject(Setting.TowerMap.SeekObj.clone.set(scrollPanel.transform).set(this.seek > 0 ? Setting.TowerMap.GridNext * (float)(this.seek - 1) + Setting.TowerMap.Grid : Vector3.zero)));

        // 背景等を再構築
        list = new List<GenericButton>();
        // The button list and markers are replaced with ones for the new page, so clamping and
        // setPosition now refer only to it.
        UpperObj = mLayout.setObject(Setting.TowerMap.Upper.clone.set(seekObj[this.seek].transform));
        mLayout.setObject("Dummy", UpperObj.transform);
        DownerObj = mLayout.setObject(Setting.TowerMap.Downer.clone.set(seekObj[this.seek].transform));
        mLayout.setObject("Dummy", DownerObj.transform);

        // コライダーのリサイズ
        scrollPanel.GetComponent<BoxCollider>().size = Setting.TowerMap.ColliderSize;
        scrollPanel.GetComponent<BoxCollider>().center = Setting.TowerMap.ColliderPosition + (this.seek > 0 ? Setting.TowerMap.GridNext * (float)(this.seek - 1) + Setting.TowerMap.Grid : Vector3.zero);

        // 背景アトラスの設定
        if (this.seek == 0)
        {
            mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.TowerMap.Background.clone.set(seekObj[this.seek].transform)));
            mLayout.setSprite(Setting.TowerMap.BackgroundBottom.clone.set(seekObj[this.seek].transform));
        }
        else mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(
            Setting.TowerMap.Background.clone
            .set(Vector3.zero)
            .set(new mScale(Setting.TowerMap.Background.scale.x, Setting.TowerMap.GridNext.y, 1f))
            .set(seekObj[this.seek].transform)));

        // Fills the new page without centering; centering is set up afterwards, toward the edge
        // the view enters from.
        add(idList, false);

        // 操作無効化解除
        mResource.Instance.Disable(false);

        // 更新方向に応じた位置設定
        if (seek > 0)
            centerObj = DownerObj.AddComponent<UICenterOnChild>();
        else
            centerObj = UpperObj.AddComponent<UICenterOnChild>();

        // 慣性を解除して強制移動を行う
        scrollPanel.enabled = false;
        // Moving up snaps to the new page's bottom marker, and moving down to its top marker. The
        // drag script is disabled and momentum zeroed, so only the spring moves the view. A press
        // release in UpdateScroll re-enables dragging, and onCenter or onFinish restores momentum
        // to 60.
        scrollPanel.scrollView.momentumAmount = 0f;
        centerObj.springStrength = 10;
        centerObj.onCenter += onCenter;
        centerObj.onFinished += onFinish;
    }

    // 対象のステージの場所を表示する
    public void setPosition(string id)
    {
        // Does nothing for an empty ID. If no button matches, the previous snap stays disabled and
        // the saved ID is unchanged.
        if (string.IsNullOrEmpty(id)) return;
        
        // 前回分をセットされてるのなら解除
        if (centerObj != null)
        {
            // The previous snap is disabled and unhooked, so only the new one moves the view.
            centerObj.onCenter -= onCenter;
            centerObj.onFinished -= onFinish;
            centerObj.enabled = false;
        }

        // 順に探す
        foreach (GenericButton button in list)
        {
            // Buttons are matched by the stage ID stored as their data; only the current page's
            // list is searched.
            if (button.data != null && (string)button.data == id)
            {
                // 見つかったので、スナップを設定して位置を移動
                if (button.transform.localPosition.y < DownerObj.transform.localPosition.y)
                {
                    centerObj = DownerObj.AddComponent<UICenterOnChild>();
                }
                else if (button.transform.localPosition.y > UpperObj.transform.localPosition.y)
                {
                    centerObj = UpperObj.AddComponent<UICenterOnChild>();
                }
                else
                {
                    centerObj = button.gameObject.AddComponent<UICenterOnChild>();
                }

                // Uses the same clamping as add. Once a snap is set up, the ID is saved as the
                // setting that setShow restores next time.
                centerObj.springStrength = 10;
                centerObj.onCenter += onCenter;
                centerObj.onFinished += onFinish;

                // 位置情報の保存
                mResource.Mode.setSetting("SettingTowerSeekID", id);
                break;
            }
        }
        // 発見できなかった場合は何もしない
    }

    // 開始位置の設定を行う
    public IEnumerator adjustPosition()
    {
        // 初期化
        yield return StartCoroutine(mLayout.startDragScrollView(scrollPanel));

        // 位置情報の設定
        if (mResource.Asset.data.ContainsKey("ListPositionX_" + adjustName))
        {
            // After the default initialisation, a saved position for this prefix restores the
            // view's local position, the clip offset's y and the clip region's centre y. The
            // current clip x, width and height are kept. This method must run as a coroutine.
            yield return StartCoroutine(mLayout.startDragScrollView(scrollPanel, new Vector3((float)mResource.Asset.data["ListPositionX_" + adjustName], (float)mResource.Asset.data["ListPositionY_" + adjustName], 0f),
                new Vector3(0f, (float)mResource.Asset.data["ListOffset_" + adjustName], 0f),
                new Vector4(scrollPanel.scrollView.panel.baseClipRegion.x, (float)mResource.Asset.data["ListCenter_" + adjustName], scrollPanel.scrollView.panel.baseClipRegion.z, scrollPanel.scrollView.panel.baseClipRegion.w)));
        }
    }

    // 座標情報の記録
    public void recPosition()
    {
        // Saves the view's local x and y, the clip offset y and the clip centre y, both in
        // Asset.data, which adjustPosition reads, and in mode state, which setFrame copies back
        // into Asset.data on the next build.
        if (mResource.Asset.data.ContainsKey("ListPositionX_" + adjustName))
        {
            mResource.Asset.data["ListPositionX_" + adjustName] = scrollPanel.scrollView.transform.localPosition.x;
            mResource.Asset.data["ListPositionY_" + adjustName] = scrollPanel.scrollView.transform.localPosition.y;
            mResource.Asset.data["ListOffset_" + adjustName] = scrollPanel.scrollView.panel.clipOffset.y;
            mResource.Asset.data["ListCenter_" + adjustName] = scrollPanel.scrollView.panel.baseClipRegion.y;
        }
        else
        {
            mResource.Asset.data.Add("ListPositionX_" + adjustName, scrollPanel.scrollView.transform.localPosition.x);
            mResource.Asset.data.Add("ListPositionY_" + adjustName, scrollPanel.scrollView.transform.localPosition.y);
            mResource.Asset.data.Add("ListOffset_" + adjustName, scrollPanel.scrollView.panel.clipOffset.y);
            mResource.Asset.data.Add("ListCenter_" + adjustName, scrollPanel.scrollView.panel.baseClipRegion.y);
        }
        mResource.Mode.set("ListPositionX_" + adjustName, scrollPanel.scrollView.transform.localPosition.x);
        mResource.Mode.set("ListPositionY_" + adjustName, scrollPanel.scrollView.transform.localPosition.y);
        mResource.Mode.set("ListOffset_" + adjustName, scrollPanel.scrollView.panel.clipOffset.y);
        mResource.Mode.set("ListCenter_" + adjustName, scrollPanel.scrollView.panel.baseClipRegion.y);
    }

    /// <summary>
    /// Detaches the snap handlers if the panel still exists, so the snap component does not call
    /// back into a destroyed map.
    /// </summary>
    void OnDestroy()
    {
        if (scrollPanel == null) return;
        if (centerObj != null)
        {
            centerObj.onCenter -= onCenter;
            centerObj.onFinished -= onFinish;
        }
    }

    // 保存したポジションの破棄
    public static void deletePosition(Type type)
    {
        // Removes only the mode-state entries, and only for a map whose prefix equals the type's
        // string form. Entries already copied into Asset.data are left in place.
        mResource.Mode.delete("ListPositionX_" + type.ToString());
        mResource.Mode.delete("ListPositionY_" + type.ToString());
        mResource.Mode.delete("ListOffset_" + type.ToString());
        mResource.Mode.delete("ListCenter_" + type.ToString());
    }

    /// <summary>
    /// Null data is ignored; otherwise the call is forwarded by SendMessage to the target object's
    /// setRemove.
    /// </summary>
    public void setRemove(object data)
    {
        if (data == null) return;
        target.SendMessage("setRemove", data);
    }

    /// <summary>
    /// Null data is ignored; otherwise the call is forwarded by SendMessage to the target object's
    /// setMsg.
    /// </summary>
    public void setMsg(object data)
    {
        if (data == null) return;
        target.SendMessage("setMsg", data);
    }

    /// <summary>
    /// Called when the snap reaches its child. It stops the snap, restores momentum and detaches
    /// both handlers, so they fire once per snap.
    /// </summary>
    public void onCenter(GameObject obj)
    {
        centerObj.enabled = false;
        scrollPanel.scrollView.momentumAmount = 60f;
        centerObj.onCenter -= onCenter;
        centerObj.onFinished -= onFinish;
    }

    /// <summary>
    /// Ends a snap or page change. Besides the onCenter steps, it destroys the previous page root
    /// if one is recorded, clears both armed drag flags and allows page changes again.
    /// </summary>
    public void onFinish()
    {
        scrollPanel.scrollView.momentumAmount = 60f;
        centerObj.enabled = false;
        centerObj.onCenter -= onCenter;
        centerObj.onFinished -= onFinish;
        if (seekObj.ContainsKey(prevSeek))
        {
            Destroy(seekObj[prevSeek]);
            seekObj.Remove(prevSeek);
        }
        isEnable = true;
        isUpDragged = isDownDragged = false;
        mResource.Instance.Enable(false);
    }

    /// <summary>
    /// Drag watcher on the scroll panel that turns an over-drag past the top or bottom end into a
    /// page change request.
    /// </summary>
    public class UpdateScroll : MonoBehaviour
    {
        public bool isUp;
        public bool isDown;
        public TowerMapModule controller;

        /// <summary>
        /// Call once after AddComponent. It hooks the view's drag start and end events, which
        /// OnDestroy unhooks.
        /// </summary>
        public void init(TowerMapModule map)
        {
            controller = map;
            isUp = false;
            isDown = false;
            controller.scrollPanel.scrollView.onDragStarted += dragStart;
            controller.scrollPanel.scrollView.onDragFinished += dragEnd;
        }

        /// <summary>
        /// Arms at most one direction per drag, checking up first. A direction arms only when page
        /// changes are allowed, the page has that neighbour and the view is within 150 units of
        /// that end.
        /// </summary>
        public void dragStart()
        {
            if (controller == null) return;
            if (!controller.isEnable) return;
            if (controller.isUp && !controller.isDownDragged && !controller.isUpDragged && nowScrollPos(true) < 150f) controller.isUpDragged = true;
            else if (controller.isDown && !controller.isDownDragged && !controller.isUpDragged && nowScrollPos(false) < 150f) controller.isDownDragged = true;
        }

        /// <summary>
        /// Disarms both directions whenever a drag ends, so the over-drag must happen within the
        /// same drag.
        /// </summary>
        public void dragEnd()
        {
            if (controller == null) return;
            controller.isUpDragged = false;
            controller.isDownDragged = false;
        }

        /// <summary>
        /// An armed drag fires once a single movement exceeds 5 units in the matching direction:
        /// negative y for up, positive y for down. Firing locks input, stops the spring and sends
        /// "next" or "prev" to the target's control method. Input stays locked until onFinish sets
        /// isEnable again.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if (controller == null) return;
            if (!controller.isEnable) return;

            if (controller.isUpDragged && delta.y < -5f)
            {
                controller.isEnable = false;
                controller.isUpDragged = false;
                controller.scrollPanel.scrollView.DisableSpring();
                if (controller.target != null && controller.controlID != null) controller.target.SendMessage(controller.controlID, "next");
            }
            else if (controller.isDownDragged && delta.y > 5f)
            {
                controller.isEnable = false;
                controller.isDownDragged = false;
                controller.scrollPanel.scrollView.DisableSpring();
                if (controller.target != null && controller.controlID != null) controller.target.SendMessage(controller.controlID, "prev");
            }
        }

        /// <summary>
        /// On release, re-enables the drag script that update disabled for the forced scroll.
        /// Presses during a locked page change are ignored.
        /// </summary>
        private void OnPress(bool isDown)
        {
            if (controller == null) return;
            if (!controller.isEnable) return;
            if(!isDown && !controller.scrollPanel.enabled) controller.scrollPanel.enabled = true;
        }

        /// <summary>
        /// Returns the gap between the visible edge and the content edge in the view's local space.
        /// The visible top is clip.w/2 minus the view's local y, and the visible bottom is
        /// -clip.w/2 minus that y.
        /// </summary>
        public float nowScrollPos(bool isUp)
        {
            float v = 0;
            Bounds bounds = controller.scrollPanel.scrollView.bounds;
            Vector2 min = bounds.min;
            Vector2 max = bounds.max;
            Vector4 clip = controller.scrollPanel.scrollView.panel.baseClipRegion;

            float dy = max.y - min.y;
            float uMax = min.y;
            float dMin = max.y;
            
            // Only the clip height enters, not its centre. Example: a height of 1000 with the view
            // at y -400 gives a visible top of 900 and a visible bottom of -100.
            float dLocalVal = -(clip.w / 2f) - controller.scrollPanel.scrollView.transform.localPosition.y;
            float uLocalVal = (clip.w / 2f) - controller.scrollPanel.scrollView.transform.localPosition.y;

            // Up measures from the visible top to the bounds' max y, and down from the visible
            // bottom to the bounds' min y. In the example, a bounds max of 1000 gives 100, which
            // is under the 150 arming limit.
            v = isUp ? Mathf.Abs(uLocalVal - dMin) : Mathf.Abs(dLocalVal - uMax);

            return v;
        }

        /// <summary>
        /// Unhooks the drag events added in init.
        /// </summary>
        void OnDestroy()
        {
            controller.scrollPanel.scrollView.onDragStarted -= dragStart;
            controller.scrollPanel.scrollView.onDragFinished -= dragEnd;
        }
    }
}

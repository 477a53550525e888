/*
 * Shows one page of a Lobi score ranking for the music whose ID is stored in the mode data, with
 * previous and next paging, a sort button that cycles the ranking range, and swipe gestures.
 * setFrame and setControl send a request through LobiRankingAPIBridge.GetRanking that names this
 * GameObject and "RankingCallBack" as the reply target. RankingCallBack parses the JSON reply,
 * sets hasNext, lastCount and userRanking, and then raises isReady. setInit and setReload poll
 * isReady every frame, or give up after a timeout, before they finish. setContents and setUpdate
 * then build the list and enable the paging buttons, and seek and hasNext are cached in
 * mResource.Asset.data under keys ending in the music ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Kayac.Lobi.SDK;

public class OtherMusicScoreRankingMD : PageModule
{
    /// <summary>
    /// Maps each ranking range to the localization key for the sort button label. setContents and
    /// setUpdate index it with sortMode, so a range missing here would throw KeyNotFoundException.
    /// </summary>
    public static Dictionary<LobiRankingAPIBridge.RankingRange, string> LobiTex = new Dictionary<LobiRankingAPIBridge.RankingRange, string>()
    {
        {LobiRankingAPIBridge.RankingRange.Today , "LobiToday"},
        {LobiRankingAPIBridge.RankingRange.LastWeek , "LobiLastWeek"},
        {LobiRankingAPIBridge.RankingRange.Week , "LobiWeek"},
        {LobiRankingAPIBridge.RankingRange.All , "LobiAll"}
    };

    /// <summary>
    /// Rank value of the last row in the latest reply, or 0 when the reply had no rows. It caps the
    /// upper number in the count text.
    /// </summary>
    protected int lastCount = 0;
    /// <summary>
    /// Cleared whenever a request goes out and set only at the end of a fully parsed
    /// RankingCallBack. setInit and setReload wait on it.
    /// </summary>
    protected bool isReady = false;
    protected UserListData userRanking;
    protected ScrollListModule listModule;
    public int count;
    public LobiRankingAPIBridge.RankingRange sortMode = LobiRankingAPIBridge.RankingRange.All;
    /// <summary>
    /// Read from the mode data's "CursorOrigin" integer, defaulting to 0. Head pages by rank
    /// offset, other origins fetch a fixed window from 1, and Self also keeps both paging buttons
    /// disabled.
    /// </summary>
    protected LobiRankingAPIBridge.RankingCursorOrigin cursorOrigin;

    /// <summary>
    /// Zero-based page index. Page n covers ranks n*ListMaxCount+1 through (n+1)*ListMaxCount.
    /// </summary>
    private int seek = 0;
    /// <summary>
    /// Set only by RankingCallBack. Next is refused while it is false.
    /// </summary>
    private bool hasNext = false;
    private GenericButton prevButton;
    private GenericButton nextButton;
    private GenericButton sortButton;

    protected override void initData()
    {
        base.initData("OtherMusicScoreRanking", "RankingIcon", Localization.Get("OtherMusicScoreRankingPage"), string.Empty, false, ModeData.Mode.Other, false, false, true, false, true, new mDefine[0], new mDefine[0]);
    }

    protected override bool chkInit()
    {
        // Without a MusicID the thumbnail lookups and the ranking request have no key, so the
        // error task is queued and initialization stops.
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID")))
        {
            mResource.Thread.frameTask = Error("InvalidData");
            return false;
        }
        return base.chkInit();
    }

    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);
        base.controlModule = ControlModule.Initialize(base.gameObject, base.transform, this.controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);
        this.sortMode = mResource.Mode.setting.SortModeLobi;
        // Restores the page index from mode data, which the cached per-music value below can
        // override.
        this.seek = mResource.Mode.now<int>("ListSeekCount");
        	
        var li = base.gameObject.AddComponent<LoadImage>();
        li.init(Setting.Music.Data[mResource.Mode.get<string>("MusicID")].ID, LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mResource.Mode.get<string>("MusicID")].music.thumb, Setting.Music.Data[mResource.Mode.get<string>("MusicID")].music.thumb, Setting.CharactorIcon.Chara.scale, default(string), mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
        base.gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID")].ID, mResource.Instance.Background.thumbImage);

        cursorOrigin = (LobiRankingAPIBridge.RankingCursorOrigin)mResource.Mode.get<int>("CursorOrigin", 0);

        this.isReady = false;
        // A seek saved by an earlier RankingCallBack for the same music takes priority, so
        // returning to the page reopens the last page viewed.
        if (mResource.Asset.data.ContainsKey("ScoreRankingSeek" + mResource.Mode.get<string>("MusicID")))
        {
            this.seek = (int)mResource.Asset.data["ScoreRankingSeek" + mResource.Mode.get<string>("MusicID")];
        }
        // Starts from an empty list so rows from an earlier reply are not shown while the new
        // request is pending.
        this.userRanking = new UserListData();
        if (this.cursorOrigin == LobiRankingAPIBridge.RankingCursorOrigin.Head)
        {
            // Head origin asks for one page starting at that page's first rank, plus two extra
            // rows. For example, with ListMaxCount 20 and seek 2 it requests from rank 41 with
            // count 22. The extra rows let RankingCallBack detect a following page.
            LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, (this.seek * Setting.Common.ListMaxCount) + 1, Setting.Common.ListMaxCount + 2);
        }
        else
        {
            // Other origins always ask from 1 for half a page, truncated to int, so ListMaxCount
            // 20 gives 10 rows. With that few rows hasNext stays false.
            LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, 1, (int)(Setting.Common.ListMaxCount * 0.5f));
        }

        if (mResource.Mode.get<int>("PushDisableMode") > 0)
        {
            controller.nowPage.isPushCancel = true;
        }
        if (mResource.Mode.get<int>("DisableMode") > 0)
        {
            controller.footerModule.setAllDisable();
            controller.nowPage.disableBack = false;
            controller.nowPage.disableScout = false;
        }
    }

    protected override void setContents()
    {
        base.setContents();

        // The buttons call "setPrev" and "setNext" by method name on this GameObject. In landscape
        // the layout offset is added to each position.
        this.prevButton = GenericButton.Initialize(0, this.gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
        this.nextButton = GenericButton.Initialize(0, this.gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
        var nct = this.nextButton.transform;
        var tt = Setting.List.Pagenation.CircleButtonScale;
        this.prevButton.transform.localScale = tt;
        nct.localScale = tt;
        this.sortButton = GenericButton.Initialize(0, this.gameObject, "setSort", null, Localization.Get(LobiTex[this.sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));
        // The list ID includes seek and sortMode, so each page and range pair gets its own ID.
        this.listModule = ScrollListModule.Initialize(ID + this.seek.ToString() + this.sortMode.ToString(), ScrollListModule.Type.ScoreRank, default(GameObject), default(string), Setting.Common.ScrollView, this.contents.transform, new Vector3(400, 640), controller, true)
            .setGesture(this.gameObject, "setGesture");

        // Rows are added only if the callback has already filled userRanking. Otherwise the list
        // is shown empty.
        if (this.userRanking.isSet() && this.userRanking.Count > 0)
        {
            this.listModule.add(default(string), Setting.ColorSet.Red.c, this.userRanking);
        }
        this.listModule.setShow(true);

        this.sortButton.label.text = Localization.Get(LobiTex[this.sortMode]);

        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, this.sortButton.label);

        // Prev is enabled only past the first page and Next only when hasNext is true, and under
        // the Self origin both stay disabled.
        if (this.seek > 0 && this.cursorOrigin != LobiRankingAPIBridge.RankingCursorOrigin.Self)
        {
            this.prevButton.setDisable(false);
        }
        else
        {
            this.prevButton.setDisable(true);
        }
        if (this.hasNext && this.cursorOrigin != LobiRankingAPIBridge.RankingCursorOrigin.Self)
        {
            this.nextButton.setDisable(false);
        }
        else
        {
            this.nextButton.setDisable(true);
        }
        if (mResource.Mode.get<int>("IsFooterDisable") > 0)
        {
            controller.footerModule.setAllDisable();
        }
    }

    protected override void setShow()
    {
        base.setShow();
        mResource.Instance.Background.setThumb();

        // Builds the "from" and "to" values. With ListMaxCount 20, seek 1 and lastCount 35 the
        // text gets 21 and 35, and with lastCount 50 it gets 21 and 40. An empty reply (lastCount
        // 0) gives 0 and 0.
        controller.infomationModule.set("ListCountFormat2", new string[] {
            (this.lastCount > 0 ? mUtil.low((this.seek * Setting.Common.ListMaxCount) + 1,1) : 0).ToString(),
            (this.lastCount < (this.seek + 1) * Setting.Common.ListMaxCount ? this.lastCount : (this.seek + 1) * Setting.Common.ListMaxCount).ToString()
        });
    }

    protected override void setUpdate(ModeData.ControlMode mode)
    {
        base.setUpdate(mode);

        // Rebuilds the list after setControl has moved seek or sortMode, so the new ID reflects
        // the new page.
        this.listModule = ScrollListModule.Initialize(ID + this.seek.ToString() + this.sortMode.ToString(), ScrollListModule.Type.ScoreRank, default(GameObject), default(string), Setting.Common.ScrollView, this.contents.transform, new Vector3(400, 640), controller, true)
            .setGesture(this.gameObject, "setGesture");
        if (this.userRanking.isSet() && this.userRanking.Count > 0)
        {
            this.listModule.add(default(string), Setting.ColorSet.Red.c, this.userRanking);
        }
        if (this.listModule != null)
        {
            this.listModule.setShow(true);
        }

        this.sortButton.label.text = Localization.Get(LobiTex[this.sortMode]);

        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, this.sortButton.label);

        if (this.seek > 0 && this.cursorOrigin != LobiRankingAPIBridge.RankingCursorOrigin.Self)
        {
            this.prevButton.setDisable(false);
        }
        else
        {
            this.prevButton.setDisable(true);
        }
        if (this.hasNext && this.cursorOrigin != LobiRankingAPIBridge.RankingCursorOrigin.Self)
        {
            this.nextButton.setDisable(false);
        }
        else
        {
            this.nextButton.setDisable(true);
        }
    }

    protected override void setReshow(ModeData.ControlMode mode)
    {
        base.setReshow(mode);

        // Refreshes the same count text as setShow, using the state left by the latest reply.
        controller.infomationModule.set("ListCountFormat2", new string[] {
            (this.lastCount > 0 ? mUtil.low((this.seek * Setting.Common.ListMaxCount) + 1,1) : 0).ToString(),
            (this.lastCount < (this.seek + 1) * Setting.Common.ListMaxCount ? this.lastCount : (this.seek + 1) * Setting.Common.ListMaxCount).ToString()
        });
    }

    public override void setExit()
    {
        // Removes the thumbnail background and destroys the three buttons that were created with
        // the controller's button layer transform.
        mResource.Instance.Background.unsetThumb();
        if (this.nextButton != null && this.nextButton.gameObject != null)
        {
            Destroy(this.nextButton.gameObject);
        }
        if (this.prevButton != null && this.prevButton.gameObject != null)
        {
            Destroy(this.prevButton.gameObject);
        }
        if (this.sortButton != null && this.sortButton.gameObject != null)
        {
            Destroy(this.sortButton.gameObject);
        }
    }

    /// <summary>
    /// A positive direction pages forward and a negative one pages back. Zero does nothing.
    /// </summary>
    public void setGesture(int direction)
    {
        if (direction > 0)
        {
            this.setNext();
        }
        else if (direction < 0)
        {
            this.setPrev();
        }
    }

    public void setPrev()
    {
        this.setControl(ModeData.ControlMode.Prev);
    }

    public void setNext()
    {
        this.setControl(ModeData.ControlMode.Next);
    }

    public void setSort()
    {
        this.setControl(ModeData.ControlMode.Sort);
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is ignored while an animation runs or the control flag is off, so no request is
        // sent mid-transition.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            return;
        }

        if (mode == ModeData.ControlMode.None)
        {
        }
        else if (mode == ModeData.ControlMode.Sort)
        {
            // Cycles All, then Week, then LastWeek, then Today, then back to All. Any other value
            // also goes to All.
            if (this.sortMode == LobiRankingAPIBridge.RankingRange.All)
            {
                this.sortMode = LobiRankingAPIBridge.RankingRange.Week;
            }
            else if (this.sortMode == LobiRankingAPIBridge.RankingRange.Week)
            {
                this.sortMode = LobiRankingAPIBridge.RankingRange.LastWeek;
            }
            else if (this.sortMode == LobiRankingAPIBridge.RankingRange.LastWeek)
            {
                this.sortMode = LobiRankingAPIBridge.RankingRange.Today;
            }
            else
            {
                this.sortMode = LobiRankingAPIBridge.RankingRange.All;
            }

            // Stores the chosen range in the settings and in PlayerPrefs under a hashed key, so
            // setFrame restores it next time.
            mResource.Mode.setting.SortModeLobi = sortMode;
            PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeLobi"), (int)this.sortMode);
            PlayerPrefs.Save();
            // A new range always restarts from the first page.
            this.seek = 0;
            mResource.Mode.set("ListSeekCount", this.seek);
            this.userRanking = new UserListData();

            if (this.cursorOrigin == LobiRankingAPIBridge.RankingCursorOrigin.Head)
            {
                LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, (this.seek * Setting.Common.ListMaxCount) + 1, Setting.Common.ListMaxCount + 2);
            }
            else
            {
                LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, 1, (int)(Setting.Common.ListMaxCount * 0.5f));
            }

            this.isReady = false;

            // update starts the reload path, which ends in setReload waiting for RankingCallBack.
            this.update(mode);
        }
        else if (mode == ModeData.ControlMode.Next)
        {
            // Next is refused when the last reply showed no further page.
            if (!this.hasNext)
            {
                return;
            }
            this.seek++;
            mResource.Mode.set("ListSeekCount", this.seek);
            this.userRanking = new UserListData();
            if (this.cursorOrigin == LobiRankingAPIBridge.RankingCursorOrigin.Head)
            {
                LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, (this.seek * Setting.Common.ListMaxCount) + 1, Setting.Common.ListMaxCount + 2);
            }
            else
            {
                LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, 1, (int)(Setting.Common.ListMaxCount * 0.5f));
            }

            this.isReady = false;

            this.update(mode);
        }
        else if (mode == ModeData.ControlMode.Prev)
        {
            // Prev is refused on the first page, so seek never goes below 0.
            if (this.seek <= 0)
            {
                return;
            }
            this.seek--;
            mResource.Mode.set("ListSeekCount", this.seek);
            this.userRanking = new UserListData();
            if (this.cursorOrigin == LobiRankingAPIBridge.RankingCursorOrigin.Head)
            {
                LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, (this.seek * Setting.Common.ListMaxCount) + 1, Setting.Common.ListMaxCount + 2);
            }
            else
            {
                LobiRankingAPIBridge.GetRanking(this.name, "RankingCallBack", mResource.Mode.get<string>("MusicID"), this.sortMode, this.cursorOrigin, 1, (int)(Setting.Common.ListMaxCount * 0.5f));
            }
            this.isReady = false;

            this.update(mode);
        }
        else if (mode == ModeData.ControlMode.Back)
        {
            controller.backModule();
        }
    }

    /// <summary>
    /// Expects JSON with result.orders as a list of rows. Each early return leaves isReady false,
    /// so the waiting coroutine finishes only when its timeout expires.
    /// </summary>
    public void RankingCallBack(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }

        IDictionary dict = Json.Deserialize(json) as IDictionary;
        if (!dict.Contains("result"))
        {
            return;
        }

        IDictionary result = dict["result"] as IDictionary;

        if (!result.Contains("orders"))
        {
            return;
        }

        List<object> userRank = result["orders"] as List<object>;

        // A next page exists only if it stays under RankingMaxCount and the reply held more than
        // one page of rows. For example, with ListMaxCount 20, RankingMaxCount 100 and seek 3, 80
        // < 100 and 22 rows give true. At seek 4, 100 is not below 100, so the result is false.
        this.hasNext = ((this.seek + 1) * Setting.Common.ListMaxCount < Setting.Common.RankingMaxCount && !(userRank.Count < Setting.Common.ListMaxCount + 1));

        // Both cache keys are written together, so finding the Next key decides whether to
        // overwrite or add both.
        if (mResource.Asset.data.ContainsKey("ScoreRankingNext" + mResource.Mode.get<string>("MusicID")))
        {
            mResource.Asset.data["ScoreRankingNext" + mResource.Mode.get<string>("MusicID")] = this.hasNext;
            mResource.Asset.data["ScoreRankingSeek" + mResource.Mode.get<string>("MusicID")] = this.seek;
        }
        else
        {
            mResource.Asset.data.Add("ScoreRankingNext" + mResource.Mode.get<string>("MusicID"), this.hasNext);
            mResource.Asset.data.Add("ScoreRankingSeek" + mResource.Mode.get<string>("MusicID"), this.seek);
        }

        if (this.cursorOrigin != LobiRankingAPIBridge.RankingCursorOrigin.Self && this.hasNext)
        {
            // This drops the look-ahead rows so only one page is shown. It runs only when
            // hasNext is true, which guarantees at least ListMaxCount+1 rows.
            userRank.RemoveRange(Setting.Common.ListMaxCount, userRank.Count - Setting.Common.ListMaxCount);
        }

        // The "rank" field is read as a string and parsed. After trimming it comes from the last
        // row of the visible page.
        this.lastCount = userRank.Count > 0 ? int.Parse((string)((IDictionary)userRank[userRank.Count - 1])["rank"]) : 0;
        this.userRanking = new UserListData(userRank);

        this.isReady = true;
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        // Waits at least one frame, then leaves when isReady is set or once ThumbCheckWaitTime has
        // passed since entry. Either way initialization continues, with an empty list if no reply
        // arrived.
        var t = mResource.Time.time;
        while (true)
        {
            yield return null;
            {
                var ab = true;
                if (!this.isReady)
                {
                    ab = false;
                }
                if (t + Setting.Common.ThumbCheckWaitTime < mResource.Time.time)
                {
                    break;
                }
                if (ab)
                {
                    break;
                }
            }
        }

        // Any exception from the end processing becomes an error page using the localized
        // exception message, and setInitEnd is then skipped.
        try
        {
            setInitEndProcess();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        if (!this.isError)
        {
            mResource.Thread.main = setInitEnd(overwrite);
        }
    }

    protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
    {
        // Same wait as setInit, but it ends the reload instead of the initial load.
        var t = mResource.Time.time;
        while (true)
        {
            yield return null;
            {
                var ab = true;
                if (!this.isReady)
                {
                    ab = false;
                }
                if (t + Setting.Common.ThumbCheckWaitTime < mResource.Time.time)
                {
                    break;
                }
                if (ab)
                {
                    break;
                }
            }
        }

        try
        {
            setReloadEndProcess();
        }
        catch (System.Exception e)
        {
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        if (!this.isError)
        {
            mResource.Thread.main = setReloadEnd(mode, overwrite);
        }
    }
}

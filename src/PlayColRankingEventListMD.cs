/*
 * Shows one page of the ranking for the event whose id is stored under "EventID" in the mode
 * store. chkInit checks that id first. setInit loads the user's own rating, then queries the
 * event's user bucket for every positive "RatingE", highest first. It keeps only the slice for the
 * current page index seek in userRanking. Prev/next buttons and swipe gestures call setControl,
 * which moves seek and saves it as "ListSeekCount". setReload then re-slices the cached result
 * without a new query, and setUpdate rebuilds the list. Picking a row opens that user's page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static mParams;
using KiiCorp.Cloud.Storage;

public class PlayColRankingEventListMD : PageModule
{
    /* List Module */
    protected UserListData userRanking;
    protected ScrollListModule listModule;
    /// <summary>
    /// Row id received by setSelect. setControl uses it as a key into userRanking.data, so it must
    /// belong to the page currently shown.
    /// </summary>
    protected string selectID;
    
    /// <summary>
    /// The user's own "RatingE" value, set in setInit; 0 when no record exists.
    /// </summary>
    protected int myRating;
    protected string id;
    /// <summary>
    /// Total number of ranking entries, clamped to 0..RankingMaxCount. It is shown in the
    /// "ListCountFormat" information text.
    /// </summary>
    public int count;
    public ModeData.SortMode sortMode = ModeData.SortMode.Time;
    /// <summary>
    /// Zero-based page index. Page seek covers ranking positions seek*ListMaxCount up to
    /// (seek+1)*ListMaxCount-1.
    /// </summary>
    private int seek;
    /// <summary>
    /// True only when a further page both exists in the result and stays under RankingMaxCount; set
    /// in setInit and setReload.
    /// </summary>
    private bool hasNext;
    private GenericButton prevButton;
    private GenericButton nextButton;
    /* Kii Wrapper */
    private KiiWrapperResult rankingResult;

    /* Init Functions */
    protected override void initData ()
    {       
        base.initData(
        "PlayColRankingEventList",
        "RankingIcon",
        Localization.Get("PlayColRankingEventListPage"),
        string.Empty,
        false,
        ModeData.Mode.Other,
        false,
        false,
        true,
        false,
        true
        );
    }
    /// <summary>
    /// An empty or missing "EventID" schedules the "InvalidData" error frame and returns false
    /// before the base check runs. Otherwise the id is kept for the Setting.ColQuest.Data lookups.
    /// </summary>
    protected override bool chkInit ()
    {
        if(string.IsNullOrEmpty(mResource.Mode.get<string>("EventID", string.Empty)))
        {
            mResource.Thread.frameTask = Error("InvalidData");
            return false;
        }
        this.id = mResource.Mode.get<string>("EventID", string.Empty);
        return base.chkInit();
    }
    protected override void setFrame ()
    {
        base.setFrame();
        
        // pageName is used as a format string, with the event's name filled into it.
        this.controller.infomationModule.sub(string.Format(this.pageName,Setting.ColQuest.Data[this.id].text.name));
        
        // Control Modules
        this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);
        
        // Restores the page index that setControl saved as "ListSeekCount", so a rebuilt page
        // reopens on the same page.
        this.seek = mResource.Mode.now<int>("ListSeekCount",0);
        
        // A positive "CursorOrigin" overrides the saved page with the page holding that position.
        // For example, 45 with ListMaxCount 20 gives floor(2.25) = 2, the third page.
        if(mResource.Mode.get<int>("CursorOrigin",0) > 0)
        this.seek = Mathf.FloorToInt((float)mResource.Mode.get<int>("CursorOrigin",0) / (float)Setting.Common.ListMaxCount);
        
        // List Module
        if(mResource.User.tutorialMode >= TutorialController.Mode.Ver100)
        this.listModule = ScrollListModule.Initialize(this.ID + this.seek.ToString() + this.sortMode.ToString(), ScrollListModule.Type.RateRank, this.gameObject, "setSelect", Setting.Common.ScrollView, this.contents.transform, new Vector3(400, 640, 0), this.controller, true).setGesture(this.gameObject, "setGesture");
        else
        this.listModule = ScrollListModule.Initialize(this.ID + this.seek.ToString() + this.sortMode.ToString(), ScrollListModule.Type.RateRank, null,null, Setting.Common.ScrollView, this.contents.transform, new Vector3(400, 640, 0), this.controller, true).setGesture(this.gameObject, "setGesture");
        
        // List Pager
        this.prevButton = GenericButton.Initialize(0, this.gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, this.controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition +(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero));
        // Both pager buttons sit on the controller's button layer rather than this page's
        // contents. In landscape they are shifted by LandscapePosition.
        this.nextButton = GenericButton.Initialize(0, this.gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, this.controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition +(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero));
        this.prevButton.transform.localScale = this.nextButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
    }
    
    protected override void setContents ()
    {
        base.setContents();
        
        // Rows are added only when the ranking data is set and non-empty, so an empty page leaves
        // the list blank.
        if(this.userRanking.isSet() && this.userRanking.Count > 0)
        this.listModule.add(null, mParams.UserTypeColor[1], userRanking);
        
        // Pagenation Function
        if(seek > 0)
        this.prevButton.setDisable(false);
        else
        this.prevButton.setDisable(true);
        // The pager buttons' enabled state mirrors the guards in setControl: prev needs seek > 0,
        // next needs hasNext.
        if(hasNext)
        this.nextButton.setDisable(false);
        else
        this.nextButton.setDisable(true);
        // When the calling page asked for it through "IsFooterDisable", every footer button is
        // disabled.
        if(mResource.Mode.get<int>("IsFooterDisable",0) > 0)
        {
            this.controller.footerModule.setAllDisable();
        }
    }
    
    /// <summary>
    /// Fills "ListCountFormat" with the total, the first position and the last position shown. For
    /// example, count 45, seek 2 and ListMaxCount 20 give first 41 and last min(45, 60) = 45. When
    /// count is 0, the first position is 0.
    /// </summary>
    protected override void setShow ()
    {
        base.setShow();
        
        // Start List Module
        listModule.setShow();
        // Slider Update Information
        this.controller.infomationModule.set("ListCountFormat",new string[]{
        count.ToString(),
        (count > 0 ? (seek * Setting.Common.ListMaxCount + 1).low(1) : 0).ToString(),
        (count < (seek+1) * Setting.Common.ListMaxCount ? count : (seek+1) * Setting.Common.ListMaxCount).ToString()
        });
    }
    
    /// <summary>
    /// Rebuilds the list module after a page change, keyed by ID, seek and sortMode. It then
    /// re-adds the rows of the newly sliced userRanking and refreshes the pager buttons.
    /// </summary>
    protected override void setUpdate (ModeData.ControlMode mode)
    {
        base.setUpdate(mode);
        
        // List Module
        
        if(mResource.User.tutorialMode >= TutorialController.Mode.Ver100)
        this.listModule = ScrollListModule.Initialize(this.ID + this.seek.ToString() + this.sortMode.ToString(), ScrollListModule.Type.RateRank, this.gameObject, "setSelect", Setting.Common.ScrollView, this.contents.transform, new Vector3(400, 640, 0), this.controller, true).setGesture(this.gameObject, "setGesture");
        else
        this.listModule = ScrollListModule.Initialize(this.ID + this.seek.ToString() + this.sortMode.ToString(), ScrollListModule.Type.RateRank, null,null, Setting.Common.ScrollView, this.contents.transform, new Vector3(400, 640, 0), this.controller, true).setGesture(this.gameObject, "setGesture");

        if(this.userRanking.isSet() && this.userRanking.Count > 0)
        this.listModule.add(null, mParams.UserTypeColor[1], userRanking);
        
        // Pagenation Function
        if(seek > 0)
        this.prevButton.setDisable(false);
        else
        this.prevButton.setDisable(true);
        if(hasNext)
        this.nextButton.setDisable(false);
        else
        this.nextButton.setDisable(true);
    }
    
    /// <summary>
    /// Called when returning to this page. It restarts the existing list and recomputes the same
    /// count text as setShow.
    /// </summary>
    protected override void setReshow (ModeData.ControlMode mode)
    {
        base.setReshow(mode);
        
        // Return Start List Module
        if(this.listModule != null)
        this.listModule.setShow();
        // Slider Update Information
        this.controller.infomationModule.set("ListCountFormat",new string[]{
        count.ToString(),
        (count > 0 ? (seek * Setting.Common.ListMaxCount + 1).low(1) : 0).ToString(),
        (count < (seek+1) * Setting.Common.ListMaxCount ? count : (seek+1) * Setting.Common.ListMaxCount).ToString()
        });
    }
    
    /// <summary>
    /// The pager buttons hang under the controller's button layer, not this page's objects, so they
    /// are destroyed explicitly here.
    /// </summary>
    public override void setExit()
    {
        // Destroy Page Modules
        if(nextButton != null && nextButton.gameObject != null)
        Object.Destroy(nextButton.gameObject);
        if(prevButton != null && prevButton.gameObject != null)
        Object.Destroy(prevButton.gameObject);
    }
    
    /// <summary>
    /// A positive direction goes to the next page and a negative one to the previous page; zero
    /// does nothing.
    /// </summary>
    public void setGesture(int direction)
    {
        if(direction > 0)
        {
            setNext();
            return;
        } else if(direction < 0) {
            setPrev();
            return;
        }
    }
    public void setPrev()
    {
        setControl(ModeData.ControlMode.Prev);
    }
    public void setNext()
    {
        setControl(ModeData.ControlMode.Next);
    }
    /// <summary>
    /// Empty or null ids are ignored, so no Select control is issued for them.
    /// </summary>
    public void setSelect(string id)
    {
        if(id == null || id.Length < 1)
        {
            return;
        }
        selectID = id;
        setControl(ModeData.ControlMode.Select);
    }
    
    /// <summary>
    /// Does nothing while an animation runs or while the control-enable flag is off.
    /// </summary>
    public override void setControl (ModeData.ControlMode mode)
    {
        if(!mResource.Status.anime() && mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            if(mode == ModeData.ControlMode.None)
                return;
            else if(mode == ModeData.ControlMode.Select)
            {
                if(selectID == null || selectID.Length < 1)
                {
                    return;
                }
                // Passes the chosen user's record Uri, the footer setting and view mode 2 on to
                // the Other_User page.
                mResource.Mode.set("UserData",this.userRanking.data[selectID].Uri);
                mResource.Mode.transfer("IsFooterDisable");
                mResource.Mode.set("UserViewMode", 2);
                this.controller.loadModule(ModeData.Mode.Other_User);
            } else if(mode == ModeData.ControlMode.Next) {
                // The hasNext and seek guards stop the page index from leaving the range that
                // setInit and setReload computed.
                if(!this.hasNext)
                {
                    return;
                }
                this.seek++;
                // The new index is saved before update so setFrame can restore it if the page is
                // rebuilt.
                mResource.Mode.set("ListSeekCount",this.seek);
                this.update(mode);
            } else if(mode == ModeData.ControlMode.Prev) {
                if(this.seek <= 0)
                {
                    return;
                }
                this.seek--;
                mResource.Mode.set("ListSeekCount",this.seek);
                this.update(mode);
            } else if(mode == ModeData.ControlMode.Back)
                this.controller.backModule();
        }
    }
 
    protected override IEnumerator setInit (bool overwrite)
    {
        /* Logic code */
        try
        {
            // Reseeds the shared random generator from the user ID plus today's UTC short date, so
            // the seed is the same for a user within one day.
            mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString()));
            // My Rating
            if(mResource.User.musicGameList.ContainsKey(mResource.Mode.get<string>("EventID", string.Empty)))
            {
                KiiWrapperObject myRatingState = null;
                if(!string.IsNullOrEmpty(mResource.User.musicGameList[mResource.Mode.get<string>("EventID", string.Empty)]))
                myRatingState = KiiWrapperObject.CreateByUri(new System.Uri(mResource.User.musicGameList[mResource.Mode.get<string>("EventID", string.Empty)]), KiiWrapper.SaveLevel.UnSaveAndLocalKeep);
                if(myRatingState != null)
                {
                    this.myRating = myRatingState.GetInt("RatingE");
                } else {
                    this.myRating = 0;
                }
            } else {
                // With no cache entry, the user's own record is fetched from the event bucket by
                // "ID", at most one row.
                KiiQuery query = new KiiQuery(KiiClause.Equals("ID", mResource.User.ID));
                query.Limit = 1;
                KiiWrapperResult result = KiiWrapper.Bucket(mResource.Mode.get<string>("EventID", string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query);
                if(result.Count > 0)
                {
                    this.myRating = result[0].GetInt("RatingE");
                } else {
                    this.myRating = 0;
                }
                // Caches the Uri, or an empty string, so later visits take the cached branch.
                // ContainsKey above keeps Add from meeting a duplicate key.
                if(result.Count > 0)
                mResource.User.musicGameList.Add(mResource.Mode.get<string>("EventID", string.Empty),result[0].Uri.ToString());
                else
                mResource.User.musicGameList.Add(mResource.Mode.get<string>("EventID", string.Empty),string.Empty);
            }
            
            // The full ranking: only positive "RatingE", highest first, capped at RankingMaxCount
            // rows. It is kept in rankingResult for setReload.
            KiiQuery rankingQuery = new KiiQuery(KiiClause.GreaterThan("RatingE", 0));
            rankingQuery.Limit = Setting.Common.RankingMaxCount;
            rankingQuery.SortByDesc("RatingE");
            KiiWrapperBucket rankingBucket = KiiWrapper.Bucket(mResource.Mode.get<string>("EventID", string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndLocalKeep);
            rankingResult = rankingBucket.Query(rankingQuery, "MyList");
            KiiWrapperResult result2 = new KiiWrapperResult(KiiWrapper.SaveLevel.Save);
            int index = 0;
            // Keeps only the rows of the current page. For example, with ListMaxCount 20 and seek
            // 1, indices 20 to 39 go into result2 and the rest are skipped.
            foreach(KiiWrapperObject obj in this.rankingResult)
            {
                if(index < this.seek * Setting.Common.ListMaxCount)
                {
                    index++;
                    continue;
                } else if(index >= (this.seek+1) * Setting.Common.ListMaxCount) {
                    index++;
                    continue;
                } else {
                    result2.Add(obj);
                    index++;
                }                
            }
            
            this.count = this.rankingResult.Count.range(0, Setting.Common.RankingMaxCount);
            // For example, with ListMaxCount 20 and RankingMaxCount 100: seek 4 gives 100 >= 100,
            // so no next page. Seek 1 with 40 rows gives 40 < 41, so false; with 41 rows it gives
            // true.
            this.hasNext = !((this.seek+1) * Setting.Common.ListMaxCount >= Setting.Common.RankingMaxCount || this.rankingResult.Count < ((this.seek+1) * Setting.Common.ListMaxCount + 1));
        
            // Passes the page's starting position seek*ListMaxCount along with the sliced rows.
            this.userRanking = new UserListData(result2,this.seek * Setting.Common.ListMaxCount, Setting.Common.ListMaxCount, mParams.UserType.Ranker, mResource.User.ID,false);
            
            /* Init Success */
            this.setInitEndProcess();
        } catch (System.Exception e) {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = this.Error(Localization.Get(e.Message));
            yield break;
        }
        if(!this.isError)
        mResource.Thread.main = this.setInitEnd(overwrite);
    }

    /// <summary>
    /// Re-slices the rankingResult cached by setInit for the new seek, so paging makes no new
    /// server query. count is not recomputed.
    /// </summary>
    protected override IEnumerator setReload (ModeData.ControlMode mode, bool overwrite)
    {
        /* Logic code */
        try
        {
            KiiWrapperResult result2 = new KiiWrapperResult(KiiWrapper.SaveLevel.Save);
            int index = 0;
            foreach(KiiWrapperObject obj in this.rankingResult)
            {
                if(index < this.seek * Setting.Common.ListMaxCount)
                {
                    index++;
                    continue;
                } else if(index >= (this.seek+1) * Setting.Common.ListMaxCount) {
                    index++;
                    continue;
                } else {
                    result2.Add(obj);
                    index++;
                }                
            }
            this.hasNext = !((this.seek+1) * Setting.Common.ListMaxCount >= Setting.Common.RankingMaxCount || this.rankingResult.Count < ((this.seek+1) * Setting.Common.ListMaxCount + 1));
        
            this.userRanking = new UserListData(result2,this.seek * Setting.Common.ListMaxCount, Setting.Common.ListMaxCount, mParams.UserType.Ranker, mResource.User.ID,false);
            
            /* Init Success */
            this.setInitEndProcess();            
        } catch (System.Exception e) {
            mResource.Thread.main = this.Error(Localization.Get(e.Message));
            yield break;
        }
        if(!this.isError)
        mResource.Thread.main = this.setReloadEnd(mode, overwrite);
    }
}

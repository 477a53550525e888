/*
 * Landing page for the ranking event that is running now. setInit walks Setting.ColQuest.Data and
 * takes the first event-type quest met whose start and end times contain the current UTC time,
 * where a zero time means no limit. If none matches, it throws. It then queries that event's user
 * bucket for positive ratings and finds the current user's rank and points. setContents draws the
 * banner with points and rank, the term dates and two buttons. Those buttons store "EventID" and
 * open the ranking list or reward list pages. setItem(int) shows the rewards for one rank tier,
 * and the item detail window returns to that same tier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static mParams;
using KiiCorp.Cloud.Storage;

public class PlayColRankingEventMD : PageModule
{
    /// <summary>
    /// Id of the running event chosen in setInit. Every Setting.ColQuest.Data lookup on this page
    /// depends on it.
    /// </summary>
    protected string id;
    /* Control Variable */
    protected UIPanel clipPanel;
    
    /// <summary>
    /// Last tier passed to setItem(int), kept so setSelectReturn can reopen the same tier.
    /// </summary>
    protected int selectData;
    
    /// <summary>
    /// The user's rank and points are written into RankingNum and RankingPoint by setInit and read
    /// by setContents.
    /// </summary>
    protected UserListData userRanking;
    
    /* Init Functions */
    protected override void initData ()
    {       
        base.initData(
        "PlayColRankingEvent",
        "ICol",
        Localization.Get("PlayColRankingEventPage"),
        Localization.Get("ColMode"),
        false,
        ModeData.Mode.Play,
        false,
        false,
        true,
        false,
        true
        );
    }
    
    protected override void setFrame ()
    {
        base.setFrame();
        
        // Reset Sub Title
        controller.infomationModule.sub(string.Empty);
        
        // Control Modules
        this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
        
        // Background
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.PlayColRankingEvent.Image.Background.clone.set(this.contents.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.PlayColRankingEvent.Term.Background.clone.set(this.contents.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.PlayColRankingEvent.Msg.Background.clone.set(this.contents.transform)));
    }
    
    protected override void setContents ()
    {
        base.setContents();
        
        // Event Name
        this.controller.infomationModule.sub(Setting.ColQuest.Data[this.id].text.name);

        // QuestImage Clip Area
        this.clipPanel = mLayout.setClip(mLayout.setPanel(
            Setting.PlayColRankingEvent.Image.Clip.clone.set(new mScale(1,1,1)).set(this.contents.transform)),
            Setting.PlayColRankingEvent.Image.Clip, UIDrawCall.Clipping.SoftClip, new Vector3(0,30,0)
            );
        
        // Texture
        mLayout.setTexture(Setting.PlayColRankingEvent.Image.Texture.clone.set(this.clipPanel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.ColosseumLand)));
        // The buttons call setRanking and setItem on this object by method name.
        GenericButton.Initialize(0, this.gameObject, "setRanking", "RankingIcon", Localization.Get("ShowRanking") , null, GenericButton.Mode.FullSizeBig, Setting.ColorSet.Green.c, false, this.contents.transform, new Vector3(-188,-65,0));
        GenericButton.Initialize(0, this.gameObject, "setItem", "TreasureIcon", string.Format(Localization.Get("ShowRankingItem")) , null, GenericButton.Mode.FullSizeBig, Setting.ColorSet.Green.c, false, this.contents.transform, new Vector3(188,-65,0));
        
        mLayout.setLabel(Setting.PlayColRankingEvent.Image.Subject.clone.set(Localization.Get("pt")).set(this.clipPanel.transform));
        // Appending string.Empty turns the numeric points into label text.
        mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start,Setting.ColorSet.Yellow.e.End,mLayout.setLabel(Setting.PlayColRankingEvent.Image.Label.clone.set(this.userRanking.RankingPoint + string.Empty).set(this.clipPanel.transform)));
        // Japanese uses its own rank label layout. In both layouts a rank of 0 or below shows "-",
        // and the "Rank" subject label is drawn only for a positive rank.
        if(mResource.Instance.lang == mResource.Language.Japanese)
        {
            mLayout.setLabelGradiate(
                Setting.ColorSet.Red.e.Start,
                Setting.ColorSet.Red.e.End,
                mLayout.setLabel(Setting.PlayColRankingEvent.Image.RankLabelJP.clone.set(this.userRanking.RankingNum > 0 ? this.userRanking.RankingNum + string.Empty : "-").set(this.clipPanel.transform))
            );
            if(userRanking.RankingNum > 0) {
            mLayout.setLabel(
                Setting.PlayColRankingEvent.Image.RankSubjectJP.clone.set(Localization.Get("Rank")).set(this.clipPanel.transform)
            );
            }
        } else {
            mLayout.setLabelGradiate(
                Setting.ColorSet.Red.e.Start,
                Setting.ColorSet.Red.e.End,
                mLayout.setLabel(Setting.PlayColRankingEvent.Image.RankLabelEN.clone.set(this.userRanking.RankingNum > 0 ? this.userRanking.RankingNum + string.Empty : "-").set(this.clipPanel.transform))
            );
            if(userRanking.RankingNum > 0) {
            mLayout.setLabel(
                Setting.PlayColRankingEvent.Image.RankSubjectEN.clone.set(Localization.Get("Rank")).set(this.clipPanel.transform)
            );
            }
        }
        
        mLayout.setLabelWidth(1,Setting.PlayColRankingEvent.Term.Subject,mLayout.setLabel(Setting.PlayColRankingEvent.Term.Subject.clone.set(Localization.Get("RankingEventTerm")).set(this.contents.transform)));
        // Term text is the quest's start and end Unix times converted to dates and formatted
        // yyyy/MM/dd.
        mLayout.setLabelWidth(1f,Setting.PlayColRankingEvent.Term.Label,mLayout.setLabel(Setting.PlayColRankingEvent.Term.Label.clone.set(string.Format(Localization.Get("RankingEventTermLabel"),Setting.ColQuest.Data[this.id].quest.date.UnixTime2DateTime().ToString("yyyy/MM/dd"),Setting.ColQuest.Data[this.id].quest.term.UnixTime2DateTime().ToString("yyyy/MM/dd"))).set(this.contents.transform)));
        mLayout.setLabel(Setting.PlayColRankingEvent.Msg.Label.clone.set(Localization.Get("RankingEventMsg")).set(this.contents.transform));
    }
    
    protected override void setShow ()
    {
        base.setShow();
        // Information Update
        controller.infomationModule.msg(string.Format(Localization.Get("RankingEventTermLabel"),Setting.ColQuest.Data[this.id].quest.date.UnixTime2DateTime().ToString("yyyy/MM/dd"),Setting.ColQuest.Data[this.id].quest.term.UnixTime2DateTime().ToString("yyyy/MM/dd")));
    }
    
    /// <summary>
    /// The next page's chkInit reads "EventID", so it must be set before loading.
    /// </summary>
    public void setRanking()
    {
        mResource.Mode.set("EventID", this.id);
        controller.loadModule(ModeData.Mode.Play_Col_RankingEventList);
    }
    
    public void setItem()
    {
        mResource.Mode.set("EventID", this.id);
        controller.loadModule(ModeData.Mode.Play_Col_RankingEventItemList);
    }
    
    /// <summary>
    /// mode selects a rank tier: 1, 2 and 3 are single ranks, 4 covers 4–10 and 5 covers 11–100.
    /// Tier n reads bonus entry n-1.
    /// </summary>
    public void setItem(int mode)
    {
        this.selectData = mode;
        List<string> itemDatas = new List<string>();
        // An out-of-range tier gives an empty item list. A mode outside 1..5 also leaves the rank
        // text empty.
        if(Setting.ColQuest.Data[this.id].quest.bonus.Count >= mode && mode >= 1)
        {
            FixedSetting.ColQuestPlayer.QuestData.BonusData bonus = Setting.ColQuest.Data[this.id].quest.bonus[mode-1];
            if(bonus.gold > 0) {
                // Currency rewards are encoded as "Kind_amount"; for example, gold 500 becomes
                // "Gold_500". Item strings are added as they are.
                itemDatas.Add("Gold_" + bonus.gold);
            }
            if(bonus.prizm > 0) {
                itemDatas.Add("Prizm_" + bonus.prizm);
            }
            if(bonus.piecePrizm > 0) {
                itemDatas.Add("PrizmPiece_" + bonus.piecePrizm);
            }
            if(bonus.items.Count > 0) {
                foreach(string item in bonus.items)
                {
                    itemDatas.Add(item);
                }
            }
        }
        string rank = string.Empty;
        if(mode == 1)
        rank = string.Format(Localization.Get("RankingEventRank"),1);
        else if(mode == 2)
        rank = string.Format(Localization.Get("RankingEventRank"),2);
        else if(mode == 3)
        rank = string.Format(Localization.Get("RankingEventRank"),3);
        else if(mode == 4)
        rank = string.Format(Localization.Get("RankingEventRankRange"),4,10);
        else if(mode == 5)
        rank = string.Format(Localization.Get("RankingEventRankRange"),11,100);
        
        // Picking an item calls setItemDetail, and the close button calls "close" on this object.
        WindowController.Init("ColQuestItemList",new ItemListWindow(
            this.gameObject,
            "close",
            "setItemDetail",
            string.Format(Localization.Get("RankingEventItemList"),Setting.ColQuest.Data[this.id].text.name,rank),
            string.Format(Localization.Get("RankingEventItemListExplain"),Setting.ColQuest.Data[this.id].text.name,rank),
            itemDatas,
            new mButton("no",Localization.Get("CLOSE"),"CloseIcon")
        ), new WindowController.WindowOption[]{
            WindowController.WindowOption.Show
        });
    }
    
    /// <summary>
    /// The detail window's return button calls setSelectReturn, which leads back into the tier
    /// list.
    /// </summary>
    public void setItemDetail(string id)
    {
        WindowController.Init("BattleTowerWindowItem",new ItemInfomationWindow(
            this.gameObject,
            "setSelectReturn",
            null,
            id,
            0,
            false,
            new mButton("no",Localization.Get("RETURN"),"BackIcon")
        ), new WindowController.WindowOption[]{
            WindowController.WindowOption.Show
        });
    }
    
    /// <summary>
    /// The argument is ignored; the tier comes from selectData.
    /// </summary>
    public void setSelectReturn(string mode)
    {
        setItem(this.selectData);
    }
    
    /// <summary>
    /// Only Back is handled: a positive "ReturnHomeMode" goes home, otherwise back one page.
    /// </summary>
    public override void setControl (ModeData.ControlMode mode)
    {
        if(!mResource.Status.anime() && mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            if(mode == ModeData.ControlMode.None)
                return;
            else if(mode == ModeData.ControlMode.Back)
            {
                if(mResource.Mode.get<int>("ReturnHomeMode",0) > 0)
                    this.controller.backHome();
                else
                    this.controller.backModule();
            }
        }
    }
    
    /* Show Error Page */
    public IEnumerator ShowError(string key)
    {
        // Only the first error is shown. It sets isError, hides the loading effect, clears the
        // load-process flag and opens a window offering retry and home, routed to "exit" on the
        // controller.
        if(this.isError)
        yield break;
        
        Debug.Log (key);
        /* Error Flag Enabled */
        this.isError = true;
        /* Hidden Effect */
        mResource.Loading.hidden(false,true);
        /* Cancel Process */
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        
        WindowController.Init("InputError",new ErrorWindow(
            this.controller.cachedGameObject,
            "exit",//target method
            Localization.Get("ERROR"),//head
            key,//body
           new mButton("retry",Localization.Get("RETRY")),//extend1
           new mButton("home",Localization.Get("HomePage"))
         ), new WindowController.WindowOption[]{
            WindowController.WindowOption.Show
        });
        yield return null;
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        /* Logic code */
        try
        {
            foreach(KeyValuePair<string,FixedSetting.ColQuestPlayer> tmp in Setting.ColQuest.Data)
            {
                if(tmp.Value.quest.showType != FixedSetting.ColQuestPlayer.ShowType.Event)
                    continue;
                // Skips events whose start time lies in the future.
                if(tmp.Value.quest.date > 0 && tmp.Value.quest.date > System.DateTime.UtcNow.DateTime2UnixTime())
                    continue;
                // Skips events whose end time has passed.
                if(tmp.Value.quest.term > 0 && tmp.Value.quest.term < System.DateTime.UtcNow.DateTime2UnixTime())
                    continue;
                this.id = tmp.Key;
                break;
            }
            // With no running event, the thrown "ERROR" goes to the catch below and becomes a
            // localized error page.
            if(this.id == null)
                throw new System.Exception("ERROR");
            KiiQuery rankingQuery = new KiiQuery(KiiClause.And(
                KiiClause.GreaterThan("RatingE", 0)
            ));
            rankingQuery.Limit = Setting.Common.RankingMaxCount;
            rankingQuery.SortByDesc("RatingE");
            // The bucket name is the running event's id followed by the suffix.
            KiiWrapperBucket rankingBucket = KiiWrapper.Bucket(this.id + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndLocalKeep);
            KiiWrapperResult result = rankingBucket.Query(rankingQuery, "MyList");
            // Builds ranking data from position 0 with a fixed size of 200.
            this.userRanking = new UserListData(result,0, 200, mParams.UserType.Ranker, mResource.User.ID,false);
            // Copies the current user's rank and rating into the totals shown by setContents. If
            // the user is absent, those values stay as UserListData set them.
            foreach(KeyValuePair<string,CharaData> tmp in this.userRanking.data)
            {
                if(tmp.Key == mResource.User.ID)
                {
                    this.userRanking.RankingNum = tmp.Value.ranking;
                    this.userRanking.RankingPoint = tmp.Value.eventRating;
                }
            }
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
}

/*
 * Holds incoming push notifications in a FIFO queue and turns them, one per call to Get, into page
 * changes, confirmation windows or automatic declines, depending on the player's current mode.
 * Enqueue adds entries, Get checks global flags and routes the head entry by its mode to one of
 * seven set* methods, and each of those stores the entry in tmpData before deciding. The matching
 * *Confimation method later reads tmpData, so the entry must still be there when the window's
 * answer arrives. The static cancelMode and subCancelMode lists decide when a push is declined
 * without asking, and clearPush prunes the queue once the player accepts a push.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Setting;
using KiiCorp.Cloud.Storage;

public class PushReceiver : MonoBehaviour {
    /// <summary>
    /// Created in Awake; until then it is null, so Has reports nothing pending and Enqueue drops
    /// every push.
    /// </summary>
    public Queue<PushReceiverStructure> queue;
    /// <summary>
    /// When true, Get returns at once without touching the queue.
    /// </summary>
    [HideInInspector]
    public bool isQueueControl;
    /// <summary>
    /// Each controller reference is checked both against null and through gameObject before use;
    /// Unity's == reports a destroyed object as null, so a destroyed controller takes the same
    /// branch as a missing one.
    /// </summary>
    [HideInInspector]
    public PageController pageController;
    [HideInInspector]
    public GameController gameController;
    [HideInInspector]
    public TitleController titleController;
    /// <summary>
    /// Entry currently being handled; set by each set* method and read by its *Confimation handler,
    /// which may run later from a window button.
    /// </summary>
    [HideInInspector]
    public PushReceiverStructure tmpData;
    /// <summary>
    /// One queued push: mode picks the routing branch in Get and is the page loaded on acceptance,
    /// msg or UserName fills the window text, and data and dataID become tmpRoomData and
    /// tmpMediaData for battle invites.
    /// </summary>
    public class PushReceiverStructure {
        public ModeData.Mode mode;
        public bool isEnableWindow;
        public string UserID;
        public string UserName;
        public string data;
        public string msg;
        public bool isCancel;
        public string dataID;
        /// <summary>
        /// The defaults give a push that shows a confirmation window (isEnableWindow true) and is
        /// an invite rather than a withdrawal (isCancel false).
        /// </summary>
        public PushReceiverStructure(ModeData.Mode mode, string UserID, string UserName, string msg = null, string data = null, string dataID = null, bool isCancel = false, bool isEnableWindow = true){
            this.mode = mode;
            this.UserID = UserID;
            this.UserName = UserName;
            this.isEnableWindow = isEnableWindow;
            this.msg = msg;
            this.isCancel = isCancel;
            this.data = data;
            this.dataID = dataID;
        }
    }
    /// <summary>
    /// Modes in which an incoming push is declined at once, whatever the current page wants.
    /// </summary>
    public static List<ModeData.Mode> cancelMode;
    /// <summary>
    /// Modes in which a push is declined only when the current page also reports isPushCancel;
    /// battle invites are then declined only if the sender is not already a network user.
    /// </summary>
    public static List<ModeData.Mode> subCancelMode;

    /// <summary>
    /// Builds both mode lists once for the type, before any instance or static member is used.
    /// </summary>
    static PushReceiver(){
        List<ModeData.Mode> tmpCancelMode = new List<ModeData.Mode>();
        tmpCancelMode.Add(ModeData.Mode.Guest_Login);
        tmpCancelMode.Add(ModeData.Mode.PassReset);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Single_Confimation);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Single_LevelSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Single_MusicSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Single_MusicConfimation);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Single_UnitSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Single_SupportSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Single_UserMusicSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Session_Confimation);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Session_LevelSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Session_MusicSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Session_MusicConfimation);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Session_UnitSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Session_SupportSelect);
        tmpCancelMode.Add(ModeData.Mode.Play_Col_Session_UserMusicSelect);
        cancelMode = tmpCancelMode;
        
        List<ModeData.Mode> tmpSubCancelMode = new List<ModeData.Mode>();
        tmpSubCancelMode.Add(ModeData.Mode.Status_Fusion);
        tmpSubCancelMode.Add(ModeData.Mode.Status_Fusion_BaseSelect);
        tmpSubCancelMode.Add(ModeData.Mode.Status_Fusion_MaterialSelect);
        tmpSubCancelMode.Add(ModeData.Mode.Status_Fusion_TunerSelect);
        tmpSubCancelMode.Add(ModeData.Mode.ScoutConfimation);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Session_UserSelect);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Session_UserMenu);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Session_UserLocation);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Session_UserFriend);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Session_UserCode);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Single_UserSelect);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Single_UserMenu);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Single_UserLocation);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Single_UserFriend);
        tmpSubCancelMode.Add(ModeData.Mode.Play_Col_Single_UserCode);
        tmpSubCancelMode.Add(ModeData.Mode.Shop_MusicSelect);
        tmpSubCancelMode.Add(ModeData.Mode.Shop_ArtistSelect);
        tmpSubCancelMode.Add(ModeData.Mode.Other_Music);
        tmpSubCancelMode.Add(ModeData.Mode.Other_MusicRanking);
        subCancelMode = tmpSubCancelMode;
    }
    private void Awake(){
        this.queue = new Queue<PushReceiverStructure>();
    }

	/// <summary>
	/// False for a missing queue as well as an empty one, so callers need no separate null check.
	/// </summary>
	public bool Has(){
        if(this.queue == null)
            return false;

        if(this.queue.Count <= 0)
            return false;

        return true;
    }
    /// <summary>
    /// Adds the global Flag.Control.Enable check to Has; Get relies on both before peeking.
    /// </summary>
    public bool isRun(){
        if(!Has())
            return false;

        if(!mResource.Status.chk(Flag.Control.Enable))
            return false;

        return true;
    }
    /// <summary>
    /// Handles at most one entry per call and only ever looks at the head of the queue. The first
    /// seven mode checks are exclusive because each returns; an entry whose mode matches none of
    /// them stays at the head and this method dequeues nothing.
    /// </summary>
    public void Get(){
        //preventing multi access
        if(isQueueControl){
            return;
        }

        if(!isRun())
            return;
        // Pushes wait in the queue rather than being dropped while any of these gates is closed:
        // push disabled, maintenance, a newer Android version on record than the running app, or a
        // window already open.
        if(!mResource.Status.chk(Flag.Control.EnablePush))
            return;

        //don't show push
        if(mResource.User.isMentainance)
            return;

        //don't show push
        if(mResource.User.versionAndroid > mResource.Instance.scene.AppVersion)
            return;
        
        // Returning here keeps a second push window from opening over the first one, so tmpData is
        // not replaced while a window is still waiting for its answer.
        if(mResource.Status.chk(Flag.View.Window)){
            return;
        }

        // If no live page controller exists the entry is dequeued and discarded, so it is lost
        // rather than shown later; the same rule holds for every branch below.
        if(this.queue.Count > 0 && this.queue.Peek().mode == ModeData.Mode.Other_Friend_Request_ReceiveList){
            if(this.pageController != null && this.pageController.gameObject != null){
                setFriend(this.queue.Dequeue());
            }else{
                this.queue.Dequeue();
            }

            return;
        }

        if(this.queue.Count > 0 && this.queue.Peek().mode == ModeData.Mode.Other_Friend){
            if(this.pageController != null && this.pageController.gameObject != null){
                setFriendAllow(this.queue.Dequeue());
            }else{
                this.queue.Dequeue();
            }

            return;
        }

        if(this.queue.Count > 0 && this.queue.Peek().mode == ModeData.Mode.Play_Tower_MapSelect){
            if(this.pageController != null && this.pageController.gameObject != null){
                setBattleTower(this.queue.Dequeue());
            }else{
                this.queue.Dequeue();
            }

            return;
        }

        if(this.queue.Count > 0 && this.queue.Peek().mode == ModeData.Mode.Shop_ArtistSelect){
            if(this.pageController != null && this.pageController.gameObject != null){
                setMusic(this.queue.Dequeue());
            }else{
                this.queue.Dequeue();
            }

            return;
        }

        if(this.queue.Count > 0 && this.queue.Peek().mode == ModeData.Mode.Play_Media_Menu){
            if(this.pageController != null && this.pageController.gameObject != null){
                setOnAir(this.queue.Dequeue());
            }else{
                this.queue.Dequeue();
            }

            return;
        }

        if(this.queue.Count > 0 && this.queue.Peek().mode == ModeData.Mode.Play_Col_Single_UserSelect){
            if(this.pageController != null && this.pageController.gameObject != null){
                setSingleBattle(this.queue.Dequeue());
            }else{
                this.queue.Dequeue();
            }

            return;
        }

        if(this.queue.Count > 0 && this.queue.Peek().mode == ModeData.Mode.Play_Col_Session_UserSelect){
            if(this.pageController != null && this.pageController.gameObject != null){
                setSessionBattle(this.queue.Dequeue());
            }else{
                this.queue.Dequeue();
            }

            return;
        }
    }
    /// <summary>
    /// Routing shared with setMusic, setBattleTower, setFriend and setFriendAllow: decline if the
    /// current mode is in cancelMode, or in subCancelMode while the page asks for cancel; reload if
    /// the player is already on the target page; retarget the title screen if it is up; otherwise
    /// accept silently or ask through a window.
    /// </summary>
    public void setOnAir(PushReceiverStructure st){
        this.tmpData = st;
        if(PushReceiver.cancelMode.Contains(mResource.Mode.mode)){
            setOnAirConfimation("no");
        }else if(PushReceiver.subCancelMode.Contains(mResource.Mode.mode) && this.pageController != null && this.pageController.gameObject != null && this.pageController.nowPage != null && this.pageController.nowPage.isPushCancel){
            setOnAirConfimation("no");
        }else{
            if(mResource.Mode.mode == ModeData.Mode.Play_Media_Menu){
                if(this.pageController == null || this.pageController.gameObject == null){
                    return;
                }
                
                // The player is already on the media menu, so the page is refreshed in place
                // instead of asking.
                this.pageController.reloadModule();
            }else{
                if(this.titleController != null && this.titleController.gameObject != null){
                    // On the title screen the target mode is handed to the title controller and no
                    // window is shown.
                    this.titleController.mode = ModeData.Mode.Play_Media_Menu;
                }else{
                    if(!st.isEnableWindow){
                        // A push with isEnableWindow false skips the window and is accepted as if
                        // the player pressed yes.
                        setOnAirConfimation("yes");
                    }else{
                        // The handler is named by string and the button ids "yes" and "no" are the
                        // values the handler compares, so renaming a handler or a button id must
                        // be matched here.
                        WindowController.Init("PushWindow", new ErrorWindow(this.gameObject, "setOnAirConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("PushReceivedOnAir"), st.msg), new mButton("yes", Localization.Get("YES"),"SubmitIcon"), new mButton("no", Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Declining does nothing; accepting drops pending non-social pushes and loads the page stored
    /// in tmpData.mode, which for this path is Play_Media_Menu.
    /// </summary>
    public void setOnAirConfimation(string mode){
        if(mode != "yes"){
            
        }else{
            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

            // Runs before loadModule so pushes that lead to other pages are gone once the new page
            // opens; friend and battle pushes are kept.
            this.clearPush("Ad");
            this.pageController.loadModule(this.tmpData.mode);
        }
    }
    /// <summary>
    /// Same routing as setOnAir with Shop_ArtistSelect as the target page and msg in the window
    /// text.
    /// </summary>
    public void setMusic(PushReceiverStructure st){
        this.tmpData = st;
        if(PushReceiver.cancelMode.Contains(mResource.Mode.mode)){
            setMusicConfimation("no");
        }else if(PushReceiver.subCancelMode.Contains(mResource.Mode.mode) && this.pageController != null && this.pageController.gameObject != null && this.pageController.nowPage != null && this.pageController.nowPage.isPushCancel){
            setMusicConfimation("no");
        }else{
            if(mResource.Mode.mode == ModeData.Mode.Shop_ArtistSelect){
                if(this.pageController == null || this.pageController.gameObject == null){
                    return;
                }
                
                this.pageController.reloadModule();
            }else{
                if(this.titleController != null && this.titleController.gameObject != null){
                    this.titleController.mode = ModeData.Mode.Shop_ArtistSelect;
                }else{
                    if(!st.isEnableWindow){
                        setMusicConfimation("yes");
                    }else{
                        WindowController.Init("PushWindow", new ErrorWindow(this.gameObject, "setMusicConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("PushReceivedMusic"), st.msg), new mButton("yes", Localization.Get("YES"),"SubmitIcon"), new mButton("no", Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as setOnAirConfimation; tmpData.mode here is Shop_ArtistSelect.
    /// </summary>
    public void setMusicConfimation(string mode){
        if(mode != "yes"){
            
        }else{
            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

            this.clearPush("Ad");
            this.pageController.loadModule(this.tmpData.mode);
        }
    }
    /// <summary>
    /// Same routing as setOnAir with Play_Tower_MapSelect as the target page.
    /// </summary>
    public void setBattleTower(PushReceiverStructure st){
        this.tmpData = st;
        if(PushReceiver.cancelMode.Contains(mResource.Mode.mode)){
            setBattleTowerConfimation("no");
        }else if(PushReceiver.subCancelMode.Contains(mResource.Mode.mode) && this.pageController != null && this.pageController.gameObject != null && this.pageController.nowPage != null && this.pageController.nowPage.isPushCancel){
            setBattleTowerConfimation("no");
        }else{
            if(mResource.Mode.mode == ModeData.Mode.Play_Tower_MapSelect){
                if(this.pageController == null || this.pageController.gameObject == null){
                    return;
                }
                
                this.pageController.reloadModule();
            }else{
                if(this.titleController != null && this.titleController.gameObject != null){
                    this.titleController.mode = ModeData.Mode.Play_Tower_MapSelect;
                }else{
                    if(!st.isEnableWindow){
                        setBattleTowerConfimation("yes");
                    }else{
                        WindowController.Init("PushWindow", new ErrorWindow(this.gameObject, "setBattleTowerConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("PushReceivedBattleTower"), st.msg), new mButton("yes", Localization.Get("YES"),"SubmitIcon"), new mButton("no", Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as setOnAirConfimation; tmpData.mode here is Play_Tower_MapSelect.
    /// </summary>
    public void setBattleTowerConfimation(string mode){
        if(mode != "yes"){
            
        }else{
            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

            this.clearPush("Ad");
            this.pageController.loadModule(this.tmpData.mode);
        }
    }
    /// <summary>
    /// Unlike the simple pushes, a battle push can be a withdrawal (isCancel) and has no reload
    /// branch and no silent accept: outside the title screen the player is always asked.
    /// </summary>
    public void setSessionBattle(PushReceiverStructure st){
        this.tmpData = st;
        if(st.isCancel){
            // A withdrawal is passed to the current page only while the player is on one of the
            // session opponent-picking screens; anywhere else it is dropped, since Get has already
            // dequeued it.
            if(mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserSelect ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserLocation ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserMenu ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserCode ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserFriend ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserMusicSelect){

                if(this.pageController == null || this.pageController.gameObject == null){
                    return;
                }
                
                // Passes the sender so the page can react to that specific player withdrawing.
                this.pageController.nowPage.setCancel(st.UserID, st.UserName);
            }
        }else{
            // Battle invites, like the other push kinds, check the player's current mode against
            // cancelMode.
            if(PushReceiver.cancelMode.Contains(mResource.Mode.mode)){
                setSessionBattleConfimation("no");
            }else if(PushReceiver.subCancelMode.Contains(mResource.Mode.mode) && this.pageController != null && this.pageController.gameObject != null && this.pageController.nowPage != null && this.pageController.nowPage.isPushCancel){
                // Inside a subCancelMode page that wants cancel, an invite from someone already in
                // the network user list is neither declined nor shown, so it is dropped without a
                // reply.
                if(!mResource.NetworkController.data.isInNetworkUser(st.UserID)){
                    setSessionBattleConfimation("no");
                }
            }else{
                if(this.titleController != null && this.titleController.gameObject != null){
                    // Room and media data are stored before the title controller switches mode, so
                    // they are in place when the user-select page opens.
                    mResource.NetworkController.tmpRoomData = tmpData.data;
                    mResource.NetworkController.tmpMediaData = tmpData.dataID;
                    this.titleController.mode = ModeData.Mode.Play_Col_Session_UserSelect;
                }else{
                    WindowController.Init("PushWindow", new ErrorWindow(this.gameObject, "setSessionBattleConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("PushReceivedBattle"), st.UserName), new mButton("yes", Localization.Get("YES"),"SubmitIcon"), new mButton("no", Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
                }
            }
        }
    }
    /// <summary>
    /// Declining looks the sender up by tmpData.UserID, passed as a user name, and sends a cancel
    /// message to that user's topic; accepting joins the invite.
    /// </summary>
    public void setSessionBattleConfimation(string mode){
        if(mode != "yes"){
            KiiUser.FindUserByUserName(tmpData.UserID, (user, e) => {
                KiiWrapperTopic wt = new KiiWrapperTopic(user.Topic(Bucket.Topic.UserTopic), KiiWrapper.SaveLevel.Save);
                // The reply is tagged with the session user-select mode and its texts are filled
                // with this player's own name.
                wt.ResMessage(ModeData.Mode.Play_Col_Session_UserSelect, string.Format(Localization.Get("ColBattleCancelSubject"), mResource.User.name), string.Format(Localization.Get("ColBattleCancel"), mResource.User.name));
            });
        }else{
            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

            // The "Matching" mode keeps no entries, so accepting a battle empties the whole queue.
            this.clearPush("Matching");
            mResource.NetworkController.tmpRoomData = tmpData.data;
            mResource.NetworkController.tmpMediaData = tmpData.dataID;

            // On any opponent-picking screen, single or session, the current page gets
            // setPrePushExit before the module changes; it must run before loadModule replaces
            // nowPage.
            if(mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserSelect || 
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserMenu ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserFriend ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserLocation ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserCode ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserSelect || 
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserMenu ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserFriend ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserLocation ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserCode){
                this.pageController.nowPage.setPrePushExit();
            }

            this.pageController.loadModule(this.tmpData.mode);
        }
    }
    /// <summary>
    /// Mirror of setSessionBattle for single battles: the withdrawal screens and the title target
    /// are the Play_Col_Single_* modes.
    /// </summary>
    public void setSingleBattle(PushReceiverStructure st){
        this.tmpData = st;
        if(st.isCancel){
            if(mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserSelect ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserLocation ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserMenu ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserCode ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserFriend ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserMusicSelect){

                // Only the pageController is checked here; nowPage is used without its own check.
                if(this.pageController == null || this.pageController.gameObject == null){
                    return;
                }
                
                this.pageController.nowPage.setCancel(st.UserID, st.UserName);
            }
        }else{
            if(PushReceiver.cancelMode.Contains(mResource.Mode.mode)){
                setSingleBattleConfimation("no");
            }else if(PushReceiver.subCancelMode.Contains(mResource.Mode.mode) && this.pageController != null && this.pageController.gameObject != null && this.pageController.nowPage != null && this.pageController.nowPage.isPushCancel){
                if(!mResource.NetworkController.data.isInNetworkUser(st.UserID)){
                    setSingleBattleConfimation("no");
                }
            }else{
                if(this.titleController != null && this.titleController.gameObject != null){
                    mResource.NetworkController.tmpRoomData = tmpData.data;
                    mResource.NetworkController.tmpMediaData = tmpData.dataID;
                    this.titleController.mode = ModeData.Mode.Play_Col_Single_UserSelect;
                }else{
                    WindowController.Init("PushWindow", new ErrorWindow(this.gameObject, "setSingleBattleConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("PushReceivedBattle"), st.UserName), new mButton("yes", Localization.Get("YES"),"SubmitIcon"), new mButton("no", Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
                }
            }
        }
    }
    /// <summary>
    /// Mirror of setSessionBattleConfimation; the decline reply is tagged
    /// Play_Col_Single_UserSelect, while the screens that get setPrePushExit are the same single
    /// and session list.
    /// </summary>
    public void setSingleBattleConfimation(string mode){
        if(mode != "yes"){
            KiiUser.FindUserByUserName(tmpData.UserID, (user, e) => {
                KiiWrapperTopic wt = new KiiWrapperTopic(user.Topic(Bucket.Topic.UserTopic), KiiWrapper.SaveLevel.Save);
                wt.ResMessage(ModeData.Mode.Play_Col_Single_UserSelect, string.Format(Localization.Get("ColBattleCancelSubject"), mResource.User.name), string.Format(Localization.Get("ColBattleCancel"), mResource.User.name));
            });
        }else{
            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

            this.clearPush("Matching");
            mResource.NetworkController.tmpRoomData = tmpData.data;
            mResource.NetworkController.tmpMediaData = tmpData.dataID;

            if(mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserSelect || 
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserMenu ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserFriend ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserLocation ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Single_UserCode ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserSelect || 
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserMenu ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserFriend ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserLocation ||
                mResource.Mode.mode == ModeData.Mode.Play_Col_Session_UserCode){
                this.pageController.nowPage.setPrePushExit();
            }

            this.pageController.loadModule(this.tmpData.mode);
        }
    }
    
    /// <summary>
    /// Deletes the cached friend list before routing, so the list is refetched whatever the player
    /// answers.
    /// </summary>
    public void setFriend(PushReceiverStructure st){
        this.tmpData = st;
        KiiCacheSystem.Delete(Bucket.User.FriendList+"MyList");
        if(PushReceiver.cancelMode.Contains(mResource.Mode.mode)){
            setFriendConfimation("no");
        }else if(PushReceiver.subCancelMode.Contains(mResource.Mode.mode) && this.pageController != null && this.pageController.gameObject != null && this.pageController.nowPage != null && this.pageController.nowPage.isPushCancel){
            setFriendConfimation("no");
        }else{
            if(mResource.Mode.mode == ModeData.Mode.Other_Friend_Request_ReceiveList){
                if(this.pageController == null || this.pageController.gameObject == null){
                    return;
                }
                
                this.pageController.reloadModule();
            }else{
                if(this.titleController != null && this.titleController.gameObject != null){
                    this.titleController.mode = ModeData.Mode.Other_Friend_Request_ReceiveList;
                }else{
                    if(!st.isEnableWindow){
                        setFriendConfimation("yes");
                    }else{
                        WindowController.Init("PushWindow", new ErrorWindow(this.gameObject, "setFriendConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("PushReceivedFriend"), st.UserName), new mButton("yes", Localization.Get("YES"),"SubmitIcon"), new mButton("no", Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Declining counts the request as new and refreshes the footer badge for the Other tab; for
    /// example a count of 2 becomes 3 and the badge shows 3. The count is increased before the
    /// controller check, so it still grows when there is no page.
    /// </summary>
    public void setFriendConfimation(string mode){
        if(mode != "yes"){
            mResource.User.newFriendRequest += 1;

            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

            this.pageController.footerModule.setBatch(ModeData.Mode.Other, mResource.User.newFriendRequest);
        }else{
            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }
            
            this.clearPush("Friend");
            // Sets AlwaysLoad to 1 before loading, then clears the friend cache again so the
            // request list page shows fresh data.
            mResource.Mode.set("AlwaysLoad", 1);
            KiiCacheSystem.Delete(Bucket.User.FriendList+"MyList");
            this.pageController.loadModule(this.tmpData.mode);
        }
    }

    /// <summary>
    /// Same routing as setFriend for an accepted friend request, targeting Other_Friend; the friend
    /// list cache is cleared first.
    /// </summary>
    public void setFriendAllow(PushReceiverStructure st){
        this.tmpData = st;
        KiiCacheSystem.Delete(Bucket.User.FriendList+"MyList");
        if(PushReceiver.cancelMode.Contains(mResource.Mode.mode)){
            setFriendAllowConfimation("no");
        }else if(PushReceiver.subCancelMode.Contains(mResource.Mode.mode) && this.pageController != null && this.pageController.gameObject != null && this.pageController.nowPage != null && this.pageController.nowPage.isPushCancel){
            setFriendAllowConfimation("no");
        }else{
            if(mResource.Mode.mode == ModeData.Mode.Other_Friend){
                if(this.pageController == null || this.pageController.gameObject == null){
                    return;
                }
                
                this.pageController.reloadModule();
            }else{
                if(this.titleController != null && this.titleController.gameObject != null){
                    this.titleController.mode = ModeData.Mode.Other_Friend;
                }else{
                    if(!st.isEnableWindow){
                        setFriendAllowConfimation("yes");
                    }else{
                        WindowController.Init("PushWindow", new ErrorWindow(this.gameObject, "setFriendAllowConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("PushReceivedFriendAllow"), st.UserName), new mButton("yes", Localization.Get("YES"),"SubmitIcon"), new mButton("no", Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Declining has no effect beyond the controller check; accepting keeps social pushes, sets
    /// AlwaysLoad and loads Other_Friend.
    /// </summary>
    public void setFriendAllowConfimation(string mode){
        if(mode != "yes"){

            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

        }else{
            if(this.pageController == null || this.pageController.gameObject == null){
                return;
            }

            this.clearPush("Friend");
            mResource.Mode.set("AlwaysLoad", 1);
            this.pageController.loadModule(this.tmpData.mode);
        }
    }

    /// <summary>
    /// Rotates the queue once: each entry is dequeued and re-enqueued only if its mode is kept, so
    /// survivors keep their order. For example [Play_Media_Menu, Other_Friend,
    /// Play_Col_Single_UserSelect] with "Ad" leaves [Other_Friend, Play_Col_Single_UserSelect].
    /// </summary>
    public void clearPush(string mode){
        if(this.queue == null || this.queue.Count <= 0)
            return;

        // The count is taken before the loop because re-enqueuing changes queue.Count while
        // iterating.
        int count = this.queue.Count;
        for(int i=0; i<count; i++){
            PushReceiverStructure p = this.queue.Dequeue();

            // "Ad" and "Friend" keep the same four social and battle modes; "Matching", and any
            // other string, re-enqueues nothing and empties the queue.
            if(mode == "Ad"){
                if(p.mode == ModeData.Mode.Other_Friend_Request_ReceiveList ||
                    p.mode == ModeData.Mode.Other_Friend ||
                    p.mode == ModeData.Mode.Play_Col_Session_UserSelect ||
                    p.mode == ModeData.Mode.Play_Col_Single_UserSelect){

                    this.queue.Enqueue(p);
                }
            }else if(mode == "Friend"){
                if(p.mode == ModeData.Mode.Other_Friend_Request_ReceiveList ||
                    p.mode == ModeData.Mode.Other_Friend ||
                    p.mode == ModeData.Mode.Play_Col_Session_UserSelect ||
                    p.mode == ModeData.Mode.Play_Col_Single_UserSelect){

                    this.queue.Enqueue(p);
                }
            }else if(mode == "Matching"){

            }


        }
    }

    /// <summary>
    /// Unit-select pushes are deduplicated by sender: if any queued entry, of any mode, has the
    /// same UserID, the new one is dropped. For example with an Other_Friend entry from user A
    /// queued, a Play_Col_Single_UnitSelect from A is not added. Every other mode is appended
    /// without checks.
    /// </summary>
    public void Enqueue(PushReceiverStructure newPush){
        if(this.queue == null)
            return;

        if(newPush.mode == ModeData.Mode.Play_Col_Single_UnitSelect || newPush.mode == ModeData.Mode.Play_Col_Session_UnitSelect){
            bool isExsit = false;
            if(this.queue.Count > 0){
                // Each pass dequeues one entry and enqueues it again, so Count stays the same and
                // the loop visits every entry exactly once, leaving the order unchanged.
                for(int i=0; i<this.queue.Count; i++){
                    PushReceiverStructure p = this.queue.Dequeue();
                    if(p.UserID == newPush.UserID){
                        isExsit = true;
                    }
                    this.queue.Enqueue(p);
                }
            }
            if(!isExsit){
                this.queue.Enqueue(newPush);
            }
        }else{
            this.queue.Enqueue(newPush);
        }
    }
}

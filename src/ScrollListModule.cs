/*
 * Builds a scrolling list of boxes and icons inside a draggable scroll view, and the list's Type
 * decides what gets built. Initialize creates a new GameObject that carries this component, stores
 * the caller's settings and calls setFrame. setFrame lays out the scroll view and copies any saved
 * scroll position from mResource.Mode into mResource.Asset.data. Each add overload then walks its
 * input, builds a box only where viewType matches the branch, numbers every item with the running
 * seq, and resizes the scroll view through mLayout.setDragScrollView. setShow runs adjustPosition,
 * which restores the saved position and, when recPos is set, hooks recPosition so later scroll
 * stops are saved again. setFav and setDisable update boxes already kept in ObjectList, and
 * setRemove and setMsg pass data on to the target object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One component owns one scroll view. In this class its fields are filled only by Initialize and
/// setFrame, so if the component is added any other way, scrollPanel and ObjectList stay unset and
/// every add fails on them.
/// </summary>
public class ScrollListModule : mObject {
	/// <summary>
	/// Running index handed to each created box and headline. Every loop increments it once per
	/// input item, so it also counts items that built nothing. It is reset to 0 only in setFrame.
	/// </summary>
	protected int seq;
	/// <summary>
	/// Chooses which branch of each add builds anything. Its name is also part of every
	/// saved-position key.
	/// </summary>
	protected Type viewType;
	/// <summary>
	/// Passed only to the setting inputs built from slider, switch and button data.
	/// </summary>
	protected Controller controller;
	
	/// <summary>
	/// Design data that setFrame clones the scroll view from. It is passed back to
	/// mLayout.setDragScrollView after every add.
	/// </summary>
	protected mScrollPanel scrollDesign;
	/// <summary>
	/// The built scroll view. Every box is parented to its transform and linked to it through
	/// set(scrollPanel).
	/// </summary>
	public UIDragScrollView scrollPanel;
	
	/// <summary>
	/// Parent and position are used once, in setFrame, to place this object's own layout.
	/// </summary>
	public Transform parent;
	public Vector3 position;

	/// <summary>
	/// Object and method name handed to boxes as their callback. When either one is null, most add
	/// branches fall back to the box overload that takes neither. target also receives setRemove
	/// and setMsg.
	/// </summary>
	protected GameObject target;
	protected string functionID;

	/// <summary>
	/// Middle part of the saved-position keys. For example, adjustName "Shop" with viewType
	/// MusicList gives "ListPositionX_ShopMusicList".
	/// </summary>
	protected string adjustName;
	/// <summary>
	/// When false, adjustPosition ignores any saved position and starts the scroll view at its
	/// default. setShow writes it before each run.
	/// </summary>
	public bool adjustPos = true;

	/// <summary>
	/// Boxes kept for later updates by setFav and setDisable. Only some branches put boxes here:
	/// menu, play view, setting, quest, map, scout ticket, present and headline boxes are never
	/// added.
	/// </summary>
	public List<Component> ObjectList;
	/// <summary>
	/// Null until setGesture runs. Boxes receive it through set(gestureWatcher) when they are
	/// created, so it must exist before the add calls for them to get it.
	/// </summary>
	protected mGestureWatcher gestureWatcher;
	
	/// <summary>
	/// Initialize sets this from isCenter. When true, adjustPosition subscribes recPosition to the
	/// scroll view's stop event and OnDestroy removes it.
	/// </summary>
	public bool recPos;
	
	public bool checkFlag;
	
	/// <summary>
	/// Number of indices used so far, including headlines and items that built nothing.
	/// </summary>
	public int Count { get{ return seq; } }

    //Init, Listの共通データを作っておく
    public static ScrollListModule Initialize(string ID, Type Type, GameObject UIParent, string UIMethod, mScrollPanel Data, Transform Parent, Vector3 Position, Controller Manager, bool isCenter = true) {
        // Each call makes a fresh GameObject, so every list is its own object. setFrame runs last
        // because it reads position, parent, viewType and adjustName, which must already be
        // stored.
        GameObject obj = new GameObject();
		
		ScrollListModule setting = obj.AddComponent<ScrollListModule>();
		setting.controller = Manager;
		setting.scrollDesign = Data;
		setting.target = UIParent;
		setting.functionID = UIMethod;
		setting.parent = Parent;
		setting.position = Position;
		setting.viewType = Type;
		setting.adjustName = ID;
		
		// recPos comes from the isCenter argument, which defaults to true.
		setting.recPos = isCenter;

		setting.setFrame();
		return setting;
	}

    //スクロールリストのスクロールバー付きスクロールビュー
    virtual protected void setFrame() {

        // Places this object from a clone of the common scroll design, set to position and parent.
        // The scroll view and its scroll bar are then built as children of this transform.
        mLayout.setObject(gameObject, Setting.Common.ScrollDesign.clone.set(position).set(parent));
		
		//スクロールビューを作る
		if (viewType == ScrollListModule.Type.EventList || viewType == ScrollListModule.Type.ItemListWindow) {	
			// EventList and ItemListWindow get the EnableWindow control flag and a fixed panel
			// depth of 605. Every other type uses Enable and keeps the depth that mLayout gave it.
			scrollPanel = mLayout.setDragScrollView(mScrollPanel.clone(scrollDesign, scrollDesign.panelDesign.clone.set(this.transform), scrollDesign.design.clone, mScrollBar.clone(scrollDesign.scrollBar, scrollDesign.scrollBar.design.clone.set(this.transform))).set(Setting.Flag.Control.EnableWindow));
			scrollPanel.scrollView.panel.depth = 605;
		}else{
			scrollPanel = mLayout.setDragScrollView(mScrollPanel.clone(scrollDesign, scrollDesign.panelDesign.clone.set(this.transform), scrollDesign.design.clone, mScrollBar.clone(scrollDesign.scrollBar, scrollDesign.scrollBar.design.clone.set(this.transform))).set(Setting.Flag.Control.Enable));
		}

		// Copies four saved values from mResource.Mode into mResource.Asset.data, where
		// adjustPosition reads them: position X and Y, clip offset Y and clip center Y. Only the
		// presence of the X key in Mode is tested, and each read passes 0 as its second argument.
		if(mResource.Mode.isGetNow("ListPositionX_"+adjustName+viewType.ToString())){
			// Whether the cache already has the X key decides between overwriting the four entries
			// and adding them.
			if(mResource.Asset.data.ContainsKey("ListPositionX_"+adjustName+viewType.ToString())){
				mResource.Asset.data["ListPositionX_"+adjustName+viewType.ToString()] = mResource.Mode.now<float>("ListPositionX_"+adjustName+viewType.ToString(), 0);
				mResource.Asset.data["ListPositionY_"+adjustName+viewType.ToString()] = mResource.Mode.now<float>("ListPositionY_"+adjustName+viewType.ToString(), 0);

				mResource.Asset.data["ListOffset_"+adjustName+viewType.ToString()] = mResource.Mode.now<float>("ListOffset_"+adjustName+viewType.ToString(), 0);
				mResource.Asset.data["ListCenter_"+adjustName+viewType.ToString()] = mResource.Mode.now<float>("ListCenter_"+adjustName+viewType.ToString(), 0);
			}else{
				mResource.Asset.data.Add("ListPositionX_"+adjustName+viewType.ToString(), mResource.Mode.now<float>("ListPositionX_"+adjustName+viewType.ToString(), 0));
				mResource.Asset.data.Add("ListPositionY_"+adjustName+viewType.ToString(), mResource.Mode.now<float>("ListPositionY_"+adjustName+viewType.ToString(), 0));
			
				mResource.Asset.data.Add("ListOffset_"+adjustName+viewType.ToString(), mResource.Mode.now<float>("ListOffset_"+adjustName+viewType.ToString(), 0));
				mResource.Asset.data.Add("ListCenter_"+adjustName+viewType.ToString(), mResource.Mode.now<float>("ListCenter_"+adjustName+viewType.ToString(), 0));
			}
		}
		
		// ObjectList and seq are reset only here, which makes setFrame the start of a fresh list.
		// Any add before it fails on the null ObjectList or scrollPanel.
		this.ObjectList = new List<Component>();
		seq = 0;
	}

    //リストにオブジェクトを追加する関数
    public void add(string presentID) {
        // Shows every item of the present; the same as passing no selectedID.
        add(presentID, null);
    }

	//プレゼントデータの追加・リストへの設定
    public void add(string presentID, string selectedID) {
    
		// Empty IDs and IDs missing from Setting.Present.Data are ignored. Only an ItemCode list
		// builds anything; other types return without touching seq or the scroll size.
		if (string.IsNullOrEmpty(presentID) || !Setting.Present.Data.ContainsKey(presentID)) { return; }

        //プレゼントIDを引数としてアイテムタイプを取り出し、アイテム画像を読み込んでボックスに追加している
		
        if (viewType == Type.ItemCode) {

            // The first slot is skipped when its type is None or its data list is null or empty.
            if (Setting.Present.Data[presentID].present.type != mParams.ItemType.None) {
				if (Setting.Present.Data[presentID].present.data != null && Setting.Present.Data[presentID].present.data.Count > 0) {
					
					// With no selectedID, each entry of the first slot's data becomes a box. With
					// a selectedID, only that ID is shown, whether or not it is in the list. For
					// example, three IDs and no selectedID add three boxes and raise seq by 3.
					if (string.IsNullOrEmpty(selectedID)) {
						foreach (string tmp in Setting.Present.Data[presentID].present.data) {
							setPresent(tmp, Setting.Present.Data[presentID].present.type);
							seq++;
						}
					} else {
						setPresent(selectedID, Setting.Present.Data[presentID].present.type);
						seq++;
					}
				}
            }
			//タイプ２,タイプ３が設定されていれば、同様の処理を行う
            if (Setting.Present.Data[presentID].present.type2 != mParams.ItemType.None && !string.IsNullOrEmpty(Setting.Present.Data[presentID].present.data2)) {
                setPresent(Setting.Present.Data[presentID].present.data2, Setting.Present.Data[presentID].present.type2);
				seq++;
			}
            if (Setting.Present.Data[presentID].present.type3 != mParams.ItemType.None && !string.IsNullOrEmpty(Setting.Present.Data[presentID].present.data3)) {
                setPresent(Setting.Present.Data[presentID].present.data3, Setting.Present.Data[presentID].present.type3);
				seq++;
			}
			// Resizes the scroll view, then stores the new seq under "SeqCount". The read comes
			// before the set, so the layout call gets the value left by the previous add (or seq
			// as the second argument of now), while the stored value becomes this list's current
			// seq.
			mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
			mResource.Mode.set("SeqCount", seq);
        }
    }

	//ステージにもJP追加Optionにある
	//セッティングのボタン、スイッチを並び替える為のメソッド
    public void add(string function, Color color, List<InputSlider.SliderStructure> data) {
        // Only a Setting list builds slider inputs, yet seq moves on for every entry, so indices
        // keep matching positions in data.
        foreach (InputSlider.SliderStructure tmp in data) {
            // Each slider is parented to the scroll panel at the same start position and linked to
            // it. Unlike the switches, it is not given the gesture watcher.
            if (viewType == Type.Setting) { InputSliderButton.Initialize(seq, target, function, InputSlider.Type.Setting, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0), controller).set(scrollPanel);	}
            seq++;
        }
		// Same resize and SeqCount update that ends every add.
		mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

    // ステージにもJP追加Optionにあるセッティングのボタン、スイッチを並び替える為のメソッド
    public void add(string function, Color color, List<InputSwitch.InputSwitchStructure> data) {
        // Switches follow the slider pattern, but they also receive the gesture watcher, and
        // setSelect is called on each one right after it is created.
        foreach (InputSwitch.InputSwitchStructure tmp in data) {
			if(viewType == Type.Setting){
				var makeObj = InputSwitch.Initialize( seq, target, function, InputSwitch.Type.Setting, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0), controller).set(scrollPanel).set(gestureWatcher);
				makeObj.setSelect();
			}
			seq++;
        }
		mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }
	
	// ステージにもJP追加Optionにあるセッティングのボタン、スイッチを並び替える為のメソッド
    public void add(string function, Color color, List<InputButton.InputButtonStructure> data) {
        // Buttons follow the slider pattern. seq advances per entry even when no button is built.
        foreach (InputButton.InputButtonStructure tmp in data) {
			if(viewType == Type.Setting){
				InputButton.Initialize( seq, target, function, InputButton.Type.Setting, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0), controller).set(scrollPanel);
			}
			seq++;
        }
		mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount",seq);
    }

    //メニューウィンドウにメニューボックスをListで追加する
    public void add(List<MenuStructure> data) {
        // Same as the full overload with nothing disabled.
        add(data, null);
    }

    //メニューウィンドウにメニューボックスをListで追加する
    public void add(List<MenuStructure> data, List<ModeData.Mode> disableList) {
        // Menu boxes are built only for Menu and MenuWindow lists, and viewType picks the box
        // mode. None of them go into ObjectList, so setFav and setDisable cannot reach them.
        foreach (MenuStructure tmp in data) {
			if(viewType == Type.Menu || viewType == Type.MenuWindow){
				// The callback overload is used only when target and functionID are both set. The
				// badge count is newFriendRequest for the friend menu, and for the request receive
				// list only when that count is above 0; every other menu gets 0. For example, 2
				// pending requests show 2 on both items.
				MenuBoxModule setting = target != null && functionID != null ? MenuBoxModule.Initialize(seq, target, functionID, viewType == Type.Menu ? MenuBoxModule.Mode.Menu : MenuBoxModule.Mode.MenuWindow, tmp, tmp.color, 
				                                                                                        (tmp.menu == ModeData.Mode.Other_FriendMenu || (tmp.menu == ModeData.Mode.Other_Friend_Request_ReceiveList && mResource.User.newFriendRequest > 0)) ? mResource.User.newFriendRequest : 0,
				                                                                                        scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					                      MenuBoxModule.Initialize (seq, viewType == Type.Menu ? MenuBoxModule.Mode.Menu : MenuBoxModule.Mode.MenuWindow, tmp, tmp.color, 
				                                                                                        (tmp.menu == ModeData.Mode.Other_FriendMenu || (tmp.menu == ModeData.Mode.Other_Friend_Request_ReceiveList && mResource.User.newFriendRequest > 0)) ? mResource.User.newFriendRequest : 0,
				                                                                                        scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				//EveryPlay無料使用制限は再生不可表示
				if(tmp.menu == ModeData.Mode.Everyplay && !mUtil.isSupportEveryPlay()){
					// Everyplay is disabled when mUtil reports it unsupported. Any menu named in
					// disableList is disabled too, and both checks can hit the same box.
					setting.setDisable();
				}
				if(disableList != null && disableList.Contains(tmp.menu)){
					setting.setDisable();
				}
				// The ads shop item gets a badge of 1 while isFukubiki is true. The
				// unacquired-item entry shows the unacquired count when that count is above 0.
				if(tmp.menu == ModeData.Mode.Shop_UnityAds && mResource.User.isFukubiki == true){
					setting.setBatch(1);
				}
				if(tmp.menu == ModeData.Mode.Item_Unacquire && mResource.User.unacquiredItem > 0){
					setting.setBatch(mResource.User.unacquiredItem);
				}
			}
			// seq advances for every entry, including those skipped because viewType is neither
			// menu type.
			seq++;
        }
		mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

    //リストにプレイビューボックスをリストで設定する
    public void add(List<PlayViewBoxModule.BoxStructure> data) {
        // Same as the full overload with no disable list.
        add(data, null);
    }
   //リストにプレイビューボックスをリストで設定する
    public void add(List<PlayViewBoxModule.BoxStructure> data, List<ModeData.Mode> disableList) {
        // Play view boxes are built only for a PlayView list and are not stored in ObjectList.
        foreach (PlayViewBoxModule.BoxStructure tmp in data) {
			if(viewType == Type.PlayView){
				PlayViewBoxModule setting = target != null && functionID != null ? 
					PlayViewBoxModule.Initialize(seq, target, functionID, PlayViewBoxModule.Mode.PlayView, tmp, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
						PlayViewBoxModule.Initialize(seq, PlayViewBoxModule.Mode.PlayView, tmp, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
			}
			seq++;
        }
		mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

    //ユーザーリストデータを元にユーザーボックスをリストへ設定する
    public void add(UserListData data) {
        // Shorthand with no headline and white as the color.
        add(null, Color.white, data);
    }

    //ユーザーリストデータを元にユーザーボックスをリストへ設定する
    public void add(string subject, Color color, UserListData data) {
        // A non-empty subject adds a headline that takes the current seq, so the first user box
        // gets the next index. Starting at 0, the headline is 0 and the first user is 1.
        if (!string.IsNullOrEmpty(subject)) { HeadLineModule.Initialize(seq++, color, subject, scrollPanel.transform, Vector3.zero); }
        // Each viewType test is a separate if, so at most one block builds a box per user. Each
        // box built here is added to ObjectList.
        foreach (CharaData tmp in data.Values) {
			if(viewType == Type.VSUser){
				UserBoxModule setting = target != null && functionID != null ? 
					UserBoxModule.Initialize(seq, target, functionID, UserBoxModule.Mode.VSUser, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
						UserBoxModule.Initialize(seq, UserBoxModule.Mode.VSUser, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				// The signed-in user's own entry is still built but is disabled.
				if(tmp.ID == mResource.User.ID && viewType == ScrollListModule.Type.VSUser){ setting.setDisable(); }
				ObjectList.Add(setting);
			}
			if(viewType == Type.FamousUser){
				UserBoxModule setting = target != null && functionID != null ? 
					UserBoxModule.Initialize(seq, target, functionID, UserBoxModule.Mode.FamousPlayer, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
						UserBoxModule.Initialize(seq, UserBoxModule.Mode.FamousPlayer, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				if(tmp.ID == mResource.User.ID && viewType == ScrollListModule.Type.FamousUser){ setting.setDisable(); }
				ObjectList.Add(setting);
			}
			if(viewType == Type.FriendUser){
				// Friend boxes are not disabled for the user's own ID.
				if(target != null && functionID != null){ 
					UserBoxModule
						setting = UserBoxModule.Initialize(seq, target, functionID, UserBoxModule.Mode.Friend, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
					ObjectList.Add(setting);
				}else{
					UserBoxModule
						setting = UserBoxModule.Initialize(seq, UserBoxModule.Mode.Friend, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
					ObjectList.Add(setting);
					ObjectList.Add(setting);
				}
			}
			if(viewType == Type.RateRank){
				UserBoxModule setting = target != null && functionID != null ? 
					UserBoxModule.Initialize(seq, target, functionID, UserBoxModule.Mode.RateRank, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
						UserBoxModule.Initialize(seq, UserBoxModule.Mode.RateRank, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				// Rank lists call setMine on the row flagged isMe instead of disabling it.
				if(tmp.isMe){setting.setMine();}
				ObjectList.Add(setting);
			}
			if(viewType == Type.ScoreRank){
				UserBoxModule setting = target != null && functionID != null ? 
					UserBoxModule.Initialize(seq, target, functionID, UserBoxModule.Mode.ScoreRank, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
						UserBoxModule.Initialize(seq, UserBoxModule.Mode.ScoreRank, tmp, color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				if(tmp.isMe){setting.setMine();}
				ObjectList.Add(setting);
			}
			seq++;
        }
		// Unlike the other adds, this one passes seq straight to the resize and does not store it
		// under SeqCount.
		mLayout.setDragScrollView(this.scrollPanel, seq, scrollDesign, new Vector3(0, 0, 0));
    }

    //ユーザーリストデータを元にユーザーボックスをリストへ設定する
    public void add(string subject, Color color, List<CharaData> data) {
        // Headline handling matches the UserListData overload.
        if (!string.IsNullOrEmpty(subject)) { HeadLineModule.Initialize(seq++, color, subject, scrollPanel.transform, Vector3.zero); }
        foreach (CharaData tmp in data) {
			// The three support list types map to the box modes of the same name, and each box is
			// colored by the user's leader color.
			if(viewType == Type.SupportUser || viewType == Type.SupportUserTower || viewType == Type.SupportUserCol){
				UserBoxModule setting = target != null && functionID != null ? 
					UserBoxModule.Initialize(seq, target, functionID, 
					                         viewType == Type.SupportUser ? 
					                         UserBoxModule.Mode.SupportUser : viewType == Type.SupportUserTower ? 
					                         UserBoxModule.Mode.SupportUserTower : UserBoxModule.Mode.SupportUserCol, tmp, tmp.leader.color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
						                     UserBoxModule.Initialize(seq, viewType == Type.SupportUser ? 
					                         UserBoxModule.Mode.SupportUser : viewType == Type.SupportUserTower ? 
					                         UserBoxModule.Mode.SupportUserTower : UserBoxModule.Mode.SupportUserCol, tmp, tmp.leader.color, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				// Only SupportUser disables the user's own entry; the Tower and Col variants leave
				// it enabled.
				if(tmp.ID == mResource.User.ID && viewType == Type.SupportUser){ setting.setDisable(); }
				ObjectList.Add(setting);
			}
			seq++;
        }
        mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

    //リストに文字列でボックスを追加する
    public void add(string subject, Color color, List<string> data) {
        // Same as the full overload with no counts.
        add(subject, color, data, null);
    }

    //リストに文字列でボックスを追加する
    public void add(string subject, Color color, List<string> data, Dictionary<string, int> data2) {
        //ここで見出しを設定している。いわゆるローカ。
		if (!string.IsNullOrEmpty(subject)) { HeadLineModule.Initialize(seq++, color, subject, scrollPanel.transform, Vector3.zero); }
        // data2 maps each ID to a count. An ID missing from data2, or a null data2, counts as 0.
        foreach (string tmp in data) {
            //クエストリストを,dataに入っている文字列をもとに作成する
			if(viewType == Type.QuestList){
				QuestBoxModule setting = target != null && functionID != null ? 
					QuestBoxModule.Initialize(seq, target, functionID, QuestBoxModule.Mode.Quest, tmp, color, data2 != null && data2.ContainsKey(tmp) ? data2[tmp] : 0, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
						                      QuestBoxModule.Initialize(seq, QuestBoxModule.Mode.Quest, tmp, color, data2 != null && data2.ContainsKey(tmp) ? data2[tmp] : 0, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
           		// A quest is disabled once its count in data2 reaches the quest count in
           		// Setting.ColQuest.Data. With a quest count of 3, a data2 value of 3 disables it
           		// and 2 leaves it enabled. IDs absent from data2 are never disabled.
           		if(data2 != null && data2.ContainsKey(tmp) && Setting.ColQuest.Data[tmp].quest.count <= data2[tmp]){ setting.setDisable(); }
			}

            //マップリストを,dataに入っている文字列をもとに作成する
			if(viewType == Type.MapList){
				// Map boxes use the same count lookup but are never disabled here. Neither quest
				// nor map boxes are kept in ObjectList.
				MapBoxModule setting = target != null && functionID != null ? 
					            MapBoxModule.Initialize(seq, target, functionID, MapBoxModule.Mode.Map, tmp, color, data2 != null && data2.ContainsKey(tmp) ? data2[tmp] : 0, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					            MapBoxModule.Initialize(seq, MapBoxModule.Mode.Map, tmp, color, data2 != null && data2.ContainsKey(tmp) ? data2[tmp] : 0, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
			}
			seq++;
        }
        mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

    //リストにStringのデータを元にボックスを追加する
    public void add(Dictionary<string, int> data) {
        // Only a ScoutTicket list builds anything here. Each key becomes a map box in Map mode
        // with its value as the count, all in the same item-type color.
        foreach (KeyValuePair<string, int> tmp in data) {
			if(viewType == Type.ScoutTicket){
				MapBoxModule setting = target != null && functionID != null ? 
					                   MapBoxModule.Initialize(seq, target, functionID, MapBoxModule.Mode.Map, tmp.Key, mParams.ItemTypeColor[9], tmp.Value, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					                   MapBoxModule.Initialize(seq, MapBoxModule.Mode.Map, tmp.Key, mParams.ItemTypeColor[9], tmp.Value, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
			} 
			seq++;
        }
		mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }
	
	//MEMO:キャラデータは非同期データもあるので本当は要注意
	//リストにキャラクター情報を元に各ボックスを追加する
	public void add(List<EquipmentData> data) {
        // Character icons for a CharaList. The callback overload uses ListSelect; the fallback
        // uses List and takes no panel argument. Favorites get the fav mark and new entries the
        // New label.
        foreach (EquipmentData tmp in data) {
			if(viewType == Type.CharaList){
				CharactorIcon setting = target != null && functionID != null ? 
					                    CharactorIcon.Initialize(target, functionID, CharactorIcon.Type.ListSelect, tmp, scrollPanel, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) :
					                    CharactorIcon.Initialize(CharactorIcon.Type.List, tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				if(tmp.isFav){ setting.setFav(true); }
				if(tmp.isNew){ setting.setOption(Localization.Get("New")); }
				ObjectList.Add(setting);
			}
			seq++;
		}
	    mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
	}
	//リストにキャラクター情報を元に各ボックスを追加する
	public void add(List<EquipmentData> data, List<string> setList) {
		// No disable list and no skill filter.
		add(data, setList, null, null);
	}
	//リストにキャラクター情報を元に各ボックスを追加する
	public void add(List<EquipmentData> data, List<string> setList, string skillID) {
		// Skill filter without a disable list; the skill ID only affects AbilityLearnList.
		add(data, setList, null, skillID);
	}
	//リストにキャラクター情報を元に各ボックスを追加する
	public void add(List<EquipmentData> data, List<string> FlagSetIDList, List<string> FlagDisableIDList) {
		// Disable list without a skill filter; the disable list only affects the fusion types.
		add(data, FlagSetIDList, FlagDisableIDList, null);
	}
	
	//リストにキャラクター情報を元に各ボックスを追加する
	public void add(List<EquipmentData> data, List<string> setList, List<string> disableList, string skillID) {
        // For every type this loop builds, setList is used with Contains and no null check, so
        // callers of those types must pass a list. disableList and skillID may be null.
        foreach (EquipmentData tmp in data) {
			if(viewType == Type.CharaList || viewType == Type.CharaListWithRare || viewType == Type.FusionList || viewType == Type.FusionBaseList){
				// As elsewhere, the callback overload runs only when target and functionID are
				// both set.
				CharactorIcon setting = target != null && functionID != null ? 
					                    CharactorIcon.Initialize(target, functionID, 
					                             viewType == Type.CharaListWithRare ? CharactorIcon.Type.ListSelect : CharactorIcon.Type.ListSelect,
					                             tmp, scrollPanel, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) :
					                    CharactorIcon.Initialize(viewType == Type.CharaListWithRare ? CharactorIcon.Type.List : CharactorIcon.Type.List, tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				// Labels depend on type: CharaList marks entries in setList as in use, the fusion
				// types tick them, and CharaListWithRare gives them the Rare label. Any other new
				// entry then gets New, so a CharaList entry that is both in use and new gets
				// setOption with InUse and then with New.
				if(viewType == Type.CharaList && setList.Contains(tmp.URI)){ setting.setOption(Localization.Get("InUse")); }
				if((viewType == Type.FusionList || viewType == Type.FusionBaseList) && setList.Contains(tmp.URI)){ setting.setCheck(true); }
				if(viewType == Type.CharaListWithRare && setList.Contains(tmp.URI)){
					setting.setOption(Localization.Get("Rare"), Setting.SkillIcon.Option.RareColor, Setting.SkillIcon.Option.RareFGColor);
				}else if(tmp.isNew){
					setting.setOption(Localization.Get("New"));
				}
				
				// Only CharaList shows the favorite mark here; the fusion list hides favorites
				// instead.
				if(viewType == Type.CharaList && tmp.isFav){ setting.setFav(true); }
				ObjectList.Add(setting);
				
				if(viewType == Type.FusionList || viewType == Type.FusionBaseList){
					//FUSIONリストへの表示条件
					if(viewType == Type.FusionList){
						//出撃中のキャラは無効、利用不可
						foreach(CharaData charaTmp in mResource.User.charaData){
							// A fusion material is hidden when its URI matches any equipment slot
							// of any of the user's characters; every character and every slot is
							// checked.
							foreach (EquipmentData tmp2 in charaTmp.equipment){
								if(tmp2.URI == tmp.URI){
									setting.setHidden();
								}
							}
						}
						//お気に入りキャラも指定できない
						if(tmp.isFav){ setting.setHidden(); }
					}
					
					//IN - OUTが同じであれば、素材にできない
					if(disableList != null){
						// For both fusion types, a URI listed in disableList is hidden as well.
						// Several hide rules can apply to one icon.
						foreach (string disableTmp in disableList){
							if (disableTmp == tmp.URI){
								setting.setHidden();
							}
						}
					}
				}
			}
			
			//AbilityLearnWindow
			if(viewType == Type.AbilityLearnList){
				// Ability learning builds the same icon pair as CharaList. An entry in setList is
				// labeled in use; otherwise a new one is labeled New.
				CharactorIcon setting = target != null && functionID != null ? 
					CharactorIcon.Initialize(target, functionID, CharactorIcon.Type.ListSelect, tmp, scrollPanel, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) :
					CharactorIcon.Initialize(CharactorIcon.Type.List, tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				if(setList.Contains(tmp.URI)){ setting.setOption(Localization.Get("InUse")); 
				}else{
					if(tmp.isNew){ setting.setOption(Localization.Get("New")); }
				}
				
				//属性に一致するかどうかを確認。一致していない場合表示無し
				if(!string.IsNullOrEmpty(skillID) && !string.IsNullOrEmpty(tmp.groupID) && tmp.attribution != mParams.Attribution.NONE){
					//学習条件が不一致
					if(Setting.Ability.Data[skillID].isEnable(tmp.groupID, tmp.attribution) == false){
						// Hidden only when a skill ID is given, the entry has a group and an
						// attribution other than NONE, and the ability for that skill rejects the
						// pair. Entries missing either value are not filtered here.
						setting.setHidden();
					}
				}
				
				if(viewType == Type.AbilityLearnList && tmp.isFav){ setting.setFav(true); }
				ObjectList.Add(setting);
			}
			// seq advances per entry for every viewType, including types this loop does not build.
			seq++;
		}
	    mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

    //フェイマスプレイヤー項目リストを元にボックスを追加する
    public void add(List<int> data) {
        int count = 0;
        foreach (int tmp in data) {
			// Each int is cast to mParams.FamousPlayerType, and the member's name is the
			// localization key for the title; the same name with "_Explain" appended gives the
			// text. A member named N looks up "N" and "N_Explain".
			if(viewType == Type.FamousCategory){
				CategoryBoxModule setting = target != null && functionID != null ? 
					CategoryBoxModule.Initialize(seq, target, functionID, CategoryBoxModule.Mode.FamousPlayer, 
					                             Localization.Get(((mParams.FamousPlayerType)tmp).ToString()), Localization.Get(((mParams.FamousPlayerType)tmp).ToString()+"_Explain"),tmp, Setting.ColorSet.Blue.c, 0, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					                             CategoryBoxModule.Initialize(seq, CategoryBoxModule.Mode.FamousPlayer, 
					                             Localization.Get(((mParams.FamousPlayerType)tmp).ToString()), Localization.Get(((mParams.FamousPlayerType)tmp).ToString()+"_Explain"),tmp, Setting.ColorSet.Blue.c, 0, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				ObjectList.Add(setting);
			}
			seq++;
		}
	    mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data) {
        // Defaults for the full overload: no lists, no group, and NONE as the attribution.
        add(data, null, null, null, null, mParams.Attribution.NONE);
    }
    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data, string group, mParams.Attribution att) {
        add(data, null, null, null, group, att);
    }
    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data, List<string> disableList) {
        add(data, disableList, null, null, null, mParams.Attribution.NONE);
    }
    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data, List<string> disableList, string group, mParams.Attribution att) {
        add(data, disableList, null, null, group, att);
    }
    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data, List<string> disableList, List<string> favList) {
        add(data, disableList, favList, null, null, mParams.Attribution.NONE);
    }
    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data, List<string> disableList, List<string> favList, Dictionary<string, string> changeList) {
        // The skill and tuner types index changeList by every string in data, so these types need
        // this overload or one that supplies changeList.
        add(data, disableList, favList, changeList, null, mParams.Attribution.NONE);
    }
    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data, List<string> disableList, List<string> favList, string group, mParams.Attribution att) {
        add(data, disableList, favList, null, group, att);
    }
    //音楽ItemのリストにBoxを追加する
    public void add(List<string> data, List<string> disableList, List<string> favList, Dictionary<string, string> changeList, string group, mParams.Attribution att) {
        // count numbers only ScoutCharaMultiList entries, for their row strings; it does not move
        // for other types.
        int count = 0;
        foreach (string tmp in data) {
			// Each block tests viewType on its own, so at most one block runs per string. In this
			// overload the Menu type builds help boxes, not menu boxes.
			if(viewType == ScrollListModule.Type.TowerEventList){
				TowerEventBoxModule setting = target != null && functionID != null ? 
					TowerEventBoxModule.Initialize(seq, target, functionID, TowerEventBoxModule.Mode.Tower, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					TowerEventBoxModule.Initialize(seq, TowerEventBoxModule.Mode.Tower, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel);
				// Tower event boxes in disableList are disabled. Here the fallback overload is not
				// given the gesture watcher.
				if(disableList != null && disableList.Contains(tmp)){ setting.setDisable(); }
				ObjectList.Add(setting);
			}
			if(viewType == Type.Menu){
				HelpBoxModule setting = target != null && functionID != null ? 
					HelpBoxModule.Initialize(seq, target, functionID, viewType == Type.Menu ? HelpBoxModule.Mode.Menu : HelpBoxModule.Mode.MenuWindow, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					HelpBoxModule.Initialize(seq, viewType == Type.Menu ? HelpBoxModule.Mode.Menu : HelpBoxModule.Mode.MenuWindow, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				if(disableList != null && disableList.Contains(tmp)){ setting.setDisable(); }
				ObjectList.Add(setting);
			}
			if(viewType == ScrollListModule.Type.ArtistList){
				ArtistBoxModule setting = target != null && functionID != null ? 
					ArtistBoxModule.Initialize(seq, target, functionID, ArtistBoxModule.Mode.Shop, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					ArtistBoxModule.Initialize(seq, ArtistBoxModule.Mode.Shop, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				if(disableList != null && disableList.Contains(tmp)){ setting.setDisable(); }
				ObjectList.Add(setting);
			}
			// For CharaList and ScoutCharaList each string becomes a fresh EquipmentData, and its
			// attribution picks the box color. Strings in disableList get setRare rather than
			// being disabled.
			if(viewType == ScrollListModule.Type.CharaList){
				EquipmentData tmpData = new EquipmentData(tmp, 0, 0);
				CharaBoxModule setting = target != null && functionID != null ? 
									CharaBoxModule.Initialize(seq, target, functionID, CharaBoxModule.Mode.Charactor, tmpData, mParams.attributionColor[(int)tmpData.attribution], scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
									CharaBoxModule.Initialize(seq, CharaBoxModule.Mode.Charactor, tmpData, mParams.attributionColor[(int)tmpData.attribution], scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				if(disableList != null && disableList.Contains(tmp)){ setting.setRare(); }
				ObjectList.Add(setting);
			}
			if(viewType == Type.ScoutCharaList){
				EquipmentData tmpData = new EquipmentData(tmp, 0, 0);
				CharaBoxModule setting = target != null && functionID != null ? 
					                 CharaBoxModule.Initialize(seq, target, functionID, CharaBoxModule.Mode.ScoutCharactor, tmpData, mParams.attributionColor[(int)tmpData.attribution], scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					                 CharaBoxModule.Initialize(seq, CharaBoxModule.Mode.ScoutCharactor, tmpData, mParams.attributionColor[(int)tmpData.attribution], scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel);
				if(disableList != null && disableList.Contains(tmp)){ setting.setRare(); }
				ObjectList.Add(setting);
			}
			if(viewType == Type.ScoutCharaMultiList){
				// The second argument adds the running count, so it differs per row even when data
				// repeats a string. For example, data "a", "b", "a" gives "a_0", "b_1", "a_2".
				EquipmentData tmpData = new EquipmentData(tmp, tmp+"_"+count, 0, 0);
				CharactorIcon setting = target != null && functionID != null ? 
									CharactorIcon.Initialize(target, functionID, CharactorIcon.Type.ListSelect, tmpData, scrollPanel, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) :
									CharactorIcon.Initialize(CharactorIcon.Type.List, tmpData, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				
				// disableList is matched against tmpData.ID here, not the raw string, and a match
				// adds the Rare label.
				if(disableList != null && disableList.Contains(tmpData.ID)){ setting.setOption(Localization.Get("Rare"), Setting.SkillIcon.Option.RareColor, Setting.SkillIcon.Option.RareFGColor); }
				// A URI found in favList is ticked and then removed from the caller's list. A
				// favList holding a URI once therefore ticks only the first of several rows with
				// that URI, and the caller's list is shorter afterwards.
				if(favList != null && favList.Contains(tmpData.URI)){ setting.setCheck(true); favList.Remove(tmpData.URI); }
				ObjectList.Add(setting);
				count++;
			}

            //音楽リストへの追加
			if(viewType == Type.MusicList){
				// Music boxes in disableList are disabled; setDisable can later disable more by
				// ID.
				MusicBoxModule setting = target != null && functionID != null ? 
					MusicBoxModule.Initialize(seq, target, functionID, MusicBoxModule.Mode.Shop, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					MusicBoxModule.Initialize(seq, MusicBoxModule.Mode.Shop, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				if(disableList != null && disableList.Contains(tmp)){
					setting.setDisable();
				}
				ObjectList.Add(setting);
			}
			//スキルリストへの追加
			if(viewType == ScrollListModule.Type.SkillList){
				// changeList maps each string in data to the ID that the icon is built from and
				// looked up by in Setting.Ability.Data.
				SkillIcon setting = target != null && functionID != null ? 
					SkillIcon.Initialize(seq, target, functionID, SkillIcon.Type.Normal, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) : 
					SkillIcon.Initialize(SkillIcon.Type.Normal, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				//使用条件の件で使えないスキルは表示しない
				//指定されたグループと属性条件を元に、IDが一致するスキルをロックして表示する
				if(!string.IsNullOrEmpty(group) && att != mParams.Attribution.NONE){
					//学習条件が不一致
					if(Setting.Ability.Data[changeList[tmp]].isEnable(group, att) == false){
						// Hidden only when a group and an attribution other than NONE are both
						// given and the ability rejects them.
						setting.setHidden();
					}
				}

				// For skills, disableList adds the New label and favList the fav mark, which
				// setFav can later refresh.
				if(disableList != null && disableList.Contains(tmp)){
					setting.setOption(Localization.Get("New"));
				}
				if(favList != null && favList.Contains(tmp)){ setting.setFav(true); }
				ObjectList.Add(setting);
			}		
			if(viewType == Type.FusionSkillList){
				SkillIcon setting = target != null && functionID != null ? 
					SkillIcon.Initialize(seq, target, functionID, SkillIcon.Type.Normal, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) : 
					SkillIcon.Initialize(SkillIcon.Type.Normal, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				// In the fusion skill list the two lists swap roles: favList adds New and
				// disableList ticks the icon.
				if(favList != null && favList.Contains(tmp)){ setting.setOption(Localization.Get("New")); }
				if(disableList != null && disableList.Contains(tmp)){ setting.setCheck(true); }
				
				//指定された属性条件を元に、IDが一致する且つ種別が一致するスキルをロックして表示する
				if(Setting.Ability.Data.ContainsKey(changeList[tmp])){
					// Skills missing from Setting.Ability.Data are hidden. Others are hidden when
					// their attribution is not NONE and differs from att, so NONE skills stay
					// shown; with att NONE, every skill with an attribution set is hidden.
					if(Setting.Ability.Data[changeList[tmp]].ability.attribution != mParams.Attribution.NONE && Setting.Ability.Data[changeList[tmp]].ability.attribution != att){
						setting.setHidden();
					}
				}else{
					setting.setHidden();
				}
				
				ObjectList.Add(setting);
			}
			if(viewType == Type.FusionTunerList){
				// Tuner icons take changeList's value as their data. This fusion variant passes it
				// through mParams.DesirializeStringID before using it as a Setting.Tuner key,
				// while TunerList uses it directly.
				ItemIcon setting = target != null && functionID != null ? 
					ItemIcon.Initialize(seq, target, functionID, ItemIcon.Type.Tuner, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) : 
					ItemIcon.Initialize(seq, null, null, ItemIcon.Type.Tuner, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				//使用条件の件で使えないスキルは表示しない
				//指定されたグループと属性条件を元に、IDが一致するスキルをロックして表示する
					if(!string.IsNullOrEmpty(group) && att != mParams.Attribution.NONE){
					//学習条件が不一致
					if(Setting.Tuner.Data[mParams.DesirializeStringID(changeList[tmp])].isEnable(group, att) == false){
						setting.setHidden();
					}
				}
				
				//IN - OUTが同じであれば、素材にできない
				if(disableList != null && disableList.Contains(tmp)){ setting.setCheck(true); }
				
				// disableList ticks the icon. With a non-empty favList, the tuner stays visible
				// only if Setting.Tuner.Match is true for at least one entry; with a null or empty
				// favList it must match against null. group and att go to Match in both cases.
				if(favList != null && favList.Count > 0){
					bool match = false;
					foreach(string tunertmp in favList){
						if(Setting.Tuner.Match(mParams.DesirializeStringID(changeList[tmp]), tunertmp, group, att)){
							match = true;
						}
					}
					if(!match){
						setting.setHidden();
					}
				}else if(!Setting.Tuner.Match(mParams.DesirializeStringID(changeList[tmp]), null, group, att)){
					setting.setHidden();
				}
				ObjectList.Add(setting);
			}

			if(viewType == Type.TunerList){
				// TunerList follows the skill list pattern: hidden on a failed isEnable, New for
				// disableList entries, fav for favList entries.
				ItemIcon setting = target != null && functionID != null ? 
					ItemIcon.Initialize(seq, target, functionID, ItemIcon.Type.Tuner, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher) : 
					ItemIcon.Initialize(seq, null, null, ItemIcon.Type.Tuner, changeList[tmp], tmp, new Vector3(400, 640, 0), scrollPanel.transform).set(scrollPanel).set(gestureWatcher);
				//使用条件の件で使えないスキルは表示しない
				//指定されたグループと属性条件を元に、IDが一致するスキルをロックして表示する
					if(!string.IsNullOrEmpty(group) && att != mParams.Attribution.NONE){
					//学習条件が不一致
					if(Setting.Tuner.Data[changeList[tmp]].isEnable(group, att) == false){
						setting.setHidden();
					}
				}

				if(disableList != null && disableList.Contains(tmp)){
					setting.setOption(Localization.Get("New"));
				}
				if(favList != null && favList.Contains(tmp)){ setting.setFav(true); }
				ObjectList.Add(setting);
			}

			if(viewType == ScrollListModule.Type.EventList){
				// Event boxes carry no extra state and are kept in ObjectList.
				EventBoxModule setting = target != null && functionID != null ? 
					EventBoxModule.Initialize(seq, target, functionID, EventBoxModule.Mode.EventWindow, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher) : 
					EventBoxModule.Initialize(seq, EventBoxModule.Mode.EventWindow, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel).set(gestureWatcher);
				ObjectList.Add(setting);
			}

			if(viewType == Type.ItemList){
				// Item boxes are linked to the panel but are not given the gesture watcher. The
				// fallback passes null for both target and method.
				ItemBoxModule setting = target != null && functionID != null ? 
					ItemBoxModule.Initialize(seq, target, functionID, ItemBoxModule.Mode.Item, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0), false).set(scrollPanel) :
					ItemBoxModule.Initialize(seq, null, null, ItemBoxModule.Mode.Item, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0), false).set(scrollPanel);
				ObjectList.Add(setting);
			}
			
            // アイテム入手ウィンドウ
            if (viewType == Type.ItemListWindow) {
                // Prizm strings carry the amount after the underscore. "Prizm_1" and "Prizm_2" are
                // spelled out; any other "Prizm_" string is split and its second part parsed, so
                // "Prizm_50" gives 50. A part that is not a number makes int.Parse throw.
                if (tmp == "Prizm_1") {
					// Without a callback, each prism, gold and piece box gets null instead of the
					// string as its ID.
					ItemBoxModule setting = target != null && functionID != null ? 
						ItemBoxModule.Initialize(seq, target, functionID, ItemBoxModule.Mode.Prizm, tmp, 1, Localization.Get(Setting.Main.PrizmTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel) : 
						ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.Prizm, null, 1, Localization.Get(Setting.Main.PrizmTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel);
					ObjectList.Add(setting);
                }else if (tmp == "Prizm_2") {
					ItemBoxModule setting = target != null && functionID != null ? 
						ItemBoxModule.Initialize(seq, target, functionID, ItemBoxModule.Mode.Prizm, tmp, 2, Localization.Get(Setting.Main.PrizmTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel) : 
						ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.Prizm, null, 2, Localization.Get(Setting.Main.PrizmTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel);
					ObjectList.Add(setting);
                }else if (tmp.StartsWith("Prizm_")) {
                    string[] dataset = tmp.Split('_');
                    ItemBoxModule setting = target != null && functionID != null ? 
						ItemBoxModule.Initialize(seq, target, functionID, ItemBoxModule.Mode.Prizm, tmp, int.Parse(dataset[1]), Localization.Get(Setting.Main.PrizmTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel) : 
						ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.Prizm, null, int.Parse(dataset[1]), Localization.Get(Setting.Main.PrizmTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel);
					ObjectList.Add(setting);
                }else if (tmp.StartsWith("Gold_")) {
                    // Gold uses the same split-and-parse, so "Gold_300" gives 300, with its own
                    // text prefix and color.
                    string[] dataset = tmp.Split('_');
                    ItemBoxModule setting = target != null && functionID != null ? 
						ItemBoxModule.Initialize(seq, target, functionID, ItemBoxModule.Mode.Gold, tmp, int.Parse(dataset[1]), Localization.Get(Setting.Main.GoldTextItemPrefix), Setting.ColorSet.Yellow.b, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel) : 
						ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.Gold, null, int.Parse(dataset[1]), Localization.Get(Setting.Main.GoldTextItemPrefix), Setting.ColorSet.Yellow.b, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel);
					ObjectList.Add(setting);
                }else if (tmp.StartsWith("PrizmPiece_")) {
                    // Prism pieces parse their amount the same way.
                    string[] dataset = tmp.Split('_');
                    ItemBoxModule setting = target != null && functionID != null ? 
						ItemBoxModule.Initialize(seq, target, functionID, ItemBoxModule.Mode.PrizmPiece, tmp, int.Parse(dataset[1]), Localization.Get(Setting.Main.PrizmPieceTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel) : 
						ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.PrizmPiece, null, int.Parse(dataset[1]), Localization.Get(Setting.Main.PrizmPieceTextPrefix), Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400, 640, 0)).set(scrollPanel);
					ObjectList.Add(setting);
                }else{
                    // Any other string becomes a plain item window box.
                    ItemBoxModule setting = target != null && functionID != null ? 
						ItemBoxModule.Initialize(seq, target, functionID, ItemBoxModule.Mode.ItemWindow, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0), false).set(scrollPanel) :
						ItemBoxModule.Initialize(seq, null, null, ItemBoxModule.Mode.ItemWindow, tmp, Setting.ColorSet.Blue.c, scrollPanel.transform, new Vector3(400, 640, 0), false).set(scrollPanel);
					ObjectList.Add(setting);
                }
            }
			seq++;
        }
		// The shared resize and SeqCount update.
		mLayout.setDragScrollView(this.scrollPanel, mResource.Mode.now<int>("SeqCount", seq), scrollDesign, new Vector3(0, 0, 0));
		mResource.Mode.set("SeqCount", seq);
    }

	public void setShow(bool isShow = true) {
		// Sets whether the saved position is used, then runs adjustPosition as a coroutine on this
		// component, so this object must be active.
		this.adjustPos = isShow;
		StartCoroutine(adjustPosition());
	}
	
	//アイテムタイプに応じてリストへの設定方法を変更する
	protected void setPresent(string tmp, mParams.ItemType type) {

  
		// Builds one box for a present entry at the current seq. The caller increments seq
		// afterward even when this returns early or the type matches no branch, and no box is kept
		// in ObjectList.
		if (type == mParams.ItemType.Member) {
			// Member entries become character boxes colored by the member's attribution.
			EquipmentData memberData = new EquipmentData(tmp, 0, 0);
			CharaBoxModule.Initialize(seq, CharaBoxModule.Mode.PresentUser, memberData, mParams.attributionColor[(int)memberData.attribution], scrollPanel.transform, new Vector3(0, 0, 0));
        }else if (type == mParams.ItemType.Skill) {
			// Skill, scout and tuner entries are item IDs. The item must exist in
			// Setting.Item.Data and its dataID must exist in the matching table; otherwise nothing
			// is built.
			if(!Setting.Item.Data.ContainsKey(tmp)) return;
            if(!Setting.Ability.Data.ContainsKey(Setting.Item.Data[tmp].item.dataID)) return;
            ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.Skill, Setting.Item.Data[tmp].item.dataID, mParams.attributionColor[(int)Setting.Ability.Data[Setting.Item.Data[tmp].item.dataID].ability.attribution], scrollPanel.transform, new Vector3(0, 0, 0));
		}else if (type == mParams.ItemType.ScoutMap || type == mParams.ItemType.ScoutTicket) {
			if(!Setting.Item.Data.ContainsKey(tmp)) return;
			if(!Setting.Map.Data.ContainsKey(Setting.Item.Data[tmp].item.dataID)) return;
            // Scout maps and scout tickets share one color and differ only in box mode.
            ItemBoxModule.Initialize(seq, type == mParams.ItemType.ScoutMap ? ItemBoxModule.Mode.ScoutMap : ItemBoxModule.Mode.ScoutTicket, Setting.Item.Data[tmp].item.dataID, mParams.ItemTypeColor[8], scrollPanel.transform, new Vector3(0, 0, 0));
		}else if (type == mParams.ItemType.Tuner) {
			if(!Setting.Item.Data.ContainsKey(tmp)) return;
			if(!Setting.Tuner.Data.ContainsKey(Setting.Item.Data[tmp].item.dataID)) return;
            ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.Tuner, Setting.Item.Data[tmp].item.dataID, mParams.attributionColor[(int)Setting.Tuner.Data[Setting.Item.Data[tmp].item.dataID].tuner.attribution], scrollPanel.transform, new Vector3(0, 0, 0));
		}else if (type == mParams.ItemType.Music) {
            // Music uses the raw ID and a different start position from the other present boxes.
            MusicBoxModule.Initialize(seq, MusicBoxModule.Mode.Item, tmp, mParams.ItemTypeColor[4], scrollPanel.transform, new Vector3(400, 640, 0));
		}else if (type == mParams.ItemType.Prizm) {
			// For Prizm the entry itself is the amount, so int.Parse throws unless it is a number.
			ItemBoxModule.Initialize(seq, ItemBoxModule.Mode.Prizm, null, int.Parse(tmp), Localization.Get(Setting.Main.PrizmTextPrefix), mLayout.color(), scrollPanel.transform, new Vector3(0, 0, 0));
		}
	}

	//オブジェクを配置するコルーチン、この中にはドラッグを可能にするメソッドが入ってる
	public IEnumerator adjustPosition() {
		
		
		// Restores only when adjustPos is set and setFrame or recPosition has cached the X key.
		// The clip region keeps its current x, z and w and takes y from the saved center.
		// Otherwise the scroll view starts at its default.
		if(adjustPos == true && mResource.Asset.data.ContainsKey("ListPositionX_"+adjustName+viewType.ToString())){
			yield return StartCoroutine(mLayout.startDragScrollView(scrollPanel, new Vector3((float)mResource.Asset.data["ListPositionX_"+adjustName+viewType.ToString()], (float)mResource.Asset.data["ListPositionY_"+adjustName+viewType.ToString()], 0), new Vector3(0,(float)mResource.Asset.data["ListOffset_"+adjustName+viewType.ToString()],0), new Vector4(scrollPanel.scrollView.panel.baseClipRegion.x, (float)mResource.Asset.data["ListCenter_"+adjustName+viewType.ToString()], scrollPanel.scrollView.panel.baseClipRegion.z, scrollPanel.scrollView.panel.baseClipRegion.w)));
		}else{
			yield return StartCoroutine(mLayout.startDragScrollView(scrollPanel));
		}
		
		// The handler is added only after the start coroutine finishes, so stops during that first
		// positioning are not recorded.
		if(recPos){scrollPanel.scrollView.onStoppedMoving += recPosition;}
		
		yield break;
	}

	//移動した情報をリソースに記録しておく
	public void recPosition(){

		// Caches the scroll view's current local position, clip offset Y and clip center Y in
		// Asset.data, replacing or adding entries. The next adjustPosition for this key reads
		// these values.
		if(mResource.Asset.data.ContainsKey("ListPositionX_"+adjustName+viewType.ToString())){
			mResource.Asset.data["ListPositionX_"+adjustName+viewType.ToString()] = scrollPanel.scrollView.transform.localPosition.x;
			mResource.Asset.data["ListPositionY_"+adjustName+viewType.ToString()] = scrollPanel.scrollView.transform.localPosition.y;

			mResource.Asset.data["ListOffset_"+adjustName+viewType.ToString()] = scrollPanel.scrollView.panel.clipOffset.y;
			mResource.Asset.data["ListCenter_"+adjustName+viewType.ToString()] = scrollPanel.scrollView.panel.baseClipRegion.y;

		}else{
			mResource.Asset.data.Add("ListPositionX_"+adjustName+viewType.ToString(), scrollPanel.scrollView.transform.localPosition.x);
			mResource.Asset.data.Add("ListPositionY_"+adjustName+viewType.ToString(), scrollPanel.scrollView.transform.localPosition.y);
			
			mResource.Asset.data.Add("ListOffset_"+adjustName+viewType.ToString(), scrollPanel.scrollView.panel.clipOffset.y);
			mResource.Asset.data.Add("ListCenter_"+adjustName+viewType.ToString(), scrollPanel.scrollView.panel.baseClipRegion.y);

		}

		// The same values go to mResource.Mode, from which setFrame copies them into Asset.data
		// when a list with the same adjustName and viewType is created.
		mResource.Mode.set("ListPositionX_"+adjustName+viewType.ToString(), scrollPanel.scrollView.transform.localPosition.x);
		mResource.Mode.set("ListPositionY_"+adjustName+viewType.ToString(), scrollPanel.scrollView.transform.localPosition.y);
		
		mResource.Mode.set("ListOffset_"+adjustName+viewType.ToString(), scrollPanel.scrollView.panel.clipOffset.y);
		mResource.Mode.set("ListCenter_"+adjustName+viewType.ToString(), scrollPanel.scrollView.panel.baseClipRegion.y);
		
	}

    // オブジェクトが不必要になったら登録を削除する
    private void OnDestroy() {
        // In Unity a destroyed scroll panel compares equal to null, and then there is nothing to
        // unsubscribe from.
        if (scrollPanel == null) { return; }
		// Removes the handler that adjustPosition adds when recPos is true.
		if(recPos){scrollPanel.scrollView.onStoppedMoving -= recPosition;}
    }
	
	//指定されたリストポジションを削除する
	public static void deletePosition(Type type) {

		// Deletes four Mode entries whose keys are each prefix followed by the type name alone,
		// with no adjustName part.
		mResource.Mode.delete("ListPositionX_"+type.ToString());
		mResource.Mode.delete("ListPositionY_"+type.ToString());
		mResource.Mode.delete("ListOffset_"+type.ToString());
		mResource.Mode.delete("ListCenter_"+type.ToString());
    }
	
	//スキルに対して、お気に入り状態を更新する
	public void setFav(List<string> favList) {
		// Nothing to update when no boxes were kept.
		if (ObjectList == null || ObjectList.Count <= 0) { return; }

		//登録されている全てのオブジェクトをチェック
		foreach (Component tmp2 in ObjectList) {
			// Unity reports destroyed entries as null, and those are skipped. Each cast below
			// relies on ObjectList holding the icon type that the add overloads build for that
			// viewType.
			if(tmp2 == null){ continue; }
			// SkillList and TunerList set the fav mark from favList membership alone, so a null or
			// empty favList clears every mark.
			if(viewType == Type.SkillList){
				if(favList != null && favList.Contains(((SkillIcon)tmp2).uri)){
					((SkillIcon)tmp2).setFav(true);
				}else{
					((SkillIcon)tmp2).setFav(false);
				}
			}
			// The fusion skill list, and the fusion tuner, scout multi and fusion character lists
			// below, touch only icons whose URI is in favList. Their tick is set to the opposite
			// of the fav mark's active state, so an active mark gives no tick.
			if(viewType == Type.FusionSkillList){
				if(favList != null && favList.Contains(((SkillIcon)tmp2).uri)){
					((SkillIcon)tmp2).setCheck(!((SkillIcon)tmp2).fav.gameObject.activeSelf);
				}
			}
			if(viewType == Type.TunerList){
				if(favList != null && favList.Contains(((ItemIcon)tmp2).uri)){
					((ItemIcon)tmp2).setFav(true);
				}else{
					((ItemIcon)tmp2).setFav(false);
				}
			}
			if(viewType == Type.FusionTunerList){
				if(favList != null && favList.Contains(((ItemIcon)tmp2).uri)){
					((ItemIcon)tmp2).setCheck(!((ItemIcon)tmp2).fav.gameObject.activeSelf);
				}
			}
			
			if(viewType == Type.ScoutCharaMultiList && favList != null && favList.Contains(((CharactorIcon)tmp2).data.URI)){
				((CharactorIcon)tmp2).setCheck(!((CharactorIcon)tmp2).fav.gameObject.activeSelf);
			}
			
			if(viewType == Type.FusionList || viewType == Type.FusionBaseList){
				if(favList != null && favList.Contains(((CharactorIcon)tmp2).data.URI)){
					((CharactorIcon)tmp2).setCheck(!((CharactorIcon)tmp2).fav.gameObject.activeSelf);
				}
			}
			
			// Plain character lists flip the fav mark itself: an icon in favList with an active
			// mark loses it, and one without it gains it.
			if(viewType == Type.CharaList || viewType == Type.CharaListWithRare || viewType == Type.AbilityLearnList){
				if(favList != null && favList.Contains(((CharactorIcon)tmp2).data.URI)){
					((CharactorIcon)tmp2).setFav(!((CharactorIcon)tmp2).fav.gameObject.activeSelf);
				}
			}
		}
	}

    public void setDisable(string disableID) {
        // 登録されているすべてのオブジェクトをチェック
		foreach (Component tmp2 in ObjectList) {
			// Only MusicList does anything here. Each music box whose data equals disableID is
			// disabled, and other list types are left unchanged.
			if(viewType == ScrollListModule.Type.MusicList){
				if(disableID != ((MusicBoxModule)tmp2).data){ continue; }
				((MusicBoxModule)tmp2).setDisable();
			}
		}
    }
	
	//グローバルジェスチャーを有効にする場合に指定する
	public ScrollListModule setGesture(GameObject obj, string functionID) {
		// Without a scroll panel the call does nothing and still returns this list for chaining.
		if (scrollPanel == null) { return this; }
		// The watcher is added to the scroll panel's object. Boxes built earlier keep whatever
		// they were given, so call this before the add methods.
		gestureWatcher = scrollPanel.gameObject.AddComponent<mGestureWatcher>().init(obj, functionID);
		return this;
	}
	
	// 共通描画定義
    public enum Type {
        /// <summary>
        /// Member names matter beyond branching: viewType.ToString() is part of every
        /// saved-position key, so renaming a member loses positions saved under the old name.
        /// </summary>
        Menu, VSUser, CharaList, SkillList, SupportUser, ItemCode, MapList, FriendUser, Setting, MusicList, ShopList, ArtistList, MenuWindow, AbilityLearnList, RateRank, ScoreRank, EventList, CharaListWithRare, ScoutCharaList,
		ScoutCharaMultiList, FusionList, FusionBaseList, FusionTunerList, FusionSkillList, SupportUserTower, SupportUserCol, ItemList, ItemListWindow, ScoutTicket, TunerList, FamousCategory, FamousUser,
		QuestList, PlayView, TowerEventList,
    }

	public void setRemove(object data) {
		// Null data is ignored; otherwise the data goes to the target through Unity's SendMessage
		// under the name setRemove.
		if (data == null) { return; }
		target.SendMessage("setRemove", data);
	}
	
	public void setMsg(object data) {
		// Same forwarding as setRemove, under the name setMsg.
		if (data == null) { return; }
		target.SendMessage("setMsg", data);
	}
}

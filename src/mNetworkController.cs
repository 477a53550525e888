/*
 * Wraps Photon networking for a networked battle: it connects and disconnects, finds, joins,
 * creates and closes rooms, and relays per-note battle events between clients by RPC. Matchmaking
 * scans the lobby room list in CreateRoom and JoinRoom, filtering on the IsClose, MediaID, Type
 * and Rank room properties, and Photon callbacks such as OnJoinedRoom and OnPhotonJoinRoomFailed
 * finish or redirect each attempt. Each Send method requires a PLAYING game in Game mode and a
 * joined room, then sends the event with both life values and both packed status-effect arrays to
 * the other clients. Each matching Recv handler runs only while startRecv is set, range-checks its
 * indices, writes into mResource.Game.fullScore and hands follow-up work to mResource.Thread. Life
 * and status values from a packet are applied only on a non-master client and only when the packet
 * is newer than data.updateTime.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class mNetworkController : Photon.MonoBehaviour{
	/// <summary>
	/// Modes in which OnApplicationQuit leaves the Photon connection open; in every other mode,
	/// quitting disconnects. The list is only read there, through Contains on the current mode.
	/// </summary>
	public static List<ModeData.Mode> UnDisconnectMode = new List<ModeData.Mode>(){
		ModeData.Mode.Play_Col_Session_UserSelect,
		ModeData.Mode.Play_Col_Session_UserMenu,
		ModeData.Mode.Play_Col_Session_UserLocation,
		ModeData.Mode.Play_Col_Session_UserFriend,
		ModeData.Mode.Play_Col_Session_UserCode,
		
		ModeData.Mode.Play_Col_Single_UserSelect,
		ModeData.Mode.Play_Col_Single_UserMenu,
		ModeData.Mode.Play_Col_Single_UserLocation,
		ModeData.Mode.Play_Col_Single_UserFriend,
		ModeData.Mode.Play_Col_Single_UserCode,
	};

	/// <summary>
	/// PhotonView on the same GameObject, fetched in Awake; every Send method issues its RPC
	/// through it, and SendCommand and RecvCommand refuse to run while it is null.
	/// </summary>
	[HideInInspector] public PhotonView photonViewController;
	/// <summary>
	/// Raised when a create or join request is issued and lowered by OnJoinedRoom, OnJoinedLobby,
	/// the disconnect and failed-connect callbacks, Connect, Awake and OnApplicationQuit, so while
	/// it is true a room request is still waiting for Photon's answer.
	/// </summary>
	[HideInInspector] public bool inRoomProcess = false;
	[HideInInspector] public GameController controller;
	[HideInInspector] public NetworkData data = new NetworkData();
	[HideInInspector] public string tmpRoomData = null;
	/// <summary>
	/// Media ID of the current matching attempt, stored by CreateRoom and both JoinRoom overloads;
	/// OnPhotonJoinRoomFailed passes it back to CreateRoom so the fallback room carries the same
	/// MediaID.
	/// </summary>
	[HideInInspector] public string mediaID = null;
	[HideInInspector] public string tmpMediaData = null;
	/// <summary>
	/// Scratch buffers that SerializeStatusEffect fills and returns, one for the local side and one
	/// for the opponent. Awake allocates 1040 bytes each; at 16 bytes per status-effect slot that
	/// fits 65 slots, so a statusEffect array must not be longer. Every call overwrites the same
	/// array.
	/// </summary>
	[HideInInspector] public byte[] meBytes;
	[HideInInspector] public byte[] enemyBytes;
	
	/// <summary>
	/// Per-frame flags cleared together in LateUpdate, so a flag raised during a frame stays
	/// visible only until the end of that frame.
	/// </summary>
	[HideInInspector] public bool isLifeUpdate = false;
	[HideInInspector] public bool isStatusUpdate = false;
	[HideInInspector] public bool isDataUpdate = false;
	
	/// <summary>
	/// Set by Connect and cleared by OnJoinedLobby; while it is set, Disconnect does nothing unless
	/// called with networkRemove.
	/// </summary>
	[HideInInspector] public bool isConnecting = false;
	/// <summary>
	/// True once a join made as a spectator has succeeded; OnJoinedRoom copies it from isViewStanby
	/// and then skips registering the local character in the room data.
	/// </summary>
	[HideInInspector] public bool isView = false;
	/// <summary>
	/// Spectator request pending for the current join attempt. It also stops OnPhotonJoinRoomFailed
	/// from falling back to creating a room, so a failed spectator join ends there.
	/// </summary>
	[HideInInspector] private bool isViewStanby = false;
	/// <summary>
	/// Set by Disconnect when asked to wait for the disconnect to finish and cleared by
	/// OnDisconnectedFromPhoton. While it is set, Connect does not connect but reschedules itself
	/// every 0.1 seconds.
	/// </summary>
	[HideInInspector] public bool isKilling = false;
	
	/// <summary>
	/// Gate for the battle RPC handlers: while it is false they all return at once. Connect,
	/// Disconnect and Awake lower it, and it has to be raised before incoming battle events are
	/// applied.
	/// </summary>
	[HideInInspector] public bool startRecv = false;
	/// <summary>
	/// Window opened by setWindow and closed by unsetWindow; unsetWindow does nothing while it is
	/// null.
	/// </summary>
	[HideInInspector] public WindowController waitingWindow;

	/// <summary>
	/// Besides a live connection and a joined room, this needs a controller registered in
	/// mResource.NetworkController. LeaveRoom, LeaveRoomInCalc and setWindow read this property
	/// through mResource rather than on this instance.
	/// </summary>
	public bool InRoom {
		get {
			if ((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
				return false;
			}
			else {
				return true;
			}
		}
	}

	/// <summary>
	/// Reports true when not connected or not in a room, so an offline client acts as master;
	/// inside a room it follows Photon's master-client assignment.
	/// </summary>
	public bool isMaster {
		get {
			if (!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
				return true;
			}
			else {
				return PhotonNetwork.isMasterClient;
			}
		}
	}
			
	/// <summary>
	/// Null outside a room, so callers must check InRoom first, as CloseRoom does.
	/// </summary>
	public Room room {
		get {
			if (!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
				return null;
			}
			else {
				return PhotonNetwork.room;
			}
		}
	}

	public void JoinLobby () {
		PhotonNetwork.JoinLobby();
	}
	
	public void LeaveLobby () {
		if(!PhotonNetwork.insideLobby){
			return;
		}
		
		PhotonNetwork.LeaveLobby();
	}

	public bool isCreateRoom (string mediaID) {
		if(string.IsNullOrEmpty(mediaID) && PhotonNetwork.countOfPlayers > Setting.www.MatchingMaxCount) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Finds or creates a room for matchmaking. It returns false only when the player-count limit
	/// refuses the attempt; otherwise it returns true after issuing either a create request or a
	/// join through JoinRoom, and the outcome arrives later through Photon callbacks. isMediaMode
	/// carries the media ID string. isShow sets IsView, which makes CloseRoom keep the room
	/// joinable for spectators.
	/// </summary>
	public bool CreateRoom (NetworkData.RoomType type, bool isUseRank = true, string isMediaMode = null, bool isShow = false) {
		if(string.IsNullOrEmpty(isMediaMode) && PhotonNetwork.countOfPlayers > Setting.www.MatchingMaxCount) {
			return false;
		}
		
		// data.setID fixes data.ID from the type and rank choice. The scan below reuses only an
		// existing room whose name equals that ID, and a new room is created under that name.
		data.setID(type, isUseRank);
		
		data.Init();
		// A fresh local manager is installed for each create attempt and replaces the one
		// previously held in mResource.LocalNetworkController.
		mResource.LocalNetworkController = new mLocalNetworkManager();
		mediaID = isMediaMode;
		
		// A room creator joins as a player, so both spectator flags are cleared and OnJoinedRoom
		// will register the local character.
		isView			= false;
		isViewStanby	= false;

		inRoomProcess	= true;
		
		RoomOptions roomOptions		= new RoomOptions();
		roomOptions.isVisible		= true;
		roomOptions.isOpen			= true;
		// Capacity per room type comes from the NetworkData.RoomMember table.
		roomOptions.maxPlayers		= (byte)NetworkData.RoomMember[type];
		roomOptions.customRoomProperties			= data.getRoomProperty(type, isUseRank);
		// Time records the creation moment as Unix time from UTC, MediaID is stored as an empty
		// string when none is given, and IsView is 1 or 0; the matchmaking scans and CloseRoom
		// read MediaID and IsView back from these properties.
		roomOptions.customRoomProperties.Add("Time", mUtil.DateTime2UnixTime(DateTime.UtcNow));
		roomOptions.customRoomProperties.Add("MediaID", string.IsNullOrEmpty(isMediaMode)? string.Empty: isMediaMode);
		roomOptions.customRoomProperties.Add("IsView", isShow? 1: 0);
		// Only the keys listed here are sent with the lobby room list, so they are the only
		// properties the GetRoomList scans in CreateRoom and JoinRoom can read; IsClose has to be
		// listed for CloseRoom's flag to reach those scans.
		roomOptions.customRoomPropertiesForLobby	= isUseRank? new string[]{"Rank","Type","IsView","IsClose","MediaID","Music","Time"}: new string[]{"Rank","Type","IsView","IsClose","MediaID","Music","Time"};

		// 一つも無い場合は問答無用で作成
		if(PhotonNetwork.GetRoomList().Length == 0){
			Debug.Log("CreateRoom");
			// 一つも無い場合は問答無用で作成
			PhotonNetwork.CreateRoom(data.ID, roomOptions, null);
			return true; // 新しく部屋を作った
		}
		else{
			// 作れるか。既存の部屋をチェック
			foreach(RoomInfo key in PhotonNetwork.GetRoomList()){
				// Only a room named data.ID can be reused. Listed rooms with other names are
				// passed over, and a new room is created when none qualifies.
				if (key.name == data.ID) {
					
					// A room flagged by CloseRoom (IsClose above 0) is skipped; a room without the
					// key counts as open.
					if((key.customProperties.ContainsKey("IsClose") && (int)key.customProperties["IsClose"] > 0)){
						continue;
					}
					
					// With a media ID, only rooms carrying the same MediaID qualify; without one,
					// this test lets rooms of any MediaID through, media rooms included.
					if(!string.IsNullOrEmpty(isMediaMode) && (!key.customProperties.ContainsKey("MediaID") || (string)key.customProperties["MediaID"] != isMediaMode)) {
						continue;
					}
					
					// With ranking, both Type and the user's networkRank must match the room's
					// properties; without ranking, Type alone decides. A match is joined through
					// JoinRoom, which rescans the list with the same closed, media, type and rank
					// tests but no name test, and joins the first room in list order that passes.
					if (isUseRank) {
						if (((int)key.customProperties["Type"] == (int)type) && ((int)key.customProperties["Rank"] == mResource.User.networkRank)) {
							return JoinRoom (type, isUseRank, isMediaMode); // プレイ中じゃない部屋に参加
						}
					}
					else {
						if ((int)key.customProperties["Type"] == (int)type) {
							return JoinRoom (type, isUseRank, isMediaMode); // プレイ中じゃない部屋に参加
						}
					}
				}
			}
			
			// No listed room qualified, so a new room is created with the same options as in the
			// empty-list case.
			Debug.Log("CreateRoom");
			// 無い場合は作る
			PhotonNetwork.CreateRoom(data.ID, roomOptions, null);
			return true; // 新しく部屋を作った
		}
	}
	
	/// <summary>
	/// Joins the first listed room that passes the filters, or falls back to CreateRoom when the
	/// list is empty or nothing passes. isView reverses the closed test, so only rooms already
	/// closed by CloseRoom are taken. It returns false only under the player-count limit, because
	/// CreateRoom refuses under the same condition.
	/// </summary>
	public bool JoinRoom (NetworkData.RoomType type, bool isUseRank = true, string isMediaMode = null, bool isView = false, bool isShow = false) {
		if(string.IsNullOrEmpty(isMediaMode) && PhotonNetwork.countOfPlayers > Setting.www.MatchingMaxCount) {
			return false;
		}
		
		data.Init();
		mediaID = isMediaMode;
		
		inRoomProcess	= true;
		this.isView			= false;
		// isView is only recorded as pending here and is confirmed by OnJoinedRoom; the confirmed
		// flag is cleared first so a previous spectator session does not carry over.
		isViewStanby	= isView;
		
		if(PhotonNetwork.GetRoomList().Length == 0){
			return CreateRoom(type, isUseRank, isMediaMode, isShow); // 新しく部屋を作った
		}
		
		// 参加できる部屋を探す
		foreach (RoomInfo key in PhotonNetwork.GetRoomList()) {
			ExitGames.Client.Photon.Hashtable tmp = key.customProperties;
			Debug.Log (key.name);
			
			// Normal joins skip closed rooms, and spectator joins skip open ones, including rooms
			// without IsClose. For example, a room with IsClose 1 is skipped when isView is false
			// and stays a candidate when isView is true.
			if(!isView && (tmp.ContainsKey("IsClose") && (int)tmp["IsClose"] > 0)){
				continue;
			}
			
			if(isView && (!tmp.ContainsKey("IsClose") || (int)tmp["IsClose"] <= 0)){
				continue;
			}
			
			if(!string.IsNullOrEmpty(isMediaMode) && (!tmp.ContainsKey("MediaID") || (string)tmp["MediaID"] != isMediaMode)) {
				continue;
			}
			
			if (isUseRank) {
				if (((int)tmp["Type"] == (int)type) && (mResource.User.networkRank == (int)tmp["Rank"])) {
					// The join is only requested here. Success arrives in OnJoinedRoom; failure
					// arrives in OnPhotonJoinRoomFailed, which creates a room unless the attempt
					// was a spectator join.
					PhotonNetwork.JoinRoom (key.name); // プレイ中じゃない部屋に参加
					return true; // 参加できた
				}
			}
			else {
				if ((int)tmp["Type"] == (int)type) {
					PhotonNetwork.JoinRoom (key.name); // プレイ中じゃない部屋に参加
					return true; // 参加できた
				}
			}
		}

		return CreateRoom(type, isUseRank, isMediaMode, isShow); // 新しく部屋を作った
	}
	
	/// <summary>
	/// Joins a room by name without scanning the list. It returns Photon's result for issuing the
	/// request, or false under the player-count limit or when Photon throws; in the throw case only
	/// the stack trace is logged.
	/// </summary>
	public bool JoinRoom (string name, NetworkData.RoomType type = NetworkData.RoomType.None, string isMediaMode = null, bool isView = false) {
		if(string.IsNullOrEmpty(isMediaMode) && PhotonNetwork.countOfPlayers > Setting.www.MatchingMaxCount) {
			return false;
		}
		
		data.Init();
		mediaID = isMediaMode;
		
		inRoomProcess	= true;
		this.isView			= false;
		isViewStanby	= isView;
		
		bool ret = false;
		try {
			ret = PhotonNetwork.JoinRoom (name);
		}
		catch(Exception e) {
			Debug.Log (e.StackTrace);
			return false;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Ends matching for the current room. A room created with IsView set stays visible and open
	/// with maxPlayers 0, which Photon treats as no player limit, so spectators can still join; any
	/// other room is hidden and locked. In both cases IsClose becomes 1, which the matchmaking
	/// scans read from the lobby list. Outside a room nothing happens.
	/// </summary>
	public void CloseRoom () {
		if(!InRoom) {
			return;
		}
		
		Debug.Log ("CloseRoom: " + room.name);
		
		if ((room.customProperties.ContainsKey("IsView") && (int)room.customProperties["IsView"] > 0)) {
			room.visible = true;
			room.open = true;
			room.maxPlayers = 0;
		}
		else {
			room.visible = false;
			room.open = false;
		}
		
		ExitGames.Client.Photon.Hashtable tmp = new ExitGames.Client.Photon.Hashtable();
		tmp.Add("IsClose", (int)1);
		room.SetCustomProperties(tmp);
	}
	
	/// <summary>
	/// Photon callback for a failed join. For a normal join it creates a room from data.type,
	/// data.isUseRank and the stored mediaID; isShow keeps its default, so this fallback room gets
	/// IsView 0. A failed spectator join stops here.
	/// </summary>
	public void OnPhotonJoinRoomFailed () {
		if (!isViewStanby) {
			CreateRoom (data.type, data.isUseRank, mediaID);
		}
	}
	
	/// <summary>
	/// Photon callback after a create or join succeeds. It confirms a pending spectator request,
	/// logs the room list and rebuilds the room data. Every client runs data.setID and
	/// setPlayerData, but only a client that is not a spectator registers its character ID and
	/// character data.
	/// </summary>
	public void OnJoinedRoom () {
		inRoomProcess = false;
		
		if (isViewStanby) {
			Debug.Log ("OnViewr");
			isView = true;
		}
		
		Debug.Log ("JoinRoom: " + PhotonNetwork.room.name + " " + PhotonNetwork.room.maxPlayers);
		if(PhotonNetwork.GetRoomList().Length > 0){
			Debug.Log ("JoinList: ");
			foreach(RoomInfo key in PhotonNetwork.GetRoomList()){
				Debug.Log ("+ " + key.name);
			}
		}
		
		data.setID();
		data.setPlayerData(isView);
		
		if (!isView) {
			data.addUser(mResource.User.chara.ID);
			data.addID(mResource.User.chara.ID);
			data.setCharaData(mResource.User.chara.ID, mResource.User.chara);
		}
	}
	
	/// <summary>
	/// Reaching the lobby ends the connecting phase, so Disconnect works again without
	/// networkRemove.
	/// </summary>
	public void OnJoinedLobby(){
		Debug.Log("OnLobby");
		isConnecting = false;
		
		inRoomProcess	= false;
	}
	
	public void OnConnectedToMaster(){
		Debug.Log("ConnectToMaster");
	}
	
	/// <summary>
	/// Clearing isKilling here releases a Connect call that has been rescheduling itself while the
	/// disconnect finished.
	/// </summary>
	public void OnDisconnectedFromPhoton() {
		Debug.Log("Disconnect");
		
		isKilling = false;
		inRoomProcess = false;
	}
	
	public void OnFailedToConnectToPhoton(object parameters) {
		Debug.Log("Connect Failed");
		
		inRoomProcess = false;
	}
	
	/// <summary>
	/// InRoom is read through mResource.NetworkController, so nothing happens when no controller is
	/// registered there; the room data is reset later in OnLeftRoom.
	/// </summary>
	public void LeaveRoom () {
		if(!mResource.NetworkController.InRoom) {
			return;
		}
		
		PhotonNetwork.LeaveRoom();
	}
	
	/// <summary>
	/// Coroutine form of LeaveRoom: the leave request is issued on the first MoveNext and the
	/// enumerator then ends, so nothing happens unless the enumerator is driven, for example by
	/// StartCoroutine.
	/// </summary>
	public IEnumerator LeaveRoomInCalc () {
		if(!mResource.NetworkController.InRoom) {
			yield break;
		}
		
		PhotonNetwork.LeaveRoom();
	}
	
	/// <summary>
	/// Photon callback after leaving a room; data.Init resets the room data so the next join starts
	/// again from Init's state.
	/// </summary>
	public void OnLeftRoom() {
		Debug.Log ("LeaveRoom");
		
		data.Init();
	}
	
	/// <summary>
	/// data.Update runs each frame only while in a room. Awake and Disconnect deactivate this
	/// GameObject, which also stops these calls until Connect activates it again.
	/// </summary>
	void Update () {
		if(!InRoom) {
			return;
		}

		data.Update();
	}
	
	void LateUpdate() {
		isLifeUpdate	= isStatusUpdate = isDataUpdate = false;
	}
	
	/// <summary>
	/// Sends the local battle tallies (max combo, judgement counts and damage totals) to the other
	/// clients, stamped with the current seek time and the local networkNum. It sends nothing
	/// unless the mode is Game, the game is PLAYING and the client is in a room. Unlike the other
	/// Send methods, it leaves data.updateTime unchanged.
	/// </summary>
	public void SendResult (int id, int n, int k, mParams.Target me) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}

		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		photonViewController.RPC("RecvResult", PhotonTargets.Others, mResource.Time.seek, id, n, mResource.Game.me.networkNum, 
			mResource.Game.battle.numMaxCombo, mResource.Game.battle.numFantastic, mResource.Game.battle.numPerfect, mResource.Game.battle.numGreat, mResource.Game.battle.numGood, mResource.Game.battle.numMiss, mResource.Game.battle.numDamage, mResource.Game.battle.numDamageToMe
			);
	}

	
	/// <summary>
	/// Sends only the shared battle state: both life values and both packed status-effect arrays.
	/// Raising data.updateTime to the local seek time first stops a received packet stamped earlier
	/// than this send from overwriting life or status effects here. For example, with updateTime
	/// 10.0 and seek 12.5, updateTime becomes 12.5, and a later packet with time 12.0 is not
	/// applied to life.
	/// </summary>
	public void SendStatusEffect (int id, int n, int k, mParams.Target me) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}

		// マスター判定は行わない
		if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= mResource.Time.seek;
		}
		photonViewController.RPC("RecvStatusEffect", PhotonTargets.Others, mResource.Time.seek, id, n, mResource.Game.me.networkNum,
		                                                     mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy));
	}
	
	/// <summary>
	/// Packs one side's statusEffect array into the matching shared buffer, 16 bytes per slot in
	/// array order: isActive as int 1 or 0, then count, value, and time narrowed to float. An empty
	/// slot is written as four zeros, so slot positions stay aligned with the receiver's array.
	/// Bytes past the last slot keep whatever an earlier call left, and the buffers are reached
	/// through mResource.NetworkController rather than this instance.
	/// </summary>
	private static byte[] SerializeStatusEffect (mParams.Target me) {
		if(me == mParams.Target.Me) {
			int index = 0;
			for (int i = 0; i < mResource.Game.me.statusEffect.Length; i++) {
				if(mResource.Game.me.statusEffect[i] == null) {
					ExitGames.Client.Photon.Protocol.Serialize((int)0, mResource.NetworkController.meBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((int)0, mResource.NetworkController.meBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((int)0, mResource.NetworkController.meBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((float)0, mResource.NetworkController.meBytes, ref index);
				}
				else {
					ExitGames.Client.Photon.Protocol.Serialize(mResource.Game.me.statusEffect[i].isActive? (int)1: (int)0, mResource.NetworkController.meBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize(mResource.Game.me.statusEffect[i].count, mResource.NetworkController.meBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize(mResource.Game.me.statusEffect[i].value, mResource.NetworkController.meBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((float)mResource.Game.me.statusEffect[i].time, mResource.NetworkController.meBytes, ref index);
				}
			}
			
			return mResource.NetworkController.meBytes;
		}
		else {
			int index = 0;
			for (int i = 0; i < mResource.Game.enemy.statusEffect.Length; i++) {
				if(mResource.Game.enemy.statusEffect[i] == null) {
					ExitGames.Client.Photon.Protocol.Serialize((int)0, mResource.NetworkController.enemyBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((int)0, mResource.NetworkController.enemyBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((int)0, mResource.NetworkController.enemyBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((float)0, mResource.NetworkController.enemyBytes, ref index);
				}
				else {
					ExitGames.Client.Photon.Protocol.Serialize(mResource.Game.enemy.statusEffect[i].isActive? (int)1: (int)0, mResource.NetworkController.enemyBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize(mResource.Game.enemy.statusEffect[i].count, mResource.NetworkController.enemyBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize(mResource.Game.enemy.statusEffect[i].value, mResource.NetworkController.enemyBytes, ref index);
					ExitGames.Client.Photon.Protocol.Serialize((float)mResource.Game.enemy.statusEffect[i].time, mResource.NetworkController.enemyBytes, ref index);
				}
			}
			
			return mResource.NetworkController.enemyBytes;
		}
	}
	
	/// <summary>
	/// Unpacks a SerializeStatusEffect buffer into the chosen side's statusEffect array and creates
	/// a StatusEffectValue for any empty slot before filling it. The buffer must hold 16 bytes for
	/// every local slot, so 10 slots need at least 160 bytes; otherwise nothing changes. A longer
	/// buffer is read only as far as the local array reaches. time travels as a float and is
	/// truncated back to long, so it stays exact only up to 16,777,216.
	/// </summary>
	private static void DeserializeStatusEffect (mParams.Target me, byte[] bytes) {
		int index = 0;
		int count = (me == mParams.Target.Me)? mResource.Game.me.statusEffect.Length: mResource.Game.enemy.statusEffect.Length;
		if(bytes == null || bytes.Length < count * 16) {
			return;
		}
		if(me == mParams.Target.Me) {
			for (int i = 0; i < mResource.Game.me.statusEffect.Length; i++) {
				int iAct	= 0;
				float iTime	= 0;

				if(mResource.Game.me.statusEffect[i] == null) {
					mResource.Game.me.statusEffect[i]	= new CharaData.StatusEffectValue();
					
					ExitGames.Client.Photon.Protocol.Deserialize(out iAct, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.me.statusEffect[i].count, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.me.statusEffect[i].value, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out iTime, bytes, ref index);
					
					mResource.Game.me.statusEffect[i].isActive	= iAct > 0;
					mResource.Game.me.statusEffect[i].time	= (long)iTime;
				}
				else {
					ExitGames.Client.Photon.Protocol.Deserialize(out iAct, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.me.statusEffect[i].count, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.me.statusEffect[i].value, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out iTime, bytes, ref index);
					
					mResource.Game.me.statusEffect[i].isActive	= iAct > 0;
					mResource.Game.me.statusEffect[i].time	= (long)iTime;
				}
			}
		}
		else {
			for (int i = 0; i < mResource.Game.enemy.statusEffect.Length; i++) {
				int iAct	= 0;
				float iTime	= 0;

				if(mResource.Game.enemy.statusEffect[i] == null) {
					mResource.Game.enemy.statusEffect[i]	= new CharaData.StatusEffectValue();
					
					ExitGames.Client.Photon.Protocol.Deserialize(out iAct, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.enemy.statusEffect[i].count, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.enemy.statusEffect[i].value, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out iTime, bytes, ref index);
					
					mResource.Game.enemy.statusEffect[i].isActive	= iAct > 0;
					mResource.Game.enemy.statusEffect[i].time	= (long)iTime;
				}
				else {
					ExitGames.Client.Photon.Protocol.Deserialize(out iAct, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.enemy.statusEffect[i].count, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out mResource.Game.enemy.statusEffect[i].value, bytes, ref index);
					ExitGames.Client.Photon.Protocol.Deserialize(out iTime, bytes, ref index);
					
					mResource.Game.enemy.statusEffect[i].isActive	= iAct > 0;
					mResource.Game.enemy.statusEffect[i].time	= (long)iTime;
				}
			}
		}
	}
	

	/// <summary>
	/// Reports a note's score result with its combo and effect details; the enums travel as ints
	/// and RecvScore casts them back. When the caller omits them, runner defaults to -1 and
	/// crytical to 1.
	/// </summary>
	public void SendScore (int id, int n, int k, mParams.Target me, float score, int combo, int fcombo, GameData.FantasticEffect fantastic, mParams.StatusEffect freeEffect, string supportFlickID, bool paralysis, bool seal, int runner = -1, float crytical = 1) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		// マスター判定は行わない
			if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
				mResource.NetworkController.data.updateTime	= mResource.Time.seek;
			}
			
			photonViewController.RPC("RecvScore", PhotonTargets.Others, 
																		mResource.Time.seek, id, n, mResource.Game.me.networkNum,
																		mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
																		score, combo, fcombo, (int)fantastic, (int)freeEffect,
																		supportFlickID, paralysis, seal, runner, crytical );
	}
	
	/// <summary>
	/// Sent only when mResource.Game.network.isSend allows this client to report for character id
	/// on note n. The same gate guards the combo, damage-combo, fever, harmony, skill and
	/// damage-skill events, while SendResult, SendStatusEffect and SendScore do not check it.
	/// </summary>
	public void SendPoint (int id, int n, int k, mParams.Target me, float point, float prefPoint, GameScoreEffect.DamageEffectType damageType) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(!mResource.Game.network.isSend(mResource.Game.networkChara[id].ID, n)) {
			return;
		}
		
		// マスター判定は行わない
			if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
				mResource.NetworkController.data.updateTime	= mResource.Time.seek;
			}
			
			photonViewController.RPC("RecvPoint", PhotonTargets.Others, 
																		  mResource.Time.seek, id, n, mResource.Game.me.networkNum,
																		  mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
																		  point, prefPoint, (int)damageType );
	}
	
	/// <summary>
	/// isCombo is the combo count that RecvCombo looks up in the character's comboSkill table; seal
	/// makes the receiver start a seal instead of the combo skill.
	/// </summary>
	public void SendCombo (int id, int n, int k, mParams.Target me, int isCombo, bool seal) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(!mResource.Game.network.isSend(mResource.Game.networkChara[id].ID, n)) {
			return;
		}
		
		// マスター判定は行わない
		if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= mResource.Time.seek;
		}
		
		photonViewController.RPC("RecvCombo", PhotonTargets.Others, 
		                                                     mResource.Time.seek, id, n, mResource.Game.me.networkNum,
		                                                     mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
		                                                     isCombo, seal );
	}

	/// <summary>
	/// r and s locate the entry in the receiver's combo[r][s] table, and RecvDamageComboSkill
	/// accepts s only from 0 to 9. The running damage totals travel along so that a non-master
	/// receiver can take them over.
	/// </summary>
	public void SendDamageComboSkill (int id, int n, int k, mParams.Target me, int r, int s, string skillID, mParams.Attribution att, string skillSID, bool isReflect, float damage, bool isSuccess, GameScoreEffect.DamageEffectType damageType, bool paralysis, bool seal) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(!mResource.Game.network.isSend(mResource.Game.networkChara[id].ID, n)) {
			return;
		}
		
		// マスター判定は行わない
		if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= mResource.Time.seek;
		}
		
		photonViewController.RPC("RecvDamageComboSkill", PhotonTargets.Others, 
		                                               								mResource.Time.seek, id, n, mResource.Game.me.networkNum,
		                                                     						mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
		                                                     						r, s, skillID, (int)att, skillSID, isReflect, damage, isSuccess, (int)damageType, paralysis, seal,
					mResource.Game.battle.numDamage, mResource.Game.battle.numDamageToMe );

	}
		
	/// <summary>
	/// seal makes the receiver start a seal on the character's portrait in place of the fever
	/// skill.
	/// </summary>
	public void SendFever (int id, int n, int k, mParams.Target me, bool seal) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(!mResource.Game.network.isSend(mResource.Game.networkChara[id].ID,  n)) {
			return;
		}
		
		// マスター判定は行わない
		if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= mResource.Time.seek;
		}
		
		photonViewController.RPC("RecvFever", PhotonTargets.Others,
		                                                     mResource.Time.seek, id, n, mResource.Game.me.networkNum,
		                                                     mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
		                                                     seal );
	}
	
	/// <summary>
	/// The harmony effect travels as its int value; the receiver stores it on note n's own data for
	/// one side, not on a single character's score.
	/// </summary>
	public void SendHarmony (int id, int n, int k, mParams.Target me, GameData.HarmonyEffect effect) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(!mResource.Game.network.isSend(mResource.Game.networkChara[id].ID,  n)) {
			return;
		}
		
		// マスター判定は行わない
		if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= mResource.Time.seek;
		}
		
		photonViewController.RPC("RecvHarmony", PhotonTargets.Others, 
		                                                     mResource.Time.seek, id, n, mResource.Game.me.networkNum,
		                                                     mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
		                                                     (int)effect );
	}
	
	/// <summary>
	/// Reports a triggered skill; the receiver always stores it in skill slot 0.
	/// </summary>
	public void SendSkill (int id, int n, int k, mParams.Target me, int runner, float crytical, string skillID, mParams.Attribution att, string skillSID, bool paralysis, bool seal) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(!mResource.Game.network.isSend(mResource.Game.networkChara[id].ID, n)) {
			return;
		}
		
		// マスター判定は行わない
			if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
				mResource.NetworkController.data.updateTime	= mResource.Time.seek;
			}
			
			photonViewController.RPC("RecvSkill", PhotonTargets.Others, 
																		   mResource.Time.seek, id, n, mResource.Game.me.networkNum,
																		   mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
																		   runner, crytical, skillID, (int)att, skillSID, paralysis, seal );
	}
	
	/// <summary>
	/// Reports a skill's damage outcome. s picks the skill slot, which the receiver limits to 0
	/// through 9, and the damage totals travel along as in SendDamageComboSkill.
	/// </summary>
	public void SendDamageSkill (int id, int n, int k, mParams.Target me, int runner, float crytical, int s, string skillID, mParams.Attribution att, string skillSID, bool isReflect, float damage, bool isSuccess, GameScoreEffect.DamageEffectType damageType, bool paralysis, bool seal) {
		if(mResource.Mode.mode != ModeData.Mode.Game) {
			return;
		}
		
		if(mResource.Game.state != GameData.GameState.PLAYING) {
			return;
		}
		
		if((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(!mResource.Game.network.isSend(mResource.Game.networkChara[id].ID, n)) {
			return;
		}
		
		// マスター判定は行わない
			if(mResource.Time.seek > mResource.NetworkController.data.updateTime) {
				mResource.NetworkController.data.updateTime	= mResource.Time.seek;
			}
			
			photonViewController.RPC("RecvDamageSkill", PhotonTargets.Others, 
																		   			mResource.Time.seek, id, n, mResource.Game.me.networkNum,
																		   			mResource.Game.me.life, mResource.Game.enemy.life, SerializeStatusEffect(mParams.Target.Me), SerializeStatusEffect(mParams.Target.Enemy),
																		   			runner, crytical, s, skillID, (int)att, skillSID, isReflect, damage, isSuccess, (int)damageType, paralysis, seal,
						mResource.Game.battle.numDamage, mResource.Game.battle.numDamageToMe );
	}
	
	/// <summary>
	/// Copies another client's tallies over the local counters wholesale. The packet time still
	/// advances nowTime, and the first received time becomes startTime while startTime is 0 or
	/// less; every Recv handler below repeats this nowTime and startTime step.
	/// </summary>
	[PunRPC]
	public void RecvResult(float time, int id, int n, int lid, int maxCombo, int numFantastic, int numPerfect, int numGreat, int numGood, int numMiss, float numDamage, float numDamageToMe) {
		if (!startRecv) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null)) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		// 自動の時以外は見ない
		if ((mResource.Game.isAutomatic != GameData.AutomaticMode.None) && (mResource.Game.networkChara[lid].ID == mResource.Game.me.ID)) {
			mResource.Game.battle.numMaxCombo = maxCombo;
			mResource.Game.battle.numFantastic = numFantastic;
			mResource.Game.battle.numPerfect = numPerfect;
			mResource.Game.battle.numGreat = numGreat;
			mResource.Game.battle.numGood = numGood;
			mResource.Game.battle.numMiss = numMiss;
			mResource.Game.battle.numDamage = numDamage;
			mResource.Game.battle.numDamageToMe = numDamageToMe;
		}
	}
	
	/// <summary>
	/// Applies a pure state packet. The checks before any write keep n inside fullScore.mdata and
	/// both id and lid inside that note's net array, and a character whose throughList entry for n
	/// is set is ignored. Only a non-master client with a packet newer than updateTime takes the
	/// values.
	/// </summary>
	[PunRPC]
	public void RecvStatusEffect(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus) {
		if (!startRecv) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				// The sender's melife is the sender's own side. When the sending client lid is on
				// the local team, its me and enemy values map straight onto the local ones;
				// otherwise they swap. For example, an opponent that sends melife 80 and enemylife
				// 60 sets me.life to 60 and enemy.life to 80 here.
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
					
					// A gauge animation is handed to mResource.Thread.gameTask only when a synced
					// life no longer matches the displayed gauge size; full2num maps note n to the
					// character's own score index.
					if((mResource.Game.me.life != controller.myGUI.gageSize) || (mResource.Game.enemy.life != controller.enemyGUI.gageSize)) {
						int num = mResource.Game.networkChara[id].score.full2num[n];
						
						mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.me.gageAnime;
					}
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
					
					if((mResource.Game.me.life != controller.myGUI.gageSize) || (mResource.Game.enemy.life != controller.enemyGUI.gageSize)) {
						int num = mResource.Game.networkChara[id].score.full2num[n];
						
						mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.enemy.gageAnime;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Records another client's score result for note n and character id once, because isScoreSet
	/// drops any repeat. After storing the values it hands setScore for the character's side to
	/// mResource.Thread.calc, and the ScoreSent flag keeps that handover from happening twice for
	/// the same score index.
	/// </summary>
	[PunRPC]
	public void RecvScore(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, float score, int combo, int fcombo, int fantastic, int freeEffect, string supportFlickID, bool paralysis, bool seal, int runner, float crytical) {
		if (!startRecv) {
			return ;
		}
	
		if ((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net[id].isScoreSet) {
			return;
		}
		
		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}
		
		// The score fields are written whether or not the life sync above ran; the freshness test
		// guards only life and status effects.
		mResource.Game.fullScore.mdata[n].net[id].isScoreSet	= true;
		mResource.Game.fullScore.mdata[n].net[id].comboNum	= combo;
		mResource.Game.fullScore.mdata[n].net[id].fcomboNum	= fcombo;
		mResource.Game.fullScore.mdata[n].net[id].score			= score;
		mResource.Game.fullScore.mdata[n].net[id].fantasticEffect	= (GameData.FantasticEffect)fantastic;
		mResource.Game.fullScore.mdata[n].net[id].SupportFlickID  = supportFlickID;
		mResource.Game.fullScore.mdata[n].net[id].Paralysis  = paralysis;
		mResource.Game.fullScore.mdata[n].net[id].Seal  = seal;
		mResource.Game.fullScore.mdata[n].net[id].freeEffect		= (mParams.StatusEffect)freeEffect;
		
		mResource.Game.fullScore.mdata[n].net[id].runner		= runner;
		mResource.Game.fullScore.mdata[n].net[id].crytical		= crytical;
		
			// The side here follows the scoring character id, not the sending client lid that the
			// life sync above used.
			if(mResource.Game.networkChara[id].teamNum == mResource.Game.me.teamNum) {
				int num = mResource.Game.networkChara[id].score.full2num[n];
				if(!mResource.Game.networkChara[id].score.mdata[num].data.me.ScoreSent) {
					mResource.Game.networkChara[id].score.mdata[num].data.me.ScoreSent	= true;

					mResource.Thread.calc	= mResource.Game.networkChara[id].score.mdata[num].func.me.setScore;
				}
			}
			else {
				int num = mResource.Game.networkChara[id].score.full2num[n];
				if(!mResource.Game.networkChara[id].score.mdata[num].data.enemy.ScoreSent) {
					mResource.Game.networkChara[id].score.mdata[num].data.enemy.ScoreSent	= true;

					mResource.Thread.calc	= mResource.Game.networkChara[id].score.mdata[num].func.enemy.setScore;
				}
			}
	}
	
	/// <summary>
	/// Stores the point result once per note and character, guarded by isPointSet, then hands
	/// scoreProcess for the character's side to mResource.Thread.calc. prefPoint is stored in
	/// perfPoint, and damageType is cast back from its int.
	/// </summary>
	[PunRPC]
	public void RecvPoint(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, float point, float prefPoint, int damageType) {
		if (!startRecv) {
			return ;
		}
		
		if ((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net[id].isPointSet) {
			return;
		}
		
		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}

		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}
		
		mResource.Game.fullScore.mdata[n].net[id].isPointSet	= true;
		mResource.Game.fullScore.mdata[n].net[id].point	= point;
		mResource.Game.fullScore.mdata[n].net[id].perfPoint	= prefPoint;
		mResource.Game.fullScore.mdata[n].net[id].damageType = (GameScoreEffect.DamageEffectType)damageType;
		
			if(mResource.Game.networkChara[id].teamNum == mResource.Game.me.teamNum) {
				int num = mResource.Game.networkChara[id].score.full2num[n];
					
									mResource.Thread.calc = mResource.Game.networkChara[id].score.mdata[num].func.me.scoreProcess;
			}
			else {
				int num = mResource.Game.networkChara[id].score.full2num[n];
					
									mResource.Thread.calc = mResource.Game.networkChara[id].score.mdata[num].func.enemy.scoreProcess;
			}
	}
	
	/// <summary>
	/// Stores the combo count. When that count has an entry in the character's comboSkill table and
	/// skills are in use, it either starts a seal on the character's portrait or hands comboSkill
	/// for the character's side to mResource.Thread.gameTask.
	/// </summary>
	[PunRPC]
	public void RecvCombo(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, int combo, bool seal) {
		if (!startRecv) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}

		// The count is recorded on the net entry even when no combo skill follows.
		mResource.Game.fullScore.mdata[n].net[id].isCombo	= combo;
		
		if(mResource.Game.networkChara[id].teamNum == mResource.Game.me.teamNum) {
			int num = mResource.Game.networkChara[id].score.full2num[n];
			mResource.Game.networkChara[id].score.mdata[num].data.me.comboSkill	= combo;

			if(mResource.Game.networkChara[id].comboSkill.ContainsKey(combo) && mResource.Game.isUseSkill) {
				if (seal) {
					// The seal goes to the myTeam entry at the same index as the mes member whose
					// networkNum equals id; if no member matches, no seal starts and no task is
					// handed over.
					for (int i = 0; i < mResource.Game.mes.Length; i++) {
						if (id == mResource.Game.mes[i].networkNum) {
							controller.myTeam[i].startSeal (num, i, true);
							return;
						}
					}
				}
				else {
					mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.me.comboSkill;
				}
			}
		}
		else {
			int num = mResource.Game.networkChara[id].score.full2num[n];
			mResource.Game.networkChara[id].score.mdata[num].data.enemy.comboSkill	= combo;

			if(mResource.Game.networkChara[id].comboSkill.ContainsKey(combo) && mResource.Game.isUseSkill) {
				if (seal) {
					// On the enemy side the main enemy is checked first and sealed through
					// enemyImage with slot 0; only after that are the enemies team members
					// searched.
					if (id == mResource.Game.enemy.networkNum) {
						controller.enemyImage.startSeal (num, 0, true);
						return;
					}

					for (int i = 0; i < mResource.Game.enemies.Length; i++) {
						if (id == mResource.Game.enemies[i].networkNum) {
							controller.enemyTeam[i].startSeal (num, i, true);
							return;
						}
					}
				}
				else {
					mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.enemy.comboSkill;
				}
			}
		}
	}

	/// <summary>
	/// Stores a combo skill's damage outcome in combo[r][s] once, guarded by isSkillDamageSet. r
	/// must lie inside that character's combo array, s within 0 to 9, and an empty skillID discards
	/// the packet. No task is handed to mResource.Thread; the handler only stores data.
	/// </summary>
	[PunRPC]
	public void RecvDamageComboSkill(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, int r, int s, string skillID, int att, string skillSID, bool isReflect, float damage, bool isSuccess, int damageType, bool paralysis, bool seal, float totalDamage, float totalRecvDamage) {
		if (!startRecv) {
			return ;
		}
		
		if ((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net[id].combo.Length <= r || r < 0) {
			return;
		}
		
		if(string.IsNullOrEmpty(skillID)) {
			return;
		}
		
		if(s < 0 || s > 9) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net[id].combo[r][s].isSkillDamageSet) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				// The damage totals are kept from the local side's view. From a teammate they are
				// taken as sent; from an opponent they swap, so the opponent's damage dealt
				// becomes the local damage taken. For example, totalDamage 300 and totalRecvDamage
				// 120 from an opponent give numDamage 120 and numDamageToMe 300.
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					
					//累計ダメージ
					mResource.Game.battle.numDamage = totalDamage;
					mResource.Game.battle.numDamageToMe = totalRecvDamage;
					
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					
					//累計ダメージ
					mResource.Game.battle.numDamage = totalRecvDamage;
					mResource.Game.battle.numDamageToMe = totalDamage;
					
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}

		mResource.Game.fullScore.mdata[n].net[id].Paralysis = paralysis;
		mResource.Game.fullScore.mdata[n].net[id].Seal = seal;

		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].isSkillSet	= true;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].isSkillDamageSet	= true;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].skillID		= skillID;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].skillSID		= skillSID;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].attribution	= (mParams.Attribution)att;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].isReflect	= isReflect;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].damage		= damage;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].isSuccess	= isSuccess;
		mResource.Game.fullScore.mdata[n].net[id].combo[r][s].skillDamageType = (GameScoreEffect.DamageEffectType)damageType;
	}
	
	/// <summary>
	/// Marks note n as fever for character id. When skills are in use and the character has fever
	/// skills, it resets that character's fever, sets the feverSkill flag for its side, and then
	/// either starts a seal or hands feverSkill to mResource.Thread.gameTask, searching portraits
	/// as RecvCombo does.
	/// </summary>
	[PunRPC]
	public void RecvFever(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, bool seal) {
		if (!startRecv) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}
		
		mResource.Game.fullScore.mdata[n].net[id].isFever	= true;
		
		if(mResource.Game.networkChara[id].teamNum == mResource.Game.me.teamNum) {
			int num = mResource.Game.networkChara[id].score.full2num[n];

			if(mResource.Game.isUseSkill && mResource.Game.networkChara[id].feverSkill.Count > 0) {
				mResource.Game.networkChara[id].resetFever();
				mResource.Game.networkChara[id].score.mdata[num].data.me.feverSkill	= true;
				if (seal) {
					for (int i = 0; i < mResource.Game.mes.Length; i++) {
						if (id == mResource.Game.mes[i].networkNum) {
							controller.myTeam[i].startSeal (num, i, true);
							return;
						}
					}
				}
				else {
					mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.me.feverSkill;
				}
			}
		}
		else {
			int num = mResource.Game.networkChara[id].score.full2num[n];

			if(mResource.Game.isUseSkill && mResource.Game.networkChara[id].feverSkill.Count > 0) {
				mResource.Game.networkChara[id].resetFever();
				mResource.Game.networkChara[id].score.mdata[num].data.enemy.feverSkill	= true;
				if (seal) {
					if (id == mResource.Game.enemy.networkNum) {
						controller.enemyImage.startSeal (num, 0, true);
						return;
					}
					
					for (int i = 0; i < mResource.Game.enemies.Length; i++) {
						if (id == mResource.Game.enemies[i].networkNum) {
							controller.enemyTeam[i].startSeal (num, i, true);
							return;
						}
					}
				}
				else {
					mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.enemy.feverSkill;
				}
			}
		}
	}
	
	/// <summary>
	/// Also sets isFever on the character's net entry. The harmony effect is stored on
	/// fullScore.mdata[n]'s own data and func rather than through full2num, with the side chosen by
	/// the team of character id.
	/// </summary>
	[PunRPC]
	public void RecvHarmony(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, int effect) {
		if (!startRecv) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}
		
		mResource.Game.fullScore.mdata[n].net[id].isFever	= true;
		
		if(mResource.Game.networkChara[id].teamNum == mResource.Game.me.teamNum) {
			mResource.Game.fullScore.mdata[n].data.me.harmonyEffect	= (GameData.HarmonyEffect)effect;
			mResource.Thread.gameTask = mResource.Game.fullScore.mdata[n].func.me.harmonySkill;
		}
		else {
			mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect	= (GameData.HarmonyEffect)effect;
			mResource.Thread.gameTask = mResource.Game.fullScore.mdata[n].func.enemy.harmonySkill;
		}
	}

	/// <summary>
	/// Stores a triggered skill in skill slot 0 of character id on note n, guarded by that slot's
	/// isSkillSet so that only one skill per note is taken, then hands runSkill for the character's
	/// side to mResource.Thread.gameTask. crytical, runner, Paralysis and Seal go to the same
	/// fields RecvScore fills, so the values of whichever packet arrives later stand.
	/// </summary>
	[PunRPC]
	public void RecvSkill(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, int runner, float crytical, string skillID, int att, string skillSID, bool paralysis, bool seal) {
		if (!startRecv) {
			return ;
		}
		
		if ((mResource.NetworkController == null) || !PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(string.IsNullOrEmpty(skillID)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net[id].skill[0].isSkillSet) {
			return;
		}

		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}
		
		mResource.Game.fullScore.mdata[n].net[id].crytical = crytical;
		mResource.Game.fullScore.mdata[n].net[id].runner = runner;
		mResource.Game.fullScore.mdata[n].net[id].Paralysis = paralysis;
		mResource.Game.fullScore.mdata[n].net[id].Seal = seal;
		mResource.Game.fullScore.mdata[n].net[id].skill[0].isSkillSet	= true;
		mResource.Game.fullScore.mdata[n].net[id].skill[0].skillID		= skillID;
		mResource.Game.fullScore.mdata[n].net[id].skill[0].skillSID		= skillSID;
		mResource.Game.fullScore.mdata[n].net[id].skill[0].attribution	= (mParams.Attribution)att;
		
		if(mResource.Game.networkChara[id].teamNum == mResource.Game.me.teamNum) {
			int num = mResource.Game.networkChara[id].score.full2num[n];
			mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.me.runSkill;
		}
		else {
			int num = mResource.Game.networkChara[id].score.full2num[n];
			mResource.Thread.gameTask = mResource.Game.networkChara[id].score.mdata[num].func.enemy.runSkill;
		}
	}
	
	/// <summary>
	/// Stores a skill's damage outcome in skill[s] of character id, with s from 0 to 9, once per
	/// slot through isSkillDamageSet. It also marks the slot as set, so when s is 0 a later
	/// RecvSkill for the same note is ignored. The damage totals follow the same team-based swap as
	/// in RecvDamageComboSkill.
	/// </summary>
	[PunRPC]
	public void RecvDamageSkill(float time, int id, int n, int lid, float melife, float enemylife, byte[] mestatus, byte[] enemystatus, int runner, float crytical, int s, string skillID, int att, string skillSID, bool isReflect, float damage, bool isSuccess, int damageType, bool paralysis, bool seal, float totalDamage, float totalRecvDamage) {
		if (!startRecv) {
			return ;
		}
		
		if (!mResource.Game.isSet() || !mResource.Game.fullScore.isSet() || (mResource.Game.fullScore.mdata == null) || (n < 0) || (mResource.Game.fullScore.mdata.Count <= n) || (mResource.Game.fullScore.mdata[n].net == null)) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= lid || lid < 0) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net.Length <= id || id < 0) {
			return;
		}
		
		if(string.IsNullOrEmpty(skillID)) {
			return;
		}
		
		if(s < 0 || s > 9) {
			return;
		}
		
		if(mResource.Game.fullScore.mdata[n].net[id].skill[s].isSkillDamageSet) {
			return;
		}
		
		if(mResource.Game.network.throughList[mResource.Game.networkChara[id].ID][n]) {
			return;
		}
		
		mResource.NetworkController.data.nowTime	= time;
		if(mResource.NetworkController.data.startTime <= 0) {
			mResource.NetworkController.data.startTime	= time;
		}
		
		if(time > mResource.NetworkController.data.updateTime) {
			mResource.NetworkController.data.updateTime	= time;
			
			if(!mResource.Game.network.isMaster) {
				if(mResource.Game.networkChara[lid].teamNum == mResource.Game.me.teamNum) {
					mResource.Game.battle.numDamage = totalDamage;
					mResource.Game.battle.numDamageToMe = totalRecvDamage;
					
					mResource.Game.me.life		= melife;
					mResource.Game.enemy.life	= enemylife;
					DeserializeStatusEffect(mParams.Target.Me, mestatus);
					DeserializeStatusEffect(mParams.Target.Enemy, enemystatus);
				}
				else {
					mResource.Game.battle.numDamage = totalRecvDamage;
					mResource.Game.battle.numDamageToMe = totalDamage;

					mResource.Game.me.life		= enemylife;
					mResource.Game.enemy.life	= melife;
					DeserializeStatusEffect(mParams.Target.Me, enemystatus);
					DeserializeStatusEffect(mParams.Target.Enemy, mestatus);
				}
			}
		}

		mResource.Game.fullScore.mdata[n].net[id].crytical = crytical;
		mResource.Game.fullScore.mdata[n].net[id].runner = runner;
		mResource.Game.fullScore.mdata[n].net[id].Paralysis = paralysis;
		mResource.Game.fullScore.mdata[n].net[id].Seal = seal;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].isSkillSet	= true;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].isSkillDamageSet	= true;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].skillID		= skillID;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].skillSID		= skillSID;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].attribution	= (mParams.Attribution)att;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].isReflect	= isReflect;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].damage		= damage;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].isSuccess	= isSuccess;
		mResource.Game.fullScore.mdata[n].net[id].skill[s].skillDamageType = (GameScoreEffect.DamageEffectType)damageType;
	}

	/// <summary>
	/// Passes a message to mResource.CommandManager only on a client whose scene accepts commands
	/// and whose own PlayerID equals the sender's, so commands travel only between clients that
	/// share one player ID. SendCommand is the counterpart and sends only from a scene that does
	/// not accept commands.
	/// </summary>
	[PunRPC]
	public void RecvCommand(string playerID, string msg) {
		if(mResource.CommandManager == null) {
			return;
		}
		
		if(photonViewController == null || string.IsNullOrEmpty(msg) || string.IsNullOrEmpty(mResource.PlayerID)) {
			return;
		}
		
		if(!mResource.Instance.scene.isCommandRecv) {
			return;
		}
		
		if(mResource.PlayerID != playerID) {
			return;
		}
		
		mResource.CommandManager.recv(msg);
	}
	
	public void SendCommand(string msg) {
		if(mResource.CommandManager == null) {
			return;
		}
		
		if(photonViewController == null || string.IsNullOrEmpty(msg) || string.IsNullOrEmpty(mResource.PlayerID)) {
			return;
		}
		
		if(mResource.Instance.scene.isCommandRecv) {
			return;
		}
		
		photonViewController.RPC("RecvCommand", PhotonTargets.Others, mResource.PlayerID, msg);
	}
	
	[PunRPC]
	public void RecvChallenge(string playerID, string musicID, int musicLevel, string userID, int useChara) {
	}
	
	[PunRPC]
	public void RespChallenge(string playerID, string userID) {
	}
	
	[PunRPC]
	public void RecvSubmitChallenge(string playerID, int useChara) {
	}
	
	public void SendChallenge(string musicID, int musicLevel, string userID, int useChara) {
	}
	
	public void SubmitChallenge(int useChara) {
	}
	
	[PunRPC]
	public void RecvFixStart(string playerID, double time) {
	}
	
	public void SendFixStart() {
		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(photonViewController == null || string.IsNullOrEmpty(mResource.PlayerID)) {
			return;
		}
	}
	
	public void StartGame(string id, float lp) {
		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(photonViewController == null || string.IsNullOrEmpty(mResource.PlayerID)) {
			return;
		}
	}
	
	public void EndGame() {
		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(photonViewController == null || string.IsNullOrEmpty(mResource.PlayerID)) {
			return;
		}
	}
	
	[PunRPC]
	public void RecvScore(string playerID, string id, int n, int fant, float score, string sid, string fid, int att) {
		if(mResource.CommandManager == null) {
			return;
		}
		
		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(photonViewController == null || string.IsNullOrEmpty(playerID)) {
			return;
		}
	}
	
	public void SendScore(string id, int n, float score, GameData.FantasticEffect fant = GameData.FantasticEffect.None, mParams.Attribution att = default(mParams.Attribution), string sid = null, string fid = null) {
		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}
		
		if(photonViewController == null || string.IsNullOrEmpty(mResource.PlayerID)) {
			return;
		}
	}
	
	/// <summary>
	/// The retry that Connect schedules while a disconnect is finishing: Invoke calls only a method
	/// without parameters.
	/// </summary>
	public bool Connect() {
		return Connect(false);
	}
	
	/// <summary>
	/// Starts a connection unless the player-count limit refuses it (the limit is skipped in media
	/// mode), and returns true when the connection either started or was deferred. Otherwise it
	/// activates this GameObject, connects only when not yet connected, resets the room data and
	/// the receive gate, and keeps the screen awake until Disconnect restores the system setting.
	/// </summary>
	public bool Connect(bool isMediaMode = false) {
		if(!isMediaMode && PhotonNetwork.countOfPlayers > Setting.www.MatchingMaxCount) {
			return false;
		}
		
		if(isKilling) {
			// The retry runs as Connect(false), so a deferred media-mode call is retried under the
			// player-count limit.
			Invoke("Connect", 0.1f);
			return true;
		}
		
		isConnecting = true;
		gameObject.SetActive(true);
		
		if(!PhotonNetwork.connected) {
			// The string is the game version passed to Photon; clients are matched only with
			// others that connect under the same version.
			PhotonNetwork.ConnectUsingSettings("0.1");
		}
		
		data.Init();
		startRecv = false;
		inRoomProcess = false;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		return true;
	}
	
	/// <summary>
	/// Ignored while a connection is in progress unless networkRemove forces it. When connected, it
	/// closes the receive gate first so no battle RPC is applied during the disconnect, and with
	/// isKillWait it sets isKilling so that a following Connect waits for OnDisconnectedFromPhoton.
	/// The GameObject is deactivated and screen sleep is restored even when not connected.
	/// </summary>
	public void Disconnect(bool networkRemove = false, bool isKillWait = false) {
		if(isConnecting && !networkRemove) {
			return;
		}
		
		if(PhotonNetwork.connected) {
			startRecv = false;
			if(isKillWait) {
				isKilling = true;
			}
			PhotonNetwork.Disconnect();
		}
		
		gameObject.SetActive(false);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	/// <summary>
	/// Allocates the two status-effect buffers once and resets the connection state, then
	/// deactivates the GameObject so that Update stays off until Connect turns it back on.
	/// </summary>
	void Awake() {
		meBytes = new byte[1040];
		enemyBytes = new byte[1040];
		photonViewController = GetComponent<PhotonView>();
		
		data.Init();
		startRecv = false;
		inRoomProcess = false;
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the network waiting window only while in a room and raises the NetworkWaiting state
	/// flag. The window receives this GameObject, the name setWaitingOut and the Show,
	/// DisableBackKey and DontSendCommand options.
	/// </summary>
	public void setWindow() {
		if(!mResource.NetworkController.InRoom) {
			return;
		}
		
		mResource.Status.set(Setting.Flag.State.NetworkWaiting);
		waitingWindow = WindowController.Init("WaitingWindow",
			new WaitingWindow(gameObject, "setWaitingOut", Localization.Get("WaitingNetwork"), Localization.Get("WaitingNetworkExplain"), new mButton("close", Localization.Get("CLOSE"))),
			new WindowController.WindowOption[]{ WindowController.WindowOption.Show, WindowController.WindowOption.DisableBackKey, WindowController.WindowOption.DontSendCommand });
	}
	
	/// <summary>
	/// Closes the window through OnPlayExit and lowers the NetworkWaiting flag that setWindow
	/// raised.
	/// </summary>
	public void unsetWindow() {
		if(waitingWindow == null) {
			return;
		}
		
		waitingWindow.OnPlayExit();
		mResource.Status.unset(Setting.Flag.State.NetworkWaiting);
	}
	
	public void setWaitingOut() {
		mResource.Status.unset(Setting.Flag.State.NetworkWaiting);
	}
	
	/// <summary>
	/// Ignores mode and does the same as the overload without parameters, so a callback made with
	/// one string argument also clears NetworkWaiting.
	/// </summary>
	public void setWaitingOut(string mode) {
		setWaitingOut();
	}
	
	void OnApplicationQuit() {
		inRoomProcess = false;
		
		if(PhotonNetwork.connected && !UnDisconnectMode.Contains(mResource.Mode.mode)) {
			PhotonNetwork.Disconnect();
		}
	}
}

/*
 * Keeps the shared state of a Photon room for a match of up to six users. The NetworkData struct
 * holds the local view: room ID, type, rank, current process stage and a list of UserData. Its
 * data property reads and writes the room's custom properties, or the local player's when no room
 * is known. Users occupy slots 1 to 6 under keys "ID1" to "ID6", and every per-user value sits
 * under the user ID plus a suffix such as "_Team" or "_Proc". Init must run first to create
 * tmpHash, userList and the lobby key list, and Update, called repeatedly, rebuilds userList from
 * the slots and matches remote users to Photon players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public struct NetworkData
{
	/// <summary>
	/// Player capacity per room type; ColSingleUser and ColSessionUser have no entry, so indexing
	/// with them throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<RoomType,int> RoomMember = new Dictionary<RoomType,int>(){ {RoomType.None,2},{RoomType.ColSingle,2},{RoomType.ColSession,6}, {RoomType.TowerSession,4} };

	/// <summary>
	/// Room name, taken from the Photon room by setID() or built by getID; isSet treats an empty
	/// value as not joined.
	/// </summary>
	public string			ID;
	/// <summary>
	/// Room type, read from the room's "Type" property or set by setID(type, isUseRank).
	/// </summary>
	public RoomType			type;
	public int				rank;
	public bool				isUseRank;
	/// <summary>
	/// Scratch table reused by every setter: cleared, filled with only the keys being changed, then
	/// assigned to data so only those keys are sent.
	/// </summary>
	public Hashtable		tmpHash;
	/// <summary>
	/// Names of room properties published to the lobby; Init seeds it and the Set/Unset methods
	/// keep it free of duplicates.
	/// </summary>
	public List<string>		lobbyCustomProperty;
	/// <summary>
	/// Local mirror of the users in the room, filled by addUser and Update and shrunk by removeUser
	/// and clearUser.
	/// </summary>
	public BetterList<UserData>		userList;
	/// <summary>
	/// Set to -1 by Init.
	/// </summary>
	public float			startTime;
	public float			nowTime;
	public float			updateTime;
	/// <summary>
	/// Local player's stage; it only changes in setProcess, and Update compares it with UserDecide
	/// to decide on dropping users and disconnecting.
	/// </summary>
	public Process			process;

	/// <summary>
	/// Counts entries that are non-null with a non-empty ID; a null or empty list gives 0.
	/// </summary>
	public int userActiveCount()
	{
		if(userList == null || userList.size < 1) return 0;
		int n = 0;
		for(int i=0;i<userList.size;i++)
		{
			if(userList[i] != null && !string.IsNullOrEmpty(userList[i].ID)) n++;
		}
		return n;
	}

	/// <summary>
	/// Linear search of userList by exact ID match; returns false when the list is null or empty.
	/// </summary>
	public bool isInNetworkUser(string ID)
	{
		if(userList == null || userList.size < 1) return false;
		for(int i=0;i<userList.size;i++)
		{
			if(userList[i].ID == ID) return true;
		}
		return false;
	}
	/// <summary>
	/// Integer values are what go into the "Type" room property and into the ID built by getID.
	/// </summary>
	public enum RoomType
	{
		None		= 0,
		ColSingle		= 1,
		ColSession		= 2,
		TowerSession	= 3,
		ColSingleUser	= 4,
		ColSessionUser  = 5,
	}

	/// <summary>
	/// Order matters: chkProcess and chkMasterProcess compare stages with &lt; and &gt;=, so a
	/// later stage must keep a larger value.
	/// </summary>
	public enum Process
	{
		None			= 0,
		UserSearch		= 1,
		UserSelected	= 2,
		UserDecide		= 3,
		MusicSelected	= 4,
		MusicDecision	= 5,
		UnitSelect		= 6,
		UnitDecision	= 7,
		PlayLoading		= 8,
		LifeSetting		= 9,
		MyScoreSet		= 10,
		ScoreSet		= 11,
		WindowStart		= 12,
		PlayReady		= 13,
		PlayStart		= 14,
	}

	/// <summary>
	/// ユーザー情報
	/// </summary>
	public class UserData
	{
		/// <summary>
		/// Also the prefix of every per-user room key, e.g. "abc_Team".
		/// </summary>
		public string	ID;
		/// <summary>
		/// Stays 0 until Update finds the matching Photon player, then takes that player's ID once
		/// and keeps it.
		/// </summary>
		public int		NetworkID;
		/// <summary>
		/// Slot number 1-6; the first constructor leaves -1, meaning no slot yet.
		/// </summary>
		public int		NetworkNum;
		/// <summary>
		/// Update sets this to true for a remote user whose Photon player has disappeared, so later
		/// checks skip that user.
		/// </summary>
		public bool		isLocal;
		public bool		isDummy;
		public CharaData data;
		
		public UserData(string ID, bool isLocal, bool isDummy)
		{
			this.ID			= ID;
			this.isLocal	= isLocal;
			this.isDummy	= isDummy;
			NetworkID		= 0;
			this.NetworkNum = -1;

			this.data		= null;
		}
		
		public UserData(string ID, int NetworkNum, bool isLocal, bool isDummy)
		{
			this.ID			= ID;
			this.isLocal	= isLocal;
			this.isDummy	= isDummy;
			NetworkID		= 0;
			this.NetworkNum = NetworkNum;

			this.data		= null;
		}
		
		/// <summary>
		/// Only flips isLocal; the other fields are kept.
		/// </summary>
		public void Update(bool isLocal)
		{
			this.isLocal = isLocal;
		}
	}
	/// <summary>
	/// Reads and writes the room's custom properties, falling back to the local player's properties
	/// when the controller has no room. Setting sends only the keys in the given table, which is
	/// why setters pass the small tmpHash rather than the full set.
	/// </summary>
	public Hashtable data
	{
		get {
			if(mResource.NetworkController.room == null){
				return PhotonNetwork.player.customProperties;
			}
			return mResource.NetworkController.room.customProperties;
		}
		set {
			if(mResource.NetworkController.room == null){
				PhotonNetwork.player.SetCustomProperties(value, null, false);
			} else {
				mResource.NetworkController.room.SetCustomProperties (value, null, false);
			}
		}
	}

	/// <summary>
	/// Does nothing unless connected and in a room; otherwise appends names not yet listed and
	/// republishes the whole list, so repeated calls with the same names leave it unchanged.
	/// </summary>
	public void SetCustomPropertyInLobby(string[] newList){
		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) return;
		foreach(string row in newList){
			if(lobbyCustomProperty.Contains(row)) continue;
			lobbyCustomProperty.Add(row);
		}
		PhotonNetwork.room.SetPropertiesListedInLobby(lobbyCustomProperty.ToArray());
	}

	/// <summary>
	/// Removes the given names that are listed and republishes the remainder; names not present are
	/// skipped.
	/// </summary>
	public void UnsetCustomPropertyInLobby(string[] newList){
		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) return;
		foreach(string row in newList){
			if(!lobbyCustomProperty.Contains(row)) continue;
			lobbyCustomProperty.Remove(row);
		}
		PhotonNetwork.room.SetPropertiesListedInLobby(lobbyCustomProperty.ToArray());
	}

	/// <summary>
	/// Fills ID, type and rank from the joined Photon room; a missing "Type" gives RoomType.None
	/// and a missing "Rank" gives rank 0 with isUseRank false. This is the reader of the table that
	/// getRoomProperty builds.
	/// </summary>
	public void setID()
	{
		if(mResource.NetworkController == null) return;
		
		ID = PhotonNetwork.room.name;
		if(PhotonNetwork.room.customProperties.ContainsKey("Type"))
		{
			type = (RoomType)(int)PhotonNetwork.room.customProperties["Type"];
		}
		else
		{
			type = RoomType.None;
		}
		if(PhotonNetwork.room.customProperties.ContainsKey("Rank"))
		{
			isUseRank	= true;
			rank		= (int)PhotonNetwork.room.customProperties["Rank"];
		}
		else
		{
			rank		= 0;
			isUseRank	= false;
		}
	}
	
	/// <summary>
	/// Builds a fresh ID for creating a room; rank is not assigned here, only the flag.
	/// </summary>
	public void setID(RoomType type, bool isUseRank = true)
	{
		ID				= getID(type, isUseRank);
		this.type		= type;
		this.isUseRank	= isUseRank;
	}
	
	/// <summary>
	/// Publishes the local user's identity to the Photon player's properties. Update later finds
	/// players by "BemagiID" and skips those whose "IsViewer" is above 0, so a viewer is never
	/// matched to a user.
	/// </summary>
	public void setPlayerData(bool isView = false)
	{
		if(mResource.NetworkController == null) return;
		Hashtable hashTable = new Hashtable();

		hashTable.Add("BemagiID",		mResource.User.ID);
		hashTable.Add("IsViewer",		isView ? 1 : 0);
		hashTable.Add("BemagiName",		mResource.User.name);
		hashTable.Add("UseUnit",		mResource.User.useChara);
		hashTable.Add("UnitName",		mResource.User.chara.name);
		hashTable.Add("Version",		mResource.User.version);

		PhotonNetwork.SetPlayerCustomProperties(hashTable);
	}

	/// <summary>
	/// The ID is the value of mUtil.GenerateNetworkID(5), then the type number, then optionally the
	/// user's networkRank, joined by underscores; for ColSession (2) with rank 7 it ends in "_2_7",
	/// without rank in "_2".
	/// </summary>
	public string getID(RoomType type, bool isUseRank = true)
	{
		if(isUseRank) return string.Format("{0}_{1}_{2}", mUtil.GenerateNetworkID(5), (int)type, mResource.User.networkRank);
		else return string.Format("{0}_{1}", mUtil.GenerateNetworkID(5), (int)type);
	}

	/// <summary>
	/// Room properties for creation: always "Type" as an int, plus "Rank" when isUseRank is true,
	/// matching the keys setID() reads back.
	/// </summary>
	public Hashtable getRoomProperty(RoomType type, bool isUseRank)
	{
		Hashtable hashTable;
		if(isUseRank)
		{
			hashTable = new Hashtable();
			hashTable.Add("Type", (int)type);
			hashTable.Add("Rank", mResource.User.networkRank);

			return hashTable;
		}
		hashTable = new Hashtable();
		hashTable.Add("Type", (int)type);
		return hashTable;
	}
	
	/// <summary>
	/// Finds the first slot whose "ID" key is missing or empty and gives its number to the user
	/// with this ID, adding a remote, non-dummy UserData if none matches. Only the local list
	/// changes; the room keys are not written, and nothing happens if all six slots are taken.
	/// </summary>
	public void addUser(string id)
	{
		if(mResource.NetworkController == null) return;
		
		for(int i=1;i<=6;i++)
		{
			if(!data.ContainsKey("ID" + i) || string.IsNullOrEmpty((string)data["ID" + i]))
			{
				var found = false;

				foreach(var user in userList)
				{
					if(id == user.ID)
					{
						user.NetworkNum = i;
						found = true;
					}
				}
				if(!found)
				{
					userList.Add(new UserData(id, i, false, false));
				}
				return;
			}
		}
	}

	/// <summary>
	/// Same slot search as addUser(string), but a newly added entry gets the given isLocal and
	/// isDummy flags.
	/// </summary>
	public void addUser(string id, bool isLocal, bool isDummy)
	{
		if(mResource.NetworkController == null) return;
		
		for(int i=1;i<=6;i++)
		{
			if(!data.ContainsKey("ID" + i) || string.IsNullOrEmpty((string)data["ID" + i]))
			{
				var found = false;
				foreach(var user in userList)
				{
					if(id == user.ID)
					{
						user.NetworkNum = i;
						found = true;
					}
				}
				if(!found)
				{
					userList.Add(new UserData(id, i, isLocal, isDummy));
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// Returns the slot already holding this ID if there is one; otherwise claims the first empty
	/// slot by writing "ID"+i, the slot number and both flags as false, lists that user's keys in
	/// the lobby and stores the slot as the local player's "NetworkNum". Returns -1 when the
	/// controller is missing or all six slots are full.
	/// </summary>
	public int addID(string id)
	{
		if(mResource.NetworkController == null) return -1;
		
		tmpHash.Clear();
		
		for(int i=1;i<=6;i++)
		{
			if(data.ContainsKey("ID" + i) && (string)data["ID"+i] == id) return i;
		}
		
		for(int i=1;i<=6;i++)
		{
			if(!data.ContainsKey("ID" + i) || string.IsNullOrEmpty((string)data["ID" + i]))
			{
				tmpHash.Add("ID" + i,									id);
				tmpHash.Add(id + "_Num",								i);
				tmpHash.Add(id + "_IsLocal",							false);
				tmpHash.Add(id + "_IsDummy",							false);

				SetCustomPropertyInLobby(new string[]{"ID" + i,id + "_Team",id + "_Data",id + "_Name",id + "_URI",id + "_Unit",id + "_Level"});

				var hash = new Hashtable();
				hash.Add("NetworkNum",			i);
				PhotonNetwork.SetPlayerCustomProperties(hash);

				data		= tmpHash;
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Same as addID(string), but records the given flags and only writes the player's "NetworkNum"
	/// for a remote, non-dummy user.
	/// </summary>
	public int addID(string id, bool isLocal, bool isDummy)
	{
		if(mResource.NetworkController == null) return -1;
		
		tmpHash.Clear();
		
		for(int i=1;i<=6;i++)
		{
			if(data.ContainsKey("ID" + i) && (string)data["ID"+i] == id) return i;
		}
		
		for(int i=1;i<=6;i++)
		{
			if(!data.ContainsKey("ID" + i) || string.IsNullOrEmpty((string)data["ID" + i]))
			{
				tmpHash.Add("ID" + i,									id);
				tmpHash.Add(id + "_Num",								i);
				tmpHash.Add(id + "_IsLocal",							isLocal);
				tmpHash.Add(id + "_IsDummy",							isDummy);

				SetCustomPropertyInLobby(new string[]{"ID" + i,id + "_Team",id + "_Data",id + "_Name",id + "_URI",id + "_Unit",id + "_Level"});

				if(!isLocal && !isDummy)
				{
					var hash = new Hashtable();
					hash.Add("NetworkNum",			i);
					PhotonNetwork.SetPlayerCustomProperties(hash);
				}
				data		= tmpHash;
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Finds the slot holding this ID and writes null to the slot key and every per-user key, then
	/// removes the matching list entry from the end and unlists its lobby keys, returning the slot.
	/// When no list entry matches, the room keys are already written and the search moves on,
	/// ending in -1.
	/// </summary>
	public int removeUser(string id)
	{
		if(mResource.NetworkController == null) return -1;
		
		tmpHash.Clear();
		
		for(int i=1;i<=6;i++)
		{
			if(data.ContainsKey("ID" + i) && (string)data["ID"+i] == id)
			{
				tmpHash["ID" + i]								= null;
				tmpHash[id + "_Num"]							= null;
				tmpHash[id + "_IsLocal"]						= null;
				tmpHash[id + "_IsDummy"]						= null;
				tmpHash[id + "_Team"]							= null;
				tmpHash[id + "_Data"]							= null;
				tmpHash[id + "_Name"]							= null;
				tmpHash[id + "_URI"]							= null;
				tmpHash[id + "_Unit"]							= null;
				tmpHash[id + "_PlayLevel"]						= null;
				tmpHash[id + "_Level"]							= null;
				tmpHash[id + "_Point"]							= null;
				tmpHash[id + "_Exp"]							= null;
				tmpHash[id + "_Rating"]							= null;
				tmpHash[id + "_Version"]						= null;

				data = tmpHash;

				// Walks backwards so RemoveAt does not shift entries still to be checked.
				for(int j=userList.size - 1;j>=0;j--)
				{
					if(userList[j] == null) continue;
					
					if(userList[j].ID != id) continue;
					userList.RemoveAt(j);

					UnsetCustomPropertyInLobby(new string[]{"ID" + i,id + "_Team",id + "_Data",id + "_Name",id + "_URI",id + "_Unit",id + "_Level"});
					return i;
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Writes null to the slot and per-user keys of every list entry with this ID and removes those
	/// entries from userList, walking backwards for the same reason as removeUser.
	/// </summary>
	public void clearUser(string myID)
	{
		for(int i=userList.size - 1;i>=0;i--)
		{
			if(userList[i] == null) continue;
			if(userList[i].ID != myID) continue;
			
			// The slot number stored under "_Num" is joined back into a key, e.g. a stored 3 gives
			// "ID3".
			if(data.ContainsKey(userList[i].ID + "_Num") && data.ContainsKey("ID" + data[userList[i].ID + "_Num"]))
			{
				tmpHash["ID" + data[userList[i].ID + "_Num"]]	= null;
			}
			for(int j=1;j<6;j++)
			{
				if(data.ContainsKey("ID" + j) && (string)data["ID"+j] == userList[i].ID)
				{
					tmpHash["ID" + j]								= null;
				}
			}
			var id = userList[i].ID;
			tmpHash[userList[i].ID + "_Num"]						= null;
			tmpHash[userList[i].ID + "_IsLocal"]					= null;
			tmpHash[userList[i].ID + "_IsDummy"]					= null;
			tmpHash[userList[i].ID + "_Team"]						= null;
			tmpHash[userList[i].ID + "_Data"]						= null;
			tmpHash[userList[i].ID + "_URI"]						= null;
			tmpHash[userList[i].ID + "_Name"]						= null;
			tmpHash[userList[i].ID + "_Unit"]						= null;
			tmpHash[userList[i].ID + "_PlayLevel"]					= null;
			tmpHash[userList[i].ID + "_Level"]						= null;
			tmpHash[userList[i].ID + "_Point"]						= null;
			tmpHash[userList[i].ID + "_Exp"]						= null;
			tmpHash[userList[i].ID + "_Rating"]						= null;
			tmpHash[userList[i].ID + "_Version"]					= null;
			
			Debug.Log("RemoveUser:" + userList[i].ID);
			
			data = tmpHash;
			
			UnsetCustomPropertyInLobby(new string[]{"ID" + i,id + "_Team",id + "_Data",id + "_Name",id + "_URI",id + "_Unit",id + "_Level"});
			userList.RemoveAt(i);
		}
	}
	
	/// <summary>
	/// Reads the user's slot from "_Num"; a missing or null value returns def.
	/// </summary>
	public int getNumber(string id, int def = -1)
	{
		if(mResource.NetworkController == null) return def;
		if(!data.ContainsKey(id + "_Num")) return def;
		if(data[id + "_Num"] == null) return def;
		return (int)data[id + "_Num"];
	}
	
	/// <summary>
	/// Writes only the "_Team" key for this user; the log line reads it back through getTeam.
	/// </summary>
	public void addTeam(string id, int team)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();
		tmpHash.Add(id + "_Team",					team);
		
		data = tmpHash;
		Debug.Log("SetTeam:" + id + " to " + getTeam(id, -1));
	}
	
	/// <summary>
	/// Returns def when the key is missing or null; otherwise the stored int.
	/// </summary>
	public int getTeam(string id, int def = -1)
	{
		if(mResource.NetworkController == null) return def;
		if(!data.ContainsKey(id + "_Team")) return def;
		if(data[id + "_Team"] == null) return def;
		return (int)data[id + "_Team"];
	}
	
	/// <summary>
	/// True only when every listed user has a "_Team" key; any null entry returns false at once,
	/// and an empty list gives true.
	/// </summary>
	public bool chkTeam()
	{
		var ret = true;
		
		for(int i=userList.size - 1;i>=0;i--)
		{
			if(userList[i] == null) return false;
			
			if(!data.ContainsKey(userList[i].ID + "_Team"))
			{
				ret = false;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// The parameter named data hides the property, so the property is reached as this.data. All
	/// profile fields are sent in one write, and the list entries are matched on data.ID, not on
	/// the id argument.
	/// </summary>
	public void setCharaData(string id, CharaData data)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();
		
		tmpHash.Add(id + "_Data",					EquipmentData.GetEquipment2String(data.equipment));
		tmpHash.Add(id + "_URI",					data.Uri);
		tmpHash.Add(id + "_Name",					data.userName);
		tmpHash.Add(id + "_Unit",					data.name);
		tmpHash.Add(id + "_PlayLevel",				data.playLevel);
		tmpHash.Add(id + "_Point",					data.point);
		tmpHash.Add(id + "_Exp",					data.exp);
		tmpHash.Add(id + "_Rating",					data.ranking);
		tmpHash.Add(id + "_Version",				data.version);
		
		this.data = tmpHash;
		
		foreach(var row in userList)
		{
			if(row.ID == data.ID)
			{
				row.data = data;
			}
		}
	}
	
	/// <summary>
	/// Returns null unless every required key exists; only "_URI" is optional and becomes an empty
	/// string. The casts expect the types setCharaData and addID wrote: int for level, rating and
	/// version, long for point and exp, bool for the two flags.
	/// </summary>
	public CharaData getCharaData(string id)
	{
		if(mResource.NetworkController == null) return null;
		if(!data.ContainsKey(id + "_Data")) return null;
		if(!data.ContainsKey(id + "_Name")) return null;
		if(!data.ContainsKey(id + "_Unit")) return null;
		if(!data.ContainsKey(id + "_PlayLevel")) return null;
		if(!data.ContainsKey(id + "_Point")) return null;
		if(!data.ContainsKey(id + "_Exp")) return null;
		if(!data.ContainsKey(id + "_Rating")) return null;
		if(!data.ContainsKey(id + "_Version")) return null;

		if(!data.ContainsKey(id + "_IsLocal")) return null;
		if(!data.ContainsKey(id + "_IsDummy")) return null;
		
		return CharaData.GetCharaData(

			id,
			data.ContainsKey(id + "_URI")			? (string)data[id + "_URI"] : string.Empty,
			(string)data[id + "_Name"],
			(string)data[id + "_Unit"],
			(string)data[id + "_Data"],
			(int)data[id + "_PlayLevel"],
			(int)data[id + "_Rating"],
			(long)data[id + "_Point"],
			(long)data[id + "_Exp"],
			(int)data[id + "_Version"],
			(bool)data[id + "_IsLocal"],
			(bool)data[id + "_IsDummy"]);
	}

	/// <summary>
	/// Stores the chosen character index under "_UseChara".
	/// </summary>
	public void setUseChara(string id, int useChara)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();
		
		tmpHash.Add(id + "_UseChara",					useChara);
		
		data = tmpHash;
	}
	
	/// <summary>
	/// Returns -1 when the controller or the key is missing.
	/// </summary>
	public int getUseChara(string id)
	{
		if(mResource.NetworkController == null) return -1;
		if(!data.ContainsKey(id + "_UseChara")) return -1;
		return (int)data[id + "_UseChara"];
	}

	/// <summary>
	/// Publishes the stage for this ID and also stores it in the local process field, whatever the
	/// ID.
	/// </summary>
	public void setProcess(string id, Process process)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();

		tmpHash.Add(id + "_Proc",					(int)process);

		data			= tmpHash;
		this.process	= process;
	}

	/// <summary>
	/// A user with no "_Proc" key counts as Process.None.
	/// </summary>
	public Process getProcess(string id)
	{
		if(mResource.NetworkController == null) return Process.None;
		if(!data.ContainsKey(id + "_Proc")) return Process.None;
		return (Process)(int)data[id + "_Proc"];
	}

	/// <summary>
	/// True when every remote, non-dummy user has reached at least this stage; one user behind, or
	/// with no stage at all, makes it false. With no remote users it is true.
	/// </summary>
	public bool chkProcess(Process process)
	{
		foreach (var user in userList) {
			if (user.isLocal || user.isDummy)
				continue;
			if(getProcess (user.ID) < process) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True as soon as any remote, non-dummy user has reached this stage; with no remote users it
	/// is false.
	/// </summary>
	public bool chkMasterProcess(Process process)
	{
		foreach (var user in userList) {
			if (user.isLocal || user.isDummy)
				continue;
			if(getProcess (user.ID) >= process) { 
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unknown IDs, and the case with no controller, count as local; a listed user counts as local
	/// if marked local or dummy.
	/// </summary>
	public bool isLocal(string id)
	{
		if(mResource.NetworkController == null) return true;
		foreach(var user in userList)
		{
			if(user.ID == id)
			{
				if(user.isLocal || user.isDummy) return true;
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Room-wide music key, shared by all users, unlike the per-user setMusic(id, music).
	/// </summary>
	public void setMusic(string music)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();

		tmpHash.Add("Music", music);

		data			= tmpHash;
	}


	
	public string getMusic()
	{
		if(mResource.NetworkController == null) return null;
		if(!data.ContainsKey("Music")) return null;
		return (string)data["Music"];
	}

	/// <summary>
	/// Stores which user chose the music under the room-wide "MusicUser" key.
	/// </summary>
	public void setMusicUser(string ID)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();

		tmpHash.Add("MusicUser", ID);

		data			= tmpHash;
	}

	public string getMusicUser()
	{
		if(mResource.NetworkController == null) return null;
		if(!data.ContainsKey("MusicUser")) return null;
		return (string)data["MusicUser"];
	}

	/// <summary>
	/// Per-user music choice stored under the ID plus "_Music".
	/// </summary>
	public void setMusic(string id, string music)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();
		
		tmpHash.Add(id + "_Music",					music);
		
		data			= tmpHash;
	}
	
	public string getMusic(string id)
	{
		if(mResource.NetworkController == null) return null;
		if(!data.ContainsKey(id + "_Music")) return null;
		return (string)data[id + "_Music"];
	}

	/// <summary>
	/// Stored as the enum's int value; getLevel casts it back and returns GameLevel.None when the
	/// key is missing.
	/// </summary>
	public void setLevel(string id, GameData.GameLevel level)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();
		
		tmpHash.Add(id + "_Level",					(int)level);
		
		data			= tmpHash;
	}
	
	public GameData.GameLevel getLevel(string id)
	{
		if(mResource.NetworkController == null) return GameData.GameLevel.None;
		if(!data.ContainsKey(id + "_Level")) return GameData.GameLevel.None;
		return (GameData.GameLevel)(int)data[id + "_Level"];
	}

	/// <summary>
	/// Stored as a double under "StartTime"; getStartTime returns -1 when the key or controller is
	/// missing.
	/// </summary>
	public void setStartTime(double time)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();

		tmpHash.Add("StartTime",		time);

		data			= tmpHash;
	}

	public double getStartTime()
	{
		if(mResource.NetworkController == null) return -1;
		if(!data.ContainsKey("StartTime")) return -1;
		return (double)data["StartTime"];
	}

	/// <summary>
	/// Maps the two game sides to team keys: when the local user is on team 1, me.maxLife goes to
	/// "Team1_MaxLife", otherwise, including an unassigned team of -1, it goes to "Team2_MaxLife".
	/// </summary>
	public void setMaxLife(float me, float enemy)
	{
		if(mResource.NetworkController == null) return;
		
		tmpHash.Clear();

		if(getTeam(mResource.Game.me.ID, -1) == 1)
		{
			tmpHash.Add("Team1_MaxLife",	mResource.Game.me.maxLife);
			tmpHash.Add("Team2_MaxLife",	mResource.Game.enemy.maxLife);
		}
		else
		{
			tmpHash.Add("Team2_MaxLife",	mResource.Game.me.maxLife);
			tmpHash.Add("Team1_MaxLife",	mResource.Game.enemy.maxLife);
		}
		data			= tmpHash;
	}

	/// <summary>
	/// The stored value is cast to float; def is returned when the controller or key is missing.
	/// </summary>
	public float getMaxLife(int team, float def)
	{
		if(mResource.NetworkController == null) return def;
		if(!data.ContainsKey("Team" + team + "_MaxLife")) return def;
		return (float)data["Team" + team + "_MaxLife"];
	}

	/// <summary>
	/// Sends the list as one comma-joined string under "AttributionMap" plus the ID, e.g. [3,10,25]
	/// becomes "3,10,25"; an empty list becomes an empty string.
	/// </summary>
	public void setScoreMap(string ID, List<int> score)
	{
		if(mResource.NetworkController == null) return ;

		List<string> list = new	List<string>();
		foreach(int i in	score)	list.Add(i.ToString());

		tmpHash.Clear();
		tmpHash.Add("AttributionMap"+ID,	string.Join(",",	list.ToArray()));
		data = tmpHash;
	}

	/// <summary>
	/// Reverses setScoreMap: an empty string gives an empty list, otherwise each comma-separated
	/// part is parsed with int.Parse, so "3,10,25" returns [3,10,25].
	/// </summary>
	public List<int> getScoreMap(string ID)
	{
		if(mResource.NetworkController == null) return new	List<int>();
		if(!data.ContainsKey("AttributionMap"+ID)) return new	List<int>();
		if(string.IsNullOrEmpty((string)data["AttributionMap"+ID])) return new	List<int>();

		List<int> tmp = new List<int>();
		string[] list = ((string)data["AttributionMap"+ID]).Split(',');
		foreach(string i	in	list)	tmp.Add(int.Parse(i));
		return tmp;
	}

	/// <summary>
	/// Encodes the four lists as comma-joined strings under fixed room keys; cure goes to "CureMap"
	/// and white to "WhiteMap".
	/// </summary>
	public void setScoreMap(List<int> cure, List<int> white, List<int> flick, List<int> sflick)
	{
		if(mResource.NetworkController == null) return ;

		List<string> list = new	List<string>();
		List<string> list1 = new	List<string>();
		List<string> list2 = new	List<string>();
		List<string> list3 = new	List<string>();
		foreach(int i in cure)			list1.Add(i.ToString());
		foreach(int i in white)			list.Add(i.ToString());
		foreach(int i in flick)			list2.Add(i.ToString());
		foreach(int i in sflick)		list3.Add(i.ToString());

		tmpHash.Clear();
		tmpHash.Add("CureMap",		string.Join(",", list1.ToArray()));
		tmpHash.Add("WhiteMap",		string.Join(",", list.ToArray()));
		tmpHash.Add("FlickMap",		string.Join(",", list2.ToArray()));
		tmpHash.Add("SFlickMap",	string.Join(",", list3.ToArray()));
		data = tmpHash;
	}

	/// <summary>
	/// Does nothing unless all four map keys exist; then each game list is replaced by a fresh
	/// parse, with an empty string giving an empty list.
	/// </summary>
	public void getScoreMap()
	{
		if(mResource.NetworkController == null)								return;
		if(!data.ContainsKey("CureMap"))									return;
		if(!data.ContainsKey("WhiteMap"))									return;
		if(!data.ContainsKey("FlickMap"))									return;
		if(!data.ContainsKey("SFlickMap"))									return;

		if(string.IsNullOrEmpty((string)data["CureMap"])) {
			mResource.Game.cureStone = new List<int>();
		} else {
			var tmpList = new List<int>();
			var list = ((string)data["CureMap"]).Split(',');
			foreach(var row in list) tmpList.Add(int.Parse(row));
			mResource.Game.cureStone = tmpList;
			Debug.Log("CureStoneSync");
		}
		if(string.IsNullOrEmpty((string)data["WhiteMap"])) {
			mResource.Game.whiteStone = new List<int>();
		} else {
			var tmpList = new List<int>();
			var list = ((string)data["WhiteMap"]).Split(',');
			foreach(var row in list) tmpList.Add(int.Parse(row));
			mResource.Game.whiteStone = tmpList;
			Debug.Log("RainBowStoneSync");
		}
		if(string.IsNullOrEmpty((string)data["FlickMap"])) {
			mResource.Game.flickStone = new List<int>();
		} else {
			var tmpList = new List<int>();
			var list = ((string)data["FlickMap"]).Split(',');
			foreach(var row in list) tmpList.Add(int.Parse(row));
			mResource.Game.flickStone = tmpList;
			Debug.Log("FlickSync");
		}
		if(string.IsNullOrEmpty((string)data["SFlickMap"])) {
			mResource.Game.sflickStone = new List<int>();
		} else {
			var tmpList = new List<int>();
			var list = ((string)data["SFlickMap"]).Split(',');
			foreach(var row in list) tmpList.Add(int.Parse(row));
			mResource.Game.sflickStone = tmpList;
			Debug.Log("SupportFlickSync");
		}

	}

	public void InitGameData()
	{
	}

	public IEnumerator setScoreData(int n, mParams.Target target) { return setScoreData(n, -1, target); }
	public IEnumerator setScoreData(int n, int k, mParams.Target me)
	{

		yield return null;
	}

	public void Init()
	{
		// Assigning to this inside a struct method resets every instance field to its default
		// before the fields below are rebuilt; the static RoomMember table is not touched.
		this			= new NetworkData();

		// Room properties that are always shown in the lobby.
		var lobby							= new List<string>();
		lobby.Add("Rank");
		lobby.Add("Type");
		lobby.Add("IsView");
		lobby.Add("IsClose");
		lobby.Add("MediaID");
		lobby.Add("Music");
		lobby.Add("Time");

		lobbyCustomProperty = lobby;
		process			= Process.None;
		userList		= new BetterList<UserData>();

		tmpHash			= new Hashtable();

		startTime		= -1;
		nowTime			= -1;
		updateTime		= -1;
	}
	

	/// <summary>
	/// Syncs userList with the room each call; it does nothing without a controller, connection or
	/// room.
	/// </summary>
	public void Update()
	{
		if(mResource.NetworkController == null) return;

		if(!PhotonNetwork.connected || !PhotonNetwork.inRoom) {
			return;
		}

		// Adds a UserData for each filled slot not yet listed, taking its flags from the room
		// keys, and refreshes NetworkNum for listed users.
		for(int i = 1;i<=6; ++i) {
			if(!data.ContainsKey("ID" + i) || string.IsNullOrEmpty((string)data["ID" + i]))
				continue;
			
			var userID = (string)data["ID" + i];
			var found = false;
			foreach (var user in userList) {
				if(userID == user.ID) {
					user.NetworkNum	= i;
					found = true;
				}
			}
			if(!found) {
				Debug.Log("AddUser: " + userID);
				// Unboxes the "_IsLocal" and "_IsDummy" values, so a slot whose flags were not
				// written cannot be added this way.
				userList.Add (new UserData(userID, i, (bool)data[userID + "_IsLocal"], (bool)data[userID + "_IsDummy"]));
				SetCustomPropertyInLobby(new string[]{"ID" + i,userID + "_Team",userID + "_Data",userID + "_Name",userID + "_URI",userID + "_Unit",userID + "_Level"});
			}
		}
		// Stays true only if every remote, non-dummy user has the local user's own ID.
		var isMasterClient = true;
		foreach(var user in userList)
		{
			if(user.isLocal || user.isDummy) continue;
			var found = false;

			if(user.ID != mResource.User.ID) isMasterClient = false;
			
			// Matches the user to a non-viewer Photon player by "BemagiID", taking its Photon ID
			// once and its "NetworkNum" whenever present.
			foreach(var player in PhotonNetwork.playerList)
			{
				if(!player.customProperties.ContainsKey("BemagiID"))						continue;
				if(player.customProperties.ContainsKey("IsViewer")
						&& (int)player.customProperties["IsViewer"] > 0)
					continue;

				if((string)player.customProperties["BemagiID"] == user.ID)
				{
					found = true;
					if(user.NetworkID == 0)						user.NetworkID		= player.ID;
					if(player.customProperties.ContainsKey ("NetworkNum"))
						user.NetworkNum = (int)player.customProperties ["NetworkNum"];
				}
			}

			// From UserDecide on, a remote user with no matching player is marked local, so later
			// calls skip it and chkProcess no longer waits for it.
			if(!found && !user.isLocal && !user.isDummy && process >= Process.UserDecide)
			{
				Debug.Log("RemoveUser: " + user.ID);
				user.Update(true);
			}
		}
		// A user marked local in this call has already cleared isMasterClient, so the disconnect
		// only happens on a later call once no other remote user is left.
		if(isMasterClient && process >= Process.UserDecide) {
			mResource.NetworkController.Disconnect(false,true);
		}

	}

	/// <summary>
	/// True only with a room ID, a controller, and an active Photon connection inside a room.
	/// </summary>
	public bool isSet()
	{
		return !string.IsNullOrEmpty(ID) && mResource.NetworkController != null && PhotonNetwork.connected && PhotonNetwork.inRoom;
	}
}

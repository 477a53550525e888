// Stand-in for Photon PUN (not the real library): PhotonNetwork, the client. Nothing goes over a network: connecting
// succeeds at once, the rooms live in this process, and the callbacks PUN would send (OnJoinedLobby, OnJoinedRoom ...)
// are called by name on the live MonoBehaviours on the next frame of the engine loop (OnDisconnectedFromPhoton at once).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	// Photon's error codes that the join and create callbacks carry.
	const short GameDoesNotExist = 32758, GameClosed = 32764, GameFull = 32765, GameIdAlreadyExists = 32766;

	/// <summary>The rooms of this process, in the order they were created.</summary>
	static readonly List<Room> rooms = new List<Room>();

	public static bool connected { get; private set; }
	public static bool insideLobby { get; private set; }
	public static Room room { get; private set; }
	public static PhotonPlayer player { get; } = new PhotonPlayer();

	public static bool inRoom {
		get { return room != null; }
	}

	public static bool isMasterClient {
		get { return room != null && room.masterClient == player; }
	}

	public static PhotonPlayer[] playerList {
		get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); }
	}

	/// <summary>Players connected to the application: this client, when it is connected.</summary>
	public static int countOfPlayers {
		get { return connected ? 1 : 0; }
	}

	/// <summary>The shared clock in seconds; here the engine's unscaled clock.</summary>
	public static double time {
		get { return Time.realtimeSinceStartup; }
	}

	/// <summary>Round trip time in ms: there is no network, so a small constant.</summary>
	public static int GetPing()
	{
		return 1;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connected) {
			Debug.LogWarning("ConnectUsingSettings: already connected");
			return false;
		}
		connected = true;
		EngineLoop.Post(() => {
			if (!connected) {
				return;
			}
			Send("OnConnectedToPhoton");
			Send("OnConnectedToMaster");
			EnterLobby();
		});
		return true;
	}

	public static bool JoinLobby()
	{
		if (!connected || insideLobby || inRoom) {
			return false;
		}
		EngineLoop.Post(EnterLobby);
		return true;
	}

	public static bool LeaveLobby()
	{
		if (!insideLobby) {
			return false;
		}
		insideLobby = false;
		EngineLoop.Post(() => Send("OnLeftLobby"));
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) {
			return;
		}
		ExitRoom();
		insideLobby = false;
		connected = false;
		// the disconnect callback comes from within the call, as the client's own status callback does
		Send("OnDisconnectedFromPhoton");
	}

	/// <summary>Creates the room and joins it on the next frame; a taken name fails through OnPhotonCreateRoomFailed.</summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!connected || inRoom) {
			Debug.LogError("CreateRoom: not connected, or already in a room");
			return false;
		}
		string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
		RoomOptions options = roomOptions ?? new RoomOptions();
		EngineLoop.Post(() => {
			if (!connected || inRoom) {
				return;
			}
			if (Find(name) != null) {
				Send("OnPhotonCreateRoomFailed", new object[] { GameIdAlreadyExists, "A game with the name " + name + " already exists." });
				return;
			}
			Room created = new Room(name, options);
			rooms.Add(created);
			Enter(created);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Joins the room on the next frame; a missing, closed or full room fails through OnPhotonJoinRoomFailed.</summary>
	public static bool JoinRoom(string roomName)
	{
		if (!connected || inRoom) {
			Debug.LogError("JoinRoom: not connected, or already in a room");
			return false;
		}
		EngineLoop.Post(() => {
			if (!connected || inRoom) {
				return;
			}
			Room found = Find(roomName);
			string failure = found == null ? "does not exist" : !found.open ? "is closed"
				: found.maxPlayers > 0 && found.players.Count >= found.maxPlayers ? "is full" : null;
			if (failure != null) {
				short code = found == null ? GameDoesNotExist : !found.open ? GameClosed : GameFull;
				Send("OnPhotonJoinRoomFailed", new object[] { code, "The game " + roomName + " " + failure + "." });
				return;
			}
			Enter(found);
			Send("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Leaves the room at once; OnLeftRoom follows on the next frame, then the client is back in the lobby.</summary>
	public static bool LeaveRoom()
	{
		if (!inRoom) {
			return false;
		}
		ExitRoom();
		EngineLoop.Post(() => {
			Send("OnLeftRoom");
			if (connected && !inRoom) {
				Send("OnConnectedToMaster");
				EnterLobby();
			}
		});
		return true;
	}

	/// <summary>The visible rooms, each showing only the properties listed in the lobby.</summary>
	public static RoomInfo[] GetRoomList()
	{
		if (!connected) {
			return new RoomInfo[0];
		}
		return rooms.Where(r => r.visible).Select(r => r.ListEntry()).ToArray();
	}

	public static void SetPlayerCustomProperties(Hashtable customProperties)
	{
		player.SetCustomProperties(customProperties);
	}

	/// <summary>True when every expected key holds its expected value (no expected values: true).</summary>
	internal static bool ExpectedValuesMatch(Hashtable properties, Hashtable expectedValues)
	{
		if (expectedValues == null) {
			return true;
		}
		return expectedValues.All(pair => Equals(properties[pair.Key], pair.Value));
	}

	static Room Find(string roomName)
	{
		return rooms.FirstOrDefault(r => r.name == roomName);
	}

	static void EnterLobby()
	{
		if (!connected || insideLobby || inRoom) {
			return;
		}
		insideLobby = true;
		Send("OnJoinedLobby");
	}

	static void Enter(Room target)
	{
		player.ID = ++target.lastActorNumber;
		target.players.Add(player);
		if (target.masterClient == null) {
			target.masterClient = player;
		}
		room = target;
		insideLobby = false;
	}

	/// <summary>Takes this client out of its room; an empty room is closed and gone.</summary>
	static void ExitRoom()
	{
		if (room == null) {
			return;
		}
		room.players.Remove(player);
		player.ID = -1;
		if (room.masterClient == player) {
			room.masterClient = room.players.FirstOrDefault();
		}
		if (room.players.Count == 0) {
			rooms.Remove(room);
		}
		room = null;
	}

	/// <summary>Calls the method of that name on every live MonoBehaviour that has one, as PUN's callbacks are sent.</summary>
	static void Send(string methodName, object[] codeAndMessage = null)
	{
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour))) {
			MethodInfo method = found.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
			if (method == null) {
				continue;
			}
			Invoke(method, found, method.GetParameters().Length == 0 ? null : new object[] { codeAndMessage });
		}
	}

	/// <summary>Invokes, letting the method's own exception through unwrapped.</summary>
	internal static void Invoke(MethodInfo method, object target, object[] arguments)
	{
		try {
			method.Invoke(target, arguments);
		}
		catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}
}

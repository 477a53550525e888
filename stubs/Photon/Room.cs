// Stand-in for Photon PUN (not the real library): rooms (Room, RoomInfo, RoomOptions, TypedLobby), kept in this process.
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>A room as the lobby lists it: its name and the custom properties listed in the lobby.</summary>
public class RoomInfo
{
	protected Hashtable properties = new Hashtable();

	public string name { get; protected set; }

	public Hashtable customProperties {
		get { return properties; }
	}

	internal RoomInfo(string name)
	{
		this.name = name;
	}
}

/// <summary>A room of this process: its players, all its custom properties and its settings.</summary>
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer masterClient;
	internal int lastActorNumber;
	string[] propertiesListedInLobby;

	public bool visible { get; set; }
	public bool open { get; set; }
	/// <summary>0: no limit.</summary>
	public int maxPlayers { get; set; }

	internal Room(string name, RoomOptions options) : base(name)
	{
		visible = options.isVisible;
		open = options.isOpen;
		maxPlayers = options.maxPlayers;
		properties.Merge(options.customRoomProperties);
		propertiesListedInLobby = options.customRoomPropertiesForLobby ?? new string[0];
	}

	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (!PhotonNetwork.ExpectedValuesMatch(properties, expectedValues)) {
			return;
		}
		properties.Merge(propertiesToSet);
	}

	public void SetPropertiesListedInLobby(string[] propsToListInLobby)
	{
		propertiesListedInLobby = propsToListInLobby ?? new string[0];
	}

	/// <summary>What the lobby's room list shows of this room.</summary>
	internal RoomInfo ListEntry()
	{
		RoomInfo entry = new RoomInfo(name);
		foreach (string key in propertiesListedInLobby) {
			if (properties.ContainsKey(key)) {
				entry.customProperties[key] = properties[key];
			}
		}
		return entry;
	}
}

public class RoomOptions
{
	public bool isVisible = true;
	public bool isOpen = true;
	/// <summary>0: no limit.</summary>
	public byte maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

/// <summary>The lobby a room is listed in; there is one lobby here.</summary>
public class TypedLobby
{
}

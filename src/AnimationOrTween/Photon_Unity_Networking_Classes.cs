/*
 * Shared enums, one pose struct, an easing delegate and listener, serialization and prefab-pool
 * interfaces used by networking, tweening, VR and UI code. None of them holds logic, so code that
 * casts or stores them depends only on the numeric values set here.
 */
using System;
using UnityEngine;

public enum ConnectionState
{
	Disconnected = 0,
	Connecting = 1,
	Connected = 2,
	Disconnecting = 3,
	InitializingApplication = 4,
}

public enum ServerConnection
{
	MasterServer = 0,
	GameServer = 1,
	NameServer = 2,
}

public enum PhotonLogLevel
{
	ErrorsOnly = 0,
	Informational = 1,
	Full = 2,
}

internal enum JoinType
{
	CreateGame = 0,
	JoinGame = 1,
	JoinRandomGame = 2,
	JoinOrCreateOnDemand = 3,
}

internal enum MatchState
{
	HasSymbol = 1,
	HasMatch = 2,
	/// <summary>
	/// HasSymbolAndMatch is 3, which equals HasSymbol | HasMatch (1 | 2), although the enum is not
	/// marked Flags.
	/// </summary>
	HasSymbolAndMatch = 3,
}

public enum LobbyType : byte
{
	/// <summary>Default lobby.</summary>
	Default = 0,
	SqlLobby = 2,
	AsyncRandomLobby = 3,
}

public enum OwnershipOption
{
	Fixed = 0,
	Takeover = 1,
	Request = 2,
}

public enum ViewSynchronization
{
	Off = 0,
	ReliableDeltaCompressed = 1,
	Unreliable = 2,
	UnreliableOnChange = 3,
}

public enum OnSerializeTransform
{
	OnlyPosition = 0,
	OnlyRotation = 1,
	OnlyScale = 2,
	PositionAndRotation = 3,
	All = 4,
}

public enum OnSerializeRigidBody
{
	OnlyVelocity = 0,
	OnlyAngularVelocity = 1,
	All = 2,
}

public enum CloudRegionCode
{
	eu = 0,
	us = 1,
	asia = 2,
	jp = 3,
	/// <summary>
	/// au is 5 and none is 4, so the numbers do not follow declaration order, and any lookup by
	/// number must use these values.
	/// </summary>
	au = 5,
	none = 4,
}

/// <summary>Defines the regions available for use.</summary>
[Flags]
public enum CloudRegionFlag
{
	/// <summary>
	/// The values are powers of two so regions combine with bitwise OR; for example, eu | jp gives
	/// 9.
	/// </summary>
	eu = 1,
	us = 2,
	asia = 4,
	jp = 8,
	au = 16,
}

public enum CIRCLEFLAG
{
	NONE = 0,
	SHOWED = 1,
	TOUCHED = 2,
}

public enum OVREye
{
	Center = -1,
	Left = 0,
	Right = 1,
	/// <summary>
	/// Count is 2, the number of real eyes (Left and Right); Center sits outside that range at -1.
	/// </summary>
	Count = 2,
}

public struct OVRPose
{
	public Vector3 position;
	public Quaternion orientation;
}

public enum CustomAuthenticationType : byte
{
	Custom = 0,
	Steam = 1,
	Facebook = 2,
	/// <summary>
	/// None takes 255, the largest byte value, apart from the low values.
	/// </summary>
	None = 255,
}

public delegate double EaseDelegate(double t, double b, double c, double d);

public interface IAlmlListener
{
	void FireOnBindError(int errorCode, string errorMessage);
	void FireOnAuthSuccess(string message);
	void FireOnAuthError(bool isApassError, int errorCode, string errorMessage);
	void FireOnClearCacheSuccess();
}

public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
	GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
	void Destroy(GameObject gameObject);
}

namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and +1, so a direction can serve as a sign multiplier, with
		/// Toggle at 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}

namespace ExitGames.Client.GUI
{
	public enum GizmoType
	{
		WireSphere = 0,
		Sphere = 1,
		WireCube = 2,
		Cube = 3,
	}
}

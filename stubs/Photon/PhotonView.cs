// Stand-in for Photon PUN (not the real library): Photon.MonoBehaviour, PhotonView and its RPCs ([PunRPC], PhotonTargets),
// and the PhotonStream / PhotonMessageInfo types of IPunObservable. An RPC reaches the clients of this process only:
// the [PunRPC] method runs on the view's GameObject when the targets include this client, its arguments passed
// through Protocol's encoding and back.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ExitGames.Client.Photon;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
	All = 0,
	Others = 1,
	MasterClient = 2,
	AllBuffered = 3,
	OthersBuffered = 4,
}

public class PhotonView : Photon.MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom) {
			Debug.LogError("RPC " + methodName + " sent outside a room");
			return;
		}
		// What goes over the wire: the arguments as bytes. The other players of the room are not in this process.
		byte[] sent = Protocol.Serialize(parameters ?? new object[0]);
		bool toMe = target == PhotonTargets.All || target == PhotonTargets.AllBuffered
			|| (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
		if (toMe) {
			ExecuteRpc(methodName, sent);
		}
	}

	/// <summary>Calls, on each component of this GameObject, the [PunRPC] method of that name whose parameters take the arguments.</summary>
	void ExecuteRpc(string methodName, byte[] received)
	{
		object[] arguments = (object[])Protocol.Deserialize(received);
		bool called = false;
		foreach (UnityEngine.MonoBehaviour component in GetComponents<UnityEngine.MonoBehaviour>()) {
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && Takes(m.GetParameters(), arguments));
			if (method == null) {
				continue;
			}
			PhotonNetwork.Invoke(method, component, arguments);
			called = true;
		}
		if (!called) {
			Debug.LogError("PhotonView of " + gameObject.name + " has no [PunRPC] method " + methodName + " taking these arguments");
		}
	}

	static bool Takes(ParameterInfo[] parameters, object[] arguments)
	{
		if (parameters.Length != arguments.Length) {
			return false;
		}
		for (int i = 0; i < parameters.Length; i++) {
			Type type = parameters[i].ParameterType;
			if (arguments[i] == null ? type.IsValueType : !type.IsInstanceOfType(arguments[i])) {
				return false;
			}
		}
		return true;
	}
}

/// <summary>Named by IPunObservable (src); nothing here observes views, so it carries nothing.</summary>
public class PhotonStream
{
}

/// <summary>Named by IPunObservable (src); nothing here observes views, so it carries nothing.</summary>
public class PhotonMessageInfo
{
}

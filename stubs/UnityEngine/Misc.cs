// Stand-in for the Unity engine (not Unity): script attributes, UnityEvent, the Android bridge (a device: calls do nothing and return defaults).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>A private field the engine serializes: Instantiate copies it.</summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public delegate void AndroidJavaRunnable();

	/// <summary>A device bridge: there is no Java here, calls do nothing and return defaults; a static Java object
	/// (the current activity) is a blank bridge object, as a device always has one.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>Listeners called in order by Invoke.</summary>
	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> listeners;
		public void AddListener(UnityAction call) { (listeners ??= new List<UnityAction>()).Add(call); }
		public void RemoveListener(UnityAction call) { listeners?.Remove(call); }
		public void Invoke() { if (listeners != null) foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	// src files import this namespace without naming a type of it; the type only makes the namespace exist.
	static class NamespaceAnchor { }
}

namespace UnityEngine.SceneManagement
{
	// src files import this namespace without naming a type of it; the type only makes the namespace exist.
	static class NamespaceAnchor { }
}

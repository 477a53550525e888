// Stand-in for the Unity engine (not Unity): GameObject (components, activation, Find, messages by method name).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		/// <summary>Every live game object of the scene, in creation order (assets from Resources are not in it).</summary>
		internal static readonly List<GameObject> scene = new List<GameObject>();

		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mAsset;
		internal bool mBuilding;
		Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool building)
		{
			this.name = name;
			mBuilding = building;
			mTransform = (Transform)CreateComponent(typeof(Transform));
			scene.Add(this);
		}
		/// <summary>An asset (prefab) object: not in the scene, its scripts don't run until it is instantiated.</summary>
		internal static GameObject CreateAsset(string name)
		{
			GameObject go = new GameObject(name, true);
			go.mAsset = true;
			scene.Remove(go);
			return go;
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy {
			get {
				if (mAsset) return false;
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.gameObject.mActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			var before = Lifecycle.ActiveStates(this);
			mActiveSelf = value;
			Lifecycle.ApplyActiveChanges(before);
		}

		#region components
		internal Component CreateComponent(Type type)
		{
			Component.pendingOwner = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { Component.pendingOwner = null; }
			c.mGameObject = this;
			// as the serializer, which never leaves a serialized field of a [Serializable] class null (e.g. a UnityEvent)
			foreach (FieldInfo f in Cloner.Fields(type))
				if (f.GetValue(c) == null && Filled(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
			mComponents.Add(c);
			return c;
		}

		static bool Filled(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return mTransform;
			Component c = CreateComponent(type);
			if (!mBuilding && activeInHierarchy) Lifecycle.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in mComponents) if (c.GetType().Name == type && !c.mDestroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() { return mComponents.Where(c => c is T && !c.mDestroyed).Cast<T>().ToArray(); }

		/// <summary>This object and its descendants, depth first (active ones only unless includeInactive).</summary>
		IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && (!mActiveSelf || (!mAsset && !activeInHierarchy))) yield break;
			yield return this;
			foreach (Transform c in mTransform.mChildren.ToArray())
				foreach (GameObject g in c.gameObject.Tree(includeInactive)) yield return g;
		}
		public T[] GetComponentsInChildren<T>() { return Tree(false).SelectMany(g => g.GetComponents<T>()).ToArray(); }
		#endregion

		#region messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		bool Deliver(string methodName, object value, bool hasValue)
		{
			bool found = false;
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour && !c.mDestroyed && Lifecycle.Call(c, methodName, value, hasValue)) found = true;
			return found;
		}
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			if (!Deliver(methodName, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		#endregion

		#region find
		/// <summary>An active game object by name, or by path ("a/b", "/root/child").</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in scene.ToArray()) {
				if (go.mDestroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.mTransform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) {
					t = t.mParent;
					ok = t != null && t.gameObject.name == parts[i];
				}
				if (ok && rooted && t.mParent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}
		#endregion

		/// <summary>Runs Awake/OnEnable of a freshly built tree (Instantiate).</summary>
		internal void WakeTree()
		{
			var all = new List<GameObject>();
			Collect(all);
			foreach (GameObject g in all) g.mBuilding = false;
			if (mAsset) return;
			foreach (GameObject g in all)
				if (!g.mDestroyed && g.activeInHierarchy)
					foreach (Component c in g.mComponents.ToArray()) Lifecycle.Wake(c);
		}
		internal void Collect(List<GameObject> into)
		{
			into.Add(this);
			foreach (Transform c in mTransform.mChildren) c.gameObject.Collect(into);
		}

		/// <summary>OnDestroy for this object's scripts, then for its children as they are then: one that an OnDestroy
		/// moved out of the tree (back to a pool) is not reached and stays.</summary>
		void RemoveTree(List<GameObject> into)
		{
			into.Add(this);
			foreach (Component c in mComponents.ToArray()) Lifecycle.OnRemoved(c);
			foreach (Transform c in mTransform.mChildren.ToArray())
				if (c.mParent == mTransform) c.gameObject.RemoveTree(into);
		}

		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			// as the engine: the tree goes inactive first (OnDisable), then OnDestroy runs from this object down
			SetActive(false);
			var all = new List<GameObject>();
			RemoveTree(all);
			if (mTransform.mParent != null) mTransform.mParent.mChildren.Remove(mTransform);
			mTransform.mParent = null;
			foreach (GameObject g in all) {
				g.mDestroyed = true;
				foreach (Component c in g.mComponents) c.mDestroyed = true;
				scene.Remove(g);
			}
		}
	}
}

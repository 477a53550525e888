// Stand-in for the Unity engine (not Unity): Object (names, ids, Destroy, Instantiate, Find), Component and Behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int mId = ++nextId;
		internal bool mDestroyed;
		internal bool mDestroyQueued;
		string mName = "";

		/// <summary>A component's name is its game object's name.</summary>
		public string name {
			get {
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.mGameObject, null)) return c.mGameObject.name;
				return mName;
			}
			set {
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.mGameObject, null)) c.mGameObject.name = value;
				else mName = value;
			}
		}

		public int GetInstanceID() { return mId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { Object o = other as Object; return Same(this, o) && (o != null || other == null); }
		public override int GetHashCode() { return mId; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }
		static bool Same(Object a, Object b) {
			if (ReferenceEquals(a, b)) return true;
			return !Alive(a) && !Alive(b);
		}
		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		#region Destroy
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		/// <summary>Destroyed at the end of the frame (or t seconds later).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj) || obj.mDestroyQueued) return;
			if (t > 0f) { EngineLoop.DestroyLater(obj, Time.time + t); return; }
			obj.mDestroyQueued = true;
			EngineLoop.QueueDestroy(obj);
		}
		internal virtual void DestroyNow() { mDestroyed = true; }

		/// <summary>There is one scene and it is never unloaded, so every object already stays.</summary>
		public static void DontDestroyOnLoad(Object target) { }
		#endregion

		#region Instantiate
		/// <summary>
		/// A copy of the object. A game object (or a component's game object) is copied with its children and components:
		/// the fields the engine serializes (public or [SerializeField]) are copied, and references into the copied tree
		/// point at the copies. The copy's scripts then wake (Awake, OnEnable) as if added.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) {
				// Anything other than a game object or component is copied with MemberwiseClone,
				// so reference fields such as lists stay shared with the original; Unity copies
				// their serialized data instead.
				Object copy = (Object)original.MemberwiseClone();
				copy.mId = ++nextId;
				copy.mDestroyed = false;
				copy.mDestroyQueued = false;
				copy.mName = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Cloner.CloneTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			// The copy sits at the original's world position, but Build copied the local euler
			// angles, so under a rotated parent its rotation differs from Unity, which keeps the
			// world rotation.
			root.transform.mLocalPosition = srcGo.transform.position;
			root.WakeTree();
			return original is GameObject ? root : map[original];
		}
		#endregion

		#region Find
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// <summary>Active, loaded objects of the type (components on active game objects).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in GameObject.scene.ToArray()) {
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.mComponents)
					if (type.IsInstanceOfType(c) && !c.mDestroyed) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		#endregion
	}

	public class Component : Object
	{
		[ThreadStatic] internal static GameObject pendingOwner;
		internal GameObject mGameObject;

		public Component() { mGameObject = pendingOwner; pendingOwner = null; }

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject != null ? mGameObject.transform : null; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			// Destroying a Transform here destroys its whole game object, while Unity refuses it
			// and logs an error.
			if (this is Transform) { if (mGameObject != null) mGameObject.DestroyNow(); return; }
			bool wasAlive = mGameObject != null && !mGameObject.mDestroyed;
			Lifecycle.OnRemoved(this);
			mDestroyed = true;
			if (wasAlive) mGameObject.mComponents.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value) return;
				mEnabled = value;
				Lifecycle.EnabledChanged(this);
			}
		}
		/// <summary>
		/// Internal in this stub, while Unity's isActiveAndEnabled is public.
		/// </summary>
		internal bool isActiveAndEnabled { get { return mEnabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	/// <summary>Copies a game object tree for Instantiate: serialized fields (public or [SerializeField]) are copied, references into the tree point at the copies.</summary>
	static class Cloner
	{
		public static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = Build(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			return root;
		}

		static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, true);
			go.tag = src.tag;
			go.layer = src.layer;
			go.isStatic = src.isStatic;
			go.mActiveSelf = src.mActiveSelf;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			if (parent != null) t.SetParentQuiet(parent);
			t.mLocalPosition = st.mLocalPosition;
			t.mLocalScale = st.mLocalScale;
			t.mEuler = st.mEuler;
			foreach (Component c in src.mComponents) {
				if (c is Transform) continue;
				Component copy = go.CreateComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).mEnabled = ((Behaviour)c).mEnabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.mChildren.ToArray()) Build(child.gameObject, t, map, pairs);
			return go;
		}

		static readonly Assembly engine = typeof(Object).Assembly;

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// stand-in engine components keep all their state; others copy what the engine serializes
					if (t.Assembly != engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					yield return f;
				}
			}
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType || depth > 7) return v;
			if (v is Array a) {
				Array c = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return c;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList c = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) c.Add(CopyValue(e, map, depth + 1));
				return c;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(v is IDictionary)) {
				object c;
				try { c = Activator.CreateInstance(type, true); } catch (MissingMethodException) { return v; }
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
				return c;
			}
			return v;
		}
	}
}

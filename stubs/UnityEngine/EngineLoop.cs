// Stand-in for the Unity engine (not Unity): the player loop (not part of Unity's API) that the start and the tests drive,
// and the script lifecycle (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, messages), found by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// One call of Frame() is one frame: time advances by Step, posted actions run, then Start, FixedUpdate, Update,
	/// coroutines, Invokes, LateUpdate, and the objects destroyed during the frame go.
	/// </summary>
	public static class EngineLoop
	{
		public const float Step = 1f / 60f;
		/// <summary>Set by Application.Quit; Run and RunUntil stop when it is set.</summary>
		public static bool Quit;

		static readonly List<Action> posted = new List<Action>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> destroyLater = new List<KeyValuePair<Object, float>>();
		static readonly object NextFrame = new object();

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		/// <summary>Runs `a` at the start of the next frame.</summary>
		public static void Post(Action a) { lock (posted) posted.Add(a); }

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !Quit; i++) Frame();
		}

		/// <summary>Runs frames until done() is true (checked before each frame), at most maxFrames; returns done().</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !Quit; i++) {
				if (done()) return true;
				Frame();
			}
			return done();
		}

		public static void Frame()
		{
			Time.Advance(Step);
			Input.Sync();
			Action[] actions;
			lock (posted) { actions = posted.ToArray(); posted.Clear(); }
			foreach (Action a in actions) Guard(a);
			foreach (var d in destroyLater.ToArray())
				if (Due(d.Value)) { destroyLater.Remove(d); Object.Destroy(d.Key); }

			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.mStarted || mb.mDestroyed || !mb.isActiveAndEnabled) continue;
				mb.mStarted = true;
				IEnumerator e = Lifecycle.Invoke(mb, "Start", null, false) as IEnumerator;
				if (e != null && mb.isActiveAndEnabled) mb.StartCoroutine(e);
			}
			Each("FixedUpdate");
			Each("Update");
			Resume();
			foreach (InvokeEntry i in invokes.ToArray()) {
				if (!invokes.Contains(i) || !Due(i.due)) continue;
				if (i.owner.mDestroyed) { invokes.Remove(i); continue; }
				invokes.Remove(i);
				if (!Lifecycle.Call(i.owner, i.method, null, false))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			Each("LateUpdate");
			Object[] gone = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in gone) o.DestroyNow();
		}

		/// <summary>Destroys every object and forgets time, posted actions, coroutines, invokes and loaded assets.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.scene.ToArray())
				if (!go.mDestroyed && go.transform.parent == null) go.DestroyNow();
			GameObject.scene.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			destroyLater.Clear();
			lock (posted) posted.Clear();
			Quit = false;
			Time.ResetClock();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			Input.ResetState();
		}

		/// <summary>A time is reached (within a small fraction of a frame, against float rounding).</summary>
		static bool Due(float at) { return Time.time + 1E-04f >= at; }

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.mStarted && !mb.mDestroyed && mb.isActiveAndEnabled) Lifecycle.CallIfDeclared(mb, method);
		}

		internal static void QueueDestroy(Object o) { destroyQueue.Add(o); }
		internal static void DestroyLater(Object o, float at) { destroyLater.Add(new KeyValuePair<Object, float>(o, at)); }

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			c.wait = null;
			coroutines.Remove(c);
		}

		/// <summary>A coroutine that ran to its end: those waiting for it go on at once.</summary>
		static void Ended(Coroutine c)
		{
			Finish(c);
			foreach (Coroutine w in coroutines.ToArray())
				if (w.wait == (object)c && !w.done && !w.owner.mDestroyed && w.owner.gameObject.activeInHierarchy) Advance(w);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.wait;
			if (w == NextFrame) return c.waitFrame < Time.frameCount;
			if (w is WaitForSeconds) return Due(c.waitUntil) && c.waitFrame < Time.frameCount;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return c.waitFrame < Time.frameCount && ((WWW)w).isDone;
			if (w is AsyncOperation) return c.waitFrame < Time.frameCount && ((AsyncOperation)w).isDone;
			return false;
		}

		static void Resume()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.mDestroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
				if (Ready(c)) Advance(c);
			}
		}

		/// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine c)
		{
			c.wait = null;
			while (!c.done) {
				if (c.stack.Count == 0) { Ended(c); return; }
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (c.done) return;
				if (!moved) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitFrame = Time.frameCount;
				if (y is WaitForSeconds) {
					c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
					c.wait = y;
				} else if (y is Coroutine && !((Coroutine)y).done) {
					c.wait = y;
				} else if (y is WWW || y is AsyncOperation) {
					c.wait = y;
				} else {
					c.wait = NextFrame;
				}
				return;
			}
		}
		#endregion

		#region invoke
		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static void Forget(MonoBehaviour owner)
		{
			StopCoroutines(owner, c => true);
			CancelInvoke(owner, null);
			behaviours.Remove(owner);
		}
		#endregion

		/// <summary>OnApplicationQuit for every script, when Application.Quit is called.</summary>
		internal static void SendQuit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.mDestroyed) Lifecycle.CallIfDeclared(mb, "OnApplicationQuit");
		}
	}

	/// <summary>Script callbacks and messages, found by method name (public or not) as the engine does.</summary>
	static class Lifecycle
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static MethodInfo[] Methods(Type type, string name)
		{
			lock (methods) {
				if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
							list.Add(m);
				found = list.ToArray();
				methods[(type, name)] = found;
				return found;
			}
		}

		/// <summary>Calls the method named `name` (with the value when it takes one); returns its result.</summary>
		internal static object Invoke(object target, string name, object value, bool hasValue)
		{
			Invoke(target, name, value, hasValue, out object result);
			return result;
		}

		internal static bool Call(object target, string name, object value, bool hasValue)
		{
			return Invoke(target, name, value, hasValue, out object _);
		}

		static bool Invoke(object target, string name, object value, bool hasValue, out object result)
		{
			result = null;
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return false;
			// among overloads, the one whose parameter takes the value (any reference type for null), else as many parameters as given
			MethodInfo m = (hasValue ? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Takes(x.GetParameters()[0].ParameterType, value)) : null)
				?? ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? ms[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { result = m.Invoke(m.IsStatic ? null : target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		static bool Takes(Type parameter, object value)
		{
			return value == null ? !parameter.IsValueType || Nullable.GetUnderlyingType(parameter) != null : parameter.IsInstanceOfType(value);
		}

		internal static void CallIfDeclared(MonoBehaviour mb, string name)
		{
			if (Methods(mb.GetType(), name).Length > 0) Call(mb, name, null, false);
		}

		/// <summary>Awake, then OnEnable when enabled, for a script on an active game object.</summary>
		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.mDestroyed) return;
			if (!mb.mAwoken) {
				mb.mAwoken = true;
				EngineLoop.behaviours.Add(mb);
				Call(mb, "Awake", null, false);
				if (mb.mDestroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.mEnabled) Call(mb, "OnEnable", null, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.mDestroyed || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
			if (!mb.mAwoken) { if (mb.mEnabled) Wake(mb); return; }
			Call(mb, mb.mEnabled ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void OnRemoved(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.mDestroyed || !mb.mAwoken) return;
			if (mb.mEnabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
			Call(mb, "OnDestroy", null, false);
			EngineLoop.Forget(mb);
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			var all = new List<GameObject>();
			root.Collect(all);
			return all.Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
		}

		/// <summary>OnEnable (Awake first if never woken) or OnDisable for the objects whose activeInHierarchy changed.</summary>
		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var p in before) {
				GameObject g = p.Key;
				if (g.mDestroyed || g.mBuilding || g.activeInHierarchy == p.Value) continue;
				if (g.activeInHierarchy) {
					foreach (Component c in g.mComponents.ToArray()) if (g.activeInHierarchy) Wake(c);
				} else {
					foreach (Component c in g.mComponents.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || !mb.mAwoken || mb.mDestroyed) continue;
						EngineLoop.StopCoroutines(mb, x => true);
						if (mb.mEnabled) Call(mb, "OnDisable", null, false);
					}
				}
			}
		}

		/// <summary>A type of the loaded assemblies by class name, deriving from baseType (the game's own first).</summary>
		internal static Type FindType(string name, Type baseType)
		{
			lock (types) {
				string key = baseType.FullName + ":" + name;
				if (types.TryGetValue(key, out Type found) && found != null) return found;
				found = null;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Object).Assembly ? 1 : 0)) {
					if (a.IsDynamic) continue;
					Type[] ts;
					try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
					found = ts.FirstOrDefault(t => (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
					if (found != null) break;
				}
				if (found != null) types[key] = found;
				return found;
			}
		}
	}
}

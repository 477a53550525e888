// Stand-in for the Unity engine (not Unity): cameras, renderers, audio, particles, animation, colliders, GUI.
// Nothing is drawn or heard: each keeps the state its callers set and read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public static Camera main {
			get {
				foreach (Camera c in allCameras) if (c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }
		public static int allCamerasCount { get { return allCameras.Length; } }

		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float aspect { get; set; } = (float)Screen.width / Screen.height;
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public bool allowHDR { get; set; }
		public bool hdr { get; set; }

		float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// <summary>Screen pixels to world, for an orthographic camera (the game's 2D layout).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint(p);
			return ViewportToWorldPoint(v);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return ViewportToScreenPoint(v); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = HalfHeight * (orthographic ? 1f : p.z), w = h * aspect;
			return transform.TransformPoint(new Vector3((p.x * 2f - 1f) * w, (p.y * 2f - 1f) * h, p.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float h = HalfHeight * (orthographic ? 1f : (l.z == 0f ? 1f : l.z)), w = h * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : (o - transform.position).normalized);
		}
		public void Render() { }
	}

	public struct Ray
	{
		Vector3 mDirection;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; mDirection = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }
		public Vector3 GetPoint(float distance) { return origin + mDirection * distance; }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }
	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public class Renderer : Component
	{
		Material[] mMaterials = new Material[0];
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; }
		public bool castShadows { get; set; } = true;
		public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public UnityEngine.Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
		public bool useLightProbes { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Material material {
			get { if (mMaterials.Length == 0) mMaterials = new[] { new Material((Shader)null) }; return mMaterials[0]; }
			set { if (mMaterials.Length == 0) mMaterials = new Material[1]; mMaterials[0] = value; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return mMaterials; } set { mMaterials = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return mMaterials; } set { mMaterials = value ?? new Material[0]; } }
	}

	public sealed class MeshRenderer : Renderer { }
	public sealed class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public sealed class MeshFilter : Component
	{
		Mesh mMesh;
		public Mesh mesh { get { return mMesh ?? (mMesh = new Mesh()); } set { mMesh = value; } }
		public Mesh sharedMesh { get { return mMesh; } set { mMesh = value; } }
	}

	public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteMaskInteraction maskInteraction { get; set; }
		public Vector2 size { get; set; }
	}
	public sealed class SpriteMask : Renderer
	{
		public Sprite sprite { get; set; }
		public float alphaCutoff { get; set; } = 0.2f;
		public Vector2 size { get; set; } = Vector2.one;
		public bool isCustomRangeActive { get; set; }
		public int frontSortingOrder { get; set; }
		public int backSortingOrder { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}
	public class Collider2D : Behaviour { public bool isTrigger { get; set; } }
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 offset { get; set; }
	}
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
	}
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
	}

	#region audio
	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	/// <summary>Sound is not played: a playing flag, the clip, volume and time are kept (time runs with the frames while playing).</summary>
	public sealed class AudioSource : Behaviour
	{
		bool mPlaying;
		float startedAt;
		float mTime;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool isPlaying {
			get {
				if (mPlaying && !loop && clip != null && Time.time - startedAt >= clip.length) mPlaying = false;
				return mPlaying;
			}
		}
		public float time {
			get { return mPlaying ? mTime + (Time.time - startedAt) : mTime; }
			set { mTime = value; startedAt = Time.time; }
		}
		public int timeSamples { get { return clip != null ? (int)(time * clip.frequency) : 0; } set { if (clip != null) time = (float)value / clip.frequency; } }
		public void Play() { mTime = 0f; startedAt = Time.time; mPlaying = true; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayScheduled(double time) { Play(); }
		public void Stop() { mPlaying = false; mTime = 0f; }
		public void Pause() { if (mPlaying) { mTime = time; mPlaying = false; } }
		public void UnPause() { if (!mPlaying) { startedAt = Time.time; mPlaying = true; } }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
	}

	public static class AudioSettings
	{
		/// <summary>The audio clock: seconds of frames run.</summary>
		public static double dspTime { get { return Time.unscaledTime; } }
		public static int outputSampleRate { get; set; } = 44100;
	}
	#endregion

	#region particles
	/// <summary>No particles are drawn: a playing flag and the settings are kept.</summary>
	public sealed class ParticleSystem : Component
	{
		bool mPlaying, mPaused;
		public bool isPlaying { get { return mPlaying; } }
		public bool isPaused { get { return mPaused; } }
		public bool isStopped { get { return !mPlaying && !mPaused; } }
		public bool isEmitting { get { return mPlaying; } }
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float time { get; set; }
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public int particleCount { get { return 0; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { mPlaying = true; mPaused = false; foreach (ParticleSystem p in Children(withChildren)) p.Play(false); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { mPlaying = false; mPaused = false; foreach (ParticleSystem p in Children(withChildren)) p.Stop(false); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (mPlaying) { mPlaying = false; mPaused = true; } foreach (ParticleSystem p in Children(withChildren)) p.Pause(false); }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { time = t; }
		public void Simulate(float t, bool withChildren) { time = t; }
		public void Emit(int count) { }
		public bool IsAlive() { return mPlaying; }
		public bool IsAlive(bool withChildren) { return mPlaying; }
		IEnumerable<ParticleSystem> Children(bool withChildren)
		{
			if (!withChildren) yield break;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
		}
	}
	#endregion

	#region animation
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>Nothing moves: the clips and the playing clip are kept.</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float startedAt;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationState this[string name] { get { states.TryGetValue(name, out AnimationState s); return s; } }
		public bool isPlaying {
			get {
				if (playing == null) return false;
				AnimationState s = this[playing];
				if (s != null && s.wrapMode != WrapMode.Loop && wrapMode != WrapMode.Loop && Time.time - startedAt >= s.length / Mathf.Max(s.speed, 0.0001f)) playing = null;
				return playing != null;
			}
		}
		public bool IsPlaying(string name) { return isPlaying && playing == name; }
		public void AddClip(AnimationClip c, string name) { states[name] = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode }; }
		public void RemoveClip(string name) { states.Remove(name); }
		public int GetClipCount() { return states.Count; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { if (!states.ContainsKey(name) && (clip == null || clip.name != name)) return false; if (!states.ContainsKey(name)) AddClip(clip, name); playing = name; startedAt = Time.time; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	public sealed class RuntimeAnimatorController : Object { }
	public struct AnimatorStateInfo
	{
		internal int hash;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string name) { return hash == Animator.StringToHash(name); }
	}

	/// <summary>Nothing moves: the parameters, the speed and the state last played are kept.</summary>
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		int state;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public static int StringToHash(string name) { unchecked { int h = 23; foreach (char c in name ?? "") h = h * 31 + c; return h; } }
		public void SetBool(string n, bool v) { parameters[StringToHash(n)] = v; }
		public bool GetBool(string n) { return parameters.TryGetValue(StringToHash(n), out object v) && v is bool && (bool)v; }
		public void SetInteger(string n, int v) { parameters[StringToHash(n)] = v; }
		public int GetInteger(string n) { return parameters.TryGetValue(StringToHash(n), out object v) && v is int ? (int)v : 0; }
		public void SetFloat(string n, float v) { parameters[StringToHash(n)] = v; }
		public float GetFloat(string n) { return parameters.TryGetValue(StringToHash(n), out object v) && v is float ? (float)v : 0f; }
		public void SetTrigger(string n) { parameters[StringToHash(n)] = true; }
		public void ResetTrigger(string n) { parameters.Remove(StringToHash(n)); }
		public void Play(string stateName) { state = StringToHash(stateName); }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
		public void CrossFade(string stateName, float t) { Play(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { hash = state, normalizedTime = 1f }; }
		public void Update(float deltaTime) { }
		public void Rebind() { }
	}
	#endregion

	public sealed class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}
	public sealed class GUIStyle
	{
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
	}
	/// <summary>Immediate-mode GUI: nothing is drawn.</summary>
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}

// Stand-in for the Unity engine (not Unity): camera, renderers, audio, particles, animation, colliders, GUI.
// Nothing is drawn or heard: each keeps the state its callers set and read.

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).gameObject.tag == "MainCamera") return (Camera)o;
				return null;
			}
		}
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public bool useOcclusionCulling { get; set; } = true;
	}

	public class Renderer : Component
	{
		Material mMaterial;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public bool receiveShadows { get; set; }
		public bool castShadows { get; set; } = true;
		public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public UnityEngine.Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
		public bool useLightProbes { get; set; }
		public Material material { get { return mMaterial ?? (mMaterial = new Material((Shader)null)); } set { mMaterial = value; } }
	}

	public sealed class MeshRenderer : Renderer { }
	public sealed class MeshFilter : Component
	{
		Mesh mMesh;
		public Mesh mesh { get { return mMesh ?? (mMesh = new Mesh()); } set { mMesh = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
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
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		/// <summary>Playing until Stop, or until the clip's length has passed when not looping.</summary>
		public bool isPlaying {
			get {
				if (mPlaying && !loop && clip != null && mTime + Time.time - startedAt >= clip.length) mPlaying = false;
				return mPlaying;
			}
		}
		public float time {
			get { return mPlaying ? mTime + (Time.time - startedAt) : mTime; }
			set { mTime = value; startedAt = Time.time; }
		}
		public int timeSamples { get { return clip != null ? (int)(time * clip.frequency) : 0; } set { if (clip != null) time = (float)value / clip.frequency; } }
		public void Play() { mTime = 0f; startedAt = Time.time; mPlaying = true; }
		public void PlayScheduled(double time) { Play(); }
		public void Stop() { mPlaying = false; mTime = 0f; }
		public void Pause() { if (mPlaying) { mTime = time; mPlaying = false; } }
		public void PlayOneShot(AudioClip c) { }
	}

	public static class AudioSettings
	{
		/// <summary>The audio clock: seconds of frames run.</summary>
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
	}

	/// <summary>No particles are drawn: a playing flag and the settings are kept.</summary>
	public sealed class ParticleSystem : Component
	{
		bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public void Play() { mPlaying = true; foreach (ParticleSystem p in Children()) p.mPlaying = true; }
		public void Stop() { mPlaying = false; foreach (ParticleSystem p in Children()) p.mPlaying = false; }
		public void Pause() { Stop(); }
		public void Simulate(float t) { }
		ParticleSystem[] Children() { return GetComponentsInChildren<ParticleSystem>(); }
	}

	/// <summary>Nothing moves.</summary>
	public sealed class Animation : Behaviour { }

	/// <summary>Nothing moves: the parameters set are kept.</summary>
	public sealed class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	/// <summary>Immediate-mode GUI: nothing is drawn.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0 }
	public enum ReflectionProbeUsage { Off = 0 }
}

/*
 * Draws an immediate-mode GUI overlay of memory and timing statistics: managed heap size, its
 * peak, the allocation rate, and how often collections happen. It also lists held keys and, when
 * showResource is set, game state from an mResource component on a GameObject named "Resource",
 * stored PlayerPrefs values, and status and progress flags. OnGUI rebuilds all text on each call
 * into two StringBuilders and draws them as labels over a full-screen box. It runs in play mode
 * and, with showInEditor set, in the editor. Private fields carry samples between calls to compute
 * peaks and rates.
 */
using System;
using System.Text;
using UnityEngine;

[ExecuteInEditMode]
public class Performance : MonoBehaviour
{
		public bool showFPS;
		public bool showInEditor;
		private mResource r;
		private float lastCollect;
		private float lastCollectNum;
		private float delta;
		private float lastDeltaTime;
		private int allocRate;
		private int lastAllocMemory;
		private int allocMem;
		private int collectAlloc;
		private int peakAlloc;
		public bool show = true;
		public bool showResource = true;
		private float lastAllocSet = -9999f;

		public void Start ()
		{
				// Only fixed-Rect GUI calls are used, so turning off useGUILayout lets Unity skip
				// the OnGUI layout pass.
				useGUILayout = false;
		}

		public void OnGUI ()
		{
				if (!show || (!Application.isPlaying && !showInEditor)) {
						return;
				}

				// A change in the generation-0 collection count marks a new collection. delta then
				// becomes the real seconds since the last detected one, and collectAlloc takes the
				// heap size read on the previous call, just before that collection.
				int collectCount = GC.CollectionCount (0);
				if (lastCollectNum != collectCount) {
						lastCollectNum = collectCount;
						delta = Time.realtimeSinceStartup - lastCollect;
						lastCollect = Time.realtimeSinceStartup;
						lastDeltaTime = Time.deltaTime;
						collectAlloc = allocMem;
				}

				allocMem = (int)GC.GetTotalMemory (false);
				peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;

				// Samples at most every 0.3 s of real time, and the -9999 start makes the first
				// call sample. For example, a heap going from 5,000,000 to 5,600,000 bytes gives
				// 600,000, shown as 0.6 mb. A negative difference, as after a collection, keeps
				// the previous rate.
				if (Time.realtimeSinceStartup - lastAllocSet > 0.3f) {
						int diff = allocMem - lastAllocMemory;
						lastAllocMemory = allocMem;
						lastAllocSet = Time.realtimeSinceStartup;
						if (diff >= 0) {
								allocRate = diff;
						}
				}

				StringBuilder info = new StringBuilder ();
				info.Append ("Currently allocated\t\t\t");
				// Byte counts are divided by 1000, so "kb" here means thousands of bytes.
				info.Append ((allocMem / 1000f).ToString ("0"));
				info.Append ("kb\n");
				info.Append ("Peak allocated\t\t\t\t");
				info.Append ((peakAlloc / 1000f).ToString ("0"));
				info.Append ("kb (last\tcollect ");
				info.Append ((collectAlloc / 1000f).ToString ("0"));
				info.Append (" kb)\n");
				info.Append ("Allocation rate\t\t\t\t");
				info.Append ((allocRate / 1000000f).ToString ("0.0"));
				info.Append ("mb\n");
				info.Append ("Collection frequency\t\t");
				info.Append (delta.ToString ("0.00"));
				info.Append ("s\n");
				info.Append ("Last collect delta\t\t\t");
				info.Append (lastDeltaTime.ToString ("0.000"));
				info.Append ("s (");
				info.Append ((1f / lastDeltaTime).ToString ("0.0"));
				info.Append (" fps)");

				if (showFPS) {
						info.Append ("\n" + (1f / Time.deltaTime).ToString ("0.0") + " fps");
				}

				// Polls every KeyCode value on each call and appends the ones currently held.
				foreach (KeyCode key in Enum.GetValues (typeof(KeyCode))) {
						if (Input.GetKey (key)) {
								info.Append ("\n" + key.ToString ());
						}
				}

				StringBuilder status = new StringBuilder ();
				if (showResource) {
						// Searches for the "Resource" object on each call until found, then caches
						// its component in r.
						if (r == null && GameObject.Find ("Resource") != null) {
								r = GameObject.Find ("Resource").GetComponent<mResource> ();
						}

						if (r != null) {
								info.Append ("\n\n");
								info.Append ("-Tempo             ");
								// The values are read through static members of mResource; r only
								// decides whether this block is shown.
								info.Append (string.Empty + mResource.Time.tempo + "\n");
								info.Append ("-Tick              ");
								info.Append (string.Empty + mResource.Time.tick + "\n");
								info.Append ("-SeekTime          ");
								info.Append (string.Empty + mResource.Time.seek + "\n");
								info.Append ("-TimeFree          ");
								info.Append (string.Empty + mResource.Time.time + "\n");
								info.Append ("-Time              ");
								info.Append (string.Empty + mResource.Time.time + "\n");
								info.Append ("-AudioSourceTime   ");
								info.Append (string.Empty + mResource.Audio.audioSource.time + "\n");
								info.Append ("-AudioBGM Time   ");
								info.Append (string.Empty + mResource.Audio.audioBGM.time + "\n");
								info.Append ("-Mode              ");
								info.Append (string.Empty + mResource.Mode.mode + "\n");
								info.Append ("\n");
								info.Append ("-MultiMedia\n");

								if (mResource.Asset.asset.Count > 0) {
										foreach (string name in mResource.Asset.asset.Keys) {
												info.Append ("  [Asset] " + name + "\n");
										}
								}
								if (mResource.Asset.audios.Count > 0) {
										foreach (string name in mResource.Asset.audios.Keys) {
												info.Append ("  [Audio] " + name + "\n");
										}
								}
								if (mResource.Asset.images.Count > 0) {
										foreach (string name in mResource.Asset.images.Keys) {
												info.Append ("  [Image] " + name + "\n");
										}
								}
								if (mResource.Asset.query.Count > 0) {
										foreach (string name in mResource.Asset.query.Keys) {
												info.Append ("  [Query] " + name + "\n");
										}
								}
						}

						info.Append ("\n\n");
						info.Append ("-PlayerPrefs\n");
						foreach (string prefKey in Setting.Main.PrefKeys) {
								// Keys are stored under the SHA-256 of their name. Each present
								// key shows its string reading, then its int and float readings
								// unless they are zero.
								string hashedKey = mUtil.sha256 (prefKey);
								if (PlayerPrefs.HasKey (hashedKey)) {
										info.Append ("  [" + prefKey + "] ");
										if (PlayerPrefs.GetString (hashedKey) != null) {
												info.Append (PlayerPrefs.GetString (hashedKey));
										}
										if (PlayerPrefs.GetInt (hashedKey) != 0) {
												info.Append (string.Empty + PlayerPrefs.GetInt (hashedKey));
										}
										if (PlayerPrefs.GetFloat (hashedKey) != 0f) {
												info.Append (string.Empty + PlayerPrefs.GetFloat (hashedKey));
										}
										info.Append ("\n");
								}
						}
						info.Append ("\n\n");

						status.Append ("-ErrorFlagNow\n");
						status.Append ("-StatusGlobalFlag\n");
						// Each flag group prints its header even when empty. The group goes into
						// the status text, drawn from the horizontal middle of the screen.
						if (mResource.Status.debugGlobal ().Length > 0) {
								foreach (string flag in mResource.Status.debugGlobal ()) {
										status.Append ("  " + flag + "\n");
								}
						}
						status.Append ("-StatusLocalFlag\n");
						if (mResource.Status.debugLocal ().Length > 0) {
								foreach (string flag in mResource.Status.debugLocal ()) {
										status.Append ("  " + flag + "\n");
								}
						}
						status.Append ("-StatusAnimationFlag\n");
						if (mResource.Status.debugAnimation ().Length > 0) {
								foreach (string flag in mResource.Status.debugAnimation ()) {
										status.Append ("  " + flag + "\n");
								}
						}
						status.Append ("-LoadingProgress\n");
						if (mResource.Progress.debug ().Length > 0) {
								foreach (string progress in mResource.Progress.debug ()) {
										status.Append ("  " + progress + "\n");
								}
						}
				}

				// The box is inset 5 px on every side. The info text starts at x = 10 and the
				// status text at half the screen width plus 5.
				GUI.Box (new Rect (5f, 5f, Screen.width - 10, Screen.height - 10), string.Empty);
				GUI.Label (new Rect (10f, 5f, 1000f, Screen.height - 20), info.ToString ());
				GUI.Label (new Rect (Screen.width / 2 + 5, 110f, 1000f, Screen.height - 20), status.ToString ());
		}
}

using UnityEngine;
using System.Collections;
using MMT;

/// <summary>
/// Full-screen movie player: fades a cover in, waits for the downloaded movie, plays it once, lets
/// the player skip it, then fades out, sends functionID to target and destroys itself.
/// </summary>
public class MovieTexModule : mObject {
	#region Variable (Public)
	public FadeType				fadeType;
	public GameObject			movieTex;
	public MobileMovieTexture	mobileMovieTex;

	public bool					isStart;

	public GameObject			target;
	public string				functionID;
	public bool					isEnable;

	public enum FadeType {
		BlackBlack,
		WhiteWhite,

		BlackWhite,
		WhiteBlack,
	}
	#endregion

	#region Variable (Protected)
	protected string			id;
	protected float				depth;
	public Vector3				position;
	public Vector3				scale;
	public Transform			parent;
	protected UISprite			black;
	protected UIPanel			panel;
	protected EffectController<Fade> fade;
	protected MainController	controller;
	protected double			time;
	protected double			stopTime;
	public UISpriteAnimation wait;
	public bool isReady;
	public bool isStoppoing;
	public bool isStarting;
	#endregion

	#region Variable (Private)
	private MeshRenderer		renderer;
	private LoadMovie			mod;
	#endregion

	#region Initialize
	public static MovieTexModule Initialize(
		GameObject target, string functionID, string id, float depth, Vector3 scale, bool isEnable, FadeType fadeType, Transform transform, Vector3 position, MainController controller
	) {
		GameObject		obj	= new GameObject();
		MovieTexModule	mod	= obj.AddComponent<MovieTexModule>();

		mod.id				= id;
		mod.depth			= depth;
		mod.scale			= scale;
		mod.fadeType		= fadeType;

		mod.parent			= transform;
		mod.position		= position;

		mod.target			= target;
		mod.functionID		= functionID;

		mod.controller		= controller;

		mod.isEnable		= isEnable;

		mod.setFrame();

		return mod;
	}

	public static MovieTexModule Initialize(
		string id, float depth, Vector3 scale, bool isEnable, FadeType fadeType, Transform transform, Vector3 position, MainController controller
	) {
		return Initialize(null, null, id, depth, scale, isEnable, fadeType, transform, position, controller);
	}

	public static MovieTexModule Initialize(
		string id, float depth, Vector3 scale, FadeType fadeType, Transform transform, Vector3 position, MainController controller
	) {
		return Initialize(null, null, id, depth, scale, true, fadeType, transform, position, controller);
	}
	#endregion

	#region Event
	protected virtual void setFrame() {
		panel = mLayout.setPanel(this.gameObject,
			Setting.MovieTexModule.Design.clone.set(position).set(parent)
		);
		// A fixed panel depth of 5 keeps the player above panels with lower depth.
		panel.depth = 5;

		black = mLayout.setSprite(
			Setting.MovieTexModule.Frame.clone.set(panel.transform)
		);
		// The cover is ten times the movie scale on x and z, with z used as its height.
		black.transform.localScale = new Vector3(scale.x*10, scale.z*10, 1);
		black.transform.localPosition = new Vector3(0, 0, -2);

		if(fadeType == FadeType.WhiteBlack || fadeType == FadeType.WhiteWhite) black.color = Color.white;

		fade = EffectController<Fade>.Prewarm(this.gameObject, "MovieStartFade" + id, new Fade(
			0, 255, mTransform.EASETYPE.NONE
		));

		wait = mLayout.setSpriteAnimation(Setting.MovieTexModule.LoadingIcon.clone.set(panel.transform), 15, Setting.MovieTexModule.LoadingIcon.name, true);
		wait.transform.localPosition = new Vector3(0, 0, -3);

		// Stays hidden until Play; loading runs meanwhile on the main coroutine slot.
		this.gameObject.SetActive(false);
		mResource.Thread.main = setInit();
	}
	protected IEnumerator setInit() {
		mod = controller.gameObject.AddComponent<LoadMovie>().init(id, Setting.Flag.Process.LoadProcess + id, null, true);
		// Waits until the movie path is known and no longer in progress; an error or missing file
		// ends loading early with isReady set but no movie texture, and PlayProcess then stops.
		while(!mResource.Asset.query.ContainsKey(id) || mResource.Progress.chk(id)) {
			if(mod.isError || !mod.isExist) {
				isReady = true;
				yield break;
			}
			yield return null;
		}

		GameObject obj = Resources.Load(Setting.MovieTexModule.Path, typeof(GameObject)) as GameObject;
		movieTex = Instantiate(obj as GameObject);
		mobileMovieTex = movieTex.GetComponent<MobileMovieTexture>();

		movieTex.transform.parent = panel.transform;
		movieTex.transform.localScale = scale;
		movieTex.transform.localPosition = new Vector3(0, 0, depth);

		renderer = movieTex.GetComponent<MeshRenderer>();
		renderer.enabled = false;

		mobileMovieTex.AbsolutePath = true;
		// Plays a single time, and the absolute path points at the downloaded file.
		mobileMovieTex.LoopCount = 1;
		mobileMovieTex.Path = mResource.Asset.query[id];

		setFrameSize();
		wait.gameObject.SetActive(false);
		isReady = true;
	}

	public bool isFileReady() {
		if(!mResource.Asset.query.ContainsKey(id)) {
			return false;
		}

		if(!System.IO.File.Exists(mResource.Asset.query[id])) {
			return false;
		}

		if(mobileMovieTex == null) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// True while playing or loading, but false once stopping has begun.
	/// </summary>
	public bool isPlayingWithoutLast {
		get {
			return isPlaying && !isStoppoing;
		}
	}

	public bool isPlaying {
		get {
			// Counts as playing while still loading, so callers wait until the load has finished.
			if(!isReady){
				return true;
			}
			if(isStarting) {
				return true;
			} else {
				return isStart;
			}
		}
	}

	public void Play(string audio = null){
		isStarting = true;
		this.gameObject.SetActive(true);
		// The opaque cover is shown and the panel starts transparent, so the fade shows the cover
		// first.
		black.alpha = 1;
		panel.alpha = 0;
		StartCoroutine(PlayProcess(audio));
	}
	public IEnumerator PlayProcess(string audio = null) {
		fade.Play(500, fade.clone.set(panel,0,255,mTransform.EASETYPE.NONE));
		while(fade.isPlaying()) { yield return null; }

		if(!string.IsNullOrEmpty(audio)) {
			mResource.Audio.audioPlay(audio);
		}

		while(!isReady) {
			yield return null;
		}

		// Any missing piece skips playback and goes straight to the stop sequence, so target is
		// still told and the object is destroyed.
		if(
			!mResource.Asset.query.ContainsKey(id)	||
			mod.isError || !mod.isExist				||
			mobileMovieTex == null					||
			!System.IO.File.Exists(mResource.Asset.query[id])
		) {
			isStart = false;
			isStarting = false;
			isStoppoing = true;
			StartCoroutine(setStop());
			yield break;
		}

		renderer.enabled = true;
		// Waits one frame after enabling the renderer before starting playback.
		yield return null;

		isStart = true;
		mobileMovieTex.Play();
		time = 0;
		// Stop is started half a second before the end, so a 10-second movie starts fading out at
		// 9.5 seconds.
		stopTime = mobileMovieTex.Duration-0.5f;
		// Uncovers the movie after half a second and clears isStarting.
		Invoke("PlayInvoke", 0.5f);
	}
	public void PlayInvoke() {
		isStarting = false;
		fade.Play(500, fade.clone.set(black,255,0,mTransform.EASETYPE.NONE));
	}
	/// <summary>
	/// Fades to the end colour, stops the movie, notifies target while covered, fades back out and
	/// destroys this object.
	/// </summary>
	public IEnumerator setStop() {
		if(fadeType == FadeType.BlackBlack || fadeType == FadeType.WhiteBlack) {
			black.color = Color.black;
		} else {
			black.color = Color.white;
		}
		black.alpha = 0;
		fade.Play(500,fade.clone.set(black,0,255,mTransform.EASETYPE.NONE));
		while(fade.isPlaying()) { yield return null; }

		if(mobileMovieTex != null) mobileMovieTex.Stop();
		if(renderer != null) renderer.enabled = false;

		yield return null;
		isStart = false;

		if(target != null && !string.IsNullOrEmpty(functionID)) target.SendMessage(functionID);

		fade.Play(500, fade.clone.set(black,255,0,mTransform.EASETYPE.NONE));
		while(fade.isPlaying()) { yield return null; }

		Destroy(this.gameObject);
	}
	void Update() {
		// The timer counts only while playing, not during the start fade.
		if(mobileMovieTex == null || !isStart) return;

		time += Time.deltaTime;

		if(Input.GetKeyDown(KeyCode.Escape)) { keyDownBack(); }

		// isStoppoing stops the timer from starting a second stop sequence.
		if(stopTime <= time && !isStoppoing) {
			isStoppoing = true;
			StartCoroutine(setStop());
		}
	}
	void keyDownBack() {
		// Unlike OnPress this does not check isStoppoing, so Escape during the stop fade can start
		// another stop.
		if(!isStart || !isEnable || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		isStoppoing = true;
		StartCoroutine(setStop());
	}
	void OnPress(bool isDown) {
		if(!isDown) return;

		if(!isStart || isStoppoing || !isEnable || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		isStoppoing = true;
		StartCoroutine(setStop());
	}
	void setFrameSize() {
		if(black == null || movieTex == null) return;

		black.transform.localScale = new Vector3(movieTex.transform.localScale.x*10, movieTex.transform.localScale.z*10, 1);
		black.transform.localPosition = new Vector3(black.transform.localPosition.x, black.transform.localPosition.y, movieTex.transform.localPosition.z-1);

		// A collider the size of the cover catches taps over the whole screen area to skip the
		// movie.
		mLayout.AddWidgetCollider(this.gameObject, black.transform.localScale, -500);
	}
	#endregion
}

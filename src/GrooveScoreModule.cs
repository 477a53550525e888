/*
 * Runs the player's note stones on a three-location score board: it builds and pools their
 * sprites, shows them in frame-by-frame steps, grades presses and releases, and hides them after a
 * hit. setStone appends each note's mdata index to a per-location queue and a per-attribution
 * queue. setShow later widens head/tail windows over those queues as notes appear. click walks the
 * location window from its head and hands the first unhandled note to clickProcess, which grades
 * timing, updates combos and queues score, skill and network tasks. The coroutines read notes by
 * index from mResource.Game.me.score.mdata, so flags on each note such as Showed, enQueued, Click,
 * Clicked, deQueued and destroid carry state between them; input counts only after setContents.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

/// <summary>
/// Component made by Initialize on its own GameObject. Its queues, windows, depth counters and
/// sprite pools are public fields that the coroutines below read and write while notes are live.
/// </summary>
public class GrooveScoreModule: mObject
{
	/// <summary>
	/// Passed as the string setting of the layout clone both for this module's own object in
	/// setFrame and for every stone root made in setStone.
	/// </summary>
	public string ModuleName = "GrooveScoreModule";
	/// <summary>
	/// Must be set before setFrame runs, because the hold ring is parented to
	/// controller.music.ThreeD.scoreBoard.board. Later code queues score-board touches, footer
	/// seals, hold animations and status overlays through it.
	/// </summary>
	public GameController controller;
	/// <summary>
	/// Transform handed to mLayout as the parent of this module's own object in setFrame.
	/// </summary>
	public Transform parent;

	/// <summary>
	/// Per-attribution tint for the skill-ready sprite, built by mUtil.setAttributionColor with 0
	/// as its first argument. setShow indexes it by attributionNum and setSkillStanby by the
	/// attribution cast.
	/// </summary>
	public Color[] skillColor;
	/// <summary>
	/// The same attribution palette, but built with the alpha of the hold-line settings color;
	/// setShow paints both the real and the dummy hold line from it.
	/// </summary>
	public Color[] holdLineColor;

	/// <summary>
	/// Per-location index into activeQueue of the first note click may still handle; a location
	/// index is LocationNumber minus one, 0 to 2. click moves it past handled notes and
	/// setRestartInit resets it.
	/// </summary>
	public int[] head;
	/// <summary>
	/// Per-location exclusive end of the shown window: setShow sets it to the shown note's locSeq +
	/// 1. With the start values head 0 and tail 1, click's test 0 + 1 &gt; 1 is false, so queue
	/// position 0 counts as inside the window from the start.
	/// </summary>
	public int[] tail;
	/// <summary>
	/// Per-location list of mdata indices (data.num) in the order setStone ran for that location; a
	/// note's locSeq is its position here. In this file entries are only appended, and head and
	/// tail mark the live part.
	/// </summary>
	public BetterList<int>[] activeQueue;

	/// <summary>
	/// Per-attribution start of the inclusive window walked by setSkillStanby and unsetSkillStanby.
	/// setShow moves it past a replaced previous note, and click moves it to the attSeq of each new
	/// location head.
	/// </summary>
	public int[] attHead;
	/// <summary>
	/// Inclusive end of that window: setShow sets it to attSeq itself, unlike the exclusive
	/// location tail. Example: attHead 3 and attTail 5 make the skill loops try positions 3, 4 and
	/// 5.
	/// </summary>
	public int[] attTail;
	/// <summary>
	/// Per-attribution list of mdata indices, indexed by the cast of mParams.Attribution; a note's
	/// attSeq is its position here.
	/// </summary>
	public BetterList<int>[] attQueue;

	/// <summary>
	/// Last slot of holdArray handed out. setShow advances it before use and wraps to 0 after Count
	/// - 1, so with Count 4 and the start value 0 the slots go 1, 2, 3, 0, 1.
	/// </summary>
	public int holdSeq;
	/// <summary>
	/// Fixed ring of hold-note sprite sets built once in setFrame. Each shown hold note takes the
	/// next slot, and a slot is handed out again after Count more hold notes have been shown.
	/// </summary>
	public HoldObject[] holdArray;
	/// <summary>
	/// Running sorting-order offset. setDepth adds it to each shown stone's base order and then
	/// subtracts ReduceDepth, so each later shown stone gets a lower order than the ones before it.
	/// </summary>
	public int depth;
	/// <summary>
	/// Running depth passed to each note's touch control. setDepth lowers it by ReduceDepthTouch
	/// before setShow passes it to Enable, so even the first shown note gets the already lowered
	/// value.
	/// </summary>
	public float touchDepth;


	/// <summary>
	/// One pooled hold-note sprite set: two line renderers, two stone renderers and their
	/// transforms. As a struct it is copied on assignment, but every copy refers to the same
	/// renderers and transforms.
	/// </summary>
	public struct HoldObject{
		public SpriteRenderer line;
		public SpriteRenderer stone;
		public SpriteRenderer active;
		public SpriteRenderer lineDummy;
		public Transform lineTrans;
		public Transform stoneTrans;
		public Transform activeTrans;
		public Transform lineDummyTrans;
		/// <summary>
		/// Reads .transform from all four renderers, so none of them may be null. The call sites
		/// pass the second stone image as the fourth argument, so it ends up in active and
		/// activeTrans.
		/// </summary>
		public HoldObject(SpriteRenderer line, SpriteRenderer lineDummy, SpriteRenderer stone, SpriteRenderer active){
			this.line = line;
			this.stone = stone;
			this.active = active;
			this.lineDummy = lineDummy;
			this.lineTrans = this.line.transform;
			this.lineDummyTrans = this.lineDummy.transform;
			this.stoneTrans = this.stone.transform;
			this.activeTrans = this.active.transform;
		}
	}

	public MusicScoreData tmpScore;
	public BetterList<string> particleList;

	/// <summary>
	/// Builds the module on a new GameObject and stores controller and parent before calling
	/// setFrame, because setFrame passes parent to mLayout and builds the hold ring under
	/// controller's score board. setContents must still be called before input counts.
	/// </summary>
	public static GrooveScoreModule Initialize(Transform transform, GameController controller){
		GameObject obj = new GameObject();
		GrooveScoreModule me = obj.AddComponent<GrooveScoreModule>();
		
		me.controller = controller;
		me.parent = transform;
		me.setFrame();
		return me;
	}

	/// <summary>
	/// Builds the per-game structures in a fixed order: the layout of this object, the particle
	/// list, the color palettes, the location and attribution queues, the depth counters and the
	/// hold ring. It is virtual; click and setStone index the arrays it creates without checks.
	/// </summary>
	public virtual void setFrame(){

		GameObject centerObj = this.gameObject;
		// Lays out this module's own object from a clone of the shared controller layout settings,
		// given ModuleName and parent.
		mLayout.setObject(centerObj, Setting.GameCommon.Controller.clone.set(this.ModuleName).set(this.parent));

		particleList = new BetterList<string>();

		// skillColor uses 0 as the first argument and holdLineColor uses the hold-line alpha; both
		// are indexed by attribution number later.
		skillColor = mUtil.setAttributionColor(0,false);
		holdLineColor = mUtil.setAttributionColor(Setting.Game.GrooveScore.Hold.Line.color.a, false);
		head = new int[3];
		tail = new int[3];
		activeQueue = new BetterList<int>[3];
		// Three locations, each starting with head 0, tail 1 and an empty queue. setStone indexes
		// these arrays with LocationNumber - 1, so LocationNumber must be 1 to 3.
		for (int i = 0; i < 3; i++)
		{
			head[i] = 0;
			tail[i] = 1;
			activeQueue[i] = new BetterList<int>();
		}

		// Seven attribution slots. The loop fills only the slots whose index is an Attribution
		// value, so an enum value of 7 or more throws here, and an index with no enum value keeps
		// a null queue.
		attHead = new int[7];
		attTail = new int[7];
		attQueue = new BetterList<int>[7];
		foreach(mParams.Attribution atr in Enum.GetValues(typeof(mParams.Attribution))){
			attHead[(int)atr] = 0;
			attTail[(int)atr] = 1;
			attQueue[(int)atr] = new BetterList<int>();
		}



		// setDepth counts both depth counters down from these start values.
		depth = Setting.Game.GrooveScore.Stone.StartDepth;
		touchDepth = Setting.Game.GrooveScore.Stone.StartDepthTouch;

		// holdSeq starts at 0 and setShow increments it before use, so slot 0 is taken last in the
		// first pass through the ring.
		holdSeq = 0;
		holdArray = new HoldObject[Setting.Game.GrooveScore.Hold.Count];
		for(int i=0;i<Setting.Game.GrooveScore.Hold.Count;i++){
			// Each slot gets two line sprites and two stone sprites parented to the score board,
			// with portrait or landscape settings chosen by scene orientation.
			SpriteRenderer lineImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Line.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.LineLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
			SpriteRenderer lineDummyImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Line.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.LineLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
			SpriteRenderer stoneImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Image.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.ImageLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
			SpriteRenderer stoneDummyImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Image.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.ImageLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
			// Lines are turned by Hold.Angle and stones by the score angle for the orientation;
			// all four are disabled until a hold note claims the slot.
			lineImgs.transform.localEulerAngles = Setting.Game.GrooveScore.Hold.Angle;
			lineDummyImgs.transform.localEulerAngles = Setting.Game.GrooveScore.Hold.Angle;
			stoneImgs.transform.localEulerAngles = (!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Angle : Setting.Game.GrooveScore.AngleLandscape;
			stoneDummyImgs.transform.localEulerAngles = (!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Angle : Setting.Game.GrooveScore.AngleLandscape;
			mUtil.disableScore(lineImgs);
			mUtil.disableScore(lineDummyImgs);
			mUtil.disableScore(stoneImgs);
			mUtil.disableScore(stoneDummyImgs);
			holdArray[i] = new HoldObject(lineImgs,lineDummyImgs,stoneImgs, stoneDummyImgs);
		}

		// Sends click a press on location 0 at (1, 1, 0). click returns at its first test unless
		// Started is already true, and setContents is where this file sets it.
		this.click(0, true, Vector2.one);
	}

	/// <summary>
	/// Sets Started, which click, holdObject and the skill standby coroutines test; until then
	/// presses and those coroutines do nothing.
	/// </summary>
	public virtual void setContents(){
		this.Started = true;
	}

	/// <summary>
	/// Builds one hold sprite set exactly as a setFrame ring slot is built and returns it without
	/// adding it to holdArray.
	/// </summary>
	public HoldObject setHoldArray(){

		SpriteRenderer lineImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Line.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.LineLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
		SpriteRenderer lineDummyImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Line.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.LineLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
		SpriteRenderer stoneImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Image.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.ImageLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
		SpriteRenderer stoneDummyImgs = mLayout.set2D((!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Hold.Image.clone.set(controller.music.ThreeD.scoreBoard.board.transform) : Setting.Game.GrooveScore.Hold.ImageLandscape.clone.set(controller.music.ThreeD.scoreBoard.board.transform));
		lineImgs.transform.localEulerAngles = Setting.Game.GrooveScore.Hold.Angle;
		lineDummyImgs.transform.localEulerAngles = Setting.Game.GrooveScore.Hold.Angle;
		stoneImgs.transform.localEulerAngles = (!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Angle : Setting.Game.GrooveScore.AngleLandscape;
		stoneDummyImgs.transform.localEulerAngles = (!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Angle : Setting.Game.GrooveScore.AngleLandscape;
		mUtil.disableScore(lineImgs);
		mUtil.disableScore(lineDummyImgs);
		mUtil.disableScore(stoneImgs);
		mUtil.disableScore(stoneDummyImgs);

		return new HoldObject(lineImgs,lineDummyImgs,stoneImgs, stoneDummyImgs);
	}

	/// <summary>
	/// Resets the per-target judgment fields of one note: both flags off, a fresh zero ScoreData,
	/// an empty charge list, no fever or combo skill and damageAdjust 1. Target.Me resets the me
	/// side; every other target value resets the enemy side.
	/// </summary>
	public void initData(MusicScoreData data, mParams.Target me){
		if(me == mParams.Target.Me){
			data.data.me.paralysis = false;
			data.data.me.seal = false;
			data.data.me.scoreData = new GameScoreModule.ScoreData(0f, mParams.Target.Me);
			data.data.me.chargeList = new BetterList<int>();
			data.data.me.feverSkill = false;
			data.data.me.comboSkill = 0;
			data.data.me.damageAdjust = 1;
		}else{
			data.data.enemy.paralysis = false;
			data.data.enemy.seal = false;
			data.data.enemy.scoreData = new GameScoreModule.ScoreData(0f, mParams.Target.Enemy);
			data.data.enemy.chargeList = new BetterList<int>();
			data.data.enemy.feverSkill = false;
			data.data.enemy.comboSkill = 0;
			data.data.enemy.damageAdjust = 1;
		}
		 
	}

	/// <summary>
	/// Builds a new visual set for a note and registers it in its location and attribution queues,
	/// leaving every sprite disabled until setShow. Calls must come in note order, because locSeq
	/// and attSeq are taken from the queue sizes at call time. Example: a LocationNumber 2 note
	/// added when activeQueue[1] holds 5 indices gets locSeq 5.
	/// </summary>
	public MusicScoreData setStone(MusicScoreData data){

		// Root object from the GrooveScore design, parented to the score board; the stone, arrows
		// and skill sprite below are parented to it.
		data.obj.obj = mLayout.setObject(Setting.Game.GrooveScore.Design.clone.set(this.ModuleName).set(this.controller.music.ThreeD.scoreBoard.board.transform));
		data.obj.transform = data.obj.obj.transform;
		// The stone icon is looked up by the attribution cast, so IconName needs an entry for
		// every attribution.
		data.obj.stone = mLayout.set2D(Setting.Game.GrooveScore.Stone.Image.clone.set(Setting.Game.GrooveScore.Stone.IconName[(int)data.attribution]).set(data.obj.obj.transform));
		data.obj.stoneTransform = data.obj.stone.transform;
		// Arrow and ArrowDummy are made from the same settings and color; setShow decides which
		// are shown and how they are turned.
		data.obj.Arrow = mLayout.set2D(Setting.Game.GrooveScore.Arrow.Image.clone.set(data.obj.obj.transform).set(mParams.attributionColor[(int)data.attribution]));
		data.obj.ArrowDummy = mLayout.set2D(Setting.Game.GrooveScore.Arrow.Image.clone.set(data.obj.obj.transform).set(mParams.attributionColor[(int)data.attribution]));
		data.obj.ArrowTransform = data.obj.Arrow.transform;
		data.obj.ArrowDummyTransform = data.obj.ArrowDummy.transform;
		// Skill-ready sprite tinted with the attribution color; setShow and setSkillStanby show it
		// and recolor it from skillColor.
		data.obj.skillActive = mLayout.set2D(Setting.Game.GrooveScore.Stone.Skill.clone.set(data.obj.obj.transform).set(mParams.attributionColor[(int)data.attribution]));
		data.obj.skillActiveTransform = data.obj.skillActive.transform;
		// Prewarms an OnOff effect on the skill sprite with ActiveDuration and the alpha of the
		// Active settings color, using SOFT blinking and NeverSleep. The coroutines below play it
		// when the attribution's skill is charged and pause it otherwise.
		data.obj.activeEffect = EffectController<OnOff>.Prewarm(data.obj.skillActive.gameObject, "StoneSkillActive", new OnOff(data.obj.skillActive, Setting.Game.GrooveScore.Stone.ActiveDuration, 0, mLayout.alphaTrans(Setting.Game.GrooveScore.Stone.Active.color.a), 0, OnOff.OnOffType.SOFT, mTransform.EASETYPE.NONE), EffectController.EffectOption.NeverSleep);
		
		// Random point in a box of plus or minus TargetEnemyArea on x and y with z 0. For example
		// an area of (2, 1) gives x in -2..2 and y in -1..1.
		data.obj.ChargePosition = new Vector3(UnityEngine.Random.Range(-Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.x,Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.x), UnityEngine.Random.Range(-Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.y,Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.y),0);

		// Each new stone gets its own touch area under the controller and a touch control bound to
		// location LocationNumber - 1; the reuse overload of setStone shares these instead.
		data.obj.touchArea = mLayout.setObject(Setting.Game.TouchControl.Design.clone.set(this.controller.transform).set(Vector3.zero).set(new mScale(Vector3.one)));
		data.obj.touchControl = GameTouchControlMiniModule.Initialize(data.obj.touchArea, (int)data.LocationNumber - 1, this.controller.transform, this.controller);
		// Scale and angle of the root follow the scene orientation.
		data.obj.obj.transform.localScale = (!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Scale : Setting.Game.GrooveScore.ScaleLandscape;
		data.obj.obj.transform.localEulerAngles = (!mResource.Instance.scene.isLandscape) ? Setting.Game.GrooveScore.Angle : Setting.Game.GrooveScore.AngleLandscape;
		data.obj.tickRange = 0;
		// Clears every state flag, so the note starts unshown, unjudged and outside any dummy
		// mode; the reuse overload clears the same set.
		data.obj.Click = data.obj.Clicked = data.obj.SkillClick = data.obj.destroid = data.obj.enQueued = data.obj.Showed = data.obj.deQueued = data.obj.skillStanby = data.obj.dummyFinished = data.obj.dummyUseDazzle = data.obj.dummyUseDarkness = data.obj.dummyHoldFinished = data.obj.scoreSent = false;
		// Appends before reading size, so locSeq and attSeq are the zero-based positions just
		// taken.
		activeQueue[(int)data.LocationNumber - 1].Add(data.num);
		attQueue[(int)data.attribution].Add(data.num);
		data.locSeq = activeQueue[(int)data.LocationNumber - 1].size - 1;
		data.attSeq = attQueue[(int)data.attribution].size - 1;
		// Resets the me-side skill fields of the note.
		data.data.me.chargeList = new BetterList<int>();
		data.data.me.feverSkill = false;
		data.data.me.comboSkill = 0;
		data.data.me.damageAdjust = 1;

		// Enemy fields are reset only outside Practice, PracticeTutorial and Adjust modes.
		if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust){
			data.data.enemy.feverSkill = false;
			data.data.enemy.comboSkill = 0;		
			data.data.enemy.damageAdjust = 1;
		}

		// Hides every new sprite and the root; nothing appears until setShow enables it.
		mUtil.disableScore(data.obj.Arrow);
		mUtil.disableScore(data.obj.ArrowDummy);
		mUtil.disableScore(data.obj.skillActive);
		mUtil.disableScore(data.obj.stone);
		mUtil.disableScore(data.obj.obj);
		return data;
	}

	/// <summary>
	/// Registers a note that reuses pData's root, sprites, effect, touch area and touch control
	/// instead of building new ones, and links pData as prevData. When setShow runs for this note
	/// it flags pData destroid, Clicked and deQueued, so pData's destroyObject stops at its
	/// destroid test and leaves the shared objects alone. Unlike the other overload it resets
	/// scoreData but not chargeList, feverSkill, comboSkill or damageAdjust.
	/// </summary>
	public MusicScoreData setStone(MusicScoreData data, MusicScoreData pData){
		data.obj.prevData = pData;
		data.obj.obj = pData.obj.obj;
		data.obj.transform = pData.obj.transform;
		data.obj.stone = pData.obj.stone;
		data.obj.stoneTransform = pData.obj.stoneTransform;
		data.obj.Arrow = pData.obj.Arrow;
		data.obj.ArrowTransform = pData.obj.ArrowTransform;
		data.obj.ArrowDummy = pData.obj.ArrowDummy;
		data.obj.ArrowDummyTransform = pData.obj.ArrowDummyTransform;
		data.obj.skillActive = pData.obj.skillActive;
		data.obj.skillActiveTransform = pData.obj.skillActiveTransform;
		data.obj.activeEffect = pData.obj.activeEffect;
		data.obj.touchArea = pData.obj.touchArea;
		// A new random charge position is drawn even though the objects are shared.
		data.obj.ChargePosition = new Vector3(UnityEngine.Random.Range(-Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.x,Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.x), UnityEngine.Random.Range(-Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.y,Setting.Game.ScoreEffect.ChargeAnimation.TargetEnemyArea.y),0);

		data.obj.touchControl = pData.obj.touchControl;
		data.data.me.scoreData = new GameScoreModule.ScoreData(0f, mParams.Target.Me);

		// Enemy score data follows the same mode rule as the enemy reset in the first overload.
		if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust){
			data.data.enemy.scoreData = new GameScoreModule.ScoreData(0f, mParams.Target.Enemy);
		}

		data.obj.tickRange = 0;
		data.obj.Click = data.obj.Clicked = data.obj.SkillClick = data.obj.destroid = data.obj.enQueued = data.obj.Showed = data.obj.deQueued = data.obj.skillStanby = data.obj.dummyUseDazzle = data.obj.dummyUseDarkness = data.obj.dummyFinished = data.obj.dummyHoldFinished = data.obj.scoreSent = false;
		// Queued like a new note, so the shared objects now sit under two queue positions: pData's
		// and this note's.
		activeQueue[(int)data.LocationNumber - 1].Add(data.num);
		attQueue[(int)data.attribution].Add(data.num);
		data.locSeq = activeQueue[(int)data.LocationNumber - 1].size - 1;
		data.attSeq = attQueue[(int)data.attribution].size - 1;

		return data;
	}

	/// <summary>
	/// Empties both windows at this note's position. The location window becomes head = tail =
	/// locSeq + 1, so click's test head + 1 &gt; tail stays true until setShow for a later note
	/// raises tail; for locSeq 7 both become 8. The attribution window becomes the single position
	/// attSeq, because the skill loops include attTail.
	/// </summary>
	public void setRestartInit(MusicScoreData data){

		head[data.LocationNumber - 1] = data.locSeq + 1;
		tail[data.LocationNumber - 1] = data.locSeq + 1;
		attHead[(int)data.attribution] = data.attSeq;
		attTail[(int)data.attribution] = data.attSeq; 

	}

    /// <summary>
    /// Makes note n visible and judgeable over several frames, yielding null between steps. It
    /// publishes the note in both windows and retires its prevData, then sets arrows, claims a hold
    /// slot if needed, sets depth, sprite, position and touch, applies Darkness or Dazzle, and sets
    /// skill standby. retiredStop is tested once, after the first frame.
    /// </summary>
    public IEnumerator setShow(int n)
    {
		yield return null;
		if(controller.retiredStop)yield break;
		mResource.Game.me.score.mdata[n].obj.Showed = true;
		// The location tail is exclusive, hence + 1; attTail takes attSeq itself because the skill
		// loops include it.
		tail[mResource.Game.me.score.mdata[n].LocationNumber - 1] = mResource.Game.me.score.mdata[n].locSeq + 1;
		attTail[mResource.Game.me.score.mdata[n].attributionNum] = mResource.Game.me.score.mdata[n].attSeq;
		// A reused note takes over pData's objects here: pData's attribution window starts after
		// pData.
		if(mResource.Game.me.score.mdata[n].obj.prevData != null){
			attHead[mResource.Game.me.score.mdata[n].obj.prevData.attributionNum] = mResource.Game.me.score.mdata[n].obj.prevData.attSeq + 1;
		}

		// destroid false lets this note's own destroyObject run; prevData is flagged so click
		// skips it and its destroyObject returns early.
		mResource.Game.me.score.mdata[n].obj.destroid = false;
		if(mResource.Game.me.score.mdata[n].obj.prevData != null){
			mResource.Game.me.score.mdata[n].obj.prevData.obj.destroid = mResource.Game.me.score.mdata[n].obj.prevData.obj.Clicked = mResource.Game.me.score.mdata[n].obj.prevData.obj.deQueued = true;
		}

		yield return null;
		if(mResource.Game.network.isNetwork && PhotonNetwork.GetPing() > Setting.www.PingTimeout){
			Debug.Log("DropPing:" + PhotonNetwork.GetPing());
			mResource.Thread.calc = mResource.NetworkController.LeaveRoomInCalc();
		}

		// The skill sprite is reset to the plain attribution color; the skill step at the end may
		// overwrite it with skillColor.
		mResource.Game.me.score.mdata[n].obj.skillActive.color = mParams.attributionColor[mResource.Game.me.score.mdata[n].attributionNum];
		// getDirection() starts at 1, hence the - 1 when indexing Arrow.Direction; only the real
		// arrow is shown for a Flick.
		if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick){
			mResource.Game.me.score.mdata[n].obj.Arrow.color = mParams.attributionColor[mResource.Game.me.score.mdata[n].attributionNum];
			mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.Arrow);
			mResource.Game.me.score.mdata[n].obj.ArrowTransform.localEulerAngles = Setting.Game.GrooveScore.Arrow.Direction[(int)mResource.Game.me.score.mdata[n].getDirection() - 1];
			mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.ArrowDummy);
		}else{
			// A SupportFlick wrapper shows both arrows in the attribution color passed through
			// mLayout.color with 0.5, each turned to its own fixed entry of Arrow.Direction.
			if(mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick){
				
				SpriteRenderer baseLine = mResource.Game.me.score.mdata[n].obj.Arrow;
				Color newColor = mLayout.color(mParams.attributionColor[mResource.Game.me.score.mdata[n].attributionNum],0.5f);
				mResource.Game.me.score.mdata[n].obj.ArrowDummy.color = newColor;
				baseLine.color = newColor;
				mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.Arrow);
				mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.ArrowDummy);

				mResource.Game.me.score.mdata[n].obj.ArrowTransform.localEulerAngles = Setting.Game.GrooveScore.Arrow.Direction[4];
				mResource.Game.me.score.mdata[n].obj.ArrowDummyTransform.localEulerAngles = Setting.Game.GrooveScore.Arrow.Direction[3];
			}else{
				// Other notes hide the arrows only if they are visible, which clears arrows left
				// on a reused set.
				if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.Arrow))mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.Arrow);
				if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.ArrowDummy))mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.ArrowDummy);
			}
		}

		yield return null;

		// Advances holdSeq and copies that slot's four renderers and transforms onto the note; the
		// slot carries no in-use mark.
		if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){

			if(holdSeq >= Setting.Game.GrooveScore.Hold.Count - 1){
				holdSeq = 0;
			}else{
				holdSeq++;
			}
			mResource.Game.me.score.mdata[n].obj.holdLine = holdArray[holdSeq].line;
			mResource.Game.me.score.mdata[n].obj.holdLineDummy = holdArray[holdSeq].lineDummy;
			mResource.Game.me.score.mdata[n].obj.holdStone = holdArray[holdSeq].stone;
			mResource.Game.me.score.mdata[n].obj.holdActive = holdArray[holdSeq].active;
			mResource.Game.me.score.mdata[n].obj.holdLineTransform = holdArray[holdSeq].lineTrans;
			mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform = holdArray[holdSeq].lineDummyTrans;
			mResource.Game.me.score.mdata[n].obj.holdStoneTransform = holdArray[holdSeq].stoneTrans;
			mResource.Game.me.score.mdata[n].obj.holdActiveTransform = holdArray[holdSeq].activeTrans;


			yield return null;
			// Only landscape turns the lines per location; the dummy line takes the angle of
			// DummyLocationNumber instead.
			if(mResource.Instance.scene.isLandscape){
				mResource.Game.me.score.mdata[n].obj.holdLineTransform.localEulerAngles = Setting.Game.GrooveScore.Hold.LineAngle[mResource.Game.me.score.mdata[n].LocationNumber - 1];
				mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform.localEulerAngles = Setting.Game.GrooveScore.Hold.LineAngle[mResource.Game.me.score.mdata[n].DummyLocationNumber - 1];
			}
			// Both lines use holdLineColor, and the stone and active sprites use the full
			// attribution color.
			mResource.Game.me.score.mdata[n].obj.holdLine.color = holdLineColor[mResource.Game.me.score.mdata[n].attributionNum];
			mResource.Game.me.score.mdata[n].obj.holdLineDummy.color = holdLineColor[mResource.Game.me.score.mdata[n].attributionNum];
			mResource.Game.me.score.mdata[n].obj.holdStone.color = mParams.attributionColor[mResource.Game.me.score.mdata[n].attributionNum];
			mResource.Game.me.score.mdata[n].obj.holdActive.color = mParams.attributionColor[mResource.Game.me.score.mdata[n].attributionNum];

			yield return null;

			// Line length on y is targetHoldSize.y times Hold.Scale, with x kept. For example
			// targetHoldSize.y 3 and Hold.Scale 0.5 give a y scale of 1.5.
			mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,mResource.Game.me.score.mdata[n].targetHoldSize.y * Setting.Game.GrooveScore.Hold.Scale,1f);

			// The active marker stays hidden until holdObject enables it after a press.
			mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdActive);

			// Darkness is tested before Dazzle, so with both active the hold is hidden. Stone and
			// line are still placed at TargetLocation + targetHoldSize, and stoneUpdate shows them
			// when the dummy times pass.
			if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness].isActive){
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
				mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
				mResource.Game.me.score.mdata[n].obj.holdStoneTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
				mResource.Game.me.score.mdata[n].obj.holdActiveTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
			}else if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle].isActive){
				mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
				mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLineDummy);
				mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
				mResource.Game.me.score.mdata[n].obj.holdStoneTransform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation + mResource.Game.me.score.mdata[n].targetHoldSize;
				mResource.Game.me.score.mdata[n].obj.holdActiveTransform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation + mResource.Game.me.score.mdata[n].targetHoldSize;
				mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,mResource.Game.me.score.mdata[n].targetHoldSize.y * Setting.Game.GrooveScore.Hold.Scale,1f);
				mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation + mResource.Game.me.score.mdata[n].targetHoldSize;
			}else{
				mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
				mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
				mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
				mResource.Game.me.score.mdata[n].obj.holdStoneTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
				mResource.Game.me.score.mdata[n].obj.holdActiveTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
			}
		}

		yield return null;

		// Runs after the hold slot is claimed, because it also writes the hold sprites' sorting
		// orders, and it lowers both depth counters.
		this.setDepth(mResource.Game.me.score.mdata[n]);

		// A WhiteStone wrapper shows the RainbowStone sprite instead of the attribution icon. The
		// sprite is set on every show, so a reused stone gets this note's icon.
		if(mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone){
			mResource.Game.me.score.mdata[n].obj.stone.sprite = mAtlas.Get(Setting.Game.GrooveScore.Stone.Image.resource, Setting.Game.GrooveScore.Stone.RainbowStone);
		}else{
			mResource.Game.me.score.mdata[n].obj.stone.sprite = mAtlas.Get(Setting.Game.GrooveScore.Stone.Image.resource, Setting.Game.GrooveScore.Stone.IconName[mResource.Game.me.score.mdata[n].attributionNum]);
		}
		yield return null;

		// Under Dazzle the root starts at DummyLoacation and dummyUseDazzle is set, so stoneUpdate
		// moves it to TargetLocation at tickDummyEnd.
		if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle].isActive){
			mResource.Game.me.score.mdata[n].obj.dummyUseDazzle = true;
			mResource.Game.me.score.mdata[n].obj.transform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation;
		}else{
			mResource.Game.me.score.mdata[n].obj.transform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation;
		}

		// Touch is enabled with the note index, its location and the touchDepth that setDepth has
		// just lowered.
		mResource.Game.me.score.mdata[n].obj.touchControl.Enable(n, mResource.Game.me.score.mdata[n].LocationNumber - 1, this.touchDepth, this);

		// Under Darkness the root is hidden and dummyUseDarkness is set, so stoneUpdate shows it
		// again at tickDummyEnd.
		if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness].isActive){
			mResource.Game.me.score.mdata[n].obj.dummyUseDarkness = true;
			mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.obj);
		}else{
			mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.obj);
		}

		yield return null;
		// The stone sprite is enabled one frame after the root decision, whatever the status
		// effects.
		mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.stone);

		yield return null;

		// A result of 0 or more means the attribution has a charged skill; the effect is played
		// one frame after the sprite is shown. Otherwise a visible skill sprite or running effect,
		// for example one left on a reused set, is paused and hidden.
		if(mResource.Game.me.isChargedSkill(mResource.Game.me.score.mdata[n].attribution) >= 0){
			mResource.Game.me.score.mdata[n].obj.skillStanby = true;
			mResource.Game.me.score.mdata[n].obj.skillActive.color = skillColor[mResource.Game.me.score.mdata[n].attributionNum];
			mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.skillActive);
			yield return null;
			mResource.Game.me.score.mdata[n].obj.activeEffect.Play(0, mResource.Game.me.score.mdata[n].obj.activeEffect.clone, EffectController.TimeResource.Time);
		}else{
			if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.skillActive) || mResource.Game.me.score.mdata[n].obj.activeEffect.isPlaying()){
				mResource.Game.me.score.mdata[n].obj.skillStanby = false;
				mResource.Game.me.score.mdata[n].obj.activeEffect.OnPlayPause();
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.skillActive);

			}
		}

		// Set last, because stoneUpdate returns early until it is true.
		mResource.Game.me.score.mdata[n].obj.enQueued = true;
		yield return -1;
	}

	/// <summary>
	/// Entry for a touch on location number (0 to 2), with isDown true for a press and false for a
	/// release. It drops input when not started, when paused or when the game is not enabled, and
	/// rejects an empty location window. On a press it skips handled notes, then passes the head
	/// note to clickProcess using one tick reading for the whole call.
	/// </summary>
	public void click(int number, bool isDown, Vector3 input){
		if(!Started)return;

		if (mResource.Status.chk(Setting.Flag.State.GamePause) ||
			!mResource.Status.chk(Setting.Flag.Control.EnableGame)){
				return;
			}

		// Gives up when the lane window is empty or when the queue has no note at head. The last
		// test runs on both down and up, so a release on an empty lane also returns here.
		if (isDown &&
		    (head[number] + 1 > tail[number] ||
			(isDown && activeQueue[number].size <= head[number] ))||
			activeQueue[number][head[number]] >= mResource.Game.me.score.mdata.Count) {
			
			// A press on an empty location still gives beep and vibrate feedback and queues the
			// score board's touch effect for that location; a release just returns.
			if(isDown){
				touchSuccessFook(null, true);
				mResource.Thread.gameTask = controller.threeD.scoreBoard.touch(number);
			}
			return;
		}
		// Read once so the redirects inside clickProcess all grade against the same moment.
		long tick = mResource.Time.tick;
		if(isDown){
			// Example: a location queue of [4, 9, 12] with head 0 and note 4 already Clicked moves
			// head to 1 and grades note 9.
			while(mResource.Game.me.score.mdata[activeQueue[number][head[number]]].obj.Click || mResource.Game.me.score.mdata[activeQueue[number][head[number]]].obj.deQueued || mResource.Game.me.score.mdata[activeQueue[number][head[number]]].obj.Clicked){
				head[number]++;
				// This compares a queue position with the size of the lane queue. It stops the loop
				// before it reads past the queue.
				if(head[number] >= activeQueue[number].size){
					// Running off the queue end is handled like an empty location: feedback plus
					// the score-board touch.
					touchSuccessFook(null, true);
					mResource.Thread.gameTask = controller.threeD.scoreBoard.touch(number);
					return;
				}
				// Each step points attHead of the new head note's attribution at that note's
				// attSeq.
				attHead[mResource.Game.me.score.mdata[activeQueue[number][head[number]]].attributionNum] = mResource.Game.me.score.mdata[activeQueue[number][head[number]]].attSeq;
			}
		}

		// A release does not skip, so it goes to whatever note is at head.
		this.clickProcess(activeQueue[number][head[number]], tick, number, isDown, input);

	}

	/// <summary>
	/// Grades one note for a press or a release, first redirecting to an earlier or later note of
	/// the same location through prevLocData and nextLocData with the same tick and input. A press
	/// records Click, ClickTime, the start input and the start grade. Normal notes are scored on
	/// the press, while Flick, SupportFlick and Hold notes are scored on the release. Scoring
	/// updates combo and fantastic combo, picks VS effects, sends the score on network games and
	/// queues hit, click or scoreProcess tasks.
	/// </summary>
	public void clickProcess(int n, long tick, int number, bool isDown, Vector3 input){
		// An earlier note at the location that is not yet Clicked and whose num is above
		// restartNum is graded first, so touches go in queue order. Notes at or before restartNum
		// are ignored here.
		if(mResource.Game.me.score.mdata[n].obj.prevLocData != null){
			if(!mResource.Game.me.score.mdata[n].obj.prevLocData.obj.Clicked && mResource.Game.me.score.restartNum < mResource.Game.me.score.mdata[n].obj.prevLocData.num){
				clickProcess(mResource.Game.me.score.mdata[n].obj.prevLocData.num, tick, number, isDown, input);
				return;
			}
		}

		if(isDown) {
			// A press on a note already Clicked or deQueued is forwarded to nextLocData, and this
			// note's touch control is disabled after the forwarded call returns. With no next note
			// the code goes on with this note.
			if(mResource.Game.me.score.mdata[n].obj.Clicked || mResource.Game.me.score.mdata[n].obj.deQueued){
				if(mResource.Game.me.score.mdata[n].obj.nextLocData != null){
					clickProcess(mResource.Game.me.score.mdata[n].obj.nextLocData.num, tick, number, isDown, input);
					mResource.Game.me.score.mdata[n].obj.touchControl.Disable();
					return;
				}
			}
			// tickRange is the note's offset from tickTiming at this tick, as getTickRange
			// computes it; judgeTiming turns it and tickTimingDuration into the grade, and only a
			// grade above 0 takes the hit path below.
			mResource.Game.me.score.mdata[n].obj.tickRange = mResource.Game.me.score.mdata[n].getTickRange(tick, mResource.Game.me.score.mdata[n].tickTiming);

			mResource.Game.me.score.mdata[n].obj.Click = true;
			mResource.Game.me.score.mdata[n].obj.ClickTime = tick;
			// The press position is kept in beforeClick, because the release measures the swipe
			// from it.
			mResource.Game.me.score.mdata[n].obj.beforeClick = input;
			mResource.Game.me.score.mdata[n].obj.tickRangeBefore = mResource.Game.me.score.mdata[n].obj.tickRange;
			mResource.Game.me.score.mdata[n].obj.timing = MusicScoreData.judgeTiming(mResource.Game.me.score.mdata[n].obj.tickRangeBefore, mResource.Game.me.score.mdata[n].tickTimingDuration);

		// Paralysis and seal are recorded on the note at press time; both are sent with the score,
		// and seal changes how skills are handled.
		if(GameStatusEffectModule.checkParalysis(mResource.Game.me.statusEffect)){
			mResource.Game.me.score.mdata[n].data.me.paralysis = true;
		}

		if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive){
			mResource.Game.me.score.mdata[n].data.me.seal = true;
		}

			
			// Outside Practice, PracticeTutorial, Tutorial and Adjust, a grade that
			// mParams.isFantastic accepts for the player's level is raised to
			// PlayPointThrethold[5].
			if(mResource.Game.mode != GameData.GameMode.Practice 
		       && mResource.Game.mode != GameData.GameMode.PracticeTutorial
		       && mResource.Game.mode != GameData.GameMode.Tutorial 
		       && mResource.Game.mode != GameData.GameMode.Adjust
		       && mParams.isFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.level)){
				mResource.Game.me.score.mdata[n].obj.timing = GameData.PlayPointThrethold[5];
			}
			
			if(0 < mResource.Game.me.score.mdata[n].obj.timing){
				// Every hit press queues touchObject.
				mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.touchObject;
				// A SupportFlick press only gives feedback and queues destroyObject; its grade
				// comes from the release.
				if(mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick){
					touchSuccessFook(mResource.Game.me.score.mdata[n],true);
					mResource.Thread.main = mResource.Game.me.score.mdata[n].func.me.destroyObject;
				}else{
					// Normal notes are fully scored on the press and marked Clicked, deQueued and
					// scoreSent, so click's skip loop passes over them later.
					if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Normal){
						mResource.Game.me.score.mdata[n].obj.touchControl.Disable();
						mResource.Game.me.score.mdata[n].obj.Clicked = mResource.Game.me.score.mdata[n].obj.deQueued = mResource.Game.me.score.mdata[n].obj.scoreSent =  true;
						mResource.Game.me.score.mdata[n].obj.ClickedTime = tick;
						
						// A result of 0 or more from isChargedSkill with true marks the hit as a
						// skill click.
						mResource.Game.me.score.mdata[n].data.me.skillRunner = mResource.Game.me.isChargedSkill(mResource.Game.me.score.mdata[n].attribution, true);
						if(mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0){
							mResource.Game.me.score.mdata[n].obj.SkillClick = true;
						}
						
						mResource.Thread.main = mResource.Game.me.score.mdata[n].func.me.destroyObject;
						touchSuccessFook(mResource.Game.me.score.mdata[n],true);
						
						// ComboCheck above 0 counts the hit into the combo: it flags the matching
						// fullScore entry and adds one. The note then records the running combo
						// whether or not it rose.
						if(0 < GameScoreModule.ComboCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)){
							mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].data.me.comboSet = true;
							mResource.Game.me.combo = mResource.Game.me.combo + 1;
						}
						
						mResource.Game.me.score.mdata[n].data.me.combo = mResource.Game.me.combo;
						// A grade above 1 feeds the fantastic combo, and the grade is then
						// replaced by getFantasticValue for the new fcombo. A grade of 1 resets
						// fcombo only when FantasticComboCheck is below 0.
						if(1 < mResource.Game.me.score.mdata[n].obj.timing) {
							if(0 < GameScoreModule.FantasticComboCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)){
								mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].data.me.fcomboSet = true;
								mResource.Game.me.fcombo = mResource.Game.me.fcombo + 1;
							}
							mResource.Game.me.score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
							mResource.Game.me.score.mdata[n].obj.timing = mParams.getFantasticValue(mResource.Game.me.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession);
							//HARMONY
							if(0 < GameScoreModule.AllFantasticCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)) {
								// The harmony is sent only when networked and this client both
								// calculates and sends note n; the harmonySkill task is queued
								// locally either way.
								if(mResource.Game.network.isNetwork && mResource.Game.network.isCalc(mResource.Game.me.ID, n) && mResource.Game.network.isSend(mResource.Game.me.ID, n)){
									mResource.NetworkController.SendHarmony(mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, -1, mParams.Target.Me, mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect);
								}
								mResource.Thread.main = mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].func.me.harmonySkill;
							}
						}else{
							if(0 > GameScoreModule.FantasticComboCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)) {							
								mResource.Game.me.fcombo = 0;
							}
							mResource.Game.me.score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
						}
						
						// In Practice, PracticeTutorial and Adjust a combo skill fires on each
						// multiple of FreePlayComboMode, for example combos 10, 20 and 30 when it
						// is 10; a combo of 0 also passes the modulo test. In other modes it fires
						// when comboSkill has the combo as a key and skills are in use. A sealed
						// note starts the footer seal display instead.
						if(mResource.Game.me.combo%Setting.Game.FreePlayComboMode == 0 && (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)){
							mResource.Game.me.score.mdata[n].data.me.comboSkill = mResource.Game.me.combo;
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.comboSkill;
						}else if(mResource.Game.me.comboSkill.ContainsKey(mResource.Game.me.combo) && mResource.Game.isUseSkill){
							if(mResource.Game.me.score.mdata[n].data.me.seal){
								controller.footer.startSeal(n,2,true);
							}else{
								mResource.Game.me.score.mdata[n].data.me.comboSkill = mResource.Game.me.combo;
								mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.comboSkill;
							}
						}
						
						// The effect comes from chkFantastic with the grade, fcombo, the fever and
						// fantastic timers, the equipment count of this attribution and the score
						// parameters. In VS the parameters are scaled by calcLPPercent of both
						// lives and the player's max life.
						mResource.Game.me.score.mdata[n].data.me.scoreData.set(mResource.Game.me.score.mdata[n].obj.timing, mParams.Target.Me, (mResource.Game.mode == GameData.GameMode.VS) ? GameData.chkFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.fcombo, mResource.Game.me.feverSkillTimer, mResource.Game.me.fantasticlTimer, mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count, mResource.Game.me.score.getScoreParams() * GameScoreModule.calcLPPercent(mResource.Game.me.life,mResource.Game.enemy.life,mResource.Game.me.maxLife), mResource.Game.me.gameLevel) : GameData.chkFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.fcombo, mResource.Game.me.feverSkillTimer, mResource.Game.me.fantasticlTimer, mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count, mResource.Game.me.score.getScoreParams(), mResource.Game.me.gameLevel), mResource.Game.me.fcombo);
						// The effect is resolved in order. An unsealed skill click above
						// PlayPointThrethold[4] becomes Crytical and multiplies damageAdjust by
						// getCryticalValue. A FullCharge with a charging skill and a passed
						// fantastic timer resets that timer. An unsealed Fever with queued fever
						// skills and a passed fever timer starts the fever skill. Anything else,
						// including every non-VS game, ends as None.
						if(mResource.Game.isUseSkill && mResource.Game.mode == GameData.GameMode.VS && mResource.Game.me.score.mdata[n].obj.SkillClick && GameData.PlayPointThrethold[4] < mResource.Game.me.score.mdata[n].obj.timing
						   && (mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] == null || !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)){
							mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.Crytical;
							mResource.Game.me.score.mdata[n].data.me.damageAdjust = mResource.Game.me.score.mdata[n].data.me.damageAdjust * mParams.getCryticalValue(mResource.Game.me.score.mdata[n].data.me.scoreData.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession);
						}else if(mResource.Game.isUseSkill && mResource.Game.mode == GameData.GameMode.VS && 0 <= mResource.Game.me.isChargingSkill(mResource.Game.me.score.mdata[n].attribution) && mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge && mResource.Game.me.fantasticlTimer < tick){
							mResource.Game.me.resetFantastic();
						}else if(mResource.Game.isUseSkill && mResource.Game.mode == GameData.GameMode.VS && mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.Fever && 0 < mResource.Game.me.feverSkill.Count && mResource.Game.me.feverSkillTimer < tick
						   && (mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] == null || !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)){
							mResource.Game.me.resetFever();
							mResource.Game.me.score.mdata[n].data.me.feverSkill = true;
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.feverSkill;
						}else{
							mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.None;
						}
						
						// The score goes out only when networked and isSend holds for the player's
						// ID and note n. It carries the score, both combos, the effect,
						// freeStatus, supportFlickID, paralysis, seal, skillRunner and
						// damageAdjust.
						if(mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.me.ID, n)){
							mResource.NetworkController.SendScore(mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, -1, mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.score, mResource.Game.me.score.mdata[n].data.me.combo, mResource.Game.me.score.mdata[n].data.me.fcombo, mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic, mResource.Game.me.score.mdata[n].data.me.freeStatus, mResource.Game.me.score.mdata[n].data.me.supportFlickID, mResource.Game.me.score.mdata[n].data.me.paralysis, mResource.Game.me.score.mdata[n].data.me.seal, mResource.Game.me.score.mdata[n].data.me.skillRunner, mResource.Game.me.score.mdata[n].data.me.damageAdjust);
						}

						// A sealed note queues hit, plus scoreProcess when this client calculates
						// note n, and shows the footer seal if a skill would have run.
						if(mResource.Game.me.score.mdata[n].data.me.seal){
							if(0<=mResource.Game.me.score.mdata[n].data.me.skillRunner){
								controller.footer.startSeal(n, mResource.Game.me.score.mdata[n].data.me.skillRunner, false);
							}
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
							if(mResource.Game.network.isCalc(mResource.Game.me.ID, n)){
								mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
							}
						}else if(mResource.Game.me.score.mdata[n].obj.SkillClick){
							// An unsealed skill click queues click and no scoreProcess here; any
							// other hit queues hit and, when calculated here, scoreProcess.
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.click;
						}else{
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
							if(mResource.Game.network.isCalc(mResource.Game.me.ID, n)){
								mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
							}
						}
						
					}else if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick){
						// A Flick press only gives feedback and queues destroyObject; the swipe
						// and grade are judged on release.
						touchSuccessFook(mResource.Game.me.score.mdata[n],true);
						mResource.Thread.main = mResource.Game.me.score.mdata[n].func.me.destroyObject;
						
					}else if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
						
						// The press grade is kept in timingHoldOn for the release, and holdObject
						// runs the held state while Click stays true.
						touchSuccessFook(mResource.Game.me.score.mdata[n],true);
						mResource.Game.me.score.mdata[n].obj.timingHoldOn = mResource.Game.me.score.mdata[n].obj.timing;
						mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.holdObject;
						
					}
				}
			}else{
				// A press graded 0 or less on a Normal note calls touchSuccessFook with false,
				// which returns at once, and queues the score-board touch; other types keep Click
				// set and are judged on release.
				if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Normal){
					touchSuccessFook(null, false);
					mResource.Thread.gameTask = controller.threeD.scoreBoard.touch(number);
				}
				return;
			}
		}else{
			// A release only acts on a note whose press set Click.
			if(mResource.Game.me.score.mdata[n].obj.Click){
				// A note already handed on, with a next note at the location, only loses its touch
				// control, and Click stays set.
				if(mResource.Game.me.score.mdata[n].obj.Clicked || mResource.Game.me.score.mdata[n].obj.deQueued){
					if(mResource.Game.me.score.mdata[n].obj.nextLocData != null){
						mResource.Game.me.score.mdata[n].obj.touchControl.Disable();
						return;
					}
				}

				// Clearing Click ends the loop in holdObject at its next test.
				mResource.Game.me.score.mdata[n].obj.Click = false;

				// judgeTiming gets both the release and the press ranges; judgeSupportSwipe turns
				// the motion from beforeClick to input into swipeInt, and
				// controller.ai.CalcSupportFlick maps that to the supportFlickID sent with the
				// score.
				if(mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick){
					mResource.Game.me.score.mdata[n].obj.tickRange = mResource.Game.me.score.mdata[n].getTickRange(tick, mResource.Game.me.score.mdata[n].tickTiming);
					mResource.Game.me.score.mdata[n].obj.timing = MusicScoreData.judgeTiming(mResource.Game.me.score.mdata[n].obj.tickRange, mResource.Game.me.score.mdata[n].obj.tickRangeBefore,mResource.Game.me.score.mdata[n].tickTimingDuration);
					mResource.Game.me.score.mdata[n].obj.swipeInt = MusicScoreData.judgeSupportSwipe(mResource.Game.me.score.mdata[n].obj.beforeClick,input);
					mResource.Game.me.score.mdata[n].data.me.supportFlickID = controller.ai.CalcSupportFlick(n, mResource.Game.me.score.mdata[n].obj.swipeInt, mResource.Game.me.score.mdata[n].attribution);
					
					if(mResource.Game.mode != GameData.GameMode.Practice 
					   && mResource.Game.mode != GameData.GameMode.PracticeTutorial
					   && mResource.Game.mode != GameData.GameMode.Tutorial 
					   && mResource.Game.mode != GameData.GameMode.Adjust
					   && mParams.isFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.level)){
						mResource.Game.me.score.mdata[n].obj.timing = GameData.PlayPointThrethold[5];
					}
					
				}else if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick) {
					mResource.Game.me.score.mdata[n].obj.tickRange = mResource.Game.me.score.mdata[n].getTickRange(tick, mResource.Game.me.score.mdata[n].tickTiming);
					mResource.Game.me.score.mdata[n].obj.timing = MusicScoreData.judgeTiming(mResource.Game.me.score.mdata[n].obj.tickRange, mResource.Game.me.score.mdata[n].obj.tickRangeBefore,mResource.Game.me.score.mdata[n].tickTimingDuration);
					// A swipe that judgeSwipe rejects for the note's direction zeroes the grade
					// and marks the note Clicked, but not deQueued or scoreSent, and returns
					// before any combo, score or network step.
					if(!MusicScoreData.judgeSwipe(mResource.Game.me.score.mdata[n].getDirection(),mResource.Game.me.score.mdata[n].obj.beforeClick,input)){
						mResource.Game.me.score.mdata[n].obj.timing = 0;
						mResource.Game.me.score.mdata[n].obj.touchControl.Disable();
						mResource.Game.me.score.mdata[n].obj.Clicked = true;
						mResource.Game.me.score.mdata[n].obj.ClickedTime = tick;
						return;
					}
					
					if(mResource.Game.mode != GameData.GameMode.Practice 
					   && mResource.Game.mode != GameData.GameMode.PracticeTutorial
					   && mResource.Game.mode != GameData.GameMode.Tutorial 
					   && mResource.Game.mode != GameData.GameMode.Adjust
					   && mParams.isFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.level)){
						mResource.Game.me.score.mdata[n].obj.timing = GameData.PlayPointThrethold[5];
					}
				}else if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
					// Calls Simulate(0f) on the hold animation slot picked by the note's
					// attribution, then grades the release against tickHoldTiming.
					controller.scoreEffect.holdAnimation[0][controller.scoreEffect.holdAminationSeq[(int)mResource.Game.me.score.mdata[n].attribution]].anime.Simulate(0f);
					mResource.Game.me.score.mdata[n].obj.tickRange = mResource.Game.me.score.mdata[n].getTickRange(tick, mResource.Game.me.score.mdata[n].tickHoldTiming);
					// A press that graded 0 or less makes the release 0. A positive release below
					// the press grade is raised to it, so a press of 3 and a release of 2 give 3.
					if(mResource.Game.me.score.mdata[n].obj.timingHoldOn <= 0){
						mResource.Game.me.score.mdata[n].obj.timing = 0;						
					}else{
						mResource.Game.me.score.mdata[n].obj.timing = MusicScoreData.judgeTiming(mResource.Game.me.score.mdata[n].obj.tickRange, mResource.Game.me.score.mdata[n].tickTimingDuration);					
					}
					
					if(0 < mResource.Game.me.score.mdata[n].obj.timing && mResource.Game.me.score.mdata[n].obj.timing < mResource.Game.me.score.mdata[n].obj.timingHoldOn){
						mResource.Game.me.score.mdata[n].obj.timing = mResource.Game.me.score.mdata[n].obj.timingHoldOn;
					}
					
					// This fantastic raise has no mode test, so for Hold it also applies in
					// Practice, PracticeTutorial, Tutorial and Adjust.
					if(mParams.isFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.level)){
						mResource.Game.me.score.mdata[n].obj.timing = GameData.PlayPointThrethold[5];
					}
					
				}	
				
				// Normal notes were scored on the press, so only other types and SupportFlick
				// wrappers reach the scoring below. It repeats the press-time sequence.
				if(mResource.Game.me.score.mdata[n].getType() != MusicScoreData.Type.Normal || mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick){
					
					if(0 < mResource.Game.me.score.mdata[n].obj.timing) {
						mResource.Game.me.score.mdata[n].obj.touchControl.Disable();
						mResource.Game.me.score.mdata[n].obj.Clicked = mResource.Game.me.score.mdata[n].obj.deQueued = mResource.Game.me.score.mdata[n].obj.scoreSent= true;
						mResource.Game.me.score.mdata[n].obj.ClickedTime = tick;
						
						mResource.Game.me.score.mdata[n].data.me.skillRunner = mResource.Game.me.isChargedSkill(mResource.Game.me.score.mdata[n].attribution, true);
						if(mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0){
							mResource.Game.me.score.mdata[n].obj.SkillClick = true;
						}
						
						// destroyObject and feedback run here only for Hold, because Flick and
						// SupportFlick got them on the press.
						if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
							mResource.Thread.main = mResource.Game.me.score.mdata[n].func.me.destroyObject;
						}
						if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
							touchSuccessFook(mResource.Game.me.score.mdata[n],true);
						}
						
						if(0 < GameScoreModule.ComboCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)){
							mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].data.me.comboSet = true;
							mResource.Game.me.combo = mResource.Game.me.combo + 1;
						}
						
						mResource.Game.me.score.mdata[n].data.me.combo = mResource.Game.me.combo;
						if(1 < mResource.Game.me.score.mdata[n].obj.timing) {
							if(0 < GameScoreModule.FantasticComboCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)){
								mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].data.me.fcomboSet = true;
								mResource.Game.me.fcombo = mResource.Game.me.fcombo + 1;
							}
							mResource.Game.me.score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
							mResource.Game.me.score.mdata[n].obj.timing = mParams.getFantasticValue(mResource.Game.me.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession);
							//HARMONY
							if(0 < GameScoreModule.AllFantasticCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)) {
								if(mResource.Game.network.isNetwork && mResource.Game.network.isCalc(mResource.Game.me.ID, n) && mResource.Game.network.isSend(mResource.Game.me.ID, n)){
									mResource.NetworkController.SendHarmony(mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, -1, mParams.Target.Me, mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect);
								}
								mResource.Thread.main = mResource.Game.fullScore.mdata[(int)mResource.Game.me.score.mdata[n].itemFullNum].func.me.harmonySkill;
							}
						}else{
							if(0 > GameScoreModule.FantasticComboCheck(n,-1,mResource.Game.me.score.mdata[n].obj.timing,mParams.Target.Me)) {							
								mResource.Game.me.fcombo = 0;
							}
							mResource.Game.me.score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
						}
						
						
						if(mResource.Game.me.combo%Setting.Game.FreePlayComboMode == 0 && (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)){
							mResource.Game.me.score.mdata[n].data.me.comboSkill = mResource.Game.me.combo;
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.comboSkill;
						}else if(mResource.Game.me.comboSkill.ContainsKey(mResource.Game.me.combo) && mResource.Game.isUseSkill){
							if(mResource.Game.me.score.mdata[n].data.me.seal){
								controller.footer.startSeal(n,2,true);
							}else{
								mResource.Game.me.score.mdata[n].data.me.comboSkill = mResource.Game.me.combo;
								mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.comboSkill;
							}
						}
						
						mResource.Game.me.score.mdata[n].data.me.scoreData.set(mResource.Game.me.score.mdata[n].obj.timing, mParams.Target.Me, (mResource.Game.mode == GameData.GameMode.VS) ? GameData.chkFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.fcombo, mResource.Game.me.feverSkillTimer, mResource.Game.me.fantasticlTimer, mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count, mResource.Game.me.score.getScoreParams() * GameScoreModule.calcLPPercent(mResource.Game.me.life,mResource.Game.enemy.life,mResource.Game.me.maxLife), mResource.Game.me.gameLevel) : GameData.chkFantastic(mResource.Game.me.score.mdata[n].obj.timing, mResource.Game.me.fcombo, mResource.Game.me.feverSkillTimer, mResource.Game.me.fantasticlTimer, mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count, mResource.Game.me.score.getScoreParams(), mResource.Game.me.gameLevel), mResource.Game.me.fcombo);
						if(mResource.Game.isUseSkill && mResource.Game.mode == GameData.GameMode.VS && mResource.Game.me.score.mdata[n].obj.SkillClick && GameData.PlayPointThrethold[4] < mResource.Game.me.score.mdata[n].obj.timing
						   && (mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] == null || !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)){
							mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.Crytical;
							mResource.Game.me.score.mdata[n].data.me.damageAdjust = mResource.Game.me.score.mdata[n].data.me.damageAdjust * mParams.getCryticalValue(mResource.Game.me.score.mdata[n].data.me.scoreData.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession);
						}else if(mResource.Game.isUseSkill && mResource.Game.mode == GameData.GameMode.VS && 0 <= mResource.Game.me.isChargingSkill(mResource.Game.me.score.mdata[n].attribution) && mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge && mResource.Game.me.fantasticlTimer < tick){
							mResource.Game.me.resetFantastic();
						}else if(mResource.Game.isUseSkill && mResource.Game.mode == GameData.GameMode.VS && mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.Fever && 0 < mResource.Game.me.feverSkill.Count && mResource.Game.me.feverSkillTimer < tick
						   && (mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] == null || !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)){
							mResource.Game.me.resetFever();
							mResource.Game.me.score.mdata[n].data.me.feverSkill = true;
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.feverSkill;
						}else{
							mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.None;
						}
						
						if(mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.me.ID, n)){
							mResource.NetworkController.SendScore(mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, -1, mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.score, mResource.Game.me.score.mdata[n].data.me.combo, mResource.Game.me.score.mdata[n].data.me.fcombo, mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic, mResource.Game.me.score.mdata[n].data.me.freeStatus, mResource.Game.me.score.mdata[n].data.me.supportFlickID, mResource.Game.me.score.mdata[n].data.me.paralysis, mResource.Game.me.score.mdata[n].data.me.seal, mResource.Game.me.score.mdata[n].data.me.skillRunner, mResource.Game.me.score.mdata[n].data.me.damageAdjust);
						}

						if(mResource.Game.me.score.mdata[n].data.me.seal){
							if(0<=mResource.Game.me.score.mdata[n].data.me.skillRunner){
								controller.footer.startSeal(n, mResource.Game.me.score.mdata[n].data.me.skillRunner, false);
							}
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
							if(mResource.Game.network.isCalc(mResource.Game.me.ID, n)){
								mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
							}
						}else if(mResource.Game.me.score.mdata[n].obj.SkillClick){
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.click;
						}else{
							mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
							if(mResource.Game.network.isCalc(mResource.Game.me.ID, n)){
								mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
							}
						}
						
					}else{
						// A failed Hold release clears timingHoldOn; the miss path then queues the
						// score-board touch without feedback.
						if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
							mResource.Game.me.score.mdata[n].obj.timingHoldOn = 0;
						}
						touchSuccessFook(null, false);
						mResource.Thread.gameTask = controller.threeD.scoreBoard.touch(number);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides note n's sprites, one group per frame. It stops at once on retiredStop, or when the
	/// note is destroid, which setShow sets on a prevData whose objects a later note now uses, so
	/// that note's sprites stay on screen. Most hides test checkScore first.
	/// </summary>
	public IEnumerator destroyObject(int n){
		yield return null ;
		if(controller.retiredStop)yield break;
		if(mResource.Game.me.score.mdata[n].obj.destroid)yield break;
		yield return null;
		// Hold line, stone and active marker go first and get a frame of their own.
		if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
			if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.holdLine)){
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
			}
			if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.holdStone)){
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
			}
			if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.holdActive)){
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdActive);
			}
			yield return null ;
		}

		if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.obj)){
			mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.obj);
		}

		yield return null ;

			// The skill effect is paused and its sprite hidden even when no skill was standing by.
			mResource.Game.me.score.mdata[n].obj.activeEffect.OnPlayPause();

			yield return null;
		mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.skillActive);
		yield return null ;

		// Flick hides its arrow; a SupportFlick wrapper hides both arrows.
		if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick && mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.Arrow)){
			mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.Arrow);
		}else if(mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick){
			if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.Arrow))mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.Arrow);
			if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.ArrowDummy))mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.ArrowDummy);
		}
		yield return null ;
		// The stone sprite is hidden last.
		if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.stone)){
			mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.stone);
		}
		yield return null ;

		yield return -1;

	}

	/// <summary>
	/// Hides only the root, at once, without the frame steps or the destroid test of destroyObject.
	/// </summary>
	public void destroyObjectMain(MusicScoreData data){
		if(mUtil.checkScore(data.obj.obj)){
			mUtil.disableScore(data.obj.obj);
		}
	}


    /// <summary>
    /// Drives the held state of hold note n after a successful press. It yields a frame between
    /// setup steps and stops once Click turns false, which the release in clickProcess sets. While
    /// held it plays a hold animation at the location, shortens the hold line each frame and keeps
    /// the active marker on the note's x until tickEnd passes or the note is released; then it
    /// stops the animation.
    /// </summary>
    public IEnumerator holdObject(int n)
    {
		yield return null;

		if(controller.retiredStop)yield break;
		if(!mResource.Game.me.score.mdata[n].obj.Click)yield break;
		// While the note still owns its objects, the skill effect is paused and the stone hidden.
		if(!mResource.Game.me.score.mdata[n].obj.destroid){
			mResource.Game.me.score.mdata[n].obj.activeEffect.OnPlayPause();
			if(mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.stone)){
				mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.stone);
			}
		}

		yield return null;
		if(!mResource.Game.me.score.mdata[n].obj.Click)yield break;

		// The active marker takes the stone's place for the hold.
		mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdActive);

		// Only animation set 0 is used. Its sequence advances before use and wraps to 0 after
		// Count - 1, so with Count 3 a value of 2 becomes 0.
		int atr = 0;
		controller.scoreEffect.holdAminationSeq[atr]++;
		if(controller.scoreEffect.holdAminationSeq[atr] > Setting.Game.ScoreEffect.HoldAnimation.Count - 1){
			controller.scoreEffect.holdAminationSeq[atr] = 0;
		}

		int seq = controller.scoreEffect.holdAminationSeq[atr];

		// Animation color follows the note's attribution, and its position follows the location
		// and orientation.
		controller.scoreEffect.holdAnimation[atr][seq].anime.startColor = controller.scoreEffect.holdAnimationColor[(int)mResource.Game.me.score.mdata[n].attribution];
		if(!mResource.Instance.scene.isLandscape){
			controller.scoreEffect.holdAnimation[atr][seq].transform.localPosition = Setting.Game.ScoreEffect.HoldAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1];
		}else{
			controller.scoreEffect.holdAnimation[atr][seq].transform.localPosition = Setting.Game.ScoreEffect.HoldAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1];
		}

		yield return null;
		if(!mResource.Game.me.score.mdata[n].obj.Click)yield break;

		// Light and animation start only if the note is still held after the extra frame.
		mUtil.enableLight(controller.scoreEffect.holdAnimation[atr][seq].obj);
		mUtil.Play(controller.scoreEffect.holdAnimation[atr][seq].anime);
		// Runs while the clock has not passed tickEnd. A release breaks out and the animation is
		// still stopped below, while a cleared Started ends the coroutine at once, skipping that
		// stop.
		while(mResource.Time.tick <= mResource.Game.me.score.mdata[n].tickEnd){
			if(!mResource.Game.me.score.mdata[n].obj.Click)break;
			if(!this.Started)yield break;

			// Before tickHoldDummyEnd under Dazzle or Darkness the line keeps the fixed length
			// ScoreBoardSpeed × (tickTiming - tickDummyEnd).
			if(mResource.Time.tick < mResource.Game.me.score.mdata[n].tickHoldDummyEnd
			   && ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle].isActive) ||
			    (mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness].isActive))){
				mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
			}else{
				// Otherwise the length is the hold time left: ScoreBoardSpeed × (holdTime - (tick
				// - tickTiming)). Example: holdTime 1000, tickTiming 5000 and tick 5400 leave 600
				// ticks, times the speed's y and Hold.Scale.
				mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].holdTime - (mResource.Time.tick - mResource.Game.me.score.mdata[n].tickTiming))).y * Setting.Game.GrooveScore.Hold.Scale,1f);
			}
			// The marker stays on the note's x, and its y is the negative of the board transform's
			// local y.
			mResource.Game.me.score.mdata[n].obj.holdActiveTransform.localPosition = new Vector3(mResource.Game.me.score.mdata[n].TargetLocation.x, -controller.threeD.scoreBoard.boardTransform.localPosition.y, 0);

			yield return null;
		}
		mUtil.Stop(controller.scoreEffect.holdAnimation[atr][seq].anime);
		mUtil.disableLight(controller.scoreEffect.holdAnimation[atr][seq].obj);


		yield return -1 ;

	}	


	/// <summary>
	/// Keeps a shown note in step with Darkness and Dazzle. A note flagged dummyUseDarkness or
	/// dummyUseDazzle follows that effect: hidden or at DummyLoacation until tickDummyEnd, then at
	/// its true place, with hold parts settled at tickHoldDummyEnd. If the effect has ended, the
	/// flag is cleared and the note is restored at once. An unflagged note picks up whichever
	/// effect is active now, Darkness first, and starts the shared overlay if it is not on.
	/// </summary>
	public void stoneUpdate(int n){

		// Notes still in setShow are left alone until its last step sets enQueued.
		if(!mResource.Game.me.score.mdata[n].obj.enQueued)return;

		if(mResource.Game.me.score.mdata[n].obj.dummyUseDarkness){
			if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness].isActive){

				// dummyFinished makes the reveal happen once; a hold line is shown with it.
				if(!mResource.Game.me.score.mdata[n].obj.dummyFinished && mResource.Time.tick >= mResource.Game.me.score.mdata[n].tickDummyEnd){
					mResource.Game.me.score.mdata[n].obj.dummyFinished = true;
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.obj);
					if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
						mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
					}
				}

				// Between the two dummy ends the hold line slides from TargetLocation by
				// ScoreBoardSpeed × (tick - tickDummyEnd) and, while not held, grows by the same
				// amount.
				if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
					if(mResource.Game.me.score.mdata[n].obj.dummyFinished && !mResource.Game.me.score.mdata[n].obj.dummyHoldFinished){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd);
						if(!mResource.Game.me.score.mdata[n].obj.Click){
							mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
						}
					}
					// At tickHoldDummyEnd the hold stone is shown, once.
					if(!mResource.Game.me.score.mdata[n].obj.dummyHoldFinished && mResource.Game.me.score.mdata[n].tickHoldDummyEnd <= mResource.Time.tick){
						mResource.Game.me.score.mdata[n].obj.dummyHoldFinished = true;
						mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
					}
				}

			}else{
				// Darkness has ended: the root is shown at once. A hold line gets the full
				// holdTime length if not held, or the time left if held, then is reset to
				// TargetLocation + targetHoldSize with line and stone shown.
				mResource.Game.me.score.mdata[n].obj.dummyUseDarkness = false;
				mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.obj);
				if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){

					if(!mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)mResource.Game.me.score.mdata[n].holdTime).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}else if(mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].holdTime - (mResource.Time.tick - mResource.Game.me.score.mdata[n].tickTiming))).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}else if(mResource.Game.me.score.mdata[n].obj.Clicked && mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.holdActive)){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].holdTime - (mResource.Game.me.score.mdata[n].obj.ClickedTime - mResource.Game.me.score.mdata[n].tickTiming))).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}
					mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
				}
			}
		}else if(mResource.Game.me.score.mdata[n].obj.dummyUseDazzle){
			if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle].isActive){

				// At tickDummyEnd the root jumps from DummyLoacation to TargetLocation, once.
				if(!mResource.Game.me.score.mdata[n].obj.dummyFinished && mResource.Time.tick >= mResource.Game.me.score.mdata[n].tickDummyEnd){
					mResource.Game.me.score.mdata[n].obj.dummyFinished = true;
					mResource.Game.me.score.mdata[n].obj.transform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation;
					if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
						mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
					}
				}

				if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
					// After the reveal the dummy line shrinks with the time since tickDummyEnd,
					// while the real line slides and, when not held, grows.
					if(mResource.Game.me.score.mdata[n].obj.dummyFinished && !mResource.Game.me.score.mdata[n].obj.dummyHoldFinished){
						mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].holdTime - (mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd))).y * Setting.Game.GrooveScore.Hold.Scale,1f);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd);
						if(!mResource.Game.me.score.mdata[n].obj.Click){
							mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
						}
					}
					// At tickHoldDummyEnd the dummy line is hidden, and the hold stone and active
					// marker move to the true place.
					if(!mResource.Game.me.score.mdata[n].obj.dummyHoldFinished && mResource.Game.me.score.mdata[n].tickHoldDummyEnd <= mResource.Time.tick){
						mResource.Game.me.score.mdata[n].obj.dummyHoldFinished = true;
						mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdLineDummy);
						mResource.Game.me.score.mdata[n].obj.holdStoneTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
						mResource.Game.me.score.mdata[n].obj.holdActiveTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;						
					}
				}
				
			}else{
				// Dazzle has ended: the root returns to TargetLocation; for a hold the dummy line
				// is hidden, the real parts are shown, and the line is resized and placed as in
				// the Darkness case.
				mResource.Game.me.score.mdata[n].obj.dummyUseDazzle = false;
				mResource.Game.me.score.mdata[n].obj.transform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation;
				if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
					mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdLineDummy);
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
					if(!mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)mResource.Game.me.score.mdata[n].holdTime).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}else if(mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].holdTime - (mResource.Time.tick - mResource.Game.me.score.mdata[n].tickTiming))).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}else if(mResource.Game.me.score.mdata[n].obj.Clicked && mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.holdActive)){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].holdTime - (mResource.Game.me.score.mdata[n].obj.ClickedTime - mResource.Game.me.score.mdata[n].tickTiming))).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}
					mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
					mResource.Game.me.score.mdata[n].obj.holdStoneTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + mResource.Game.me.score.mdata[n].targetHoldSize;
				}
			}
		}else if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness].isActive){
			// The overlay is shared with Dazzle. It is tinted DarknessColor and started only if
			// dazzleActiveMe is false, so an overlay already on keeps its color.
			mResource.Game.me.score.mdata[n].obj.dummyUseDarkness = true;
			if(!controller.statusEffect.dazzleActiveMe){
				controller.statusEffect.dazzleObjMe.color = Setting.Game.StatusEffect.DarknessColor;
				if(controller.statusEffect.dazzleMeSub != null)controller.statusEffect.dazzleMeSub.color = Setting.Game.StatusEffect.DarknessColor;
				controller.statusEffect.setDazzle(mParams.Target.Me, mParams.StatusEffect.Darkness);
			}
			// Before tickDummyEnd the root is hidden; later calls take the flagged branch above.
			if(mResource.Time.tick < mResource.Game.me.score.mdata[n].tickDummyEnd)mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.obj);
			// A hold has three phases. Before tickDummyEnd line and stone are hidden. Before
			// tickHoldDummyEnd only the line shows. After that both show. A held note's line uses
			// the fixed length tickTiming - tickDummyEnd, and an unheld one grows with tick -
			// tickDummyEnd.
			if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
				if(mResource.Time.tick < mResource.Game.me.score.mdata[n].tickDummyEnd){
					mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdLine); 
					mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdStone); 
				}else if(mResource.Time.tick < mResource.Game.me.score.mdata[n].tickHoldDummyEnd){
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine); 
					mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
					if(mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}else{
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}
				}else{
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine); 
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdStone);
					if(mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}else{
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}
				}
			}
		}else if(mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle].isActive){
			// Same start as Darkness, but with the Dazzle overlay colors.
			mResource.Game.me.score.mdata[n].obj.dummyUseDazzle = true;
			if(!controller.statusEffect.dazzleActiveMe){
				controller.statusEffect.dazzleObjMe.color = Setting.Game.StatusEffect.DazzleMe.color;
				if(controller.statusEffect.dazzleMeSub != null)controller.statusEffect.dazzleMeSub.color = Setting.Game.StatusEffect.DazzleMeSub.color;
				controller.statusEffect.setDazzle(mParams.Target.Me, mParams.StatusEffect.Dazzle);
			}
			// Before tickDummyEnd the root sits at DummyLoacation.
			if(mResource.Time.tick < mResource.Game.me.score.mdata[n].tickDummyEnd){
				mResource.Game.me.score.mdata[n].obj.transform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation;
			}
			// A hold under Dazzle shows only the dummy line at DummyLoacation before tickDummyEnd.
			// Before tickHoldDummyEnd both lines show, with the dummy line shrinking by the time
			// left. After that only the real line is handled, placed and sized like the Darkness
			// case.
			if(mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Hold){
				if(mResource.Time.tick < mResource.Game.me.score.mdata[n].tickDummyEnd){
					mUtil.disableScore(mResource.Game.me.score.mdata[n].obj.holdLine);
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLineDummy);
					mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation + mResource.Game.me.score.mdata[n].targetHoldSize;
					mResource.Game.me.score.mdata[n].obj.holdStoneTransform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation + mResource.Game.me.score.mdata[n].targetHoldSize;
				}else if(mResource.Time.tick < mResource.Game.me.score.mdata[n].tickHoldDummyEnd){
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine); 
					if(mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd);
					}else{
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd);
					}
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLineDummy); 
					mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].holdTime - (mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd))).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					mResource.Game.me.score.mdata[n].obj.holdLineDummyTransform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation + mResource.Game.me.score.mdata[n].targetHoldSize;
					mResource.Game.me.score.mdata[n].obj.holdStoneTransform.localPosition = mResource.Game.me.score.mdata[n].DummyLoacation+ mResource.Game.me.score.mdata[n].targetHoldSize;
				}else{
					mUtil.enableScore(mResource.Game.me.score.mdata[n].obj.holdLine); 
					if(mResource.Game.me.score.mdata[n].obj.Click){
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Game.me.score.mdata[n].tickTiming - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}else{
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.localPosition = mResource.Game.me.score.mdata[n].TargetLocation + controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd);
						mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale = new Vector3(mResource.Game.me.score.mdata[n].obj.holdLineTransform.transform.localScale.x,(controller.ScoreBoardSpeed * (float)(mResource.Time.tick - mResource.Game.me.score.mdata[n].tickDummyEnd)).y * Setting.Game.GrooveScore.Hold.Scale,1f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Example: with a stone base order of 100, depth 50 and ReduceDepth 1, the first stone sorts
	/// at 150 and the next at 149. A hold line gets Line.depth + depth and its stone one less;
	/// Flick and SupportFlick arrows use the same offset as the stone.
	/// </summary>
	void setDepth(MusicScoreData data){
		data.obj.stone.sortingOrder = Setting.Game.GrooveScore.Stone.Image.depth + depth;
		if(data.getType() == MusicScoreData.Type.Flick){
			data.obj.Arrow.sortingOrder = Setting.Game.GrooveScore.Arrow.Image.depth + depth;
		}
		if(data.wapperType == MusicScoreData.WrapperType.SupportFlick){
			data.obj.Arrow.sortingOrder = Setting.Game.GrooveScore.Arrow.Image.depth + depth;
			data.obj.ArrowDummy.sortingOrder = Setting.Game.GrooveScore.Arrow.Image.depth + depth;
		}
		if(data.getType() == MusicScoreData.Type.Hold){
			data.obj.holdLine.sortingOrder = Setting.Game.GrooveScore.Hold.Line.depth + depth;
			data.obj.holdStone.sortingOrder = Setting.Game.GrooveScore.Hold.Line.depth + depth - 1;
		}
		// Both counters fall after each call, so the next shown note sorts and touches below this
		// one.
		touchDepth = touchDepth - Setting.Game.GrooveScore.Stone.ReduceDepthTouch;
		depth = depth - Setting.Game.GrooveScore.Stone.ReduceDepth;
	}

	/// <summary>
	/// Marks every waiting note of n's attribution as skill-ready, one note per two frames, then
	/// queues n's statusEffect task. Perf notes skip the marking and only queue statusEffect.
	/// </summary>
	public IEnumerator setSkillStanby(int n){
		yield return null;
		if(controller.retiredStop)yield break;
		if(!this.Started)yield break;
		if(mResource.Game.me.score.mdata[n].attribution == mParams.Attribution.Perf){
			mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.statusEffect;
			yield break;
		}
		// Walks attQueue positions attHead to attTail inclusive, rereading both bounds each pass,
		// so window moves made during the yields change which positions are visited. Example:
		// attHead 3, attTail 5 and a queue size of 5 visit 3 and 4 and skip 5.
		for(int i = attHead[mResource.Game.me.score.mdata[n].attributionNum]; i <= attTail[mResource.Game.me.score.mdata[n].attributionNum]; i++){
			if(attQueue[mResource.Game.me.score.mdata[n].attributionNum].size <= i)continue;
			// Notes already ready and notes of another attribution are skipped.
			if(mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillStanby)continue;
			if(mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].attribution != mResource.Game.me.score.mdata[n].attribution)continue;
			mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillStanby = true;

			// Each marked note gets the skillColor tint and its sprite shown, and its effect is
			// played one frame later.
			mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillActive.color = skillColor[(int)mResource.Game.me.score.mdata[n].attribution];
			mUtil.enableScore(mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillActive);
			yield return null;
			mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.activeEffect.Play(0, mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.activeEffect.clone, EffectController.TimeResource.Time);
			yield return null;
		}

		mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.statusEffect;
		yield return -1;
	}

	/// <summary>
	/// Reverses setSkillStanby over the same inclusive window. It clears skillStanby on each ready
	/// note of n's attribution, then a frame later pauses its effect and hides its sprite if
	/// visible. It ends by queueing n's statusEffect task, which is all Perf notes get.
	/// </summary>
	public IEnumerator unsetSkillStanby(int n){
		yield return null;
		if(controller.retiredStop)yield break;
		if(!this.Started)yield break;
		if(mResource.Game.me.score.mdata[n].attribution == mParams.Attribution.Perf){
			mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.statusEffect;
			yield break;
		}
		for(int i = attHead[mResource.Game.me.score.mdata[n].attributionNum]; i <= attTail[mResource.Game.me.score.mdata[n].attributionNum]; i++){
			if(attQueue[mResource.Game.me.score.mdata[n].attributionNum].size <= i)continue;
			// Notes not ready and notes of another attribution are skipped.
			if(!mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillStanby)continue;
			if(mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].attribution != mResource.Game.me.score.mdata[n].attribution)continue;
			mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillStanby = false;

			yield return null;
			mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.activeEffect.OnPlayPause();
			if(mUtil.checkScore(mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillActive)){
				mUtil.disableScore(mResource.Game.me.score.mdata[attQueue[mResource.Game.me.score.mdata[n].attributionNum][i]].obj.skillActive);
			}
			yield return null;
		}

		mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.statusEffect;
		yield return -1;
	}

	/// <summary>
	/// Touch feedback that returns at once unless isSuccess is true, then beeps and vibrates as the
	/// mode settings allow. Callers pass true for hits and empty-location presses and false for
	/// graded misses, so a miss gives neither.
	/// </summary>
	public void touchSuccessFook(MusicScoreData data, bool isSuccess = false){
		if(!isSuccess)return;

		if(mResource.Mode.setting.Beep){
			mResource.Beep.play();
		}
		if(mResource.Mode.setting.Vibrate){
			mResource.Vibrate.play(40);
		}
	}

	/// <summary>
	/// Clears Started, so click drops input, holdObject ends at its next loop test, and the skill
	/// standby coroutines end at their start.
	/// </summary>
	public void stop(){
		Started = false;
	}


	void OnDestroy(){
		if(particleList == null || particleList.size < 1)return;
	}


}

/*
 * Builds and plays an introduction window that flashes one diagonal panel per participant, opens
 * two background bars, then shows the game-mode title and, outside practice-like modes, both
 * sides' large character art and names; a click closes it. setWindow must run first: it builds
 * every widget and prewarms every effect, and setShow then plays those prebuilt effects in a fixed
 * order, waiting frame by frame on their chk() or next flags. Participants and the mode are read
 * from mResource.Game, while the constructor's me and enemy only pick the main images and first
 * names. The shared EnableWindow status flag is cleared while the animation runs and set again
 * near its end. exit clears it again, marks the window finished and asks the controller to shut
 * down with the back button's function ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mode, title text and participant lists all come from mResource.Game; the stored me and enemy are
/// used only for the two main large textures and the first entry of each name label.
/// </summary>
public class VSInfomationWindow : Window
{
	/// <summary>
	/// Set true at the start of setShow and false after its final wait, or earlier if exit runs
	/// first.
	/// </summary>
	public bool isPlaying = false;

	/// <summary>
	/// Makes exit act once: it is set on the first exit call, and setShow resets it to false when a
	/// new animation starts.
	/// </summary>
	public bool isFinish = false;

	/// <summary>
	/// Its functionID becomes this window's functionValue in setWindow and is also the ID passed to
	/// shutdown in exit.
	/// </summary>
	public mButton back;

	public UISprite blackOut;

	public EffectController<Scale> vrFade;

	/// <summary>
	/// Stretches upBG from zero width to full size; prewarmed as Manual, so setShow advances it
	/// with c() in its wait loop.
	/// </summary>
	public EffectController<Scale> upBGMove;

	public EffectController<Scale> bottomBGMove;

	/// <summary>
	/// Fades the contents panel from alpha 0 to 255; it is prewarmed as Manual only in the
	/// practice-like modes.
	/// </summary>
	public EffectController<Fade> contentsFade;

	/// <summary>
	/// Separate panel at depth 650, above the character flash panels that start at 602, created
	/// inactive.
	/// </summary>
	protected UIPanel titlePanel;

	protected UILabel title;

	protected UILabel explain;

	/// <summary>
	/// titleLight and explainLight are plain single-colour copies of title and explain with no
	/// label effect; TextAppearAnimation receives them, not the gradient labels.
	/// </summary>
	protected UILabel titleLight;

	protected UILabel explainLight;

	protected EffectController<Scale> titleScale;

	protected EffectController<TextAppearAnimation> titleAnime;

	/// <summary>
	/// Supplies the main left-side large image and the first name of meString; the flash panels use
	/// mResource.Game.me instead.
	/// </summary>
	protected CharaData me;

	protected CharaData enemy;

	public UITexture upBG;

	public UITexture bottomBG;

	/// <summary>
	/// Two slots that setShow fills alternately with each flash panel's background texture, so
	/// after the loop they hold the last two, or one if only one panel exists.
	/// </summary>
	public UITexture[] upTex;

	/// <summary>
	/// One entry per participant, in the order me, enemy, each extra me, each extra enemy; setShow
	/// plays them in this list order.
	/// </summary>
	public List<AnimationStructure> structure;

	/// <summary>
	/// One diagonal flash panel for one character, made of a clipped rotated panel, a background
	/// texture, the character image and its five prewarmed effects.
	/// </summary>
	public class AnimationStructure
	{
		public enum Direction
		{
			Vertical,
			Horizonal
		}

		public UIPanel panel;

		public UITexture chara;

		public UITexture UIPanel;

		public EffectController<Fade> fadeIn;

		public EffectController<Fade> fadeOut;

		public EffectController<Scale> scaleIn;

		public EffectController<Scale> scaleOut;

		public EffectController<MoveDirection> move;

		public Direction direction;

		/// <summary>
		/// Both branches build the same widgets; they differ only in the background's rotation and
		/// the path the character slides along. The panel is turned 45 degrees and the character
		/// -45, so the character sits upright relative to the parent. The background adds 45 in the
		/// Vertical branch, giving 90 degrees net, and -45 in the Horizonal branch, giving 0 net.
		/// </summary>
		public AnimationStructure(Transform parent, CharaData data, Direction direction, int depth)
		{
			if (direction == Direction.Vertical)
			{
				this.panel = mLayout.setClip(mLayout.setPanel(Setting.VSInfomationWindow.CharaAnimation.Design.clone.set(parent).set(0).set(false).set(depth)), Setting.VSInfomationWindow.CharaAnimation.Clip, UIDrawCall.Clipping.SoftClip, new Vector3(300f, 300f, 0f));
				this.panel.cachedTransform.localEulerAngles = new Vector3(0f, 0f, 45f);
				this.UIPanel = mLayout.setTexture(Setting.VSInfomationWindow.CharaAnimation.Background.clone.set(this.panel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)).set(mLayout.color(Setting.ColorSet.Mono.a, 0.5f)));
				this.UIPanel.cachedTransform.localEulerAngles = new Vector3(0f, 0f, 45f);
				this.chara = mLayout.setTexture(Setting.VSInfomationWindow.CharaAnimation.LargeChara.clone.set(this.panel.transform).set(mResource.Asset.images[data.largeImage]).set(false));
				this.chara.cachedTransform.localEulerAngles = new Vector3(0f, 0f, -45f);
				// The panel's alpha goes linearly from 0 to 255 on the way in and from 255 to 0 on
				// the way out.
				this.fadeIn = EffectController<Fade>.Prewarm(this.panel.gameObject, "FadePanelIn", new Fade(this.panel, 0, 255, mTransform.EASETYPE.NONE));
				this.fadeOut = EffectController<Fade>.Prewarm(this.panel.gameObject, "FadePanelOut", new Fade(this.panel, 255, 0, mTransform.EASETYPE.NONE));
				// The panel grows from 0.75 to 1 with an ease-out on entry, then from 1 to 1.5
				// with an ease-in while it fades out, so it appears to fly past.
				this.scaleIn = EffectController<Scale>.Prewarm(this.panel.gameObject, "ScalePanelIn", new Scale(new Vector3(0.75f, 0.75f, 1f), Vector3.one, mTransform.EASETYPE.QUAD_OUT));
				this.scaleOut = EffectController<Scale>.Prewarm(this.panel.gameObject, "ScalePanelOut", new Scale(Vector3.one, new Vector3(1.5f, 1.5f, 1f), mTransform.EASETYPE.QUAD_IN));
				// Slides the character image between the vertical source and destination positions
				// from Setting, with no easing.
				this.move = EffectController<MoveDirection>.Prewarm(this.chara.gameObject, "MoveChara", new MoveDirection(Setting.VSInfomationWindow.CharaAnimation.MoveSourceVertical, Setting.VSInfomationWindow.CharaAnimation.MoveDistVertical, mTransform.EASETYPE.NONE));
			}
			else
			{
				this.panel = mLayout.setClip(mLayout.setPanel(Setting.VSInfomationWindow.CharaAnimation.Design.clone.set(parent).set(0).set(false).set(depth)), Setting.VSInfomationWindow.CharaAnimation.Clip, UIDrawCall.Clipping.SoftClip, new Vector3(300f, 300f, 0f));
				this.panel.cachedTransform.localEulerAngles = new Vector3(0f, 0f, 45f);
				this.UIPanel = mLayout.setTexture(Setting.VSInfomationWindow.CharaAnimation.Background.clone.set(this.panel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)).set(mLayout.color(Setting.ColorSet.Mono.a, 0.5f)));
				this.UIPanel.cachedTransform.localEulerAngles = new Vector3(0f, 0f, -45f);
				this.chara = mLayout.setTexture(Setting.VSInfomationWindow.CharaAnimation.LargeChara.clone.set(this.panel.transform).set(mResource.Asset.images[data.largeImage]).set(false));
				this.chara.cachedTransform.localEulerAngles = new Vector3(0f, 0f, -45f);
				this.fadeIn = EffectController<Fade>.Prewarm(this.panel.gameObject, "FadePanelIn", new Fade(this.panel, 0, 255, mTransform.EASETYPE.NONE));
				this.fadeOut = EffectController<Fade>.Prewarm(this.panel.gameObject, "FadePanelOut", new Fade(this.panel, 255, 0, mTransform.EASETYPE.NONE));
				this.scaleIn = EffectController<Scale>.Prewarm(this.panel.gameObject, "ScalePanelIn", new Scale(new Vector3(0.75f, 0.75f, 1f), Vector3.one, mTransform.EASETYPE.QUAD_OUT));
				this.scaleOut = EffectController<Scale>.Prewarm(this.panel.gameObject, "ScalePanelOut", new Scale(Vector3.one, new Vector3(1.5f, 1.5f, 1f), mTransform.EASETYPE.QUAD_IN));
				// Same slide as the other branch but along the horizontal source and destination
				// positions.
				this.move = EffectController<MoveDirection>.Prewarm(this.chara.gameObject, "MoveChara", new MoveDirection(Setting.VSInfomationWindow.CharaAnimation.MoveSourceHorizonal, Setting.VSInfomationWindow.CharaAnimation.MoveDistHorizonal, mTransform.EASETYPE.NONE));
			}
		}
	}

	protected GameData.GameMode mode;

	/// <summary>
	/// Holds each my-side name followed by one space, for example "A " then "A B " after one extra
	/// member.
	/// </summary>
	protected string meString;

	protected UILabel meName;

	protected UITexture meTex;

	/// <summary>
	/// Allocated with two slots in setWindow, so at most two extra members per side fit; the index
	/// num+1 also reads the session position arrays.
	/// </summary>
	protected UITexture[] meTexs;

	public EffectController<MoveDirection> meNameMove;

	public EffectController<MoveDirection> meTexMove;

	public EffectController<MoveDirection>[] meTexMoves;

	/// <summary>
	/// Holds each enemy-side name preceded by one space, for example " C" then " C D".
	/// </summary>
	protected string enemyString;

	protected UILabel enemyName;

	protected UITexture enemyTex;

	protected UITexture[] enemyTexs;

	public EffectController<MoveDirection> enemyNameMove;

	public EffectController<MoveDirection> enemyTexMove;

	public EffectController<MoveDirection>[] enemyTexMoves;

	/// <summary>
	/// Only stores its arguments; no widget exists until iniWindow and setWindow run.
	/// </summary>
	public VSInfomationWindow(GameObject target, string functionName, GameData.GameMode mode, CharaData me, CharaData enemy, mButton back)
	{
		this.target = target;
		this.functionName = functionName;
		this.me = me;
		this.mode = mode;
		this.enemy = enemy;
		this.back = back;
	}

	/// <summary>
	/// Attaches a new VSInfomationWindowReceiver to a fresh GameObject. reiniWindow instead reuses
	/// the existing receiver and this.controller, ignoring its argument.
	/// </summary>
	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<VSInfomationWindowReceiver>());
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, this.controller, receiver);
	}

	/// <summary>
	/// Returns at once when no receiver exists, so iniWindow or reiniWindow must have run before
	/// this.
	/// </summary>
	public override void setWindow(UIPanel panel)
	{
		if (receiver == null)
		{
			return;
		}
		((VSInfomationWindowReceiver)receiver).init(this);
		setFrame(panel);
		// Because functionValue is the back button's ID and back is disabled on the controller,
		// closing goes through click and exit rather than the controller's own back handling.
		functionValue = back.functionID;
		controller.disableBack = true;
		controller.isSound = false;
		blackOut = mLayout.setSprite(Setting.VSInfomationWindow.BlackOut.clone.set(this.panel.transform));
		// Each flash panel takes the next depth. With me, enemy and one extra per side, the depths
		// are 602 to 605, all under the title panel at 650.
		int depth = 602;
		upTex = new UITexture[2];
		// Direction.Vertical has the value 0, so each assignment below flips the direction. The
		// first panel built is Horizonal, the second Vertical, and so on.
		AnimationStructure.Direction direction = AnimationStructure.Direction.Vertical;
		structure = new List<AnimationStructure>();
		// A null me or enemy, or an empty extra array, simply adds no panel, so the list can be
		// shorter than four or even empty.
		if (mResource.Game.me != null)
		{
			direction = ((direction != 0) ? AnimationStructure.Direction.Vertical : AnimationStructure.Direction.Horizonal);
			structure.Add(new AnimationStructure(panel.transform, mResource.Game.me, direction, depth++));
		}
		if (mResource.Game.enemy != null)
		{
			direction = ((direction != 0) ? AnimationStructure.Direction.Vertical : AnimationStructure.Direction.Horizonal);
			structure.Add(new AnimationStructure(panel.transform, mResource.Game.enemy, direction, depth++));
		}
		if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
		{
			for (int i = 0; i < mResource.Game.mes.Length; i++)
			{
				direction = ((direction != 0) ? AnimationStructure.Direction.Vertical : AnimationStructure.Direction.Horizonal);
				structure.Add(new AnimationStructure(panel.transform, mResource.Game.mes[i], direction, depth++));
			}
		}
		if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
		{
			for (int j = 0; j < mResource.Game.enemies.Length; j++)
			{
				direction = ((direction != 0) ? AnimationStructure.Direction.Vertical : AnimationStructure.Direction.Horizonal);
				structure.Add(new AnimationStructure(panel.transform, mResource.Game.enemies[j], direction, depth++));
			}
		}
		titlePanel = mLayout.setPanel("TitlePanel", this.panel.transform, 0);
		titlePanel.gameObject.SetActive(false);
		titlePanel.depth = 650;
		// The four mode checks are separate ifs; each builds the same four labels, keyed as
		// "GameMode_" or "GameModeEx_" plus the mode name.
		if (mResource.Game.mode == GameData.GameMode.Practice)
		{
			title = mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_" + mResource.Game.mode)))));
			explain = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Blue.f.Start, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_" + mResource.Game.mode)))));
			titleLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_" + mResource.Game.mode))));
			explainLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_" + mResource.Game.mode))));
			titleLight.effectStyle = UILabel.Effect.None;
			explainLight.effectStyle = UILabel.Effect.None;
			titleLight.color = Setting.ColorSet.Blue.c;
			explainLight.color = Setting.ColorSet.Blue.c;
		}
		if (mResource.Game.mode == GameData.GameMode.Adjust)
		{
			title = mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_" + mResource.Game.mode)))));
			explain = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Blue.f.Start, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_" + mResource.Game.mode)))));
			titleLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_" + mResource.Game.mode))));
			explainLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_" + mResource.Game.mode))));
			titleLight.effectStyle = UILabel.Effect.None;
			explainLight.effectStyle = UILabel.Effect.None;
			titleLight.color = Setting.ColorSet.Blue.c;
			explainLight.color = Setting.ColorSet.Blue.c;
		}
		if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial)
		{
			title = mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_" + mResource.Game.mode)))));
			explain = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Blue.f.Start, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_" + mResource.Game.mode)))));
			titleLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_" + mResource.Game.mode))));
			explainLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_" + mResource.Game.mode))));
			titleLight.effectStyle = UILabel.Effect.None;
			explainLight.effectStyle = UILabel.Effect.None;
			titleLight.color = Setting.ColorSet.Blue.c;
			explainLight.color = Setting.ColorSet.Blue.c;
		}
		// VS mode uses red colours, and its text keys depend on whether any extra my-side members
		// exist: the session keys when they do, the single keys when they do not.
		if (mResource.Game.mode == GameData.GameMode.VS)
		{
			if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				title = mLayout.setLabelGradiate(Setting.ColorSet.Red.g.Start, Setting.ColorSet.Red.g.End, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_VSSession")))));
				explain = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Red.g.Start, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_VSSession")))));
				titleLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_VSSession"))));
				explainLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_VSSession"))));
				titleLight.effectStyle = UILabel.Effect.None;
				explainLight.effectStyle = UILabel.Effect.None;
				titleLight.color = Setting.ColorSet.Red.c;
				explainLight.color = Setting.ColorSet.Red.c;
			}
			else
			{
				title = mLayout.setLabelGradiate(Setting.ColorSet.Red.g.Start, Setting.ColorSet.Red.g.End, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_VSSingle")))));
				explain = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Red.g.Start, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_VSSingle")))));
				titleLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Text, mLayout.setLabel(Setting.VSInfomationWindow.VS.Text.clone.set(titlePanel.transform).set(Localization.Get("GameMode_VSSingle"))));
				explainLight = mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.VS.Small, mLayout.setLabel(Setting.VSInfomationWindow.VS.Small.clone.set(titlePanel.transform).set(Localization.Get("GameModeEx_VSSingle"))));
				titleLight.effectStyle = UILabel.Effect.None;
				explainLight.effectStyle = UILabel.Effect.None;
				titleLight.color = Setting.ColorSet.Red.c;
				explainLight.color = Setting.ColorSet.Red.c;
			}
		}
		// Created after the labels because TextAppearAnimation takes titleLight and explainLight
		// as its targets; both effects share the LightEffectSource start and end values.
		titleScale = EffectController<Scale>.Prewarm(titlePanel.gameObject, "TitleScale", new Scale(Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, mTransform.EASETYPE.BACK_OUT));
		titleAnime = EffectController<TextAppearAnimation>.Prewarm(titlePanel.gameObject, "TitleAnime", new TextAppearAnimation(titleLight, explainLight, Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, 150, 0, 1.5f));
		// Depth counter for the large character textures, in the order main me, extra mes, main
		// enemy, extra enemies. With one extra on each side the depths are 0, 1, 2 and 3.
		int order = 0;
		// Practice-like modes show only the backgrounds, the contents panel and the title, so none
		// of the character or name widgets used by the other branch exist there.
		if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
		{
			upBG = mLayout.setTexture(Setting.VSInfomationWindow.VS.BackgroundUp.clone.set(this.panel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)).set(false)
				.set(Setting.ColorSet.Mono.a));
			bottomBG = mLayout.setTexture(Setting.VSInfomationWindow.VS.BackgroundBottom.clone.set(this.panel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)).set(false)
				.set(Setting.ColorSet.Mono.a));
			setContentsPanel();
			contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), EffectController.EffectOption.Manual);
		}
		else
		{
			upBG = mLayout.setTexture(Setting.VSInfomationWindow.VS.BackgroundUp.clone.set(this.panel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)).set(false)
				.set(Setting.ColorSet.Mono.a));
			bottomBG = mLayout.setTexture(Setting.VSInfomationWindow.VS.BackgroundBottom.clone.set(this.panel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)).set(false)
				.set(Setting.ColorSet.Mono.a));
			setContentsPanel();
			meString = string.Empty;
			if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				meTex = mLayout.setTexture(Setting.VSInfomationWindow.Chara.Session.LargeCharaMe.clone.set(this.panel.transform).set(mResource.Asset.images[me.largeImage]).set(false));
				meString = meString + me.name + " ";
				meTex.depth = order++;
				// Manual, so setShow must call c() on it each frame while it runs.
				meTexMove = EffectController<MoveDirection>.Prewarm(meTex.gameObject, "MeTexMove", new MoveDirection(Setting.VSInfomationWindow.Chara.Session.MyBeforePosition[0], Setting.VSInfomationWindow.Chara.Session.MyPosition[0], mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
				meTexs = new UITexture[2];
				meTexMoves = new EffectController<MoveDirection>[2];
				for (int num = 0; num < mResource.Game.mes.Length; num++)
				{
					meTexs[num] = mLayout.setTexture(Setting.VSInfomationWindow.Chara.Session.LargeCharaMe.clone.set(this.panel.transform).set(mResource.Asset.images[mResource.Game.mes[num].largeImage]).set(false));
					meString = meString + mResource.Game.mes[num].name + " ";
					meTexs[num].depth = order++;
					meTexMoves[num] = EffectController<MoveDirection>.Prewarm(meTexs[num].gameObject, "MeTexMove", new MoveDirection(Setting.VSInfomationWindow.Chara.Session.MyBeforePosition[num + 1], Setting.VSInfomationWindow.Chara.Session.MyPosition[num + 1], mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
				}
			}
			else
			{
				// Single layout: the texture slides from its own design position to MyPosition.
				meTex = mLayout.setTexture(Setting.VSInfomationWindow.Chara.LargeCharaMe.clone.set(this.panel.transform).set(mResource.Asset.images[me.largeImage]).set(false));
				meString = meString + me.name + " ";
				meTex.depth = order++;
				meTexMove = EffectController<MoveDirection>.Prewarm(meTex.gameObject, "MeTexMove", new MoveDirection(Setting.VSInfomationWindow.Chara.LargeCharaMe.position, Setting.VSInfomationWindow.Chara.MyPosition, mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
			}
			// The label is placed at Unit.MyPosition, which is also the start of meNameMove, so it
			// begins off its final spot and slides to the design position.
			meName = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Blue.c, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.Unit.MyName, mLayout.setLabel(Setting.VSInfomationWindow.Unit.MyName.clone.set(Setting.VSInfomationWindow.Unit.MyPosition).set(this.panel.transform)
				.set(meString)
				.set(false))));
			meNameMove = EffectController<MoveDirection>.Prewarm(meName.gameObject, "MeNameMove", new MoveDirection(Setting.VSInfomationWindow.Unit.MyPosition, Setting.VSInfomationWindow.Unit.MyName.position, mTransform.EASETYPE.BACK_OUT));
			enemyString = string.Empty;
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				enemyTex = mLayout.setTexture(Setting.VSInfomationWindow.Chara.Session.LargeCharaEnemy.clone.set(this.panel.transform).set(mResource.Asset.images[enemy.largeImage]).set(false));
				enemyString = enemyString + " " + enemy.name;
				enemyTex.depth = order++;
				// The main enemy takes slot 0 of the enemy position arrays, and extra enemy i
				// takes slot i+1, in the same way as the my side.
				enemyTexMove = EffectController<MoveDirection>.Prewarm(enemyTex.gameObject, "EnemyTexMove", new MoveDirection(Setting.VSInfomationWindow.Chara.Session.EnemyBeforePosition[0], Setting.VSInfomationWindow.Chara.Session.EnemyPosition[0], mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
				enemyTexs = new UITexture[2];
				enemyTexMoves = new EffectController<MoveDirection>[2];
				for (int i = 0; i < mResource.Game.enemies.Length; i++)
				{
					enemyTexs[i] = mLayout.setTexture(Setting.VSInfomationWindow.Chara.Session.LargeCharaEnemy.clone.set(this.panel.transform).set(mResource.Asset.images[mResource.Game.enemies[i].largeImage]).set(false));
					enemyString = enemyString + " " + mResource.Game.enemies[i].name;
					enemyTexs[i].depth = order++;
					enemyTexMoves[i] = EffectController<MoveDirection>.Prewarm(enemyTexs[i].gameObject, "EnemyTexMove", new MoveDirection(Setting.VSInfomationWindow.Chara.Session.EnemyBeforePosition[i + 1], Setting.VSInfomationWindow.Chara.Session.EnemyPosition[i + 1], mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
				}
			}
			else
			{
				enemyTex = mLayout.setTexture(Setting.VSInfomationWindow.Chara.LargeCharaEnemy.clone.set(this.panel.transform).set(mResource.Asset.images[enemy.largeImage]).set(false));
				enemyString = enemyString + " " + enemy.name;
				enemyTex.depth = order++;
				enemyTexMove = EffectController<MoveDirection>.Prewarm(enemyTex.gameObject, "EnemyTexMove", new MoveDirection(Setting.VSInfomationWindow.Chara.LargeCharaEnemy.position, Setting.VSInfomationWindow.Chara.EnemyPosition, mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
			}
			enemyName = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Red.c, mLayout.setLabelWidth(1f, Setting.VSInfomationWindow.Unit.EnemyName, mLayout.setLabel(Setting.VSInfomationWindow.Unit.EnemyName.clone.set(Setting.VSInfomationWindow.Unit.EnemyPosition).set(this.panel.transform)
				.set(enemyString)
				.set(false))));
			enemyNameMove = EffectController<MoveDirection>.Prewarm(enemyName.gameObject, "EnemyNameMove", new MoveDirection(Setting.VSInfomationWindow.Unit.EnemyPosition, Setting.VSInfomationWindow.Unit.EnemyName.position, mTransform.EASETYPE.BACK_OUT));
			// Unlike the practice-like branch, this fade is not prewarmed as Manual.
			contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE));
		}
		// Both bars start at zero scale so they stay hidden until setShow plays their Scale, which
		// starts from (0,1,1): zero width and full height.
		upBG.cachedTransform.localScale = (bottomBG.cachedTransform.localScale = Vector3.zero);
		upBGMove = EffectController<Scale>.Prewarm(upBG.gameObject, "VSBGScale", new Scale(new Vector3(0f, 1f, 1f), Vector3.one, mTransform.EASETYPE.QUAD_OUT), EffectController.EffectOption.Manual);
		bottomBGMove = EffectController<Scale>.Prewarm(bottomBG.gameObject, "VSBGScale", new Scale(new Vector3(0f, 1f, 1f), Vector3.one, mTransform.EASETYPE.QUAD_OUT), EffectController.EffectOption.Manual);
		// Adds a collider on the controller's object so input reaches click.
		mLayout.AddWidgetCollider(controller.gameObject, Setting.Common.Collider.scale);
	}

	/// <summary>
	/// Reacts only on release; a press alone does nothing.
	/// </summary>
	public override void click(bool isDown)
	{
		if (!isDown)
		{
			exit();
		}
	}

	/// <summary>
	/// Coroutine that plays the whole sequence. Every wait loop yields one frame per pass, and the
	/// Manual controllers are advanced only by the c() calls inside those loops.
	/// </summary>
	public override IEnumerator setShow()
	{
		isPlaying = true;
		isFinish = false;
		// Cleared for the whole animation and set again just before the final AnimationWait.
		mResource.Status.unset(Setting.Flag.Control.EnableWindow);
		int seq = 0;
		mResource.Audio.audioPlay("Dazzle");
		foreach (AnimationStructure st in structure)
		{
			// seq alternates starting at 1. With three panels the slots written are 1, 0, 1, so
			// upTex[1] ends with the third panel's background.
			seq = ((seq == 0) ? 1 : 0);
			upTex[seq] = st.UIPanel;
			st.panel.cachedGameObject.SetActive(true);
			st.fadeIn.Play(st.panel.cachedGameObject, st.panel.cachedTransform, Setting.VSInfomationWindow.CharaAnimation.FadeTime, st.fadeIn.clone);
			st.scaleIn.Play(st.panel.cachedGameObject, st.panel.cachedTransform, Setting.VSInfomationWindow.CharaAnimation.FadeTime, st.scaleIn.clone);
			st.move.Play(st.chara.cachedGameObject, st.chara.cachedTransform, Setting.VSInfomationWindow.CharaAnimation.MoveTime, st.move.clone);
			// Waits only for the fade-in; the fade-out and scale-out then start, and the next
			// panel begins at once, so consecutive panels overlap.
			while (st.fadeIn.chk())
			{
				yield return null;
			}
			// The fade-out is played with the Disable option.
			st.fadeOut.Play(st.panel.cachedGameObject, st.panel.cachedTransform, Setting.VSInfomationWindow.CharaAnimation.FadeTime, st.fadeOut.clone, EffectController.EffectOption.Disable);
			st.scaleOut.Play(st.panel.cachedGameObject, st.panel.cachedTransform, Setting.VSInfomationWindow.CharaAnimation.FadeTime, st.scaleOut.clone);
		}
		// Pause after the last flash panel before the bars open.
		yield return new WaitForSeconds(0.4f);
		upBGMove.Play(250L, upBGMove.clone);
		bottomBGMove.Play(250L, bottomBGMove.clone);
		// The loop continues until both Manual bar scales report done, stepping each with c() on
		// every frame.
		while (upBGMove.chk() || bottomBGMove.chk())
		{
			upBGMove.c();
			bottomBGMove.c();
			yield return null;
		}
		// Practice-like modes skip the character moves: the contents fade and the title effects
		// start together, and the loop waits only on contentsFade.next.
		if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
		{
			contentsFade.Play(450L, contentsFade.clone);
			mResource.Audio.audioPlay("Shield");
			titleScale.Play(titlePanel.cachedGameObject, titlePanel.cachedTransform, 400L, titleScale.clone);
			titleAnime.Play(400L, titleAnime.clone);
			while (contentsFade.next)
			{
				yield return null;
			}
		}
		else
		{
			// Name labels slide for 250 ms while the character textures move for 450 ms, so the
			// names settle first.
			meNameMove.Play(250L, meNameMove.clone);
			enemyNameMove.Play(250L, enemyNameMove.clone);
			if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				for (int i = 0; i < mResource.Game.mes.Length; i++)
				{
					meTexMoves[i].Play(450L, meTexMoves[i].clone);
				}
			}
			meTexMove.Play(450L, meTexMove.clone);
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for (int i = 0; i < mResource.Game.enemies.Length; i++)
				{
					enemyTexMoves[i].Play(450L, enemyTexMoves[i].clone);
				}
			}
			enemyTexMove.Play(450L, enemyTexMove.clone);
			// The combined wait reads meTexMoves[1] and enemyTexMoves[1] only when set, since with
			// one extra member the second slot is null.
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 && mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				// Reached only when both extra arrays are non-empty, so slot 0 of each move array
				// is set.
				while (meTexMove.chk() || meTexMoves[0].chk() || (meTexMoves[1] != null && meTexMoves[1].chk()) || enemyTexMove.chk() || enemyTexMoves[0].chk() || (enemyTexMoves[1] != null && enemyTexMoves[1].chk()))
				{
					meTexMove.c();
					meTexMoves[0].c();
					if (meTexMoves[1] != null) meTexMoves[1].c();
					enemyTexMove.c();
					enemyTexMoves[0].c();
					if (enemyTexMoves[1] != null) enemyTexMoves[1].c();
					yield return null;
				}
			}
			else if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				// Only extra my-side members exist here, so the enemy side waits on its main move
				// alone.
				while (meTexMove.chk() || meTexMoves[0].chk() || (meTexMoves[1] != null && meTexMoves[1].chk()) || enemyTexMove.chk())
				{
					meTexMove.c();
					meTexMoves[0].c();
					if (meTexMoves[1] != null) meTexMoves[1].c();
					enemyTexMove.c();
					yield return null;
				}
			}
			else
			{
				// Covers both no extras at all and extras on the enemy side only; in both cases
				// just the two main moves are waited on and stepped.
				while (enemyTexMove.chk() || meTexMove.chk())
				{
					enemyTexMove.c();
					meTexMove.c();
					yield return null;
				}
			}
			// Title, sound and contents fade start only after the character moves have finished.
			mResource.Audio.audioPlay("Shield");
			titleScale.Play(titlePanel.cachedGameObject, titlePanel.cachedTransform, 400L, titleScale.clone);
			titleAnime.Play(400L, titleAnime.clone);
			contentsFade.Play(450L, contentsFade.clone);
			while (contentsFade.next)
			{
				yield return null;
			}
		}
		// Restored before the final AnimationWait; isPlaying stays true until that wait ends.
		mResource.Status.set(Setting.Flag.Control.EnableWindow);
		yield return Setting.VSInfomationWindow.AnimationWait;
		isPlaying = false;
	}

	/// <summary>
	/// Acts only on the first call after setShow starts. It clears the control flag and both state
	/// flags, recentres the root panel, then asks the controller to shut down with the back
	/// button's function ID.
	/// </summary>
	public void exit()
	{
		if (!isFinish)
		{
			mResource.Status.unset(Setting.Flag.Control.EnableWindow);
			isPlaying = false;
			isFinish = true;
			mResource.Instance.rootPanel.transform.localPosition = Vector3.zero;
			controller.shutdown(target, functionName, back.functionID);
		}
	}
}

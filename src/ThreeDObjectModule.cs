/*
 * Builds the 3D layer of the game scene: a module object scaled like the UI root, two prewarmed
 * background effect controllers, a camera that draws only the ThreeD layer, the score board and a
 * center enemy object. Initialize creates the object and runs setFrame. setContents must follow to
 * show the score board and, in VS mode, load the treasure box particle with its parts hidden.
 * setTresure and setRareEffect later reveal parts of that box, and OnDestroy releases the loaded
 * particle.
 */
using UnityEngine;

public class ThreeDObjectModule : mObject
{
	public GameController controller;

	public Transform parent;
	public ScoreBoardModule scoreBoard;

	protected Camera backgroundCamera;

	public EffectController<SuperiorityChange> blackBackChange;
	public EffectController<ColorChange> blackBackLast;

	public UnityStandardAssets.ImageEffects.BloomOptimized bloom;

	public GameObject tresureBox;
	public GameObject rareEffect;
	public GameObject openEffect;
	public GameObject tresureRoof;
	public UIPanel panel;
	public EffectController<Fade> panelFade;

	public GameObject centerEnemy;

	public string ModuleName = "ThreeDObjectModule";

	public static ThreeDObjectModule Initialize(GameController controller)
	{
		GameObject gameObject = new GameObject ();

		ThreeDObjectModule script = gameObject.AddComponent<ThreeDObjectModule>();
		script.controller = controller;
		script.setFrame ();
		return script;
	}

	virtual public void setFrame()
	{
		name = ModuleName;
		transform.parent = null;
		transform.localPosition = Vector3.zero;

		transform.localScale = mResource.Instance.uiRootTransform.localScale;

		// The layer is Background while the two effect controllers are prewarmed and ThreeD from
		// then on, so moving these lines changes which layer is in effect during prewarming.
		gameObject.layer = mDesign.getLayer(mDesign.Layer.Background);
		blackBackChange = EffectController<SuperiorityChange>.Prewarm(gameObject, "BlackBackChannge", new SuperiorityChange(), EffectController.EffectOption.NeverSleep, EffectController.EffectOption.Manual);
		blackBackLast = EffectController<ColorChange>.Prewarm(gameObject, "BlackBackLast", new ColorChange(), EffectController.EffectOption.NeverSleep, EffectController.EffectOption.Manual);

		gameObject.layer = mDesign.getLayer(mDesign.Layer.ThreeD);

		GameObject chCamera = new GameObject ();
		chCamera.name = "Camera2";
		chCamera.transform.parent = transform;
		if (!mResource.Instance.scene.isLandscape) {
			chCamera.transform.localPosition = Setting.Game.ThreeD.Position;
		} else {
			chCamera.transform.localPosition = Setting.Game.ThreeD.PositionLandscape;
		}
		chCamera.transform.localScale = Vector3.one;
		// When the iOS 7 check passes, the camera is shifted back by the platform adjustment
		// vector.
		if (mUtil.iOS7Check())
		{
			chCamera.transform.localPosition -= Setting.Main.AdjustiOS7Vector();
		}
		if (!mResource.Instance.scene.isLandscape) {
			chCamera.transform.localEulerAngles = Setting.Game.ThreeD.Angle;
		} else {
			chCamera.transform.localEulerAngles = Setting.Game.ThreeD.AngleLandscape;
		}
		
		chCamera.layer = mDesign.getLayer(mDesign.Layer.ThreeD);
		backgroundCamera = chCamera.AddComponent<UnityEngine.Camera>();
		if (mResource.Game.isRec && !controller.isRestart) {
			backgroundCamera.gameObject.AddComponent<Kayac.Lobi.SDK.LobiRecCamera>();
		}
		// Clears only depth, so this camera draws over whatever cameras of lower depth drew before
		// it.
		backgroundCamera.clearFlags = CameraClearFlags.Depth;
		backgroundCamera.depth = Setting.Game.ThreeD.Depth;
		backgroundCamera.cullingMask = 0;
		// Masking with 31 keeps the shift in the range 0 to 31, so the mask holds only the ThreeD
		// layer bit.
		backgroundCamera.cullingMask |= 1 << (mDesign.getLayer(mDesign.Layer.ThreeD) & 31);
		if (mResource.Instance.scene.isLandscape) {
			// The field of view widens with the UI root's active height over the reference size.
			// For example, 100 units extra gives 56 degrees in landscape and 52.8 in portrait.
			backgroundCamera.fieldOfView = 50 + (mResource.Instance.uiRoot.activeHeight - mLayout.UIRootWidth) * 0.06f;
		} else {
			backgroundCamera.fieldOfView = 50 + (mResource.Instance.uiRoot.activeHeight - mLayout.UIRootHeight) * 0.028f;
		}
		backgroundCamera.nearClipPlane = 0.01f;
		backgroundCamera.farClipPlane = 3000;
		backgroundCamera.useOcclusionCulling = true;
		
		scoreBoard = ScoreBoardModule.Initialize(transform, controller);
		
		if (mResource.Instance.scene.isLandscape) {
			centerEnemy = mLayout.setObject(Setting.Game.ThreeD.EnemyCenterLandscape.clone.set(mDesign.Dimention.Three).set(transform));
		} else {
			centerEnemy = mLayout.setObject(Setting.Game.ThreeD.EnemyCenter.clone.set(mDesign.Dimention.Three).set(transform));
		}
	}

	virtual public void setContents()
	{
		scoreBoard.setShow();
		
		if (mResource.Game.mode == GameData.GameMode.VS) {
			// This particle definition must match the one cleared in OnDestroy.
			mResource.Component.loadParticle(new mDefine[]{new mDefine("Particle", Setting.GameCommon.TresureBox.Path + Setting.GameCommon.TresureBox.Name, Setting.GameCommon.TresureBox.Name)});
			if (!mResource.Instance.scene.isLandscape) {
				tresureBox = mLayout.setObject(mResource.Component.getParticle(Setting.GameCommon.TresureBox.Name), Setting.GameCommon.TresureBox.Design.clone.set (mDesign.Dimention.Three).set(transform));
			} else {
				tresureBox = mLayout.setObject(mResource.Component.getParticle(Setting.GameCommon.TresureBox.Name), Setting.GameCommon.TresureBox.DesignLandscape.clone.set (mDesign.Dimention.Three).set(transform));
			}
			// The box parts are looked up by name across the scene and stay hidden with the box
			// until setTresure or setRareEffect shows them.
			rareEffect = GameObject.Find (Setting.GameCommon.TresureBox.RareEffect);
			tresureRoof = GameObject.Find (Setting.GameCommon.TresureBox.TresureLoof);
			openEffect = GameObject.Find (Setting.GameCommon.TresureBox.OpenEffect);
			rareEffect.SetActive (false);
			openEffect.SetActive (false);
			tresureBox.SetActive (false);
		}
	}

	public void setShow()
	{
	}

	public void setFade()
	{
	}

	public void stop()
	{
		if (panelFade != null) {
			// Fades the panel alpha from 255 to 0 over 400 with no easing, and only when a fade
			// controller is set.
			panelFade.Play(400, panelFade.effect.set(panel, 255, 0, mTransform.EASETYPE.NONE));
		}
	}

	public void setDamage(bool flag)
	{
	}
	
	public void setSpecial(bool flag)
	{
	}

	public void setTresure()
	{
		if (mResource.Game.mode != GameData.GameMode.VS) {
			return;
		}
		// Returns early when there is no item (null) and no prism piece, or when a named item is
		// missing from the item data.
		if ((mResource.Game.item == null && mResource.Game.prizmPiece <= 0) || (!string.IsNullOrEmpty(mResource.Game.item) && !Setting.Item.Data.ContainsKey(mResource.Game.item))) {
			return;
		}
		tresureBox.SetActive (true);
	}

	public void setRareEffect()
	{
		if (mResource.Game.mode != GameData.GameMode.VS) {
			return;
		}
		if ((mResource.Game.item == null && mResource.Game.prizmPiece <= 0) || (!string.IsNullOrEmpty(mResource.Game.item) && !Setting.Item.Data.ContainsKey(mResource.Game.item))) {
			return;
		}
		if (!mResource.Mode.setting.Animation) {
			return;
		}
		// Rankers add ItemRanker to the enemy level on top of RareLevel.
		int level = (mResource.Game.user.type == mParams.UserType.Ranker) ? mResource.Game.enemy.level + Setting.Drop.Item.ItemRanker + Setting.Drop.Item.RareLevel : mResource.Game.enemy.level + Setting.Drop.Item.RareLevel;
		
		// The rare effect shows when the enemy's rareItem is the dropped item. It also shows when
		// the enemy has no rareItem and the item's dropLevel lies between level minus ItemLower
		// and level plus ItemUpper. With level 20, ItemLower 5 and ItemUpper 3, drop levels 15 to
		// 23 qualify.
		if (rareEffect != null && !string.IsNullOrEmpty(mResource.Game.item)) {
			if (string.IsNullOrEmpty(mResource.Game.enemy.rareItem) || mResource.Game.enemy.rareItem != mResource.Game.item) {
				if (string.IsNullOrEmpty(mResource.Game.enemy.rareItem) && level - Setting.Drop.Item.ItemLower <= Setting.Item.Data[mResource.Game.item].item.dropLevel && level + Setting.Drop.Item.ItemUpper >= Setting.Item.Data[mResource.Game.item].item.dropLevel) {
					rareEffect.SetActive (true);
				}
			} else {
				rareEffect.SetActive (true);
			}
		}
	}
	void OnDestroy () {
		// Releases the particle loaded by setContents in VS mode.
		if (mResource.Game.mode == GameData.GameMode.VS) {
			mResource.Component.clearParticle(new mDefine[]{new mDefine("Particle", Setting.GameCommon.TresureBox.Path + Setting.GameCommon.TresureBox.Name, Setting.GameCommon.TresureBox.Name)});
		}
	}
}

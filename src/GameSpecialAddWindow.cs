/*
 * Builds and plays a banner that slides across the game screen to announce a skill's additional
 * effect, tinted with the color of the skill's attribute. Initialize creates a new GameObject,
 * attaches this component and calls setFrame. setFrame builds a scrolling background panel and its
 * label, prewarms two slide effects, pre-caches the label text for every skill on the player's,
 * opponent's, allies' and enemies' equipment, sets the window's rotation for its side and hides
 * it. setPlay is a coroutine that sets the color and text, plays a sound, shows the window, slides
 * it in, holds it, slides it out and hides it again. FixedUpdate scrolls the background's UVs
 * sideways while animation is allowed, and every layout value comes from the portrait or landscape
 * settings chosen by mResource.Instance.scene.isLandscape.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Each instance serves one side of the screen; isRight selects the slide effect, the route and the
/// rotation that are used from setup through playback.
/// </summary>
public class GameSpecialAddWindow : mObject {
	public GameController controller;
	public Transform parent;
	public UIPanel panel;
	public UIPanel uvPanel;
	public Dictionary<string, UILabel> charaTextSmall;
	public UILabel charaTextSmallLabel;
	public double time;

	public EffectController<MoveDirection> slideInLeft;
	public EffectController<MoveDirection> slideInRight;
	/// <summary>
	/// Set true at the start of setPlay and cleared only after the exit slide has finished and the
	/// window has been hidden.
	/// </summary>
	public bool isShow;
	public bool isEnd;
	/// <summary>
	/// Copied once from mResource.Game.isFinished during setFrame and not refreshed by the code
	/// below.
	/// </summary>
	public bool isFinished;
	public IEnumerator endMe;
	public IEnumerator endEnemy;
	public UITexture UVAnime;
	public string NowID;
	public int NowNum;
	public bool isRight;
	public CharaData me;

	/// <summary>
	/// The returned window is already built and inactive; nothing appears until setPlay runs.
	/// </summary>
	public static GameSpecialAddWindow Initialize(bool right, CharaData me, Transform transform, GameController controller) {
		GameObject go = new GameObject();
		GameSpecialAddWindow gm = go.AddComponent<GameSpecialAddWindow>();
		gm.controller = controller;
		gm.parent = transform;
		gm.isRight = right;
		gm.me = me;
		// Must come after the assignments above, because setFrame places the design panel under
		// parent, caches text through controller and reads isRight for the rotation.
		gm.setFrame();
		return gm;
	}
	public virtual void setFrame(){
		// The background panel is created under this component's own transform, so hiding this
		// object also hides the background and the label placed on it.
		uvPanel = mLayout.setPanel("UVAnime",transform);
		uvPanel.depth = 252;
		if(!mResource.Instance.scene.isLandscape){
			UVAnime = mLayout.setTexture(Setting.Game.SpecialAddWindow.Background.clone.set(uvPanel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)));
		}else{
			UVAnime = mLayout.setTexture(Setting.Game.SpecialAddWindowLandscape.Background.clone.set(uvPanel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)));
		}
		// Starts the UV rectangle from the shared Repeatile scale; FixedUpdate then shifts only
		// its x from this starting value.
		UVAnime.uvRect = Setting.Common.Repeatile.UVScaleY;
		if(!mResource.Instance.scene.isLandscape){
			// The component's own gameObject becomes the design panel and is parented to the
			// transform passed to Initialize, while the label is placed on uvPanel so it moves
			// with the sliding background.
			panel = mLayout.setPanel(gameObject,Setting.Game.SpecialAddWindow.Design.clone.set(parent));
			charaTextSmall = new Dictionary<string, UILabel>();
			charaTextSmallLabel = mLayout.setLabelWidth(Setting.Game.SpecialAddWindow.Small, mLayout.setLabel(Setting.Game.SpecialAddWindow.Small.clone.set(uvPanel.transform)));
		}else{
			panel = mLayout.setPanel(gameObject,Setting.Game.SpecialAddWindowLandscape.Design.clone.set(parent));
			charaTextSmall = new Dictionary<string, UILabel>();
			charaTextSmallLabel = mLayout.setLabelWidth(Setting.Game.SpecialAddWindowLandscape.Small, mLayout.setLabel(Setting.Game.SpecialAddWindow.Small.clone.set(uvPanel.transform)));
		}
		// Both effects are prewarmed under the name SpecialSlideIn with the Manual and NeverSleep
		// options; setPlay uses only the one that matches isRight.
		slideInRight = EffectController<MoveDirection>.Prewarm(gameObject, "SpecialSlideIn", new MoveDirection(),
            new EffectController.EffectOption[] { EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep });
        slideInLeft = EffectController<MoveDirection>.Prewarm(gameObject, "SpecialSlideIn", new MoveDirection(), new EffectController.EffectOption[] { EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep });
		isShow = false;
		isEnd = false;
		if(mResource.Game.isFinished){
			isFinished = true;
		}else{
			isFinished = false;
		}

		if(mResource.Instance.scene.isLandscape){
			// Passes every text the label may show to controller.setTextCache with the label's
			// font size and style width: first the localized template, then each skill name.
			controller.setTextCache(Localization.Get("AdditionalEffectMove"),Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.size,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.styleWidth);

			// me
			for(int i = 0;i < mResource.Game.me.equipment.Count;i++){
				// Empty equipment slots and null abilities are skipped, and only abilities with
				// isSkill contribute a name; a skill that appears several times is passed once for
				// each occurrence.
				if(mResource.Game.me.equipment[i] != null){
					for(int k = 0; k < mResource.Game.me.equipment[i].ability.Count; k++){
						if(mResource.Game.me.equipment[i].ability[k] != null){
							if(mResource.Game.me.equipment[i].ability[k].isSkill){
								controller.setTextCache(mResource.Game.me.equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.size,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.styleWidth);
							}
						}
					}
				}
			}
			// In Practice, PracticeTutorial and Adjust modes the single opponent's equipment is
			// never read, so no names are cached for it.
			if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust){
				// enemy
				for(int i = 0;i < mResource.Game.enemy.equipment.Count;i++){
					if(mResource.Game.enemy.equipment[i] != null){
						for(int k = 0; k < mResource.Game.enemy.equipment[i].ability.Count; k++){
							if(mResource.Game.enemy.equipment[i].ability[k] != null){
								if(mResource.Game.enemy.equipment[i].ability[k].isSkill){
									controller.setTextCache(mResource.Game.enemy.equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.size,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.styleWidth);
								}
							}
						}
					}
				}
			}

			// ally
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0){
				for(int a = 0; a < mResource.Game.mes.Length; a++){
					for(int i = 0;i < mResource.Game.mes[a].equipment.Count;i++){
						if(mResource.Game.mes[a].equipment[i] != null){
							for(int k = 0; k < mResource.Game.mes[a].equipment[i].ability.Count; k++){
								if(mResource.Game.mes[a].equipment[i].ability[k] != null){
									if(mResource.Game.mes[a].equipment[i].ability[k].isSkill){
										controller.setTextCache(mResource.Game.mes[a].equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.size,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.styleWidth);
									}
								}
							}
						}
					}
				}
			}

			// enemy
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0){
				for(int a = 0; a < mResource.Game.enemies.Length; a++){
					for(int i = 0;i < mResource.Game.enemies[a].equipment.Count;i++){
						if(mResource.Game.enemies[a].equipment[i] != null){
							for(int k = 0; k < mResource.Game.enemies[a].equipment[i].ability.Count; k++){
								if(mResource.Game.enemies[a].equipment[i].ability[k] != null){
									if(mResource.Game.enemies[a].equipment[i].ability[k].isSkill){
										controller.setTextCache(mResource.Game.enemies[a].equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.size,Setting.Game.SpecialAddWindowLandscape.Small.fontStyle.styleWidth);
									}
								}
							}
						}
					}
				}
			}

		}else{
			// The portrait branch repeats the same four passes, using the portrait font size and
			// width.
			controller.setTextCache(Localization.Get("AdditionalEffectMove"),Setting.Game.SpecialAddWindow.Small.fontStyle.size,Setting.Game.SpecialAddWindow.Small.fontStyle.styleWidth);

			// me
			for(int i = 0;i < mResource.Game.me.equipment.Count;i++){
				if(mResource.Game.me.equipment[i] != null){
					for(int k = 0; k < mResource.Game.me.equipment[i].ability.Count; k++){
						if(mResource.Game.me.equipment[i].ability[k] != null){
							if(mResource.Game.me.equipment[i].ability[k].isSkill){
								controller.setTextCache(mResource.Game.me.equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindow.Small.fontStyle.size,Setting.Game.SpecialAddWindow.Small.fontStyle.styleWidth);
							}
						}
					}
				}
			}
			if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust){
				// enemy
				for(int i = 0;i < mResource.Game.enemy.equipment.Count;i++){
					if(mResource.Game.enemy.equipment[i] != null){
						for(int k = 0; k < mResource.Game.enemy.equipment[i].ability.Count; k++){
							if(mResource.Game.enemy.equipment[i].ability[k] != null){
								if(mResource.Game.enemy.equipment[i].ability[k].isSkill){
									controller.setTextCache(mResource.Game.enemy.equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindow.Small.fontStyle.size,Setting.Game.SpecialAddWindow.Small.fontStyle.styleWidth);
								}
							}
						}
					}
				}
			}

			// ally
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0){
				for(int a = 0; a < mResource.Game.mes.Length; a++){
					for(int i = 0;i < mResource.Game.mes[a].equipment.Count;i++){
						if(mResource.Game.mes[a].equipment[i] != null){
							for(int k = 0; k < mResource.Game.mes[a].equipment[i].ability.Count; k++){
								if(mResource.Game.mes[a].equipment[i].ability[k] != null){
									if(mResource.Game.mes[a].equipment[i].ability[k].isSkill){
										controller.setTextCache(mResource.Game.mes[a].equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindow.Small.fontStyle.size,Setting.Game.SpecialAddWindow.Small.fontStyle.styleWidth);
									}
								}
							}
						}
					}
				}
			}

			// enemy
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0){
				for(int a = 0; a < mResource.Game.enemies.Length; a++){
					for(int i = 0;i < mResource.Game.enemies[a].equipment.Count;i++){
						if(mResource.Game.enemies[a].equipment[i] != null){
							for(int k = 0; k < mResource.Game.enemies[a].equipment[i].ability.Count; k++){
								if(mResource.Game.enemies[a].equipment[i].ability[k] != null){
									if(mResource.Game.enemies[a].equipment[i].ability[k].isSkill){
										controller.setTextCache(mResource.Game.enemies[a].equipment[i].ability[k].skill.skill.text.name,Setting.Game.SpecialAddWindow.Small.fontStyle.size,Setting.Game.SpecialAddWindow.Small.fontStyle.styleWidth);
									}
								}
							}
						}
					}
				}
			}
		}
		// Applies the side's rotation, then hides the finished window until it is played.
		changeText(isRight);
		SetActive(false);
	}
	/// <summary>
	/// The right window travels AnimationMoveStart, then AnimationMoveWait, then AnimationMoveEnd,
	/// and the left one takes the mirrored route from AnimationMoveEnd back to AnimationMoveStart;
	/// the panel is first placed at the route's start so it is never seen anywhere else.
	/// </summary>
	public IEnumerator setPlay(EquipmentData.SkillData data){
		if(isRight){
			slideInRight.OnPlayPause();
			if(mResource.Instance.scene.isLandscape){
				uvPanel.cachedTransform.localPosition = Setting.Game.SpecialAddWindowLandscape.AnimationMoveStart;
			}else{
				uvPanel.cachedTransform.localPosition = Setting.Game.SpecialAddWindow.AnimationMoveStart;
			}
		}else{
			slideInLeft.OnPlayPause();
			if(mResource.Instance.scene.isLandscape){
				uvPanel.cachedTransform.localPosition = Setting.Game.SpecialAddWindowLandscape.AnimationMoveEnd;
			}else{
				uvPanel.cachedTransform.localPosition = Setting.Game.SpecialAddWindow.AnimationMoveEnd;
			}
		}
		isShow = true;
		// Spreads the color, text and sound changes over separate frames before the window is
		// shown.
		yield return null;
		// Casts the skill's attribution enum to int and uses it as an index into
		// mParams.attributionColor, so the enum value must be within that array's range.
		UVAnime.color = mParams.attributionColor[(int)data.eData.attribution];

		if(mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust){
			// The skill's name fills the first placeholder of the localized AdditionalEffectMove
			// template.
			changeText(string.Format(Localization.Get("AdditionalEffectMove"),data.skill.text.name));
		}else{
			changeText(string.Format(Localization.Get("AdditionalEffectMove"),data.skill.text.name));
		}
		yield return null;
		controller.audio.Additional.Play();
		yield return null;
		// Shown only after the position, color and text are set, so the first visible frame
		// already shows the new skill at its start position.
		SetActive(true);
		if(isRight){
			slideInRight.OnPlayPause();
			if(mResource.Instance.scene.isLandscape){
				// Slides in from the start position to the wait position over AnimationTime, with
				// a BACK_OUT ease.
				slideInRight.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                              slideInRight.clone.set(Setting.Game.SpecialAddWindowLandscape.AnimationMoveStart, 
				                                                     Setting.Game.SpecialAddWindowLandscape.AnimationMoveWait, mTransform.EASETYPE.BACK_OUT));
			}else{
				slideInRight.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                  slideInRight.clone.set(Setting.Game.SpecialAddWindow.AnimationMoveStart, 
				                                         Setting.Game.SpecialAddWindow.AnimationMoveWait, mTransform.EASETYPE.BACK_OUT));
			}

			// 移動完了を待つ
			while (slideInRight.next) {
				yield return null;
			}

			// Holds the window for AnimationWait seconds of mResource.Time.time; this local time
			// hides the field of the same name. For example, starting at time 10.0 with a wait of
			// 1.5, the loop yields until the clock reaches 11.5.
			float time = mResource.Time.time + Setting.Game.SpecialAddWindow.AnimationWait;
			while(time > mResource.Time.time){
				yield return null;
			}
			
			// Slides out from the wait position to AnimationMoveEnd with a BACK_IN ease, and the
			// loop below waits for it so the hide does not cut the motion short.
			if(mResource.Instance.scene.isLandscape){
				slideInRight.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                       slideInRight.clone.set(Setting.Game.SpecialAddWindowLandscape.AnimationMoveWait, Setting.Game.SpecialAddWindow.AnimationMoveEnd, mTransform.EASETYPE.BACK_IN));
			}else{
				slideInRight.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                  slideInRight.clone.set(Setting.Game.SpecialAddWindow.AnimationMoveWait, Setting.Game.SpecialAddWindow.AnimationMoveEnd, mTransform.EASETYPE.BACK_IN));
			}
			while (slideInRight.next) {
				yield return null;
			}
		}else{
			// The left side mirrors the right side: it enters from AnimationMoveEnd and leaves
			// toward AnimationMoveStart.
			slideInLeft.OnPlayPause();
			if(mResource.Instance.scene.isLandscape){
				slideInLeft.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                  slideInLeft.clone.set(Setting.Game.SpecialAddWindowLandscape.AnimationMoveEnd, 
				                                        Setting.Game.SpecialAddWindow.AnimationMoveWait, mTransform.EASETYPE.BACK_OUT));
			}else{
				slideInLeft.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                  slideInLeft.clone.set(Setting.Game.SpecialAddWindow.AnimationMoveEnd, 
				                                        Setting.Game.SpecialAddWindow.AnimationMoveWait, mTransform.EASETYPE.BACK_OUT));
			}

			// 移動完了を待つ
			while (slideInLeft.next) {
				yield return null;
			}

			float time = mResource.Time.time + Setting.Game.SpecialAddWindow.AnimationWait;
			while(time > mResource.Time.time){
				yield return null;
			}
			
			if(mResource.Instance.scene.isLandscape){
				slideInLeft.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                   slideInLeft.clone.set(Setting.Game.SpecialAddWindowLandscape.AnimationMoveWait, Setting.Game.SpecialAddWindow.AnimationMoveStart, mTransform.EASETYPE.BACK_IN));
			}else{
				slideInLeft.Play(uvPanel.cachedGameObject, uvPanel.cachedTransform, Setting.Game.SpecialAddWindow.AnimationTime, 
				                  slideInLeft.clone.set(Setting.Game.SpecialAddWindow.AnimationMoveWait, Setting.Game.SpecialAddWindow.AnimationMoveStart, mTransform.EASETYPE.BACK_IN));
			}
			while (slideInLeft.next) {
				yield return null;
			}
		}
		// If the coroutine is stopped before this point, the window stays visible and isShow stays
		// true.
		SetActive(false);
		isShow = false;
	}
	/// <summary>
	/// Reapplies setLabelWidth with the current orientation's Small settings after every text
	/// change, so the width always matches the new text.
	/// </summary>
	public void changeText(string smallText){
		charaTextSmallLabel.text = smallText;
		if(!mResource.Instance.scene.isLandscape){
			mLayout.setLabelWidth(Setting.Game.SpecialAddWindow.Small, charaTextSmallLabel);
		}else{
			mLayout.setLabelWidth(Setting.Game.SpecialAddWindowLandscape.Small, charaTextSmallLabel);
		}
	}

	/// <summary>
	/// Sets only the window's local rotation, not any text: Angle for the right side, AngleStart
	/// for the left.
	/// </summary>
	public void changeText(bool isRight){
		if(isRight){
			if(mResource.Instance.scene.isLandscape){
				cachedTransform.localEulerAngles = Setting.Game.SpecialAddWindowLandscape.Angle;
			}else{
				cachedTransform.localEulerAngles = Setting.Game.SpecialAddWindow.Angle;
			}
		}else{
			if(mResource.Instance.scene.isLandscape){
				cachedTransform.localEulerAngles = Setting.Game.SpecialAddWindowLandscape.AngleStart;
			}else{
				cachedTransform.localEulerAngles = Setting.Game.SpecialAddWindow.AngleStart;
			}
		}
	}
	public IEnumerator TextTest(){
		yield return null;
		
	}
	
	/// <summary>
	/// Returns early, without scrolling, when there is no texture, when the animation setting is
	/// off, when mTaskManager disallows animation, or when the frame rate is below WaitFrameRate;
	/// for example, with WaitFrameRate 30 and a measured 25 fps, nothing moves.
	/// </summary>
	void FixedUpdate() {
		if(UVAnime == null){return;}
		if(!mResource.Mode.setting.Animation){return;}
		if(!mTaskManager.isAnimeEnable()){return;}
		if(mResource.Instance.WaitFrameRate > mUtil.getFPS()){return;}
		
		// Increments mTaskManager.avoidDupFlag once for each step that actually scrolls.
		mTaskManager.avoidDupFlag++;
		// Rect is a struct returned by value, so a new one is built from the current values; only
		// x changes, growing by UVMoveX each fixed step, for example 0, then 0.01, then 0.02 when
		// UVMoveX is 0.01.
		UVAnime.uvRect = new Rect(
			UVAnime.uvRect.x+Setting.Common.Repeatile.UVMoveX,
			UVAnime.uvRect.y,
			UVAnime.uvRect.width,
			UVAnime.uvRect.height
			);
	}
	/// <summary>
	/// Toggles the whole window, including the background panel and label created under it.
	/// </summary>
	public void SetActive(bool flag){
		cachedGameObject.SetActive(flag);
	}
}

/*
 * Builds a hidden level-up popup that shows parameter rows, each with a previous value, an arrow
 * and a next value, then reveals them with a scale animation. Initialize stores the mode, values,
 * parent, position and panel depth, then calls setFrame. setFrame builds a perf row and an atk row
 * in Chara mode, or a single max-stamina row in User mode, and leaves the popup inactive at zero
 * scale. Play fills in the next values and runs the prewarmed effect, so it must come after
 * Initialize.
 */
using System;
using UnityEngine;

public class LevelUpPopupBoxModule : mObject {
	protected PageController	controller;
	protected UIPanel	panel;
	protected GameObject	perfLabel;
	protected GameObject	atkLabel;
	protected UILabel	perfNext;
	protected UILabel	perfPrev;
	protected UILabel	atkNext;
	protected UILabel	atkPrev;
	protected UISprite	perfArrow;
	protected UISprite	atkArrow;

	//base info
	public Vector3 position;
	public Transform parent;
	/// <summary>
	/// Prewarmed in setFrame and played in Play; it scales the popup from zero to full size.
	/// </summary>
	public EffectController<Scale> effect;
	public int	depth;
	public int	perf;
	public int	atk;
	public Mode mode;
	
	public enum Mode{
		Chara,
		User,
	}
	
	public
	static
	LevelUpPopupBoxModule Initialize (Mode mode, int perf, int atk, Transform transform, Vector3 position, int depth) {
		GameObject go = new GameObject();
		LevelUpPopupBoxModule	popup = go.AddComponent<LevelUpPopupBoxModule>();
		popup.parent = transform;
		popup.position = position;
		popup.depth = depth;
		popup.perf = perf;
		popup.atk = atk;
		popup.mode = mode;
		popup.setFrame();
		return popup;
	}
	
	virtual protected
	void setFrame(){
		// The panel depth sets draw order relative to other panels.
		panel = mLayout.setPanel(gameObject,
		                         Setting.PopupBox.Design.clone
		                         .set(position)
		                         .set(parent)
		            );
		panel.depth	= depth;
		if (mode == Mode.Chara){
			//contents
			mLayout.setSprite(Setting.PopupBox.Chara.Background.clone
			                  .set(transform)
			                  .set(UIBasicSprite.Type.Sliced));
			
			perfLabel = mLayout.setObject(Setting.PopupBox.Chara.Parameter.Design.clone
			                              .set(transform));
			mLayout.setLabelWidth(Setting.PopupBox.Chara.Parameter.Subject,
			                      mLayout.setLabel(Setting.PopupBox.Chara.Parameter.Subject.clone
			                                                                              .set(Localization.Get("PerformancePoint"))
			                                                                              .set(perfLabel.transform)));
			perfPrev = mLayout.setLabel(Setting.PopupBox.Chara.Parameter.Prev.clone
			                    .set(""+perf)
			                    .set(perfLabel.transform));
			// The next value starts as "0" and is overwritten by Play, using the yellow colour
			// pair.
			perfNext = mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start,
		                                        Setting.ColorSet.Yellow.e.End,
			                    mLayout.setLabel(Setting.PopupBox.Chara.Parameter.Next.clone
			                    .set(""+0)
			                    .set(perfLabel.transform)));
			perfArrow = mLayout.setSprite(Setting.PopupBox.Chara.Parameter.Arrow.clone
		                                  .set(perfLabel.transform));
			perfArrow.transform.localEulerAngles = new Vector3(0,0,0);

			// The atk row uses the same design as the perf row, offset by the Grid setting.
			atkLabel = mLayout.setObject(Setting.PopupBox.Chara.Parameter.Design.clone
			                              .add(Setting.PopupBox.Chara.Parameter.Grid)
			                              .set(transform));
			mLayout.setLabelWidth(Setting.PopupBox.Chara.Parameter.Subject,
			                      mLayout.setLabel(Setting.PopupBox.Chara.Parameter.Subject.clone
			                                                                              .set(Localization.Get("AtkPoint"))
			                                                                              .set(atkLabel.transform)));
			atkPrev = mLayout.setLabel(Setting.PopupBox.Chara.Parameter.Prev.clone
			                                   .set(""+atk)
			                                   .set(atkLabel.transform));
			atkNext = mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start,
			                                   Setting.ColorSet.Yellow.e.End,
			                        mLayout.setLabel(Setting.PopupBox.Chara.Parameter.Next.clone
			                                         .set(""+0)
			                                         .set(atkLabel.transform)));
			atkArrow = mLayout.setSprite(Setting.PopupBox.Chara.Parameter.Arrow.clone
			                              .set(atkLabel.transform));
			atkArrow.transform.localEulerAngles = new Vector3(0,0,0);

			//effect
			//fadein
			effect = EffectController<Scale>.Prewarm(gameObject, "PopupBoxEffectFade",
			                                         new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT));
		}else{
			//User mode
			panel = mLayout.setPanel(gameObject,
			                         Setting.PopupBox.Design.clone
			                         .set(position)
			                         .set(parent)
			                         );
			panel.depth	= depth;
			//contents
			mLayout.setSprite(Setting.PopupBox.User.Background.clone
			                  .set(transform)
			                  .set(UIBasicSprite.Type.Sliced));
			
			perfLabel = mLayout.setObject(Setting.PopupBox.User.Parameter.Design.clone
			                              .set(transform));
			mLayout.setLabelWidth(Setting.PopupBox.User.Parameter.Subject,
			                      mLayout.setLabel(Setting.PopupBox.User.Parameter.Subject.clone
			                                                                              .set(Localization.Get("MaxStamina"))
			                                                                              .set(perfLabel.transform)));
			perfPrev = mLayout.setLabel(Setting.PopupBox.User.Parameter.Prev.clone
			                            .set(""+mResource.User.maxStamina)
			                            .set(perfLabel.transform));
			perfNext = mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start,
			                                    Setting.ColorSet.Yellow.e.End,
			                        mLayout.setLabel(Setting.PopupBox.User.Parameter.Next.clone
			                                         .set(""+0)
			                                         .set(perfLabel.transform)));
			perfArrow = mLayout.setSprite(Setting.PopupBox.User.Parameter.Arrow.clone
			                              .set(perfLabel.transform));
			perfArrow.transform.localEulerAngles = new Vector3(0,0,0);
			
			//effect
			//fadein
			effect = EffectController<Scale>.Prewarm(gameObject, "PopupBoxEffectFade",
			                                         new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT));
		}

		// Stays invisible and inactive until Play; the zero scale matches the effect's start
		// value.
		gameObject.transform.localScale	= Vector3.zero;
		gameObject.SetActive(false);
	}
	
	public
	void Play(int nextPerf, int nextAtk){
		if (perfNext != null)
			perfNext.text = ""+nextPerf;
		// In User mode atkNext is null, so nextAtk is ignored.
		if (atkNext != null)
			atkNext.text = ""+nextAtk;
		cachedGameObject.SetActive(true);
		// Uses the clone of the prewarmed effect, timed by Setting.PopupBox.AnimationTime.
		effect.Play(Setting.PopupBox.AnimationTime, effect.clone, EffectController.TimeResource.Time);
	}
}

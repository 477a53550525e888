/*
 * Builds and drives a header status panel in portrait or landscape layout, with a character icon,
 * a stamina gauge plus a separate gauge for negative stamina, prizm and gold counters, and a
 * recovery countdown. Initialize creates the GameObject, stores the PageController and calls
 * setFrame, which places the frame, creates a "Contents" child and calls setContents to build
 * every widget from mResource.User; reset rebuilds only that child. setPrizm, setGold and
 * setStamina animate a label from a cached value to a new one through controller.effect, then
 * store the new value as the start of the next animation. Once setShow has run, Update refreshes
 * the countdown each frame. When the charge time passes, Update sets the StaminaCure flag and
 * chains updateCharge and updateView, which add the recovered stamina, animate the gauge and clear
 * the flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Status module.
/// </summary>
public class StatusModule : mObject {
	/// <summary>
	/// The controller.
	/// </summary>
	protected PageController controller;
	/// <summary>
	/// The contents.
	/// </summary>
	protected GameObject contents;
	/// <summary>
	/// The gold label.
	/// </summary>
	protected UILabel goldLabel;
	/// <summary>
	/// The stamina label.
	/// </summary>
	protected UILabel staminaLabel;
	/// <summary>
	/// The max stamina label.
	/// </summary>
	protected UILabel maxStaminaLabel;
	/// <summary>
	/// The stamina sep.
	/// </summary>
	protected UILabel staminaSep;
	/// <summary>
	/// The prizm label.
	/// </summary>
	protected UILabel prizmLabel;
	/// <summary>
	/// The timer subject.
	/// </summary>
	protected UILabel timerSubject;
	/// <summary>
	/// The timer label.
	/// </summary>
	protected UILabel timerLabel;
	/// <summary>
	/// The status down.
	/// </summary>
	protected UILabel statusDown;
	/// <summary>
	/// The stamina bar.
	/// </summary>
	protected UISprite staminaBar;
	/// <summary>
	/// The minus stamina bar.
	/// </summary>
	protected UISprite minusStaminaBar;
	/// <summary>
	/// The gold point.
	/// </summary>
	protected int goldPoint;
	/// <summary>
	/// The prizm point.
	/// </summary>
	protected int prizmPoint;
	/// <summary>
	/// The stamina point.
	/// </summary>
	protected int staminaPoint;
	/// <summary>
	/// The max stamina point.
	/// </summary>
	protected int maxStaminaPoint;
	/// <summary>
	/// The disable flag.
	/// </summary>
	protected bool isDisable;
	/// <summary>
	/// The chara icon.
	/// </summary>
	protected CharactorIcon charaIcon;

	/// <summary>
	/// The controller must be assigned before setFrame runs, because setFrame parents the frame
	/// under controller.transform or controller.buttonLayer.transform and setContents may write
	/// controller.headerModule.
	/// </summary>
	public static StatusModule Initialize (PageController controller)
	{
		var module = new GameObject().AddComponent<StatusModule>();
		module.controller = controller;
		module.setFrame();
		return module;
	}

	public void updateCharactor ()
	{
		// Nothing is rebuilt when the current icon's ID already matches the leader's ID, so
		// repeated calls without a leader change cost nothing.
		if (charaIcon != null && charaIcon.ID == mResource.User.chara.leader.ID) {
			return;
		}

		if (charaIcon != null) {
			// The old icon is destroyed before the new one is created, so only one icon stays
			// under contents.
			UnityEngine.Object.Destroy(charaIcon.gameObject);
		}

		// Only the position differs by orientation. Both icons are parented to contents, so reset
		// also removes the icon.
		if (!mResource.Instance.scene.isLandscape) {
			charaIcon = CharactorIcon.Initialize(CharactorIcon.Type.Header, mResource.User.chara
												 , Setting.StatusInfomation.Portrate.StatusIconPosition
												 , contents.transform);
		}
		else {
			charaIcon = CharactorIcon.Initialize(CharactorIcon.Type.Header, mResource.User.chara
												 , Setting.StatusInfomation.Landscape.StatusIconPosition
												 , contents.transform);
		}
	}

	public virtual void setPrizm (int nextCount)
	{
		// Guests, or a panel whose label was never built, get no update, and prizmPoint stays
		// unchanged.
		if (mResource.User.isGuest || prizmLabel == null) {
			return;
		}

		// Starts from the cached prizmPoint, so a sequence of calls animates each time from the
		// previous target.
		setPrizm(prizmPoint, nextCount);
	}

	public virtual void setPrizm (int prevCount, int nextCount)
	{
		if (mResource.User.isGuest || prizmLabel == null) {
			return;
		}

		// Both ends pass through mUtil.range with bounds 0 and 9999999 before they are used for
		// width and animation.
		prevCount = mUtil.range(prevCount, 0, 9999999);
		nextCount = mUtil.range(nextCount, 0, 9999999);

		if (!mResource.Instance.scene.isLandscape) {
			// The label scale comes from mLayout.setLabelWidth, using the decimal text of the
			// target value and the orientation's label scale and font size. It is set before the
			// animation starts, so it is sized for the final text rather than the values in
			// between.
			prizmLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextCount
																			   , Setting.StatusInfomation.Portrate.Prizm.Label.scale
																			   , Setting.StatusInfomation.Portrate.Prizm.Label.fontStyle.size);
		}
		else {
			prizmLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextCount
																			   , Setting.StatusInfomation.Landscape.Prizm.Label.scale
																			   , Setting.StatusInfomation.Landscape.Prizm.Label.fontStyle.size);
		}

		// A clone of the PrizmCount effect is set up for prizmLabel from prevCount to nextCount
		// with no easing over CountAnimationTime. Nothing waits for it, so prizmPoint is stored at
		// once.
		controller.effect.PrizmCount.Play(Setting.StatusInfomation.CountAnimationTime
										  , controller.effect.PrizmCount.clone.set(prizmLabel, prevCount, nextCount, mTransform.EASETYPE.NONE));

		prizmPoint = nextCount;
	}

	public virtual void setGold (int nextCount)
	{
		// Same guard as setPrizm, applied to goldLabel.
		if (mResource.User.isGuest || goldLabel == null) {
			return;
		}

		// Animates from the cached goldPoint to the new amount.
		setGold(goldPoint, nextCount);
	}

	public virtual void setGold (int prevCount, int nextCount)
	{
		if (mResource.User.isGuest || goldLabel == null) {
			return;
		}

		// Gold uses the same 0 to 9999999 bounds, width sizing and unwaited count effect as prizm,
		// with GoldCount and goldPoint.
		prevCount = mUtil.range(prevCount, 0, 9999999);
		nextCount = mUtil.range(nextCount, 0, 9999999);

		if (!mResource.Instance.scene.isLandscape) {
			goldLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextCount
																			  , Setting.StatusInfomation.Portrate.Gold.Label.scale
																			  , Setting.StatusInfomation.Portrate.Gold.Label.fontStyle.size);
		}
		else {
			goldLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextCount
																			  , Setting.StatusInfomation.Landscape.Gold.Label.scale
																			  , Setting.StatusInfomation.Landscape.Gold.Label.fontStyle.size);
		}

		controller.effect.GoldCount.Play(Setting.StatusInfomation.CountAnimationTime
										 , controller.effect.GoldCount.clone.set(goldLabel, prevCount, nextCount, mTransform.EASETYPE.NONE));

		goldPoint = nextCount;
	}

	/// <summary>
	/// Sets the stamina.
	/// </summary>
	/// <param name="nextCount">Next count.</param>
	public virtual void setStamina (int nextCount)
	{
		// The same guard is repeated inside the coroutine, because that overload can also be
		// started directly.
		if (mResource.User.isGuest || staminaBar == null || staminaLabel == null || maxStaminaLabel == null) {
			return;
		}

		// Runs the animation by assigning the coroutine to mResource.Thread.main. The start values
		// are the cached staminaPoint and maxStaminaPoint, and the new maximum is taken from
		// User.maxStamina.
		mResource.Thread.main = setStamina(staminaPoint, maxStaminaPoint, nextCount, mResource.User.maxStamina);
	}

	/// <summary>
	/// Sets the stamina.
	/// </summary>
	/// <param name="prevCount">Previous count.</param>
	/// <param name="nextCount">Next count.</param>
	/// <param name="prevMaxCount">Previous max count.</param>
	/// <param name="nextMaxCount">Next max count.</param>
	public virtual IEnumerator setStamina (int prevCount, int prevMaxCount, int nextCount, int nextMaxCount)
	{
		if (mResource.User.isGuest || staminaBar == null || staminaLabel == null || maxStaminaLabel == null) {
			yield break;
		}

		// Maximums are bounded to 0..999. Counts are bounded from -200 up to their own maximum, so
		// a count can be negative but never above the maximum it is paired with.
		prevMaxCount = mUtil.range(prevMaxCount, 0, 999);
		nextMaxCount = mUtil.range(nextMaxCount, 0, 999);
		prevCount = mUtil.range(prevCount, -200, prevMaxCount);
		nextCount = mUtil.range(nextCount, -200, nextMaxCount);

		// Equal counts end the coroutine here even if the maximum changed. In that case
		// maxStaminaPoint and maxStaminaLabel keep their old values.
		if (Mathf.Abs(nextCount - prevCount) < 1) {
			yield break;
		}

		if (!mResource.Instance.scene.isLandscape) {
			staminaLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextCount
																				 , Setting.StatusInfomation.Portrate.Stamina.Label.scale
																				 , Setting.StatusInfomation.Portrate.Stamina.Label.fontStyle.size);

			// A negative starting count means maxStaminaLabel currently shows "%", so its scale is
			// reset to Vector3.one instead of being fitted to the maximum's digits.
			if (prevCount < 0) {
				maxStaminaLabel.gameObject.transform.localScale = Vector3.one;
			}
			else {
				maxStaminaLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextMaxCount
																						, Setting.StatusInfomation.Portrate.Stamina.MaxLabel.scale
																						, Setting.StatusInfomation.Portrate.Stamina.MaxLabel.fontStyle.size);
			}
		}
		else {
			staminaLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextCount
																				 , Setting.StatusInfomation.Landscape.Stamina.Label.scale
																				 , Setting.StatusInfomation.Landscape.Stamina.Label.fontStyle.size);

			if (prevCount < 0) {
				maxStaminaLabel.gameObject.transform.localScale = Vector3.one;
			}
			else {
				maxStaminaLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextMaxCount
																						, Setting.StatusInfomation.Landscape.Stamina.MaxLabel.scale
																						, Setting.StatusInfomation.Landscape.Stamina.MaxLabel.fontStyle.size);
			}
		}

		// One of four paths is chosen by the signs of the start and target counts: both negative,
		// negative to non-negative, non-negative to negative, or both non-negative. The two
		// crossing paths animate through zero in two phases and switch the gauge and labels
		// between them.
		if (prevCount < 0 && nextCount < 0) {
			maxStaminaLabel.text = "%";

			controller.effect.StaminaCount.Play(Setting.StatusInfomation.CountAnimationTime
												, controller.effect.StaminaCount.clone.set(staminaLabel, prevCount, nextCount, mTransform.EASETYPE.NONE)
												, EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

			// The negative gauge is scaled on x by (100 + mUtil.low(count, -100)) / 100. For a
			// count that mUtil.low leaves unchanged, -30 gives 0.7 and -80 gives 0.2.
			controller.effect.MoveStaminaBar.Play(minusStaminaBar.cachedGameObject
												  , minusStaminaBar.cachedTransform
												  , Setting.StatusInfomation.CountAnimationTime
												  , controller.effect.MoveStaminaBar.clone.set(new Vector3((100f + mUtil.low(prevCount, -100)) / 100f, 1f, 1f)
																							   , new Vector3((100f + mUtil.low(nextCount, -100)) / 100f, 1f, 1f)
																							   , mTransform.EASETYPE.NONE)
												  , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

			// The effects are played with EffectOption.Manual. c() is called on each of them once
			// per frame until none is playing, so the coroutine only reaches the caching step
			// after the animation ends.
			while (controller.effect.StaminaCount.isPlaying() || controller.effect.MaxStaminaCount.isPlaying() || controller.effect.MoveStaminaBar.isPlaying()) {
				controller.effect.StaminaCount.c();
				controller.effect.MaxStaminaCount.c();
				controller.effect.MoveStaminaBar.c();

				yield return null;
			}
		}
		else if (prevCount < 0 && nextCount >= 0) {
			if (prevCount < 0) {
				// Phase one counts from prevCount up to 0 and fills the negative gauge back to 1.
				// Its length is CountAnimationTime divided by |next| / |next - prev|, or the full
				// time when next is 0. For example, prev -20, next 30 and a time of 100 give 100 /
				// (30 / 50) = 166.
				controller.effect.StaminaCount.Play((int)(Setting.StatusInfomation.CountAnimationTime / (nextCount == 0 ? 1f : (float)Mathf.Abs(nextCount) / Mathf.Abs(nextCount - prevCount)))
													, controller.effect.StaminaCount.clone.set(staminaLabel, prevCount, 0, mTransform.EASETYPE.NONE)
													, EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				controller.effect.MoveStaminaBar.Play(minusStaminaBar.cachedGameObject
													  , minusStaminaBar.cachedTransform
													  , (int)(Setting.StatusInfomation.CountAnimationTime / (nextCount == 0 ? 1f : (float)Mathf.Abs(nextCount) / Mathf.Abs(nextCount - prevCount)))
													  , controller.effect.MoveStaminaBar.clone.set(new Vector3((100f + mUtil.low(prevCount, -100)) / 100f, 1f, 1f)
																								   , new Vector3(1f, 1f, 1f)
																								   , mTransform.EASETYPE.NONE)
													  , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				// This wait tests StaminaCount with chk() rather than isPlaying(), together with
				// the bar effect.
				while (controller.effect.StaminaCount.chk() || controller.effect.MoveStaminaBar.isPlaying()) {
					controller.effect.StaminaCount.c();
					controller.effect.MoveStaminaBar.c();

					yield return null;
				}
			}

			// At zero the display switches to the normal look: blue gradient, status-down label
			// hidden, positive bar and "/" separator shown, maximum text restored and re-fitted,
			// and the stamina label moved to its normal position.
			mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, staminaLabel);
			statusDown.cachedGameObject.SetActive(false);
			staminaBar.cachedGameObject.SetActive(true);
			staminaSep.cachedGameObject.SetActive(true);
			maxStaminaLabel.text = string.Empty + nextMaxCount;


			if (!mResource.Instance.scene.isLandscape) {
				maxStaminaLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextMaxCount
																						, Setting.StatusInfomation.Portrate.Stamina.MaxLabel.scale
																						, Setting.StatusInfomation.Portrate.Stamina.MaxLabel.fontStyle.size);
			}
			else {
				maxStaminaLabel.gameObject.transform.localScale = mLayout.setLabelWidth(string.Empty + nextMaxCount
																						, Setting.StatusInfomation.Landscape.Stamina.MaxLabel.scale
																						, Setting.StatusInfomation.Landscape.Stamina.MaxLabel.fontStyle.size);
			}


			if (!mResource.Instance.scene.isLandscape) {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Portrate.Stamina.Label.positionNormalize;
			}
			else {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Landscape.Stamina.Label.positionNormalize;
			}

			// A target of exactly 0 skips phase two, because phase one has already left the label
			// at 0.
			if (nextCount > 0) {
				// Phase two divides by |prev| / |next - prev| instead. With prev -20 and next 30
				// that is 100 / (20 / 50) = 250.
				controller.effect.StaminaCount.Play((int)(Setting.StatusInfomation.CountAnimationTime / ((float)Mathf.Abs(prevCount) / Mathf.Abs(nextCount - prevCount)))
													, controller.effect.StaminaCount.clone.set(staminaLabel, 0, nextCount, mTransform.EASETYPE.NONE)
													, EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				controller.effect.MaxStaminaCount.Play((int)(Setting.StatusInfomation.CountAnimationTime / ((float)Mathf.Abs(prevCount) / Mathf.Abs(nextCount - prevCount)))
													   , controller.effect.MaxStaminaCount.clone.set(maxStaminaLabel, prevMaxCount, nextMaxCount, mTransform.EASETYPE.NONE)
													   , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				// The positive bar grows from empty to next / nextMax, so 30 out of 100 ends at a
				// scale of 0.3.
				controller.effect.MoveStaminaBar.Play(staminaBar.cachedGameObject
													  , staminaBar.cachedTransform
													  , (int)(Setting.StatusInfomation.CountAnimationTime / ((float)Mathf.Abs(prevCount) / Mathf.Abs(nextCount - prevCount)))
													  , controller.effect.MoveStaminaBar.clone.set(new Vector3(0f, 1f, 1f), new Vector3((float)nextCount / (float)nextMaxCount, 1f, 1f), mTransform.EASETYPE.NONE)
													  , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				while (controller.effect.StaminaCount.isPlaying() || controller.effect.MaxStaminaCount.isPlaying() || controller.effect.MaxStaminaCount.isPlaying() || controller.effect.MoveStaminaBar.isPlaying()) {
					controller.effect.StaminaCount.c();
					controller.effect.MaxStaminaCount.c();
					controller.effect.MoveStaminaBar.c();

					yield return null;
				}
			}
		}
		else if (prevCount >= 0 && nextCount < 0) {
			// A start of exactly 0 skips phase one, since there is nothing to count down to zero.
			if (prevCount > 0) {
				// Phase one counts down to 0, animates the maximum label, and empties the positive
				// bar from prev / prevMax. With prev 30, next -20 and a time of 100, the length is
				// 100 / (20 / 50) = 250.
				controller.effect.StaminaCount.Play((int)(Setting.StatusInfomation.CountAnimationTime / ((float)Mathf.Abs(nextCount) / Mathf.Abs(nextCount - prevCount)))
													, controller.effect.StaminaCount.clone.set(staminaLabel, prevCount, 0, mTransform.EASETYPE.NONE)
													, EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				controller.effect.MaxStaminaCount.Play((int)(Setting.StatusInfomation.CountAnimationTime / ((float)Mathf.Abs(nextCount) / Mathf.Abs(nextCount - prevCount)))
													   , controller.effect.MaxStaminaCount.clone.set(maxStaminaLabel, prevMaxCount, nextMaxCount, mTransform.EASETYPE.NONE)
													   , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				controller.effect.MoveStaminaBar.Play(staminaBar.cachedGameObject
													  , staminaBar.cachedTransform
													  , (int)(Setting.StatusInfomation.CountAnimationTime / ((float)Mathf.Abs(nextCount) / Mathf.Abs(nextCount - prevCount)))
													  , controller.effect.MoveStaminaBar.clone.set(new Vector3((float)prevCount / (float)prevMaxCount, 1f, 1f), new Vector3(0f, 1f, 1f), mTransform.EASETYPE.NONE)
													  , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				while (controller.effect.StaminaCount.isPlaying() || controller.effect.MoveStaminaBar.isPlaying()) {
					controller.effect.StaminaCount.c();
					controller.effect.MoveStaminaBar.c();

					yield return null;
				}
			}

			// If any of these objects is gone by now, the coroutine ends without switching the
			// display or updating the cached counts.
			if (staminaBar.cachedGameObject == null || statusDown.cachedGameObject == null || staminaSep.cachedGameObject == null) {
				yield break;
			}

			// Past zero the display switches to the negative look: bar and separator hidden,
			// status-down label shown, red gradient, "%" in place of the maximum at unit scale,
			// and the label moved to MinusPosition.
			staminaBar.cachedGameObject.SetActive(false);
			statusDown.cachedGameObject.SetActive(true);
			staminaSep.cachedGameObject.SetActive(false);

			mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, staminaLabel);
			maxStaminaLabel.text = "%";
			maxStaminaLabel.cachedTransform.localScale = Vector3.one;

			if (!mResource.Instance.scene.isLandscape) {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Portrate.Stamina.MinusPosition;
			}
			else {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Landscape.Stamina.MinusPosition;
			}

			if (nextCount < 0) {
				// Phase two counts from 0 down to the target. A start of 0 uses the full
				// CountAnimationTime; otherwise the time is divided by |prev| / |next - prev|, for
				// example 100 / (30 / 50) = 166.
				controller.effect.StaminaCount.Play((int)(Setting.StatusInfomation.CountAnimationTime / (prevCount == 0 ? 1f : (float)Mathf.Abs(prevCount) / Mathf.Abs(nextCount - prevCount)))
													, controller.effect.StaminaCount.clone.set(staminaLabel, 0, nextCount, mTransform.EASETYPE.NONE)
													, EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				// The negative gauge shrinks from full to (100 + mUtil.low(next, -100)) / 100, for
				// example 0.8 for -20.
				controller.effect.MoveStaminaBar.Play(minusStaminaBar.cachedGameObject
													  , minusStaminaBar.cachedTransform
													  , (int)(Setting.StatusInfomation.CountAnimationTime / (prevCount == 0 ? 1f : (float)Mathf.Abs(prevCount) / Mathf.Abs(nextCount - prevCount)))
													  , controller.effect.MoveStaminaBar.clone.set(new Vector3(1f, 1f, 1f), new Vector3((100f + mUtil.low(nextCount, -100)) / 100f, 1f, 1f), mTransform.EASETYPE.NONE)
													  , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

				while (controller.effect.StaminaCount.isPlaying() || controller.effect.MaxStaminaCount.isPlaying() || controller.effect.MoveStaminaBar.isPlaying()) {
					controller.effect.StaminaCount.c();
					controller.effect.MaxStaminaCount.c();
					controller.effect.MoveStaminaBar.c();

					yield return null;
				}
			}
		}
		else {
			// When both counts are non-negative, the maximum text is set directly before its count
			// effect runs from the old maximum to the new one.
			maxStaminaLabel.text = string.Empty + nextMaxCount;

			controller.effect.StaminaCount.Play(Setting.StatusInfomation.CountAnimationTime
												, controller.effect.StaminaCount.clone.set(staminaLabel, prevCount, nextCount, mTransform.EASETYPE.NONE)
												, EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

			controller.effect.MaxStaminaCount.Play(Setting.StatusInfomation.CountAnimationTime
												   , controller.effect.MaxStaminaCount.clone.set(maxStaminaLabel, prevMaxCount, nextMaxCount, mTransform.EASETYPE.NONE)
												   , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

			// The bar moves between the two ratios, so 40/100 to 60/100 goes from 0.4 to 0.6 on x.
			controller.effect.MoveStaminaBar.Play(staminaBar.cachedGameObject
												  , staminaBar.cachedTransform
												  , Setting.StatusInfomation.CountAnimationTime
												  , controller.effect.MoveStaminaBar.clone.set(new Vector3((float)prevCount / (float)prevMaxCount, 1f, 1f), new Vector3((float)nextCount / (float)nextMaxCount, 1f, 1f), mTransform.EASETYPE.NONE)
												  , EffectController.TimeResource.Time, EffectController.EffectOption.Manual);

			while (controller.effect.StaminaCount.isPlaying() || controller.effect.MaxStaminaCount.isPlaying() || controller.effect.MoveStaminaBar.isPlaying()) {
				controller.effect.StaminaCount.c();
				controller.effect.MaxStaminaCount.c();
				controller.effect.MoveStaminaBar.c();

				yield return null;
			}
		}

		// These caches are reached only when the coroutine runs to the end. Every early exit
		// leaves the previous values as the start of the next call.
		staminaPoint = nextCount;
		maxStaminaPoint = nextMaxCount;
	}

	/// <summary>
	/// Updates the equipment.
	/// </summary>
	public void updateEquipment ()
	{
		// Only the character icon is refreshed, through the same leader-ID check.
		updateCharactor();
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public virtual void reset ()
	{
		// Only the "Contents" child is replaced. The frame object and its position stay as
		// setFrame left them.
		UnityEngine.Object.Destroy(contents.gameObject);

		contents = mLayout.setObject("Contents", transform);
		// setContents re-reads prizmPoint and goldPoint from the user, but staminaPoint and
		// maxStaminaPoint keep whatever the last completed setStamina stored.
		setContents();
	}

	/// <summary>
	/// Sets the frame.
	/// </summary>
	protected virtual void setFrame ()
	{
		// Portrait hangs the frame under the controller itself, while landscape hangs it under the
		// controller's button layer.
		if (!mResource.Instance.scene.isLandscape) {
			mLayout.setObject(gameObject, Setting.StatusInfomation.Portrate.Design.clone.set(controller.transform));
		}
		else {
			mLayout.setObject(gameObject, Setting.StatusInfomation.Landscape.Design.clone.set(controller.buttonLayer.transform));
		}

		contents = mLayout.setObject("Contents", transform);

		// Stamina caches are seeded before the widgets are built, so the first setStamina animates
		// from the values shown at construction.
		staminaPoint = mResource.User.stamina;
		maxStaminaPoint = mResource.User.maxStamina;

		setContents();
	}

	/// <summary>
	/// Sets the contents.
	/// </summary>
	protected virtual void setContents ()
	{
		if (!mResource.Instance.scene.isLandscape) {
			charaIcon = CharactorIcon.Initialize(CharactorIcon.Type.Header, mResource.User.chara
												 , Setting.StatusInfomation.Portrate.StatusIconPosition
												 , contents.transform);

			// chargeTime is read as Unix time. The initial label shows hours:minutes of the time
			// left, while Update later rewrites it as minutes:seconds.
			TimeSpan timer = mUtil.UnixTime2DateTime(mResource.User.chargeTime) - DateTime.UtcNow;

			mLayout.setSprite(Setting.StatusInfomation.Portrate.Stamina.GageBG.clone.set(contents.transform)
							  .set(UIBasicSprite.Type.Tiled));

			// staminaBar and minusStaminaBar show their fill through their x scale, which the code
			// sets directly here and through MoveStaminaBar in setStamina.
			staminaBar = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile
													, mLayout.setSprite(Setting.StatusInfomation.Portrate.Stamina.GageFG.clone.set(contents.transform)));

			minusStaminaBar = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile
														 , mLayout.setSprite(Setting.StatusInfomation.Portrate.Stamina.GageFGMinus.clone.set(contents.transform)));

			mLayout.setLabel(Setting.StatusInfomation.Portrate.Stamina.Subject.clone.set("STAMINA").set(contents.transform));

			staminaLabel = mLayout.setLabelWidth(1f
												 , Setting.StatusInfomation.Portrate.Stamina.Label
												 , mLayout.setLabel(Setting.StatusInfomation.Portrate.Stamina.Label.clone
																	.set(string.Empty + mResource.User.stamina)
																	.set(contents.transform)));

			staminaSep = mLayout.setLabel(Setting.StatusInfomation.Portrate.Stamina.Sep.clone
										  .set("/")
										  .set(contents.transform));

			maxStaminaLabel = mLayout.setLabelWidth(1f
													, Setting.StatusInfomation.Portrate.Stamina.MaxLabel
													, mLayout.setLabel(Setting.StatusInfomation.Portrate.Stamina.MaxLabel.clone
																	   .set(string.Empty + mResource.User.maxStamina)
																	   .set(contents.transform)));

			timerSubject = mLayout.setLabel(Setting.StatusInfomation.Portrate.Stamina.TimerSubject.clone
											.set(Localization.Get("TillCure"))
											.set(contents.transform));

			timerLabel = mLayout.setLabel(Setting.StatusInfomation.Portrate.Stamina.Timer.clone
										  .set(string.Format("{0:D2}:{1:D2}",
															 timer.Hours,
															 timer.Minutes))
										  .set(contents.transform));

			statusDown = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Portrate.Stamina.StatusDown
											   , mLayout.setLabel(Setting.StatusInfomation.Portrate.Stamina.StatusDown.clone
																  .set(Localization.Get("StatusDown"))
																  .set(contents.transform)));

			// For non-negative stamina the bar is scaled by stamina / maxStamina, so 40 of 100
			// gives 0.4. Negative stamina instead hides the bar and scales the negative gauge by
			// (100 + stamina) / 100, so -30 gives 0.7.
			if (mResource.User.stamina >= 0) {
				mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, staminaLabel);
				staminaBar.transform.localScale = new Vector3((float)mResource.User.stamina / (float)mResource.User.maxStamina, 1f, 1f);

				statusDown.cachedGameObject.SetActive(false);
				staminaSep.cachedGameObject.SetActive(true);
			}
			else {
				mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, staminaLabel);
				maxStaminaLabel.text = "%";
				maxStaminaLabel.cachedTransform.localScale = Vector3.one;
				staminaBar.cachedGameObject.SetActive(false);
				minusStaminaBar.transform.localScale = new Vector3((100f + mResource.User.stamina) / 100f, 1f, 1f);

				staminaSep.cachedGameObject.SetActive(false);
				statusDown.cachedGameObject.SetActive(true);
			}

			// The label position is chosen by the same sign test as the colours, matching the
			// positions setStamina uses when it crosses zero.
			if (mResource.User.stamina >= 0) {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Portrate.Stamina.Label.positionNormalize;
			}
			else {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Portrate.Stamina.MinusPosition;
			}

			// Each tutorial button gets fixed offsets and sizes for this layout and is parented to
			// the module's own transform rather than contents.
			TutorialButton.Initialize(Localization.Get("ThisIsStamina"), new Vector3(-80f, -100f, 0f), new Vector3(620f, 90f ,0f), transform, new Vector3(90f, 40f, 0f));

			mLayout.setSprite(Setting.StatusInfomation.Portrate.Prizm.Icon.clone.set(contents.transform));

			prizmLabel = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Portrate.Prizm.Label
											   , mLayout.setLabel(Setting.StatusInfomation.Portrate.Prizm.Label.clone
																  .set(string.Empty + (mResource.User.prizm_free + mResource.User.prizm_charge))
																  .set(contents.transform)));

			TutorialButton.Initialize(Localization.Get("ThisIsPrizm"), new Vector3(-100f, -100f, 0f), new Vector3(280f, 64f ,0f), transform, new Vector3(260f, -52f, 0f));

			mLayout.setSprite(Setting.StatusInfomation.Portrate.Gold.Icon.clone.set(contents.transform));
			goldLabel = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Portrate.Gold.Label
											  , mLayout.setLabel(Setting.StatusInfomation.Portrate.Gold.Label.clone
																 .set(string.Empty + mResource.User.gold)
																 .set(contents.transform)));

			TutorialButton.Initialize(Localization.Get("ThisIsGold"), new Vector3(10f, -100f, 0f), new Vector3(330f, 64f ,0f), transform, new Vector3(-50f, -52f, 0f));


			// The caches match the text just built, so the next setPrizm or setGold animates from
			// the shown value and Update sees no difference.
			prizmPoint = mResource.User.prizm_free + mResource.User.prizm_charge;
			goldPoint = mResource.User.gold;

			// 横線
			mLayout.setSprite(Setting.StatusInfomation.Portrate.Line01.clone
							  .set(contents.transform)
							  .set(UIBasicSprite.Type.Tiled));

			mLayout.setSprite(Setting.StatusInfomation.Portrate.Line02.clone
							  .set(contents.transform)
							  .set(UIBasicSprite.Type.Tiled));
		}
		else {
			// Landscape builds the same widgets in a different order, adding a background and
			// three divider sprites, the second one rotated 90 degrees.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile
									   , mLayout.setSprite(Setting.StatusInfomation.Landscape.Background.clone.set(contents.transform)));

			charaIcon = CharactorIcon.Initialize(CharactorIcon.Type.Header, mResource.User.chara
												 , Setting.StatusInfomation.Landscape.StatusIconPosition
												 , contents.transform);

			TimeSpan timer = mUtil.UnixTime2DateTime(mResource.User.chargeTime) - DateTime.UtcNow;

			mLayout.setSprite(Setting.StatusInfomation.Landscape.Stamina.GageBG.clone.set(contents.transform)
							  .set(UIBasicSprite.Type.Tiled));

			staminaBar = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile
													, mLayout.setSprite(Setting.StatusInfomation.Landscape.Stamina.GageFG.clone.set(contents.transform)));

			minusStaminaBar = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile
														 , mLayout.setSprite(Setting.StatusInfomation.Landscape.Stamina.GageFGMinus.clone.set(contents.transform)));

			// The subject text carries a newline, so the landscape caption spans two lines.
			mLayout.setLabel(Setting.StatusInfomation.Landscape.Stamina.Subject.clone.set("STA\nMINA").set(contents.transform));

			staminaLabel = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Landscape.Stamina.Label
												 , mLayout.setLabel(Setting.StatusInfomation.Landscape.Stamina.Label.clone.set(string.Empty + mResource.User.stamina).set(contents.transform)));

			// This blue gradient is overwritten by the sign check below whenever stamina is
			// negative.
			mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, staminaLabel);

			staminaSep = mLayout.setLabel(Setting.StatusInfomation.Landscape.Stamina.Sep.clone.set("/").set(contents.transform));

			maxStaminaLabel = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Landscape.Stamina.MaxLabel
													, mLayout.setLabel(Setting.StatusInfomation.Landscape.Stamina.MaxLabel.clone.set(string.Empty + mResource.User.maxStamina).set(contents.transform)));

			timerSubject = mLayout.setLabel(Setting.StatusInfomation.Landscape.Stamina.TimerSubject.clone.set(Localization.Get("TillCure")).set(contents.transform));

			timerLabel = mLayout.setLabel(Setting.StatusInfomation.Landscape.Stamina.Timer.clone
										  .set(string.Format("{0:D2}:{1:D2}", timer.Hours, timer.Minutes))
										  .set(contents.transform));

			statusDown = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Landscape.Stamina.StatusDown
											   , mLayout.setLabel(Setting.StatusInfomation.Landscape.Stamina.StatusDown.clone.set(Localization.Get("StatusDown")).set(contents.transform)));

			if (mResource.User.stamina >= 0) {
				mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, staminaLabel);
				staminaBar.transform.localScale = new Vector3((float)mResource.User.stamina / (float)mResource.User.maxStamina, 1f, 1f);

				staminaSep.cachedGameObject.SetActive(true);
				statusDown.cachedGameObject.SetActive(false);
			}
			else {
				mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, staminaLabel);
				maxStaminaLabel.text = "%";
				maxStaminaLabel.cachedTransform.localScale = Vector3.one;
				staminaBar.cachedGameObject.SetActive(false);
				minusStaminaBar.transform.localScale = new Vector3((100f + mResource.User.stamina) / 100f, 1f, 1f);

				statusDown.cachedGameObject.SetActive(true);
				staminaSep.cachedGameObject.SetActive(false);
			}

			if (mResource.User.stamina >= 0) {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Landscape.Stamina.Label.positionNormalize;
			}
			else {
				staminaLabel.cachedGameObject.transform.localPosition = Setting.StatusInfomation.Landscape.Stamina.MinusPosition;
			}

			TutorialButton.Initialize(Localization.Get("ThisIsStamina"), new Vector3(-80f, 200f, 0f), new Vector3(300f, 115f ,0f), transform, new Vector3(10f, -10f, 0f));

			mLayout.setSprite(Setting.StatusInfomation.Landscape.Prizm.Icon.clone.set(contents.transform));

			prizmLabel = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Landscape.Prizm.Label
											   , mLayout.setLabel(Setting.StatusInfomation.Landscape.Prizm.Label.clone
																  .set(string.Empty + (mResource.User.prizm_free + mResource.User.prizm_charge))
																  .set(contents.transform)));

			TutorialButton.Initialize(Localization.Get("ThisIsPrizm"), new Vector3(-80f, 300f, 0f), new Vector3(300f, 64f, 0f), transform, new Vector3(10f, -100f, 0f));

			mLayout.setSprite(Setting.StatusInfomation.Landscape.Gold.Icon.clone.set(contents.transform));
			goldLabel = mLayout.setLabelWidth(1f, Setting.StatusInfomation.Landscape.Gold.Label
											  , mLayout.setLabel(Setting.StatusInfomation.Landscape.Gold.Label.clone
																 .set(string.Empty + mResource.User.gold)
																 .set(contents.transform)));

			TutorialButton.Initialize(Localization.Get("ThisIsGold"), new Vector3(-80f, 300f, 0f), new Vector3(300f, 64f, 0f), transform, new Vector3(10f, -165f, 0f));

			prizmPoint = mResource.User.prizm_free + mResource.User.prizm_charge;
			goldPoint = mResource.User.gold;

			// 横線
			mLayout.setSprite(Setting.StatusInfomation.Landscape.Line01.clone
							  .set(contents.transform)
							  .set(UIBasicSprite.Type.Tiled));

			mLayout.setSpriteAttribute(mLayout.SpriteType.None
									   , UIBasicSprite.Flip.Nothing
									   , new Vector3(0f, 0f, 90f)
				, mLayout.setSprite(Setting.StatusInfomation.Landscape.Line02.clone
										.set(contents.transform)
										.set(UIBasicSprite.Type.Tiled)));

			mLayout.setSprite(Setting.StatusInfomation.Landscape.Line03.clone
							  .set(contents.transform)
							  .set(UIBasicSprite.Type.Tiled));

			// In landscape the user-name label is created here and stored on
			// controller.headerModule, and guests get none.
			if (!mResource.User.isGuest) {
				controller.headerModule.userName = mLayout.setLabel(Setting.StatusInfomation.Landscape.UserLabel.clone
																	 .set(mResource.User.name)
																	 .set(contents.transform));
			}
		}

		// Guests never see the recovery timer; Update also returns early for them.
		if (mResource.User.isGuest) {
			timerLabel.cachedGameObject.SetActive(false);
			timerSubject.cachedGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the show.
	/// </summary>
	public virtual void setShow ()
	{
		// Started is what lets Update run at all, so until setShow is called the countdown and
		// prizm sync stay idle. Later calls have no effect.
		if (Started) {
			return;
		}

		Started = true;
	}

	/// <summary>
	/// Sets the disable.
	/// </summary>
	public void setDisable ()
	{
		// Only the isDisable flag is set; nothing in this class reads it.
		isDisable = true;
	}

	/// <summary>
	/// Sets the enable.
	/// </summary>
	public void setEnable ()
	{
		isDisable = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		if (!Started) {
			return;
		}

		// Guests, and panels whose timer label is missing or destroyed, skip all per-frame work,
		// including the prizm sync.
		if (mResource.User.isGuest || timerLabel == null || timerLabel.gameObject == null) {
			return;
		}

		long nowTime = mUtil.DateTime2UnixTime(DateTime.UtcNow);
		// Once the charge time has passed, the StaminaCure flag is set before updateCharge is
		// queued on mResource.Thread.load. The flag keeps the following frames from queuing it
		// again until updateView clears it.
		if ((mResource.User.chargeTime - nowTime) <= 0 && !mResource.Status.chk(Setting.Flag.Process.StaminaCure)) {
			mResource.Status.set(Setting.Flag.Process.StaminaCure);

			mResource.Thread.load = updateCharge(nowTime);
		}

		TimeSpan timer = mUtil.UnixTime2DateTime(mResource.User.chargeTime) - DateTime.UtcNow;

		// At full stamina the countdown is blanked and its caption hidden.
		if (mResource.User.stamina >= mResource.User.maxStamina) {
			timerLabel.text = string.Empty;
			timerSubject.cachedGameObject.SetActive(false);
		}
		else {
			// Only the Minutes and Seconds parts of the TimeSpan are shown, each passed through
			// mUtil.low with 0. A remaining 1h05m30s therefore reads "05:30".
			timerLabel.text = string.Format("{0:D2}:{1:D2}", mUtil.low(timer.Minutes, 0), mUtil.low(timer.Seconds, 0));
			timerSubject.cachedGameObject.SetActive(true);
		}

		// A prizm total changed elsewhere is copied straight to the label without the count
		// animation.
		if (prizmPoint != mResource.User.prizm_free + mResource.User.prizm_charge) {
			prizmPoint = mResource.User.prizm_free + mResource.User.prizm_charge;

			if (prizmLabel != null) {
				prizmLabel.text = string.Empty + prizmPoint;
			}
		}
	}

	public IEnumerator updateCharge (long nowTime)
	{
		try {
			// Catches up every recovery step already due. With chargeTime 700 seconds behind
			// nowTime and cureStaminaTime 300, the loop runs three times, moves chargeTime 200
			// seconds ahead and adds cureStamina three times.
			while ((mResource.User.chargeTime - nowTime) <= 0) {
				mResource.User.chargeTime += mResource.User.cureStaminaTime;
				// Each step is bounded to -200..maxStamina, so recovery never pushes stamina past
				// the maximum.
				mResource.User.stamina = mUtil.range(mResource.User.stamina + mResource.User.cureStamina, -200, mResource.User.maxStamina);
			}
		}
		catch (Exception e) {
			// On an exception the coroutine stops here without starting updateView. The
			// StaminaCure flag set in Update then stays set, so Update queues no further charge.
			Debug.Log(e.Message);

			yield break;
		}

		// The display update is handed to mResource.Thread.main after the stamina values have been
		// updated.
		mResource.Thread.main = updateView();
	}

	public IEnumerator updateView ()
	{
		// If the labels are gone, the coroutine ends here and the StaminaCure flag is not cleared.
		if (timerLabel == null || timerSubject.cachedGameObject == null) {
			yield break;
		}

		// setStamina(int) starts its own coroutine through mResource.Thread.main and returns at
		// once, so the timer text below is updated without waiting for the gauge animation.
		setStamina(mResource.User.stamina);

		TimeSpan timer = mUtil.UnixTime2DateTime(mResource.User.chargeTime) - DateTime.UtcNow;

		if (mResource.User.stamina >= mResource.User.maxStamina) {
			timerLabel.text = string.Empty;
			timerSubject.cachedGameObject.SetActive(false);
		}
		else {
			timerLabel.text = string.Format("{0:D2}:{1:D2}", mUtil.low(timer.Minutes, 0), mUtil.low(timer.Seconds, 0));
			timerSubject.cachedGameObject.SetActive(true);
		}

		// Clearing the flag lets Update queue the next updateCharge once chargeTime passes again.
		mResource.Status.unset(Setting.Flag.Process.StaminaCure);
	}
}

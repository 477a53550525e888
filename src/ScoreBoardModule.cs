/*
 * Builds a score board under a given parent, choosing a portrait or landscape layout from the
 * scene settings: a masked panel, a board object and three touch circles, each with a prewarmed
 * scale effect. Initialize creates the object and runs setFrame before returning it. The mask
 * stays disabled until setShow is called. touch and touchScore play a circle's effect after
 * waiting a frame or two; touchScore finds the circle from a score entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;

public class ScoreBoardModule : mObject
{

	public GameController controller;

	public Transform parent;
	public GameObject panel;
	public SpriteMask mask;
	public GameObject board;
	public Transform boardTransform;

	public SpriteRenderer[] touchCircle;
	public EffectController<Scale>[] touchEffect;
	public EffectController<Fade>[] touchAppear;
	public SpriteRenderer[] touchLabel;

	public string ModuleName = "ScoreBoardModule";

	/// <summary>
	/// Creates a bare GameObject, attaches this component and sets controller and parent before
	/// setFrame, because setFrame reads parent when placing the panel.
	/// </summary>
	public static ScoreBoardModule Initialize(Transform transform, GameController controller)
	{
		GameObject obj = new GameObject();

		ScoreBoardModule instance = obj.AddComponent<ScoreBoardModule>();
		instance.controller = controller;
		instance.parent = transform;
		instance.setFrame();

		return instance;
	}

	public virtual void setFrame()
	{

		// The two branches read from different settings groups. Only the landscape branch creates
		// touchLabel, and it fills it only in SmartTVBox mode, so elsewhere that array is null or
		// holds null entries.
		if (!mResource.Instance.scene.isLandscape)
		{

			panel = mLayout.setObject(this.gameObject, Setting.Game.ScoreBoard.Design.clone
			.set(ModuleName)
			.set(parent)
			);
			mask = panel.AddComponent<SpriteMask>();
			// The cast to Vector2 drops the z of the clip scale.
			mask.size = (Vector2)(Setting.Game.ScoreBoard.Clip.scale);

			board = mLayout.setObject(Setting.Game.ScoreBoard.Board.clone
			.set(this.transform)
			);
			boardTransform = board.transform;

			transform.localEulerAngles = Setting.Game.ScoreBoard.ThreeDAngle;
			transform.localPosition = Setting.Game.ScoreBoard.ThreeDPosition;

			touchCircle = new SpriteRenderer[3];
			touchEffect = new EffectController<Scale>[3];
			for (int i = 0; i < 3; i++)
			{

				// Each circle is offset by its index times Grid, so circle 2 sits two grid steps
				// from circle 0 before its own position is applied.
				touchCircle[i] = mLayout.set2D(Setting.Game.ScoreBoard.Touch.clone
				.add((float)i * Setting.Game.ScoreBoard.Grid)
				.set(Setting.Game.ScoreBoard.TouchPosition[i])
				.set(new mScale(Setting.Game.ScoreBoard.TouchScale[i]))
				.set(this.transform)
				);
				touchCircle[i].transform.localEulerAngles = Vector3.zero;

				// The effect runs from the circle's scale with y tripled to its set scale, easing
				// QUAD_IN. For a scale of (0.5, 0.5), it starts at (0.5, 1.5, 1) and shrinks back.
				touchEffect[i] = EffectController<Scale>.Prewarm(touchCircle[i].gameObject, "TouchCircleEffect", new Scale(new Vector3(Setting.Game.ScoreBoard.TouchScale[i].x, Setting.Game.ScoreBoard.TouchScale[i].y * 3f, 1f), Setting.Game.ScoreBoard.TouchScale[i], mTransform.EASETYPE.QUAD_IN));

			}
		}
		else
		{

			panel = mLayout.setObject(this.gameObject, Setting.Game.ScoreBoardLandscape.Design.clone
			.set(ModuleName)
			.set(parent)
			);
			mask = panel.AddComponent<SpriteMask>();
			mask.size = (Vector2)(Setting.Game.ScoreBoardLandscape.Clip.scale);

			board = mLayout.setObject(Setting.Game.ScoreBoardLandscape.Board.clone
			.set(this.transform)
			);
			boardTransform = board.transform;

			transform.localEulerAngles = Setting.Game.ScoreBoardLandscape.ThreeDAngle;
			transform.localPosition = Setting.Game.ScoreBoardLandscape.ThreeDPosition;

			touchLabel = new SpriteRenderer[3];
			touchCircle = new SpriteRenderer[3];
			touchEffect = new EffectController<Scale>[3];
			for (int i = 0; i < 3; i++)
			{

				if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox)
				{
					// In SmartTVBox mode the labels take their sprite and position from the
					// portrait ScoreBoard settings, not the landscape ones.
					touchLabel[i] = mLayout.set2D(Setting.Game.ScoreBoard.TouchLabel.clone
					.set(Setting.Game.ScoreBoard.TouchLabelSprite[i])
					.add(Setting.Game.ScoreBoard.TouchPosition[i])
					.set(this.transform)
					);
					touchLabel[i].sprite = Utility.mAtlas.Get(Setting.Game.ScoreBoard.TouchLabel.resource, Setting.Game.ScoreBoard.TouchLabelSprite[i]);
					touchLabel[i].transform.localEulerAngles = Vector3.zero;
				}

				touchCircle[i] = mLayout.set2D(Setting.Game.ScoreBoardLandscape.Touch.clone
				.add((float)i * Setting.Game.ScoreBoardLandscape.Grid)
				.set(Setting.Game.ScoreBoardLandscape.TouchPosition[i])
				.set(new mScale(Setting.Game.ScoreBoardLandscape.TouchScale[i]))
				.set(this.transform)
				);
				touchCircle[i].transform.localEulerAngles = Vector3.zero;

				touchEffect[i] = EffectController<Scale>.Prewarm(touchCircle[i].gameObject, "TouchCircleEffect", new Scale(new Vector3(Setting.Game.ScoreBoardLandscape.TouchScale[i].x, Setting.Game.ScoreBoardLandscape.TouchScale[i].y * 3f, 1f), Setting.Game.ScoreBoardLandscape.TouchScale[i], mTransform.EASETYPE.QUAD_IN));
				touchCircle[i].sortingOrder = 6;
			}
		}
		// Keeps the mask off until setShow, so the panel is not clipped right after it is built.
		mask.enabled = false;
		Started = true;
	}

	public void setShow()
	{
		// Guards against calls made before setFrame has created the mask.
		if (mask == null)
			return;
		var meshRenderer = mask.GetComponent<MeshRenderer>();
		// Puts the mask's renderer behind the touch circles, which use sortingOrder 6 in
		// landscape.
		meshRenderer.sortingOrder = -5;
		meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		meshRenderer.receiveShadows = false;
		meshRenderer.useLightProbes = false;
		meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		mask.enabled = true;
	}
	public void ClickHereStart()
	{
	}
	public IEnumerator ClickHere(int i)
	{
		yield return null;
	}

	public void stop()
	{

	}

	public IEnumerator fadeOut()
	{
		yield return null;
	}

	public IEnumerator touch(int number)
	{
		yield return null;
		// number must be 0 to 2. Both layouts use the portrait AnimationTime.
		touchEffect[number].Play((long)Setting.Game.ScoreBoard.AnimationTime, touchEffect[number].clone);
	}

	public IEnumerator touchScore(int n)
	{
		yield return null;
		yield return null;

		// Skips the effect if the controller stopped during the two frames already waited.
		if (controller.retiredStop)
		{
			yield break;
		}
		// LocationNumber counts from one, so location 1 plays touchEffect[0]. Values outside 1 to
		// 3 fall outside the array.
		touchEffect[mResource.Game.me.score.mdata[n].LocationNumber - 1].Play((long)Setting.Game.ScoreBoard.AnimationTime, touchEffect[mResource.Game.me.score.mdata[n].LocationNumber - 1].clone);
		yield return -1;
	}
}

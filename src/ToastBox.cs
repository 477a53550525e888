/*
 * Shows a short popup message that scales in, stays for a set wait, scales out and hides.
 * Initialize builds the hidden panel, label, tiled background and a manually driven scale effect,
 * and show restarts the sequence with new text.
 */
using UnityEngine;
using System.Collections;

public class ToastBox : mObject
{
	private UIPanel panel;
	private string text;
	private UILabel label;
	private Transform parent;
	private EffectController<Scale> anime;

	public static ToastBox Initialize(Transform transform)
	{
		var obj = new GameObject();
		var script = obj.AddComponent<ToastBox>();
		script.parent = transform;
		script.setFrame();
		return script;
	}

	protected virtual void setFrame()
	{
		panel = mLayout.setPanel
			(
			 gameObject,
			 Setting.ToastBox.Design.clone
			 .set(parent)
			 .set(false)
			);

		// Landscape scenes move the panel to the landscape position; otherwise the design's
		// placement is kept.
		if(mResource.Instance.scene.isLandscape)
		{
			panel.transform.localPosition = mLayout.align(Setting.ToastBox.LandscapePosition);
		}

		label = mLayout.setLabelWidth
			(
			 1.0f,
			 Setting.ToastBox.Label,
			 mLayout.setLabel
			 (
			  Setting.ToastBox.Label.clone
			  .set(Localization.Get(string.Empty))
			  .set(panel.transform)
			 )
			);

		mLayout.setSpriteAttribute
			(
			 mLayout.SpriteType.TileTileTile,
			 mLayout.setSprite
			 (
			  Setting.ToastBox.Background.clone
			  .set(panel.transform)
			 )
			);

		anime = EffectController<Scale>.Prewarm
			(
			 gameObject,
			 "ToastOpen",
			 new Scale
			 (
			  Vector3.zero,
			  Vector3.one,
			  mTransform.EASETYPE.BACK_OUT
			 ),
			 EffectController.EffectOption.Manual
			);

		panel.gameObject.SetActive(false);
	}

	public void show(string text)
	{
		// A new message pauses the effect, stops the running sequence and resets the scale to
		// zero, so a toast shown mid-animation starts over instead of overlapping.
		anime.OnPlayPause();
		panel.cachedGameObject.SetActive(false);
		panel.cachedTransform.localScale = Vector3.zero;
		label.text = text;
		panel.cachedGameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(showProcess());
	}

	IEnumerator showProcess()
	{
		anime.Play(Setting.ToastBox.AnimationTime, anime.clone.set(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT));

		// Yields once per frame until the effect reports that it has finished.
		while(anime.next)
		{
			yield return null;
		}
		yield return Setting.ToastBox.WaitTime;

		anime.Play(Setting.ToastBox.AnimationTime, anime.clone.set(Vector3.one, Vector3.zero, mTransform.EASETYPE.BACK_OUT));

		while(anime.next)
		{
			yield return null;
		}
		panel.cachedGameObject.SetActive(false);
	}

}

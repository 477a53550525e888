/*
 * Gates a UI button each frame. It is enabled only while every listed status is set, and kept off
 * during animation when animeOff is on. Pressing shifts the button's parent by
 * Setting.Page.PressedMove and releasing shifts it back; the optional audio clip plays on release.
 */
using System.Collections.Generic;
using UnityEngine;

public class mWatchButton : MonoBehaviour
{
	private UIButton target;
	private List<string> list;
	private string audioClip;
	private bool animeOff;
	private GameObject parent;
	private Transform pTrans;

	public void init()
	{
		target = null;
	}

	public void init(UIButton obj, List<string> list, bool animeOff)
	{
		init(obj, null, list, animeOff);
	}

	public void init(UIButton obj, string audioClip, List<string> list, bool animeOff)
	{
		this.audioClip = audioClip;
		target = obj;
		this.list = list;
		this.animeOff = animeOff;
		if (target != null)
		{
			parent = target.transform.parent.gameObject;
			pTrans = parent.transform;
		}
	}

	private void Update()
	{
		// With no target or an empty list, the button keeps whatever enabled state it already had.
		if (target == null || list == null || list.Count < 1)
		{
			return;
		}
		if (animeOff && mResource.Status.anime())
		{
			target.enabled = false;
			return;
		}
		bool allSet = true;
		foreach (string status in list)
		{
			if (!mResource.Status.chk(status))
			{
				allSet = false;
			}
		}
		if (allSet && list.Count > 0)
		{
			target.enabled = true;
		}
		else
		{
			target.enabled = false;
		}
	}

	private void OnPress(bool isDown)
	{
		// Sound plays only on release, and only if the last Update left the button enabled.
		if (!isDown && audioClip != null && target.enabled)
		{
			mResource.Audio.audioPlay(audioClip);
		}
		if (isDown)
		{
			if (parent != null)
			{
				pTrans.localPosition += Setting.Page.PressedMove;
			}
		}
		else if (parent != null)
		{
			pTrans.localPosition -= Setting.Page.PressedMove;
		}
	}
}

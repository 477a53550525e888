/*
 * Gates a UI input each frame. It is enabled when at least one listed status is set, unlike the
 * button watcher, which needs all of them, and it is forced off during animation when animeOff is
 * on. Release plays the optional audio clip if the input is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class mWatchInput : MonoBehaviour
{
	private UIInput target;
	private List<string> list;
	private string audioClip;
	private bool animeOff;

	public void init()
	{
		target = null;
	}

	public void init(UIInput obj, List<string> list, bool animeOff)
	{
		init(obj, null, list, animeOff);
	}

	public void init(UIInput obj, string audioClip, List<string> list, bool animeOff)
	{
		this.audioClip = audioClip;
		target = obj;
		this.list = list;
		this.animeOff = animeOff;
	}

	private void Update()
	{
		if (target == null || list == null || list.Count < 1)
		{
			return;
		}
		if (animeOff && mResource.Status.anime())
		{
			target.enabled = false;
			return;
		}
		// The loop stops at the first status that is set.
		bool anySet = false;
		foreach (string status in list)
		{
			if (mResource.Status.chk(status))
			{
				anySet = true;
				break;
			}
		}
		if (anySet)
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
		if (!isDown && audioClip != null && target.enabled)
		{
			mResource.Audio.audioPlay(audioClip);
		}
	}
}

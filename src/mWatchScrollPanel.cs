/*
 * Switches the scroll view behind a drag handle on or off each frame. It is on when any listed
 * status is set, and off otherwise or during animation when animeOff is on. An unset target or an
 * empty list leaves it untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class mWatchScrollPanel : MonoBehaviour
{
	private UIDragScrollView target;
	private List<string> list;
	private bool animeOff;

	public void init()
	{
		target = null;
	}

	public void init(UIDragScrollView obj, List<string> list, bool animeOff)
	{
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
			target.scrollView.enabled = false;
			return;
		}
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
			target.scrollView.enabled = true;
		}
		else
		{
			target.scrollView.enabled = false;
		}
	}
}

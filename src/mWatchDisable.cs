/*
 * Deactivates a target GameObject once a delay passes. set stores an end time from mResource.Time
 * plus the timer run through mUtil.ms2s, and Update deactivates the target once, then stops
 * checking.
 */
using UnityEngine;

public class mWatchDisable : MonoBehaviour
{
	private GameObject target;
	private bool Started;
	private double endTime;

	public void init()
	{
		target = null;
	}

	public mWatchDisable init(GameObject obj)
	{
		target = obj;
		Started = false;
		return this;
	}

	public void set(int timer)
	{
		endTime = mResource.Time.time + mUtil.ms2s((float)timer);
		Started = true;
	}

	private void Update()
	{
		if (!Started)
		{
			return;
		}
		if (mResource.Time.time >= endTime)
		{
			Started = false;
			target.SetActive(false);
		}
	}
}

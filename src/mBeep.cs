/*
 * Plays one short sound effect through a native Android audio helper. The constructor gets the
 * current activity, builds the helper around it, loads a single sound and prepares the argument
 * array that play() passes on each call.
 */
using UnityEngine;

public class mBeep
{
	private AndroidJavaClass unityActivityClass;
	private AndroidJavaObject activityObj;
	private AndroidJavaObject soundObj;
	private object[] soundID;

	public mBeep()
	{
		unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activityObj = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
		soundObj = new AndroidJavaObject("com.catsknead.androidsoundfix.AudioCenter", 5, activityObj);
		// Volume and mute are read once here, so later setting changes don't reach existing
		// instances.
		soundID = new object[] { loadSound(), mUtil.TransVolumeFloat(mResource.Mode.setting.SEVolume, mResource.Mode.setting.SoundMute) };
	}

	public int loadSound()
	{
		return soundObj.Call<int>("loadSound", "Resources/Sounds/tam.wav");
	}

	public void play()
	{
		soundObj.Call("playSound", soundID);
	}
}

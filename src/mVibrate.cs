/*
 * Vibrates the device on Android. The constructor resolves the current activity and its vibrator
 * system service once. play(millis) and playCol(millis) request a vibration of that length and do
 * nothing without a service, while play() uses Handheld.Vibrate.
 */
using System.Collections;
using UnityEngine;

public class mVibrate
{
	private AndroidJavaClass unityPlayer;
	private AndroidJavaObject contextObject;
	private AndroidJavaClass context;
	private AndroidJavaObject vibrator;
	private string vibratorParam;

	public mVibrate()
	{
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		contextObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		context = new AndroidJavaClass("android.content.Context");
		vibratorParam = context.GetStatic<string>("VIBRATOR_SERVICE");
		vibrator = contextObject.Call<AndroidJavaObject>("getSystemService", vibratorParam);
	}

	public void play(long millis)
	{
		if (vibrator == null)
		{
			return;
		}
		vibrator.Call("vibrate", millis);
	}

	/// <summary>
	/// Vibrates when first advanced, then ends without yielding a frame.
	/// </summary>
	public IEnumerator playCol(long millis)
	{
		if (vibrator == null)
		{
			yield break;
		}
		vibrator.Call("vibrate", millis);
	}

	public void play()
	{
		Handheld.Vibrate();
	}
}

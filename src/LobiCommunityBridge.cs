/*
 * Opens the game's official community on Android, with officialCommunityHandler as the entry
 * point. If the community app is installed, a VIEW intent carrying a deep link is started from the
 * current activity; otherwise the community web page opens in the browser.
 */
using UnityEngine;
 using System;
 
 public class LobiCommunityBridge {
	public static void OpenOfficialCommunity_android() {
		// The using blocks release the Java references to the player class, the current activity
		// and the package manager when done.
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {

		AndroidJavaObject launchIntent = null;
        // getLaunchIntentForPackage returns null when the package is not installed, and a thrown
        // exception is treated the same way.
        try {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
        } catch (Exception) { }
        
        if (launchIntent == null) {
            Application.OpenURL("https://web.lobi.co/game/bemagi?backScheme=bemagi%3A%2F%2Fmain");
        } else {
            // The launch intent only proves that the app exists, so it is released and a separate
            // VIEW intent is started instead.
            launchIntent.Dispose();
            using (var intent = new AndroidJavaObject ("android.content.Intent"))
            using(var uri=new AndroidJavaClass("android.net.Uri")) {
                intent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");          
                intent.Call<AndroidJavaObject>("setData", uri.CallStatic<AndroidJavaObject>("parse", "lobi://public_groups_tree?category=236275&backScheme=bemagi%3A%2F%2Fmain"));
                currentActivity.Call("startActivity", intent);
            }
        }
        }
	}

	/// <summary>
	/// Calls the Android path directly, with no platform check.
	/// </summary>
	public static void officialCommunityHandler() {
		OpenOfficialCommunity_android();
	}
 }

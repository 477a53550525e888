// Stand-in for the SocialConnector share plug-in (not the real library): there is no device share sheet,
// so Share logs what would be shared.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("SocialConnector.Share: text=" + text + " url=" + url + " image=" + textureUrl);
	}
}

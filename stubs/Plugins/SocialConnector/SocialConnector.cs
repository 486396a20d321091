// Stand-in for the SocialConnector plug-in (the system share sheet): no account is signed in, nothing is posted.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url = null, string textureUrl = null)
	{
		Debug.Log("SocialConnector.Share: nothing posted (no signed-in account): " + text);
	}
}

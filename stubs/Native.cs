// Stand-in for the phone's native layer (the store's review page and the SNS posts): each call
// logs what it is handed.
using UnityEngine;

public static class Native
{
	public static void goReview()
	{
		Debug.Log("Native.goReview");
	}

	public static void postTwitter(string message)
	{
		Debug.Log("Native.postTwitter: " + message);
	}

	public static void postLine(string message)
	{
		Debug.Log("Native.postLine: " + message);
	}

	public static void postFacebook(string linkName, string description, string linkURL)
	{
		Debug.Log("Native.postFacebook: " + linkName + " | " + description + " | " + linkURL);
	}

	public static void postGooglePlus(string message)
	{
		Debug.Log("Native.postGooglePlus: " + message);
	}
}

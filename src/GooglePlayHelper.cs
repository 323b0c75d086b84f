using UnityEngine;

/// <summary>
/// Holds the sign-in state for Google Play.
/// </summary>
public static class GooglePlayHelper
{
	// used to determine if they are starting playing or this is a prompt to sign in
	public static bool fromPopupSignIn = false;
	public static bool signInError = false;
	public static string signInErrorStr = string.Empty;
	
	public static void ShowGooglePlayPopup()
	{
		// Clears the boot flag, so this popup counts as not coming from start-up.
		AndroidUtils.fromBoot = false;
	}
	
	
}

// Stand-in for the Prime31 Etcetera (toasts, notifications, review prompts) and Twitter plug-ins
// for Android. Each call is logged; sign-in succeeds at once (unless a test refuses it) and posts
// succeed.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		static int s_nextNotification = 1;

		public static void showToast(string text, bool useShortDuration)
		{
			// Only logs; unlike the plug-in, no Android toast appears.
			Debug.Log("toast: " + text);
		}

		public static int scheduleNotification(int secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
		{
			int id = s_nextNotification++;
			Debug.Log("notification " + id + " in " + secondsFromNow + " s: " + subtitle);
			return id;
		}

		public static void cancelNotification(int notificationId)
		{
			Debug.Log("notification " + notificationId + " cancelled");
		}

		public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
		{
			Debug.Log("review prompt: " + title + (isAmazonAppStore ? " (Amazon)" : ""));
		}

		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
		{
			Debug.Log("review prompt after " + launchesUntilPrompt + " launches: " + title);
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action askForReviewWillOpenMarketEvent;
	}

	public static class TwitterAndroid
	{
		internal static bool s_loggedIn;

		/// <summary>
		/// Sign-in succeeds unless a test sets this: then it is refused.
		/// </summary>
		public static bool testLoginRefused = false;

		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
		{
			Debug.Log("twitter init");
		}

		public static bool isLoggedIn()
		{
			return s_loggedIn;
		}

		public static void showLoginDialog(bool useExternalBrowserForAuthentication)
		{
			Debug.Log("twitter login" + (testLoginRefused ? " refused" : ""));
			// The login events are raised inside this call, before it returns, whereas the plug-in
			// raises them only after the user has closed the login dialog.
			if (testLoginRefused)
			{
				if (TwitterManager.loginFailedEvent != null)
				{
					TwitterManager.loginFailedEvent("refused");
				}
				return;
			}
			s_loggedIn = true;
			if (TwitterManager.loginSucceededEvent != null)
			{
				TwitterManager.loginSucceededEvent("player");
			}
		}

		public static void postStatusUpdate(string status, byte[] image)
		{
			// Unlike the plug-in, nothing is posted to Twitter.
			Debug.Log("tweet: " + status + " (" + (image == null ? 0 : image.Length) + " bytes)");
			if (TwitterManager.requestDidFinishEvent != null)
			{
				TwitterManager.requestDidFinishEvent(status);
			}
		}
	}

	public static class TwitterManager
	{
		public static Action<string> loginSucceededEvent;
		public static Action<string> loginFailedEvent;
		public static Action<object> requestDidFinishEvent;
		public static Action<string> requestDidFailEvent;
	}
}

/*
 * Posts tweets with an image through the Android Twitter plugin and listens to the plugin's login
 * and request events. Start sets up the plugin with the serialized key and secret and begins
 * downloading the quest icon; getPuzzleImageBytes fetches the puzzle image when started elsewhere.
 * PostTweet first grants rewards and logs an analytics event, then posts at once if logged in, or
 * shows the login dialog and posts from a coroutine after login. A failed login stops that waiting
 * coroutine.
 */
using Prime31;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class Twitter : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Serializable so Unity can set the key and secret in the inspector; Start passes them to the
	/// plugin.
	/// </summary>
	[Serializable]
	public class Config
	{
		public string key;
		public string secret;
	}

	public Twitter.Config twitterConfig;

	private byte[] iconImg;

	private WWW iconImgWWW;

	private byte[] puzzleImg;

	private WWW puzzleImgWWW;

	private byte[] tweetImage;

	/// <summary>
	/// The single pending post-after-login coroutine, or null.
	/// </summary>
	private Coroutine tweetWaiting;

	private static Twitter m_component = null;

	public static Twitter comp
	{
		get
		{
			return Twitter.m_component;
		}
	}

	/// <summary>
	/// Handlers are added on enable and removed on disable. Removal with a new delegate works
	/// because delegates compare equal by target and method.
	/// </summary>
	private void OnEnable()
	{
		TwitterManager.loginSucceededEvent += new Action<string>(this.loginDidSucceedEvent);
		TwitterManager.loginFailedEvent += new Action<string>(this.loginDidFailEvent);
		TwitterManager.requestDidFinishEvent += new Action<object>(this.requestSucceededEvent);
		TwitterManager.requestDidFailEvent += new Action<string>(this.requestFailedEvent);
	}

	private void OnDisable()
	{
		TwitterManager.loginSucceededEvent -= new Action<string>(this.loginDidSucceedEvent);
		TwitterManager.loginFailedEvent -= new Action<string>(this.loginDidFailEvent);
		TwitterManager.requestDidFinishEvent -= new Action<object>(this.requestSucceededEvent);
		TwitterManager.requestDidFailEvent -= new Action<string>(this.requestFailedEvent);
	}

	private void Awake()
	{
		Twitter.m_component = this;
	}

	private void Start()
	{
		TwitterAndroid.init(this.twitterConfig.key, this.twitterConfig.secret, "twitterplugin");
	    string str = Example.systemLanguage;
		
		base.StartCoroutine(getIconBytes("https://puzzle-images.example/images/questcompleted.png"));
	} 

	public IEnumerator getIconBytes(string path)
	{
		this.iconImgWWW = new WWW(path);
		yield return this.iconImgWWW;
		Debug.Log("AW OUT getIconBytes" + this.iconImgWWW.error + "  " + Application.persistentDataPath);
		// The image is kept and saved to disk only when the download has no error.
		if (string.IsNullOrEmpty(this.iconImgWWW.error))
		{
			this.iconImg = this.iconImgWWW.bytes;
			File.WriteAllBytes(Application.persistentDataPath + "/iconImage.png", this.iconImg); 
		}
		yield break;
	}

	/// <summary>
	/// Same as getIconBytes but for the puzzle image; a later call replaces the request and, on
	/// success, the cached bytes and file.
	/// </summary>
	public IEnumerator getPuzzleImageBytes(string path)
	{
		this.puzzleImgWWW = new WWW(path);
		yield return this.puzzleImgWWW;
		if (string.IsNullOrEmpty(this.puzzleImgWWW.error))
		{
			this.puzzleImg = this.puzzleImgWWW.bytes;
			File.WriteAllBytes(Application.persistentDataPath + "/puzzleImage.png", this.puzzleImg);
		}
		yield break;
	}
	
	public void PostTweet(string tweet, int tweetType)
	{
		// Rewards and the analytics event are applied before login is checked or the tweet is
		// sent.
		this.doTweetSuccessStuff();
		string path; 
		
		// Type 1 posts the quest icon, and any other type posts the puzzle image. Either may still
		// be null if its download has not finished or has failed.
		if (tweetType == 1)
		{
			this.tweetImage = this.iconImg;
			path = Application.persistentDataPath + "/iconImage.png";
		}
		else
		{
			this.tweetImage = this.puzzleImg;
			path = Application.persistentDataPath + "/puzzleImage.png";
		}
		if (TwitterAndroid.isLoggedIn())
		{
			TwitterAndroid.postStatusUpdate(tweet, this.tweetImage);
		}
		else
		{
			// Waits each frame until login completes, then posts. A new attempt replaces the waiting
			// tweet, and a failed login drops it.
			if (this.tweetWaiting != null)
			{
				base.StopCoroutine(this.tweetWaiting);
			}
			TwitterAndroid.showLoginDialog(false);
			this.tweetWaiting = base.StartCoroutine(this.tweetWhenLoggedIn(tweet, this.tweetImage));
		}
	}

	/// <summary>
	/// Polls once per frame; the image array is the one captured when PostTweet ran.
	/// </summary>
	private IEnumerator tweetWhenLoggedIn(string tweet, byte[] tweetImg)
	{
		while (!TwitterAndroid.isLoggedIn())
		{
			yield return null;
		}
		TwitterAndroid.postStatusUpdate(tweet, tweetImg);
		yield return null;
		yield break;
	}

	private void loginDidSucceedEvent(string username)
	{
	}

	private void loginDidSucceedEvent()
	{
	}

	private void loginDidFailEvent(string error)
	{
		if (this.tweetWaiting != null)
		{
			base.StopCoroutine(this.tweetWaiting);
		}
	}

	private void twitterInitializedEvent()
	{
	}

	private void requestSucceededEvent(object response)
	{
	}

	private void requestSucceededEvent()
	{
	}

	/// <summary>
	/// For post type 0, the first tweet while the counter is 0 grants NumTokensForTweet tokens.
	/// Later tweets raise the counter, which goes back to 0 once it passes NumTweetsForFreeToken.
	/// With that value at 3, tweets 1 and 5 pay out and tweets 2 to 4 do not. Post type 1 always
	/// grants NumTokensForQuestTweet tokens.
	/// </summary>
	private void doTweetSuccessStuff()
	{
		int @int;
		if (Popup.comp.facebookposttype == 0)
		{
			if (PlayerProgress.GetNumTwitterTweets() == 0)
			{
				PlayerProgress.GiveTokens(Supersonic.ConfigHandler.GetInt("NumTokensForTweet"));
				PlayerProgress.SetNumTwitterTweets(PlayerProgress.GetNumTwitterTweets() + 1);
			}
			else
			{
				PlayerProgress.SetNumTwitterTweets(PlayerProgress.GetNumTwitterTweets() + 1);
				 @int = PlayerProgress.GetNumTwitterTweets();
				int num2 = Supersonic.ConfigHandler.GetInt("NumTweetsForFreeToken");
				if (@int > num2)
				{
					PlayerProgress.SetNumTwitterTweets(0);
				}
			}
		}
		if (Popup.comp.facebookposttype == 1)
		{
			PlayerProgress.GiveTokens(Supersonic.ConfigHandler.GetInt("NumTokensForQuestTweet"));
		}
		Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_TWEETED_TO_TWITTER);
	}

	public void requestFailedEvent(string error)
	{
	}
}

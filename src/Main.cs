using UnityEngine;
using System.Collections;
using Facebook.Unity;

public class Main : MonoBehaviour 
{
	public static bool rewardscreenrewardedad;
	public static int rewardscreenrewardedadTokensToGive;

	void Start()
	{
		//make sure we limit the framerate (mostly for iOS)
		Application.targetFrameRate = 60;
		
		//START SOCIAL GAMING
		StartCoroutine( SocialGamingInit() );
		Debug.Log("AW TJ" + SystemInfo.operatingSystem);
		//Kitkat phones crash if tapjoy init is called!!!
		if(!AndroidUtils.isKitKat())
		{
			StartCoroutine( TapJoyInit() );
		}

		//START VUNGLE
		StartCoroutine( VungleInit() );

		//START AMAZON ADS
		StartCoroutine( AmazonAdsInit() );

		//START UNITY ADS
		StartCoroutine(UAdsInit());

		// Registered here so every finished video ad, from any network, goes through
		// OnVideoAdPlayed.
		VideoAdCascade.instance.SetVideoOnCompleteAction( OnVideoAdPlayed );
		
		//FACEBOOK
		FB.Init();

		bool enableDebug = false;
		string s = AndroidUtils.bundleid;
		if( s.Contains("com.valterix" ) )
			enableDebug = true;

		Common.AF.Instance.Init(enableDebug, enableDebug);

	}
	
	System.Collections.IEnumerator SocialGamingInit()
	{
		while( SocialGamingManager.system == null )
			yield return null;
		
		SocialGamingManager.system.Init();
	}
	
	System.Collections.IEnumerator TapJoyInit()
	{
		while( TJManager.system == null )
			yield return null;
		
		TJManager.system.Init();
		
		// The balance request waits until Tapjoy reports it is initialised, then one more frame.
		while( TJManager.system.isInitialised == false )
			yield return null;
		
		yield return null;
		TJManager.system.RequestCurrencyBalance();
	}
	
	System.Collections.IEnumerator VungleInit()
	{
		while( VGLManager.system == null )
			yield return null;
		
		int vgender = PlayerProgress.GetVungleGender();
		int vage = PlayerProgress.GetVungleAge();
		string userId = SystemInfo.deviceUniqueIdentifier;
		
		// Any stored value other than Unknown or Male is treated as Female.
		VGL.Gender gender = VGL.Gender.Female;
		
		if(vgender == (int)VGL.Gender.Unknown )
			gender = VGL.Gender.Unknown;
		if(vgender == (int)VGL.Gender.Male )
			gender = VGL.Gender.Male;
		
		// An age of zero means no age was stored, so the overload without age is used.
		if(vage != 0)
		{
			VGLManager.system.Init(userId, gender, vage);
		}
		else
		{
			VGLManager.system.Init(userId, gender);
		}

	}
	
	
	void OnVideoAdPlayed()
	{
		Example.comp.showingFAAFullscreenCompletedFlag = true;

		// The reward-screen path pays a set token count once and clears the flag, so the next ad
		// goes through the normal counter.
		if( rewardscreenrewardedad == true )
		{//special case check for the rewardscreenrewardedad and give the user a coin
			
			//do some addition analytics
			PlayerProgress.GiveTokens(rewardscreenrewardedadTokensToGive);
			
			rewardscreenrewardedad = false;
			
			Example.comp.setUpFlurryAnalyticsEvent( Example.flurryEvent.FE_NEW_REWARDSCREENREWARDED_AD_WATCHED );
			
			//blinging animation
			for(int i = 0; i < rewardscreenrewardedadTokensToGive; i++)
				Tutorials.comp.GenerateACoin(0, +180, 1);		//generate on the left, then animate a UI coin bounce on the right			
		}
		else
		{
			//common to rewards screen and dialog box
			int numAdverts = PlayerProgress.GetAdvertsWatchedCount();
			
			numAdverts++;
			
			// Uses equality, so if the count has already passed the threshold it keeps growing and
			// no token is given.
			if(numAdverts == PlayerProgress.GetAdvertsNeededToGetAToken())
			{	
				PlayerProgress.GiveTokens(1);
				
				int val = PlayerProgress.GetNumFreeTokensFromWatchingAd();
				// Reads the free-token count and stores one less as the tokens left.
				PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts( --val );
				
				numAdverts = 0;
				
				//blinging animation
				Tutorials.comp.GenerateACoin(0, -320, 1);		//generate on the left, then animate a UI coin bounce on the right
			}
			
			Example.comp.setUpFlurryAnalyticsEvent( Example.flurryEvent.FE_NEW_REWARDED_AD_WATCHED );
			
			PlayerProgress.SetAdvertsWatchedCount(numAdverts);			
		}
	}
	
	System.Collections.IEnumerator AmazonAdsInit()
	{
		yield break;
	}
	
	void OnAmazonAdPlayed()
	{
		//give reward here
		Debug.Log("Interstitial action give reward");
		Example.comp.advertTime = 1;
		Example.comp.showingFAAFullscreenCompletedFlag = true;
	}
	
	System.Collections.IEnumerator UAdsInit()
	{
		while (Common.UAdsManager.system == null)
			yield return null;

		Common.UAdsManager.system.Init();

		while (!Common.UAdsManager.system.isInitialised)
			yield return null;

	}

}

/*
 * Rotates interstitial ads among Facebook, Chartboost and Amazon, each gated by a PlayerProgress
 * on/off setting. Start picks a random point in the rotation and starts a loop that, every 30
 * seconds, asks each enabled provider whether an ad is loaded and requests one if not.
 * ShowAnInterstitialAd moves the rotation to the next provider with a loaded ad and shows it. That
 * provider's completion callback runs the action from SetInterstitialOnCompleteAction, then
 * triggers another load check.
 */
using UnityEngine;
using System.Collections;
using System;

public class InterstitialCascade : MonoBehaviour {

	static public InterstitialCascade instance{get; private set;}
	
	private Action interstitialAdPlayed;

	private bool FBAdAvailable;
	private bool CBAdAvailable;
	private bool AMAAdAvailable;

	private string FBPlacementID;

	/// <summary>
	/// Order matters: SetNextAdToPlay steps through these by integer increment, and End both bounds
	/// that loop and marks where the rotation wraps back to Facebook.
	/// </summary>
	enum InterstitialAdProviderState
	{
		Start,
		Facebook,
		Chartboost,
		Amazon,
		End,
	};
	
	private InterstitialAdProviderState nextAdToPlay;

	// Use this for initialization
	void Awake () {
		instance = this;
		FBPlacementID = "YOUR_FB_PLACEMENT_ID";
		
	}

	void Start () {
		
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		// Range excludes 4, so the start is Start, Facebook, Chartboost or Amazon but never End;
		// the first show always moves past it.
		int adType = UnityEngine.Random.Range (0, 4);
		
		nextAdToPlay = (InterstitialAdProviderState)adType;
		
		StartCoroutine(MonitorInterstitialAdAvailabilty());
	}
	
	IEnumerator MonitorInterstitialAdAvailabilty()
	{
		while( true )
		{
			// The first check runs 30 seconds after Start, not immediately.
			yield return new WaitForSeconds(30.0f);
			CheckInterstitialAdProviderStatus();
		}
	}
	
	void CheckInterstitialAdProviderStatus()
	{
		if( CBManager.system && PlayerProgress.GetChartboostInterstitialOn() != 0)
		{
			// "MainMenu" is the Chartboost location here and in IsAdAvailable and
			// ShowAnInterstitialAd; all of them must match.
			bool res = CBManager.system.IsInterstitialCached("MainMenu");
			if( res )
				CBAdAvailable = true;
			else
				CBManager.system.CacheInterstitial("MainMenu", null);

		}
		
		if( AMAManager.system && PlayerProgress.GetAmazonInterstitialOn() != 0)
		{
			if( AMAManager.system.IsInterstitialLoaded() )
				AMAAdAvailable = true;
			else
				AMAManager.system.LoadInterstitial(null);
		}
		
		if( Common.FBAN.Instance && PlayerProgress.GetFacebookInterstitialOn() != 0)
		{
			if( Common.FBAN.Instance.IsInterstitialLoaded( FBPlacementID ) )
				FBAdAvailable = true;
			else
				Common.FBAN.Instance.LoadInterstitial(FBPlacementID, null);
		}
		
	}
	
	bool SetNextAdToPlay()
	{
		// Four steps from any state check each provider at least once, starting with the one after
		// the last shown. Example: from Chartboost it tries Amazon, then End wraps to Facebook,
		// then Chartboost, then Amazon again; on false, nextAdToPlay has still moved.
		for(int i = 0; i < (int)InterstitialAdProviderState.End; i++ )
		{
			nextAdToPlay = (InterstitialAdProviderState)( (int)nextAdToPlay + 1);
			
			if(nextAdToPlay == InterstitialAdProviderState.End)
				nextAdToPlay = InterstitialAdProviderState.Facebook;
			
			if(IsAdAvailable( nextAdToPlay ))
				return true;
		}
		return false;
	}
	
	bool IsAdAvailable(InterstitialAdProviderState adProvider)
	{
		bool ret = false;
		
		switch(adProvider)
		{
		case InterstitialAdProviderState.Facebook:
			
			if( Common.FBAN.Instance && PlayerProgress.GetFacebookInterstitialOn() != 0 && 
			   Common.FBAN.Instance.IsInterstitialLoaded( FBPlacementID ) )
			{
				ret = true;
			}
			
			break;
		case InterstitialAdProviderState.Chartboost:
			
			if( CBManager.system && PlayerProgress.GetChartboostInterstitialOn() != 0 &&
			   CBManager.system.IsInterstitialCached("MainMenu") )
			{
				ret = true;
			}
			
			break;
			
		case InterstitialAdProviderState.Amazon:
			
			if( AMAManager.system && PlayerProgress.GetAmazonInterstitialOn() != 0 && AMAManager.system.IsInterstitialLoaded() )
			{
				ret = true;
			}
			
			break;

		}
		
		return ret;
	}

	public void SetInterstitialOnCompleteAction(Action action)
	{
		interstitialAdPlayed = action;
	}

	/// <summary>
	/// Checks in a fixed Chartboost, Amazon, Facebook order and leaves the rotation untouched, so
	/// true means SetNextAdToPlay would find some ad at that moment.
	/// </summary>
	public bool IsAnInterstitialAdAvailable()
	{
		if( CBManager.system && PlayerProgress.GetChartboostInterstitialOn() != 0)
		{
			bool isCached = CBManager.system.IsInterstitialCached("MainMenu");
			if( isCached )
				return true;
		}
		
		if( AMAManager.system && PlayerProgress.GetAmazonInterstitialOn() != 0)
		{
			bool isCached = AMAManager.system.IsInterstitialLoaded();
			if( isCached )
				return true;
		}

		if( Common.FBAN.Instance && PlayerProgress.GetFacebookInterstitialOn() != 0)
		{
			bool isCached = Common.FBAN.Instance.IsInterstitialLoaded( FBPlacementID );
			if( isCached )
				return true;
		}
		
		return false;
	}

	public bool ShowAnInterstitialAd()
	{
		// The managers are used below without a null check because SetNextAdToPlay only returns
		// true after IsAdAvailable confirmed the chosen one exists and has an ad.
		if( SetNextAdToPlay() == true )
		{		
			switch(nextAdToPlay)
			{
			case InterstitialAdProviderState.Amazon:
				
				AMAManager.system.ShowInterstitial( AMACompleteAction );
				AMAAdAvailable = false;
				break;

			case InterstitialAdProviderState.Chartboost:
				
				CBManager.system.ShowInterstitial("MainMenu", CBCompleteAction);
				CBAdAvailable = false;

				break;
				
			case InterstitialAdProviderState.Facebook:
				
				Common.FBAN.Instance.ShowInterstitial(FBPlacementID, FBCompleteAction);
				FBAdAvailable = false;

				break;			
			}
			
			return true;
		}
		
		
		return false;
	}
	
	
	void AMACompleteAction()
	{
		if( interstitialAdPlayed != null )
		{
			interstitialAdPlayed();
		}
		
		// Requesting a reload right after a show lets the provider be ready again without waiting
		// for the 30-second loop.
		CheckInterstitialAdProviderStatus();
	}
	
	void CBCompleteAction()
	{
		if( interstitialAdPlayed != null )
		{
			interstitialAdPlayed();
		}
		
		CheckInterstitialAdProviderStatus();
	}
	
	void FBCompleteAction()
	{
		if( interstitialAdPlayed != null )
		{
			interstitialAdPlayed();
		}
		
		CheckInterstitialAdProviderStatus();
	}

}

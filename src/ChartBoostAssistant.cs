using UnityEngine;
using System;
using System.Collections;

public class ChartBoostAssistant : MonoBehaviour
{
	public static ChartBoostAssistant instance { get; private set; }
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{

	}

	public IEnumerator ShowCBInterstitialAfterSmallDelay(Action onCompletionAction)
	{
		// The short delay lets the screen settle before the interstitial.
		yield return new WaitForSeconds(0.8f);
	
		//Will call the function "onCompletionAction" we have set as "quit" after the ad finishes or immediately if it failed to load
		InterstitialCascade.instance.SetInterstitialOnCompleteAction(onCompletionAction);
			
		// show an interstitial through the cascade
		InterstitialCascade.instance.ShowAnInterstitialAd();
		yield return null;
	}
	
	public void NewShowInterstitial() {
		// Banners are suppressed before the interstitial, so BannerAds removes them on its next
		// Update.
		PlayerProgress.setsuppressbanners (1);
		InterstitialCascade.instance.ShowAnInterstitialAd();
	}
}

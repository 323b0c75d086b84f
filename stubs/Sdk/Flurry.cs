// Stand-in for the Flurry ads and analytics plug-in: a MonoBehaviour the host places in the Main scene.
using System;
using UnityEngine;

public class FAAManager : MonoBehaviour
{
	public static FAAManager system { get; private set; }

	void Awake()
	{
		system = this;
	}

	public void LogEvent(string eventName)
	{
		Debug.Log("flurry event: " + eventName);
	}

	public bool IsRewardedAdReady()
	{
		return true;
	}

	public void ShowRewardedAd(Action onComplete)
	{
		Debug.Log("flurry video played");
		onComplete();
	}

	public void RemoveAd(int adSpace)
	{
		Debug.Log("flurry ad removed: " + adSpace);
	}
}

// Stand-in for the Chartboost ads plug-in: a MonoBehaviour the host places in the Main scene.
// Interstitials cache at once and show at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CBManager : MonoBehaviour
{
	public static CBManager system { get; private set; }

	readonly HashSet<string> m_cached = new HashSet<string>();

	void Awake()
	{
		system = this;
	}

	public bool IsInterstitialCached(string location)
	{
		return m_cached.Contains(location);
	}

	public void CacheInterstitial(string location, Action<bool> onCached)
	{
		Debug.Log("chartboost interstitial cached: " + location);
		m_cached.Add(location);
		if (onCached != null)
		{
			onCached(true);
		}
	}

	public bool IsRewardedVideoCached(string location)
	{
		return true;
	}

	public void ShowRewardedVideo(string location, Action onComplete)
	{
		Debug.Log("chartboost video played: " + location);
		onComplete();
	}

	public void ShowInterstitial(string location, Action onComplete)
	{
		Debug.Log("chartboost interstitial shown: " + location);
		m_cached.Remove(location);
		if (onComplete != null)
		{
			onComplete();
		}
	}
}

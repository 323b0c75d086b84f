// Stand-in for the Amazon mobile ads plug-in: AMAManager is a MonoBehaviour the host places in the
// Main scene. Ads load at once, a banner reporting it on the next frame as the network would, and
// show at once.
using System;
using System.Collections;
using UnityEngine;

public class AMA
{
	public enum BannerPosition
	{
		Top,
		Bottom
	}
}

public class AMAManager : MonoBehaviour
{
	public static AMAManager system { get; private set; }

	bool m_interstitialLoaded;

	public bool isLoadingBanner { get { return false; } }
	public bool isShowingBanner { get; private set; }

	void Awake()
	{
		system = this;
	}

	public void LoadAndShowBanner(AMA.BannerPosition position, Action<bool> onLoaded)
	{
		Debug.Log("amazon banner shown");
		isShowingBanner = true;
		StartCoroutine(Report(onLoaded));
	}

	IEnumerator Report(Action<bool> onLoaded)
	{
		yield return null;
		if (onLoaded != null)
		{
			onLoaded(true);
		}
	}

	public void RemoveBanner()
	{
		Debug.Log("amazon banner removed");
		isShowingBanner = false;
	}

	public bool IsInterstitialLoaded()
	{
		return m_interstitialLoaded;
	}

	public void LoadInterstitial(Action<bool> onLoaded)
	{
		Debug.Log("amazon interstitial loaded");
		m_interstitialLoaded = true;
		if (onLoaded != null)
		{
			onLoaded(true);
		}
	}

	public void ShowInterstitial(Action onComplete)
	{
		Debug.Log("amazon interstitial shown");
		m_interstitialLoaded = false;
		if (onComplete != null)
		{
			onComplete();
		}
	}
}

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

	readonly System.Collections.Generic.HashSet<int> m_removed = new System.Collections.Generic.HashSet<int>();

	public void RemoveAd(int adSpace)
	{
		if (m_removed.Add(adSpace))
		{
			Debug.Log("flurry ad removed: " + adSpace);
		}
	}
}

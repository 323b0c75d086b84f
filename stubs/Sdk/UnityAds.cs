// Stand-in for the Unity Ads manager: a MonoBehaviour the host places in the Main scene.
using System;
using UnityEngine;

namespace Common
{
	public class UAdsManager : MonoBehaviour
	{
		public static UAdsManager system { get; private set; }

		public bool isInitialised { get; private set; }

		void Awake()
		{
			system = this;
		}

		public bool IsReady()
	{
		return isInitialised;
	}

	public void ShowRewardedAd(Action onComplete)
	{
		Debug.Log("unity ads video played");
		onComplete();
	}

	public void Init()
		{
			Debug.Log("unity ads init");
			isInitialised = true;
		}
	}
}

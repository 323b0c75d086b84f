// Stand-in for the Facebook SDK (FB.Init) and the Facebook Audience Network ads plug-in (FBAN):
// a MonoBehaviour the host places in the Main scene. Ads load at once, reporting it on the next
// frame as the network would, and show at once.
using System;
using System.Collections;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		/// <summary>
		/// Only logs; the Facebook SDK's FB.Init starts the SDK's initialisation, which this stub
		/// skips, so nothing is set up here.
		/// </summary>
		public static void Init()
		{
			Debug.Log("facebook init");
		}
	}
}

namespace Common
{
	public class FBAN : MonoBehaviour
	{
		public enum BannerHeight
		{
			BH50,
			BH90
		}

		public enum BannerPosition
		{
			Top,
			Bottom
		}

		public static FBAN Instance { get; private set; }

		string m_loadedBanner;
		string m_loadedInterstitial;

		public bool isLoadingBanner { get { return false; } }
		public bool isShowingBanner { get; private set; }

		void Awake()
		{
			Instance = this;
		}

		public bool IsBannerLoaded(string placementId)
		{
			return m_loadedBanner == placementId;
		}

		public void LoadBanner(string placementId, BannerHeight height, BannerPosition position, Action<bool> onLoaded)
		{
			Debug.Log("facebook banner loaded: " + placementId);
			m_loadedBanner = placementId;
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

		public void ShowBanner(string placementId)
		{
			Debug.Log("facebook banner shown: " + placementId);
			isShowingBanner = true;
		}

		public void RemoveBanner(string placementId)
		{
			if (isShowingBanner || m_loadedBanner != null)
			{
				Debug.Log("facebook banner removed: " + placementId);
			}
			isShowingBanner = false;
			m_loadedBanner = null;
		}

		public bool IsInterstitialLoaded(string placementId)
		{
			return m_loadedInterstitial == placementId;
		}

		public void LoadInterstitial(string placementId, Action<bool> onLoaded)
		{
			Debug.Log("facebook interstitial loaded: " + placementId);
			m_loadedInterstitial = placementId;
			if (onLoaded != null)
			{
				onLoaded(true);
			}
		}

		public void ShowInterstitial(string placementId, Action onComplete)
		{
			Debug.Log("facebook interstitial shown: " + placementId);
			m_loadedInterstitial = null;
			if (onComplete != null)
			{
				onComplete();
			}
		}
	}
}

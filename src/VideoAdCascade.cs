using System;
using UnityEngine;

/// <summary>
/// Shows a rewarded video through the ad network with the highest priority (0 is off) that has
/// one ready, then runs the completion action.
/// </summary>
public class VideoAdCascade : MonoBehaviour
{
	static VideoAdCascade _instance;

	public static VideoAdCascade instance
	{
		get { return _instance; }
	}

	Action onVideoComplete;

	void Awake()
	{
		_instance = this;
	}

	public void SetVideoOnCompleteAction(Action onComplete)
	{
		onVideoComplete = onComplete;
	}

	/// <summary>
	/// The networks in a fixed order, each with its priority, whether it has a video ready and
	/// how to show one.
	/// </summary>
	struct Provider
	{
		public int priority;
		public Func<bool> isReady;
		public Action<Action> show;
	}

	Provider[] Providers()
	{
		return new Provider[]
		{
			new Provider { priority = PlayerProgress.GetVungleRewardedAdsPriority(), isReady = () => VGLManager.system && VGLManager.system.IsAdAvailable(), show = done => VGLManager.system.PlayAd(done) },
			new Provider { priority = PlayerProgress.GetChartboostRewardedAdsPriority(), isReady = () => CBManager.system && CBManager.system.IsRewardedVideoCached("RewardedVideo"), show = done => CBManager.system.ShowRewardedVideo("RewardedVideo", done) },
			new Provider { priority = PlayerProgress.GetTapjoyRewardedAdsPriority(), isReady = () => TJManager.system && TJManager.system.IsPlacementAvailable("RewardedVideo"), show = done => TJManager.system.ShowPlacement("RewardedVideo", done) },
			new Provider { priority = PlayerProgress.GetUnityRewardedAdsPriority(), isReady = () => Common.UAdsManager.system && Common.UAdsManager.system.IsReady(), show = done => Common.UAdsManager.system.ShowRewardedAd(done) },
			new Provider { priority = PlayerProgress.GetFlurryRewardedAdsPriority(), isReady = () => FAAManager.system && FAAManager.system.IsRewardedAdReady(), show = done => FAAManager.system.ShowRewardedAd(done) },
		};
	}

	/// <summary>
	/// The ready network with the highest priority, or -1.
	/// </summary>
	int BestProvider(Provider[] providers)
	{
		int best = -1;
		for (int i = 0; i < providers.Length; i++)
		{
			if (providers[i].priority > 0 && providers[i].isReady() && (best == -1 || providers[i].priority > providers[best].priority))
			{
				best = i;
			}
		}
		return best;
	}

	public bool IsVideoAvailable()
	{
		return BestProvider(Providers()) != -1;
	}

	public void ShowVideo()
	{
		Provider[] providers = Providers();
		int best = BestProvider(providers);
		if (best == -1)
		{
			return;
		}
		providers[best].show(() =>
		{
			if (onVideoComplete != null)
			{
				onVideoComplete();
			}
		});
	}
}

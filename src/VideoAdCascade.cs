using System;
using UnityEngine;

/// <summary>
/// Shows rewarded videos through the ad networks, and runs the completion action after one.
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
}

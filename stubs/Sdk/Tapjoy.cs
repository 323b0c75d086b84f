// Stand-in for the Tapjoy plug-in: a MonoBehaviour the host places in the Main scene. A requested
// placement is available at once, until it is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TJManager : MonoBehaviour
{
	public static TJManager system { get; private set; }

	public bool isDummy { get { return false; } }
	public bool isInitialised { get; private set; }
	public bool isRequestingPlacement { get { return false; } }

	void Awake()
	{
		system = this;
	}

	public void Init()
	{
		Debug.Log("tapjoy init");
		isInitialised = true;
	}

	public void RequestCurrencyBalance()
	{
		Debug.Log("tapjoy currency balance requested");
	}

	readonly HashSet<string> m_available = new HashSet<string>();

	public bool IsPlacementAvailable(string placementName)
	{
		return m_available.Contains(placementName);
	}

	public void ShowPlacement(string placementName, Action onComplete)
	{
		Debug.Log("tapjoy video played: " + placementName);
		m_available.Remove(placementName);
		onComplete();
	}

	public void RequestPlacement(string placementName, Action<bool, string> onComplete)
	{
		Debug.Log("tapjoy placement: " + placementName);
		m_available.Add(placementName);
		if (onComplete != null)
		{
			onComplete(true, placementName);
		}
	}
}

/*
 * Keeps Tapjoy placements loaded: once TJManager.system exists, is not a dummy and is initialised,
 * an endless coroutine walks the placement list and requests each placement not already available.
 * It pauses after each placement for a time set by the outcome of the last request.
 * onPlacementAvailable is raised with the placement name after each successful request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TapjoyAssistant : MonoBehaviour
{
	[SerializeField]
	public List<Placement> placements;

	[Serializable]
	public class Placement
	{
		[Tooltip("Name of placement as set up in Tapjoy dashboard")]
		public string name;
		
		[Tooltip("Maximum number of requests (set to 0 for unlimited")]
		public int maxRequests = 0;
		/// <summary>
		/// This count starts at 0 on each run; once it reaches a positive maxRequests the placement
		/// is disabled, and nothing here enables it again.
		/// </summary>
		[System.NonSerialized]
		public int requestCount = 0;

		public bool enabled = true;
		
		[Tooltip("Time to wait after request success")]
		public float successWait = 1;
		[Tooltip("Time to wait after request failure")]
		public float failWait = 30;
	}

	public static event System.Action<string> onPlacementAvailable;
	
	public static TapjoyAssistant instance
	{ get; private set; }
	
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		StartCoroutine(StartCR());
	}
	
	private IEnumerator StartCR()
	{
		while (!TJManager.system)
		{
			yield return null;
		}

		if (TJManager.system.isDummy)
		{
			yield break;
		}

		while (!TJManager.system.isInitialised)
		{
			yield return null;
		}

		StartCoroutine(PlacementCR());

		yield return null;
	}

	public void AddPlacement(string name, int maxRequests = 0, float successWait = 1, float failWait = 60)
	{
		Placement p = new Placement();
		p.name = name;
		p.maxRequests = maxRequests;
		p.successWait = successWait;
		p.failWait = failWait;

		placements.Add(p);
	}

	private IEnumerator PlacementCR()
	{
		while (true)
		{
			for (int i = 0; i < placements.Count; ++i)
			{
				Placement p = placements[i];

				float successWait = p.successWait;
				float failWait = p.failWait;
				// Stays at 1 second when the placement is already available; otherwise the request
				// callback replaces it with successWait or failWait.
				float wait = 1;

				if (p.maxRequests > 0 && p.requestCount == p.maxRequests && p.enabled)
				{
					p.enabled = false;
				}

				if (!p.enabled)
				{
					continue;
				}

				if (!TJManager.system.IsPlacementAvailable(p.name))
				{
					p.requestCount++;

					TJManager.system.RequestPlacement(p.name, (success, msg) => 
					{
						wait = success ? successWait : failWait;

						if (success && onPlacementAvailable != null)
						{
							onPlacementAvailable(p.name);
						}
					});
					
					// Holds the loop until the manager reports the request finished, so only one
					// request is pending at a time.
					while (TJManager.system.isRequestingPlacement)
					{
						yield return null;
					}
				}

				yield return new WaitForSeconds(wait);
			}

			yield return null;
		}
	}
}

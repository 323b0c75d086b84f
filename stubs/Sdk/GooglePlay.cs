// Stand-in for the Google Play games services (sign-in, achievements lookup) and Google Play
// billing (GoogleV2IAP) plug-ins. SocialGamingManager is a MonoBehaviour the host places in the
// Main scene; sign-in succeeds. Billing answers unpaid: only a test may make purchases pay.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialGamingManager : MonoBehaviour
{
	public static SocialGamingManager system { get; private set; }

	void Awake()
	{
		system = this;
	}

	public void Init()
	{
		Debug.Log("google play games signed in");
	}
}

public class GoogleSocialGamingLookUpData : MonoBehaviour
{
	public class LookupMap
	{
		public string supersonic_alias;
		public string google_id;
		public int currentValue;
	}

	public static GoogleSocialGamingLookUpData instance { get; private set; }

	public LookupMap[] achievements;

	void Awake()
	{
		instance = this;
	}
}

public class IAP
{
	public class Transaction
	{
		public string productId { get; set; }
	}

	public class TransactionList : List<Transaction>
	{
	}
}

public static class GoogleV2IAP
{
	/// <summary>
	/// Unpaid unless a test sets this: then purchases are paid.
	/// </summary>
	public static bool testPurchasesPay = false;

	public static void PurchaseProduct(string productId, Action<bool, string> onComplete)
	{
		Debug.Log("billing: purchase " + productId + (testPurchasesPay ? " paid" : " not paid"));
		onComplete(testPurchasesPay, testPurchasesPay ? productId : "not paid");
	}

	public static void ConsumeProduct(string productId)
	{
		Debug.Log("billing: consumed " + productId);
	}

	public static void SetRestoreTransactionsCompletionHandler(Action<bool, IAP.TransactionList> handler)
	{
		Debug.Log("billing: restore handler set");
	}

	public static void SetReadyToRestoreAction(Func<bool> isReady)
	{
		Debug.Log("billing: ready-to-restore check set");
	}
}

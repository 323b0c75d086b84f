using UnityEngine;

/// <summary>
/// Registers the restore callbacks and decides which store products count as consumable.
/// </summary>
public class GoogleIAPHelper : MonoBehaviour
{
	// Make this script a singleton (only one instance allowed at a time)
	private static GoogleIAPHelper _instance;
	public static GoogleIAPHelper instance
	{
		get 
		{ 
			return _instance; 
		}
	}
	
	
	void Awake()
	{
		_instance = this;
	}	
	
	bool thingsToConsume = false;	
	IAP.TransactionList tList;
	string[] productsToConsume;
	
	// Use this for initialization
	void Start ()
	{
		GoogleV2IAP.SetRestoreTransactionsCompletionHandler(OnRestorePurchases);
		GoogleV2IAP.SetReadyToRestoreAction(AreWeReadyToRestore);
		thingsToConsume = false;
		tList = new IAP.TransactionList();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// does something need to be consumed?
		if (thingsToConsume == true)
		{
			//create a string(array) of packages to consume
			productsToConsume = new string[tList.Count];
			
			for( int i = 0; i < tList.Count; i++ )
			{
				string productId = tList[ i ].productId;
				productsToConsume[i] = productId;
				Debug.Log( "Consume " + productId );
			}

			thingsToConsume = false;
		}
	}
	
	
	private void OnRestorePurchases( bool success, IAP.TransactionList transactionList )
	{
		Debug.Log( "Restore - OnRestorePurchases - success = " + success );
	}

	
	private bool AreWeReadyToRestore()
	{
		return true;
	}
	
	/// <summary>
	/// The comparison ignores case. Only the remove-ads and coin-doubler products are
	/// non-consumable, and any other id, including an unknown one, counts as consumable.
	/// </summary>
	public bool IsProductConsumable( string pid )
	{
		Debug.Log("IsProductConsumable " + pid);

		//for now the only unconsumables are the special package removeads and the coin doubler
		if (string.Compare(pid,"wbjs.iap.special.removeads",true) == 0)
			return false;
		if (string.Compare(pid,"wbjs.iap.special.coindoubler",true) == 0)
			return false;		
		
		// everything else is consumable
		return true;
	}
}

using UnityEngine;

/// <summary>
/// Coin and token sales and special offers.
/// </summary>
public class Exchange : MonoBehaviour
{
	static Exchange m_component;

	public static Exchange comp
	{
		get
		{
			return m_component;
		}
	}

	void Awake()
	{
		m_component = this;
	}

	public bool AreCoinsOnSale()
	{
		return PlayerProgress.CoinsOnSale;
	}

	public bool AreTokensOnSale()
	{
		return PlayerProgress.TokensOnSale;
	}

	public bool AreCoinsOnSpecialOffer()
	{
		return PlayerProgress.CoinsOnSpecialOffer == 1 && IsSpecialOfferRunning();
	}

	public bool AreTokensOnSpecialOffer()
	{
		return PlayerProgress.TokensOnSpecialOffer == 1 && IsSpecialOfferRunning();
	}

	/// <summary>
	/// An offer runs until its time stamp; once that has passed the offer is switched off.
	/// </summary>
	bool IsSpecialOfferRunning()
	{
		if (PlayerProgress.GetTimeStamp() < PlayerProgress.SpecialOfferTimeStamp)
		{
			return true;
		}
		PlayerProgress.SwitchOffSpecialOffer();
		return false;
	}
}

/*
 * Chooses at most one special offer when the game starts, works out what each coin and token pack
 * gives from its config row, and buys products through GoogleV2IAP, crediting them when the store
 * calls back. All offer and purchase state is kept in PlayerProgress fields, which Start, the
 * offer checks and OnPurchase all read and write. Checking whether an offer is on can switch it
 * off, so an offer that has run out stops counting everywhere at the next check. A pack's amount
 * is raised by the sale or offer percentage both when it is shown and when it is credited.
 */
using System;
using UnityEngine;

/// <summary>
/// Coin and token sales, special offers and purchases. The packs are config rows: name, product
/// id, amount and value (CoinsPack1 to 4, TokensPack1 to 4).
/// </summary>
public class Exchange : MonoBehaviour
{
	/// <summary>
	/// Purchases of these two ids set a flag instead of giving coins or tokens.
	/// </summary>
	public const string COINDOUBLER = "wbjs.iap.special.coindoubler";
	public const string REMOVEADS = "wbjs.iap.special.removeads";
	/// <summary>
	/// Pack numbers run from 1 to NUMPACKS and are appended to "CoinsPack" or "TokensPack" to find
	/// the config row.
	/// </summary>
	public const int NUMPACKS = 4;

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

	/// <summary>
	/// Makes the first special offer whose conditions hold, unless one is running.
	/// </summary>
	void Start()
	{
		// These checks switch off an offer whose time has passed, so an expired offer does not
		// block a new one from being chosen here.
		if (AreCoinsOnSpecialOffer() || AreTokensOnSpecialOffer())
		{
			return;
		}
		// The four offers are tried in order and only the first one whose conditions all hold is
		// made. Offer 3 is for tokens and the others are for coins. Offers 2 and 4 also need a
		// coin purchase to have been made at some point.
		int sections = PlayerProgress.GetNumberOfSectionsCompleted();
		int coins = PlayerProgress.GetCoins();
		if (PlayerProgress.SpecialOffer1Available == 1 && sections >= PlayerProgress.SpecialOffer1CompletedPuzzles &&
			DaysSince(PlayerProgress.SpecialOffer1LastDateOffered) >= PlayerProgress.SpecialOffer1DaysBetween &&
			coins < PlayerProgress.SpecialOffer1LowCoinsThreshold)
		{
			// The offer's date is stored before the offer is made, so its DaysBetween wait counts
			// from today.
			PlayerProgress.SetSpecialOffer1LastDateOffered();
			MakeSpecialOffer(true, PlayerProgress.SpecialOffer1Extra, PlayerProgress.SpecialOffer1TimeOnOffer);
		}
		else if (PlayerProgress.SpecialOffer2Available == 1 && sections >= PlayerProgress.SpecialOffer2CompletedPuzzles &&
			DaysSince(PlayerProgress.SpecialOffer2LastDateOffered) >= PlayerProgress.SpecialOffer2DaysBetween &&
			coins < PlayerProgress.SpecialOffer2LowCoinsThreshold &&
			PlayerProgress.DateOfLastCoinsPurchase > 0 && DaysSince(PlayerProgress.DateOfLastCoinsPurchase) >= PlayerProgress.SpecialOffer2TimeSinceLastPurchase)
		{
			PlayerProgress.SetSpecialOffer2LastDateOffered();
			MakeSpecialOffer(true, PlayerProgress.SpecialOffer2Extra, PlayerProgress.SpecialOffer2TimeOnOffer);
		}
		else if (PlayerProgress.SpecialOffer3Available == 1 && sections >= PlayerProgress.SpecialOffer3CompletedPuzzles &&
			DaysSince(PlayerProgress.SpecialOffer3LastDateOffered) >= PlayerProgress.SpecialOffer3DaysBetween &&
			PlayerProgress.GetTokens() < PlayerProgress.SpecialOffer3LowTokensThreshold)
		{
			PlayerProgress.SetSpecialOffer3LastDateOffered();
			MakeSpecialOffer(false, PlayerProgress.SpecialOffer3Extra, PlayerProgress.SpecialOffer3TimeOnOffer);
		}
		else if (PlayerProgress.SpecialOffer4Available == 1 && sections >= PlayerProgress.SpecialOffer4CompletedPuzzles &&
			DaysSince(PlayerProgress.SpecialOffer4LastDateOffered) >= PlayerProgress.SpecialOffer4DaysBetween &&
			coins < PlayerProgress.SpecialOffer4LowCoinsThreshold &&
			PlayerProgress.DateOfLastCoinsPurchase > 0 && DaysSince(PlayerProgress.DateOfLastCoinsPurchase) >= PlayerProgress.SpecialOffer4TimeSinceLastPurchase)
		{
			PlayerProgress.SetSpecialOffer4LastDateOffered();
			MakeSpecialOffer(true, PlayerProgress.SpecialOffer4Extra, PlayerProgress.SpecialOffer4TimeOnOffer);
		}
	}

	/// <summary>
	/// Days from a stored yyyymmdd date to today; a date never set (-1) is long ago.
	/// </summary>
	static int DaysSince(int date)
	{
		// A date of zero or less counts as endlessly long ago, so it passes every DaysBetween and
		// TimeSinceLastPurchase test.
		if (date <= 0)
		{
			return int.MaxValue;
		}
		// The number is split into year (date / 10000), month (date / 100 % 100) and day (date %
		// 100). A date later than today gives a negative count.
		return (DateTime.Now.Date - new DateTime(date / 10000, date / 100 % 100, date % 100)).Days;
	}

	static void MakeSpecialOffer(bool coins, int extra, int timeOnOffer)
	{
		// Coins and tokens have separate flags and percentages, but they share one end time stamp.
		if (coins)
		{
			PlayerProgress.CoinsOnSpecialOffer = 1;
			PlayerProgress.CoinsExtraPercentage = extra;
		}
		else
		{
			PlayerProgress.TokensOnSpecialOffer = 1;
			PlayerProgress.TokensExtraPercentage = extra;
		}
		PlayerProgress.SetSpecialOfferTimeStamp(timeOnOffer);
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
		// The offer runs only while the current time stamp is below the stored end stamp.
		if (PlayerProgress.GetTimeStamp() < PlayerProgress.SpecialOfferTimeStamp)
		{
			return true;
		}
		// Switching off happens as a side effect of every check made after the end stamp has
		// passed.
		PlayerProgress.SwitchOffSpecialOffer();
		return false;
	}

	/// <summary>
	/// The extra percentage a pack gives now: the sale's or the special offer's, else 0.
	/// </summary>
	public int ExtraPercentage(bool coins)
	{
		if (coins)
		{
			// A sale and a special offer use the same percentage field, so having both at once
			// does not add the percentages together.
			return AreCoinsOnSale() || AreCoinsOnSpecialOffer() ? PlayerProgress.CoinsExtraPercentage : 0;
		}
		return AreTokensOnSale() || AreTokensOnSpecialOffer() ? PlayerProgress.TokensExtraPercentage : 0;
	}

	/// <summary>
	/// The amount of a pack with the extra percentage added.
	/// </summary>
	public int PackAmount(bool coins, int pack)
	{
		// Column 1 of the pack's row is its amount, and column 0 is its product id.
		int amount = Supersonic.ConfigHandler.GetInt((coins ? "CoinsPack" : "TokensPack") + pack, 1);
		// Integer arithmetic rounds the extra down. For example, an amount of 30 with 25 percent
		// gives 30 + 750 / 100 = 37, and an amount of 100 gives 125.
		return amount + amount * ExtraPercentage(coins) / 100;
	}

	public string PackProductId(bool coins, int pack)
	{
		return Supersonic.ConfigHandler.GetString((coins ? "CoinsPack" : "TokensPack") + pack, 0);
	}

	/// <summary>
	/// Asks the store for the product. The result is given, and said on the popup, when the
	/// store answers.
	/// </summary>
	public void Buy(string productId)
	{
		// The callback captures the product id, so OnPurchase knows what was bought when the store
		// answers later.
		GoogleV2IAP.PurchaseProduct(productId, (bool paid, string answer) => OnPurchase(productId, paid, answer));
	}

	void OnPurchase(string productId, bool paid, string answer)
	{
		// On failure nothing is given, and the store's answer is added to the failure message.
		if (!paid)
		{
			Popup.comp.bodyText.text = Supersonic.TextHandler.GetString("purchasefailedMess") + " " + answer;
			return;
		}
		// The coin doubler and ad removal leave this empty, so their message has no amount.
		string given = string.Empty;
		if (productId == COINDOUBLER)
		{
			PlayerProgress.SetCoinDoubler();
		}
		else if (productId == REMOVEADS)
		{
			PlayerProgress.SetNoAdverts();
		}
		// Every pack of both kinds is compared with the product id, so the loop runs to the end
		// even after a match. The given text keeps only the last match.
		for (int pack = 1; pack <= NUMPACKS; pack++)
		{
			if (productId == PackProductId(true, pack))
			{
				int amount = PackAmount(true, pack);
				PlayerProgress.SetCoins(PlayerProgress.GetCoins() + amount);
				PlayerProgress.LogCoinsPurchase(amount);
				// The lifetime value adds column 2 of the row, the pack's value, not the amount
				// credited.
				PlayerProgress.AddtolifetimeIAPvalue(Supersonic.ConfigHandler.GetInt("CoinsPack" + pack, 2));
				given = " +" + amount + " " + Supersonic.TextHandler.GetString("coinsMess");
			}
			if (productId == PackProductId(false, pack))
			{
				int amount = PackAmount(false, pack);
				PlayerProgress.GiveTokens(amount);
				PlayerProgress.LogTokensPurchase(amount);
				PlayerProgress.AddtolifetimeIAPvalue(Supersonic.ConfigHandler.GetInt("TokensPack" + pack, 2));
				given = " +" + amount + " " + Supersonic.TextHandler.GetString("tokensMess");
			}
		}
		// The product is consumed only after the reward is given, and only when the helper reports
		// it as consumable.
		if (GoogleIAPHelper.instance.IsProductConsumable(productId))
		{
			GoogleV2IAP.ConsumeProduct(productId);
		}
		// This overwrites the popup's body text that was there before the purchase.
		Popup.comp.bodyText.text = Supersonic.TextHandler.GetString("purchasedoneMess") + given;
	}
}

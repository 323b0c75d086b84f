/*
 * Holds the whole saved state of a jigsaw-style puzzle game in static fields: coins and tokens,
 * achievement, quest and trophy flags, the lock and status of each of 400 sections on a 20 by 20
 * map, and each paused board's piece state. It also holds prices, rewards, ad settings and offer
 * settings read from Supersonic.ConfigHandler. InitialisePlayerProgress sets defaults and config
 * values, and LoadProgress runs it and then overlays values from PlayerPrefs, or writes a full
 * first save when no AorB key exists. Setters change a field and OR a group bit into NeedtoSave;
 * SaveProgress writes only the flagged groups and then clears the mask, so a change reaches
 * PlayerPrefs only at the next SaveProgress call. Token regeneration keeps a seconds-of-day target
 * in TokenTime that CalcNewTokenTime sets and DecTokenTime checks, and several methods call into
 * other components such as Grid, Popup, Quests and Info through their comp references.
 */
using UnityEngine;
using System;


/// <summary>
/// Every field and nearly every method is static, so the state is shared by the whole process
/// whatever number of instances exist; the instance methods Start and OnDestroy have empty bodies.
/// </summary>
public class PlayerProgress : MonoBehaviour {

	/// <summary>
	/// FINISHED and TIMED_CHALLENGE share the value 2, so they compare equal. The code below stores
	/// raw numbers 0 to 3 in MiniPuzzleStatus, where 0 counts as not started, and it never uses
	/// this enum.
	/// </summary>
	public enum PuzzleStatus { UNFINISHED = 1, FINISHED = 2, TIMED_CHALLENGE = 2, PAUSED = 3 }

	/// <summary>
	/// Column and row of the one section that starts unlocked. The index code multiplies the row by
	/// 20 (the value of MAXACHIEVEMENTS), so this section is index 9 * 20 + 9 = 189.
	/// </summary>
	public static int firstpuzzleX = 9;
	public static int firstpuzzleY = 9;



	/// <summary>
	/// MAXMINIPUZZLES is the 20 by 20 section map, so 400 slots. MAXQUESTS, 100, also serves as the
	/// stride of each puzzle's board in PausedPuzzleLockedOnBoard, and MAXACHIEVEMENTS, 20, also
	/// serves as the map's row width in the first-section index.
	/// </summary>
	public const int MAXACHIEVEMENTS = 20;
	public const int MAXQUESTS = 100;
	public const int MAXTROPHIES = 50;
	public const int MAXMINIPUZZLES = 400;
	public const int MAXTIMES = 401;
	/// <summary>
	/// Group flags for NeedtoSave. Each one from SAVESETTINGS to SAVE_JUSTONEPUZZLE is a single
	/// bit, and SAVEEVERYTHING, 65535, has all sixteen low bits set, so it includes every flag.
	/// SaveProgress also treats an exact 65535 as a request to write all 400 boards.
	/// </summary>
	public const int NOSAVENEEDED = 0;
	public const int SAVESETTINGS = 1;
	public const int SAVE_ACHIEVEMENTS = 2;
	public const int SAVE_QUESTS = 4;
	public const int SAVE_TROPHIES = 8;
	public const int SAVE_LOCKED = 16;
	public const int SAVE_MAINTIME = 32;
	public const int SAVE_JUSTONEPUZZLE = 64;
	public const int SAVEEVERYTHING = 65535;

	/// <summary>
	/// AchievementsWon and DoesPlayerOwnTrophies hold 0 or 1 per entry. A quest entry holds
	/// whatever status SetHasBeatenQuest was given, and it counts as beaten only when that status
	/// is 65535.
	/// </summary>
	static int[] AchievementsWon = new int[MAXACHIEVEMENTS];
	static int[] HasPlayerBeatenQuests = new int[MAXQUESTS];
	static int[] DoesPlayerOwnTrophies = new int[MAXTROPHIES];
    /// <summary>
    /// Set to -1 by InitialisePlayerProgress and to the trophy index by SetPlayerOwnsTrophy; it is
    /// not written to PlayerPrefs.
    /// </summary>
    public static int LastTrophyFound;
    public static int LastThemedPuzzleCompleted;

    /// <summary>
    /// 1 means the section is locked and 0 means it is open, indexed as row * 20 + column.
    /// InitialisePlayerProgress opens only section 189.
    /// </summary>
    static int[] MiniPuzzlesLocked = new int[MAXMINIPUZZLES];
	/// <summary>
	/// Per-section progress set by UpdateStatusOfThisPuzzle: 0, 1, 2 or 3. Statuses 2 and 3 both
	/// count as completed in GetNumberOfSectionsCompleted.
	/// </summary>
	public static int[] MiniPuzzleStatus = new int[MAXMINIPUZZLES];
    /// <summary>
    /// Jigsaw size and rotation flag (1 on, 0 off) remembered per section for a paused board.
    /// LoadProgress defaults a missing size to 2.
    /// </summary>
    public static int[] PausedPuzzleSize = new int[MAXMINIPUZZLES];
    /// <summary>
    /// Per-section rotation flag of a paused board: 1 when Grid.comp.rotationonoff was on at the
    /// last update, otherwise 0.
    /// </summary>
    public static int[] PausedPuzzleRotated = new int[MAXMINIPUZZLES];
    /// <summary>
    /// Holds 400 * 100 = 40000 flags. Puzzle p owns elements p * 100 to p * 100 + 99, and slot x is
    /// column + row * 10 on a 10 by 10 board, so puzzle 3, column 5, row 2 is element 300 + 25 =
    /// 325.
    /// </summary>
    public static bool[] PausedPuzzleLockedOnBoard = new bool[MAXMINIPUZZLES*MAXQUESTS];

    /// <summary>
    /// Bitmask of the save groups that SaveProgress still has to write; it is zero after each
    /// SaveProgress call.
    /// </summary>
    static int NeedtoSave;
	static int EverythingOpen = 0;	// when true that shows entire play area (no menus or restrict to green area)
	static int givenfreecoinsflag = 0;
	static int visualstyle = 0;	// Colour kind of a/b/c/d
	/// <summary>
	/// 0 or 1. It is chosen by ChooseAorB and is replaced by the saved value when one exists.
	/// </summary>
	static int AorB = 0;
	static int PromoOrSocial = 0;
	static int showbackgroundpic = 0;

	static int Coins = 0;			// Amount of coins player has
	static int TotalCoinsSpent = 0;
	static int NumTimesShownDoublerAdvert = 0;
	static int TotalCoinsWon = 0;
	static int Tokens = 0;			// Amount of Tokens player has
	static int RewardedTokens = 0;
	static int NumberOfSquaresSolved = 0;
	public static int TotalCoinsPurchased = 0;
	public static int DateOfLastCoinsPurchase = 0;
	public static int TotalTokensPurchased = 0;
	public static int DateOfLastTokensPurchase = 0;
	static int CoinDoubler = 0;
	static int NoAdverts = 0;

	/// <summary>
	/// Last value from GetTimeStamp, refreshed every time the settings group is saved.
	/// </summary>
	static int timestamp = 0;
	/// <summary>
	/// Always kept between 0 and 5 by SetTodaysDayNum.
	/// </summary>
	static int TodaysDayNum = 0;
	static int LastPlayDate = 0;

	/// <summary>
	/// Volumes kept as thousandths of the 0 to 1 float volumes on Example.comp, so 500 is 0.5.
	/// </summary>
	static int MusicVol;
	static int SFXVol;

	static int NoMoreRateThisApp = 0;

	public static int CoinsOnSpecialOffer = 0;
	public static int TokensOnSpecialOffer = 0;
	public static int CoinsExtraPercentage = 0;
	public static int TokensExtraPercentage = 0;
	public static int SpecialOffer1LastDateOffered;
	public static int SpecialOffer2LastDateOffered;
	public static int SpecialOffer3LastDateOffered;
	public static int SpecialOffer4LastDateOffered;
	public static int SpecialOfferTimeStamp = 0;

	/// <summary>
	/// PuzzleTime counts seconds, one per IncMainTime call. TokenTime is the seconds-since-midnight
	/// moment at which the next token is due.
	/// </summary>
	static int PuzzleTime = 0;
	static int TokenTime = 0;


	static int NumFreeTokensLeftForWatchingAds = 0;	// Number of free tokens a player gets for watching an advert video
	static int AdvertsWatchedCount = 0;						// Number of adverts watched
	/// <summary>
	/// Read from the config on every start and never written to PlayerPrefs.
	/// </summary>
	static int AdvertsNeededToGetAToken;				// Number of adverts needed to be watched to get a token

	static int NumFacebookPosts = 0;				// Number of times player has posted via Facebook app
	static int NumTwitterTweets = 0;					// Number of times player has tweeted via Twitter app
	static int LastTapjoyAmount = 0;					// Last amount awarded via Tapjoy
	static int DateFirstPlayed = 0;					// Day number of the first play



	/// <summary>
	/// Scratch space for one board's 100 lock flags packed 32 per int: 32 + 32 + 32 + 4 bits. It is
	/// shared by PreparePuzzleBitWise, DecodePuzzleBitWise, SaveProgress and LoadProgress.
	/// </summary>
	static int[] gridbitwise = new int[4];
		
	static int touchedhintorgoldengrid = 0;
	static int touchedpausebutton = 0;
	static int touchedprogressbutton = 0;
	static int touchedtimebutton = 0;
	static int hintson = 0;
	static int likedonfacebook = 0;
	static int followedontwitter = 0;
	static int lifetimeIAPvalue = 0;
	static int suppressbanners = 0;
	static int tapjoyhasbeenpressed = 0;
	static int ShowHintPopup = 0;
	static int ShowGoldenGridPopup = 0;

	static int costperreveal = 0;
	static int costperbin = 0;
	static int costpertrophy = 0;
	static int costpertimedchallenge = 0;
	static int CostPerQuest = 0;
	static int GiftCoins = 0;
	static int RewardForTrophyWord = 0;
	static int RewardForFindingWord = 0;
	/// <summary>
	/// Tokens regenerate over time only while the balance is below this count.
	/// </summary>
	static int MaxRegenTokens;
	static int LastTokenReward = 0;
	/// <summary>
	/// Seconds to earn the next token. When the player holds n tokens (0 to 8), TimeToNewToken(n+1)
	/// is the wait, and DecTokenTime uses TimeToNewToken(n+2) for the token after that; from 9
	/// tokens up both waits are a fixed 1800.
	/// </summary>
	static int TimeToNewToken1 = 0;
	static int TimeToNewToken2 = 0;
	static int TimeToNewToken3 = 0;
	static int TimeToNewToken4 = 0;
	static int TimeToNewToken5 = 0;
	static int TimeToNewToken6 = 0;
	static int TimeToNewToken7 = 0;
	static int TimeToNewToken8 = 0;
	static int TimeToNewToken9 = 0;
	static int TimeToNewToken10 = 0;

	/// <summary>
	/// lastCoinsReward and its show time are set by IncreaseCoins for display. coinsshowing is the
	/// balance figure to show, which can lag the real Coins value.
	/// </summary>
	static int lastCoinsReward = 0;
	static float lastCoinsRewardshowtime = 0f;
	static int coinsshowing = 0;

	static int TapjoyOn = 0;
	static int VungleRewardedAdsPriority = 0;
	static int FlurryRewardedAdsPriority = 0;
	static int ChartBoostOnBootup = 0;
	static int VungleGender = 0;
	static int VungleAge = 0;
	static int VungleRewardScreenRewardTokens = 0;
	public static int promoWBPC = 0;
	public static int promoWBSD = 0;
	public static int promoWBWS = 0;
	public static int promoWBCW = 0;
	public static int promoWBMJ = 0;
	public static int promoOCCW = 0;
	public static int promoWBST = 0;
	static int ChartboostInterstitialOn = 0;
	static int AmazonInterstitialOn = 0;
	static int FacebookInterstitialOn = 0;
	static int ChartboostRewardedAdsPriority = 0;
	static int TapjoyRewardedAdsPriority = 0;
	static int UnityRewardedAdsPriority = 0;
	static int VideoAdvertStartPoint = 0;
	static int AskedAboutNotifications = 0;

	public static int lastPurchasedIAPTier = 0;

    /// <summary>
    /// Timers and thresholds seeded from config in InitialisePlayerProgress; salepromotiontimer
    /// always starts at 0.
    /// </summary>
    public static int ratethisapptimer = 0;
    public static int salepromotiontimer = 0;
    public static int salepromotionthreshold = 0;

    public static bool CoinsOnSale;
    public static bool TokensOnSale;

    /// <summary>
    /// Rules for the four special offers, all read from config on each start and never saved. Only
    /// the last date each offer was shown and the offer flags are stored.
    /// </summary>
    public static int SpecialOffer1Available = 0;
    public static int SpecialOffer1LowCoinsThreshold;
    public static int SpecialOffer1TimeOnOffer;
    public static int SpecialOffer1DaysBetween;
    public static int SpecialOffer1CompletedPuzzles;
    public static int SpecialOffer1Extra;
    public static int SpecialOffer2Available = 0;
    public static int SpecialOffer2LowCoinsThreshold;
    public static int SpecialOffer2TimeSinceLastPurchase;
    public static int SpecialOffer2TimeOnOffer;
    public static int SpecialOffer2DaysBetween;
    public static int SpecialOffer2CompletedPuzzles;
    public static int SpecialOffer2Extra;
    public static int SpecialOffer3Available = 0;
    public static int SpecialOffer3LowTokensThreshold;
    public static int SpecialOffer3TimeOnOffer;
    public static int SpecialOffer3DaysBetween;
    public static int SpecialOffer3CompletedPuzzles;
    public static int SpecialOffer3Extra;
    public static int SpecialOffer4Available = 0;
    public static int SpecialOffer4LowCoinsThreshold;
    public static int SpecialOffer4TimeSinceLastPurchase;
    public static int SpecialOffer4TimeOnOffer;
    public static int SpecialOffer4DaysBetween;
    public static int SpecialOffer4CompletedPuzzles;
    public static int SpecialOffer4Extra;
    public static int SaleEndDate;
    public static int ABTestNumber = 0;

    public static int LastQuestBeaten;
    public static int LastAchievementWon;
    public static int LastSectionUnlocked;

    /// <summary>
    /// Board index that the SAVE_JUSTONEPUZZLE step writes. The full save loop and the load loop
    /// reuse it as their counter, so it holds 399 after either of them.
    /// </summary>
    public static int whichgridtosave;

    /// <summary>
    /// Every PlayerPrefs key has the empty storename prefixed. Array entries append their index, as
    /// in AchievementsWon7, and boards append a letter A to D before the index, as in
    /// gridbitwiseA12.
    /// </summary>
    static string EverythingOpen_PrefKey = "EverythingOpen";
	static string givenfreecoinsflag_PrefsKey = "givenfreecoinsflag";
	static string visualstyle_PrefsKey = "visualstyle";
	static string AorB_PrefsKey = "AorB";
	static string PromoOrSocial_PrefsKey = "PromoOrSocial";
	static string showbackgroundpic_PrefsKey = "showbackgroundpic";
	static string Coins_PrefsKey = "Coins";
	static string TotalCoinsSpent_PrefsKey = "TotalCoinsSpent";
	static string NumTimesShownDoublerAdvert_PrefsKey = "NumTimesShownDoublerAdvert";
	static string TotalCoinsWon_PrefsKey = "TotalCoinsWon";
	static string Tokens_PrefsKey = "Tokens";
	static string RewardedTokens_PrefsKey = "RewardedTokens";
	static string TotalCoinsPurchased_PrefsKey = "TotalCoinsPurchased";
	static string DateOfLastCoinsPurchase_PrefsKey = "DateOfLastCoinsPurchase";
	static string TotalTokensPurchased_PrefsKey = "TotalTokensPurchased";
	static string DateOfLastTokensPurchase_PrefsKey = "DateOfLastTokensPurchase";
	static string NumberOfSquaresSolved_PrefsKey = "NumberOfSquaresSolved";
	static string CoinDoubler_PrefsKey = "CoinDoubler";
	static string NoAdverts_PrefsKey = "NoAdverts";
	static string timestamp_PrefsKey = "timestamp";
	static string TodaysDayNum_PrefsKey = "TodaysDayNum";

	static string LastPlayDate_PrefsKey = "LastPlayDate";
	static string MusicVol_PrefsKey = "MusicVol";
	static string SFXVol_PrefsKey = "SFXVol";

	static string NoMoreRateThisApp_PrefsKey = "NoMoreRateThisApp";

	static string CoinsOnSpecialOffer_PrefsKey = "CoinsOnSpecialOffer";
	static string TokensOnSpecialOffer_PrefsKey = "TokensOnSpecialOffer";
	static string CoinsExtraPercentage_PrefsKey = "CoinsExtraPercentage";
	static string TokensExtraPercentage_PrefsKey = "TokensExtraPercentage";
	static string SpecialOffer1LastDateOffered_PrefsKey = "SpecialOffer1LastDateOffered";
	static string SpecialOffer2LastDateOffered_PrefsKey = "SpecialOffer2LastDateOffered";
	static string SpecialOffer3LastDateOffered_PrefsKey = "SpecialOffer3LastDateOffered";
	static string SpecialOffer4LastDateOffered_PrefsKey = "SpecialOffer4LastDateOffered";
	static string SpecialOfferTimeStamp_PrefsKey = "SpecialOfferTimeStamp";


	static string NumFreeTokensLeftForWatchingAds_PrefsKey = "NumFreeTokensLeftForWatchingAds";
	static string AdvertsWatchedCount_PrefsKey = "AdvertsWatchedCount";
	static string VideoAdvertStartPoint_PrefsKey = "VideoAdvertStartPoint";
	static string AskedAboutNotifications_PrefsKey = "AskedAboutNotifications";
	static string NumFacebookPosts_PrefsKey = "NumFacebookPosts";
	static string NumTwitterTweets_PrefsKey = "NumTwitterTweets";
	static string LastTapjoyAmount_PrefsKey = "LastTapjoyAmount";
	static string DateFirstPlayed_PrefsKey = "DateFirstPlayed";

	static string gridbitwise_PrefKey = "gridbitwise";
	static string PausedPuzzleSize_PrefKey = "PausedPuzzleSize";
	static string PausedPuzzleRotated_PrefKey = "PausedPuzzleRotated";

	static string touchedhintorgoldengrid_PrefsKey = "touchedhintorgoldengrid";
	static string touchedpausebutton_PrefsKey = "touchedpausebutton";
	static string touchedprogressbutton_PrefsKey = "touchedprogressbutton";
	static string touchedtimebutton_PrefsKey = "touchedtimebutton";
	static string hintson_PrefsKey = "hintson";
	static string likedonfacebook_PrefsKey = "likedonfacebook";
	static string followedontwitter_PrefsKey = "followedontwitter";
	static string lifetimeIAPvalue_PrefsKey = "lifetimeIAPvalue";
	static string AchievementsWon_PrefsKey = "AchievementsWon";
	static string HasPlayerBeatenQuests_PrefsKey = "HasPlayerBeatenQuests";
	static string DoesPlayerOwnTrophies_PrefsKey = "DoesPlayerOwnTrophies";
	static string PuzzleTimes_PrefsKey = "PuzzleTimes";
	static string TokenTime_PrefsKey = "TokenTime";
	static string MiniPuzzlesLocked_PrefsKey = "MiniPuzzlesLocked";
	static string MiniPuzzleStatus_PrefsKey = "MiniPuzzleStatus";

	/// <summary>
	/// When true, the next SaveProgress ends with PlayerPrefs.Save; it is reset after every
	/// SaveProgress call.
	/// </summary>
	static bool forceprefssave = false;

	// -------------------------------------------------------------------------
	// Set up the data for the player
	// -------------------------------------------------------------------------
	public static void InitialisePlayerProgress()
	{

        // LoadProgress runs this before reading PlayerPrefs. Fields it never reads back, such as
        // costs, rewards, token intervals and ad priorities, therefore come from config on every
        // start, while saved fields get these values only for a new player.
        ratethisapptimer = Supersonic.ConfigHandler.GetInt("timeTillFirstRateThisAppPopUp");
        salepromotiontimer = 0;
        salepromotionthreshold = Supersonic.ConfigHandler.GetInt("SectionsCompleteBeforePromotingSale");

		EverythingOpen = 0;
		NoMoreRateThisApp = 0;
		CoinDoubler = 0;
		NoAdverts = 0;

		LastPlayDate = 0;
		TodaysDayNum = 0;


		// 500 thousandths, so both volumes start at 0.5.
		MusicVol = 500;
		SFXVol = 500;
		Example.comp.musicVolume = MusicVol / 1000f;
		Example.comp.sfxVolume = SFXVol / 1000f;

		// Clears every achievement, quest and trophy entry for a new player.
		for (int c = 0; c < MAXACHIEVEMENTS; c++)
			AchievementsWon [c] = 0;

		for (int c = 0; c < MAXQUESTS; c++)
			HasPlayerBeatenQuests [c] = 0;

		for (int c = 0; c < MAXTROPHIES; c++)
			DoesPlayerOwnTrophies [c] = 0;

        // -1 means no trophy has been found yet, since 0 is a valid trophy index.
        LastTrophyFound = -1;

		NumberOfSquaresSolved = 0;

		for (int c = 0; c < MAXMINIPUZZLES; c++)
		{
			MiniPuzzleStatus [c] = 0;
		}

        // -1 means no themed section has been completed yet; UpdateStatusOfThisPuzzle replaces it
        // with a section index.
        LastThemedPuzzleCompleted = -1;

        PuzzleTime = 0;

		// Locks every section except index 189, the one SetWhichPuzzlesLocked leaves open.
		for (int c = 0; c < MAXMINIPUZZLES; c++)
		{
			MiniPuzzlesLocked [c] = SetWhichPuzzlesLocked( c );
		}

		givenfreecoinsflag = 0;
		visualstyle = 0;
		tapjoyhasbeenpressed = 0;
		ShowHintPopup = 0;
		ShowGoldenGridPopup = 0;

		TotalCoinsWon = 0;
		TotalCoinsSpent = 0;
		NumTimesShownDoublerAdvert = 0;
		RewardedTokens = 0;
		TotalCoinsPurchased = 0;
		// -1 sits below any yyyymmdd value that LogCoinsPurchase or LogTokensPurchase can write.
		DateOfLastCoinsPurchase = -1;
		TotalTokensPurchased = 0;
		DateOfLastTokensPurchase = -1;

		AskedAboutNotifications = 0;

		promoWBPC = Supersonic.ConfigHandler.GetInt( "promoWBPC" );
		promoWBSD = Supersonic.ConfigHandler.GetInt( "promoWBSD" );
		promoWBWS = Supersonic.ConfigHandler.GetInt( "promoWBWS" );
		promoWBCW = Supersonic.ConfigHandler.GetInt( "promoWBCW" );
		promoWBMJ = Supersonic.ConfigHandler.GetInt( "promoWBMJ" );
		promoOCCW = Supersonic.ConfigHandler.GetInt( "promoOCCW" );
		promoWBST = Supersonic.ConfigHandler.GetInt( "promoWBST" );

		suppressbanners = 0;
		ChartboostInterstitialOn = Supersonic.ConfigHandler.GetInt ("ChartboostInterstitialOn");
		AmazonInterstitialOn = Supersonic.ConfigHandler.GetInt ("AmazonInterstitialOn");
		FacebookInterstitialOn = Supersonic.ConfigHandler.GetInt ("FacebookInterstitialOn");
		ChartboostRewardedAdsPriority = Supersonic.ConfigHandler.GetInt ("ChartboostRewardedAdsPriority");
		TapjoyRewardedAdsPriority = Supersonic.ConfigHandler.GetInt ("TapjoyRewardedAdsPriority");
		UnityRewardedAdsPriority = Supersonic.ConfigHandler.GetInt ("UnityRewardedAdsPriority");

		// This holds the raw first interval, not the clock time plus the interval; only
		// CalcNewTokenTime ties TokenTime to the clock.
		TokenTime = Supersonic.ConfigHandler.GetInt ("TimeToNewToken1");
		Coins = Supersonic.ConfigHandler.GetInt ("InitialCoins");
		Tokens = Supersonic.ConfigHandler.GetInt ("InitialTokens");
		RewardedTokens = Supersonic.ConfigHandler.GetInt( "RewardedTokens" );
		costperreveal = Supersonic.ConfigHandler.GetInt ("CostPerReveal");
		costperbin = Supersonic.ConfigHandler.GetInt ("CostPerBin");
		costpertrophy = Supersonic.ConfigHandler.GetInt ("CostPerTrophy");
		costpertimedchallenge = Supersonic.ConfigHandler.GetInt ("CostPerTimedChallenge");
		CostPerQuest = Supersonic.ConfigHandler.GetInt ("CostPerQuest");
		GiftCoins = Supersonic.ConfigHandler.GetInt ("GiftCoins");


		RewardForTrophyWord = Supersonic.ConfigHandler.GetInt ("RewardForTrophyWord");
		RewardForFindingWord = Supersonic.ConfigHandler.GetInt ("RewardForFindingWord");
		MaxRegenTokens = Supersonic.ConfigHandler.GetInt ("MaxRegenTokens");

		TapjoyOn = Supersonic.ConfigHandler.GetInt ("TapjoyOn");
		VungleRewardedAdsPriority = Supersonic.ConfigHandler.GetInt ("VungleRewardedAdsPriority");
		FlurryRewardedAdsPriority = Supersonic.ConfigHandler.GetInt ("FlurryRewardedAdsPriority");
		ChartBoostOnBootup = Supersonic.ConfigHandler.GetInt ("ChartBoostOnBootup");
		VungleGender = Supersonic.ConfigHandler.GetInt ("VungleGender");
		VungleAge = Supersonic.ConfigHandler.GetInt ("VungleAge");
		VungleRewardScreenRewardTokens = Supersonic.ConfigHandler.GetInt ("VungleRewardScreenRewardTokens");

		TimeToNewToken1 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken1");
		TimeToNewToken2 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken2");
		TimeToNewToken3 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken3");
		TimeToNewToken4 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken4");
		TimeToNewToken5 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken5");
		TimeToNewToken6 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken6");
		TimeToNewToken7 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken7");
		TimeToNewToken8 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken8");
		TimeToNewToken9 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken9");
		TimeToNewToken10 = Supersonic.ConfigHandler.GetInt ("TimeToNewToken10");

		CoinsOnSale = false;
		TokensOnSale = false;

		CoinsOnSpecialOffer = 0;
		TokensOnSpecialOffer = 0;
		CoinsExtraPercentage = 0;
		TokensExtraPercentage = 0;
		SpecialOffer1LastDateOffered = -1;
		SpecialOffer2LastDateOffered = -1;
		SpecialOffer3LastDateOffered = -1;
		SpecialOffer4LastDateOffered = -1;

        ABTestNumber = Supersonic.ConfigHandler.GetInt("ABTestNumber");
        SpecialOffer1Available = Supersonic.ConfigHandler.GetInt("SpecialOffer1Available");
        SpecialOffer1LowCoinsThreshold = Supersonic.ConfigHandler.GetInt("SpecialOffer1LowCoinsThreshold");
        SpecialOffer1TimeOnOffer = Supersonic.ConfigHandler.GetInt("SpecialOffer1TimeOnOffer");
        SpecialOffer1DaysBetween = Supersonic.ConfigHandler.GetInt("SpecialOffer1DaysBetween");
        SpecialOffer1CompletedPuzzles = Supersonic.ConfigHandler.GetInt("SpecialOffer1CompletedPuzzles");
        SpecialOffer1Extra = Supersonic.ConfigHandler.GetInt("SpecialOffer1Extra");
        SpecialOffer2Available = Supersonic.ConfigHandler.GetInt("SpecialOffer2Available");
        SpecialOffer2LowCoinsThreshold = Supersonic.ConfigHandler.GetInt("SpecialOffer2LowCoinsThreshold");
        SpecialOffer2TimeSinceLastPurchase = Supersonic.ConfigHandler.GetInt("SpecialOffer2TimeSinceLastPurchase");
        SpecialOffer2TimeOnOffer = Supersonic.ConfigHandler.GetInt("SpecialOffer2TimeOnOffer");
        SpecialOffer2DaysBetween = Supersonic.ConfigHandler.GetInt("SpecialOffer2DaysBetween");
        SpecialOffer2CompletedPuzzles = Supersonic.ConfigHandler.GetInt("SpecialOffer2CompletedPuzzles");
        SpecialOffer2Extra = Supersonic.ConfigHandler.GetInt("SpecialOffer2Extra");
        SpecialOffer3Available = Supersonic.ConfigHandler.GetInt("SpecialOffer3Available");
        SpecialOffer3LowTokensThreshold = Supersonic.ConfigHandler.GetInt("SpecialOffer3LowTokensThreshold");
        SpecialOffer3TimeOnOffer = Supersonic.ConfigHandler.GetInt("SpecialOffer3TimeOnOffer");
        SpecialOffer3DaysBetween = Supersonic.ConfigHandler.GetInt("SpecialOffer3DaysBetween");
        SpecialOffer3CompletedPuzzles = Supersonic.ConfigHandler.GetInt("SpecialOffer3CompletedPuzzles");
        SpecialOffer3Extra = Supersonic.ConfigHandler.GetInt("SpecialOffer3Extra");
        SpecialOffer4Available = Supersonic.ConfigHandler.GetInt("SpecialOffer4Available");
        SpecialOffer4LowCoinsThreshold = Supersonic.ConfigHandler.GetInt("SpecialOffer4LowCoinsThreshold");
        SpecialOffer4TimeSinceLastPurchase = Supersonic.ConfigHandler.GetInt("SpecialOffer4TimeSinceLastPurchase");
        SpecialOffer4TimeOnOffer = Supersonic.ConfigHandler.GetInt("SpecialOffer4TimeOnOffer");
        SpecialOffer4DaysBetween = Supersonic.ConfigHandler.GetInt("SpecialOffer4DaysBetween");
        SpecialOffer4CompletedPuzzles = Supersonic.ConfigHandler.GetInt("SpecialOffer4CompletedPuzzles");
        SpecialOffer4Extra = Supersonic.ConfigHandler.GetInt("SpecialOffer4Extra");

        // The number of ad-funded free tokens left starts at the config's daily maximum.
        NumFreeTokensLeftForWatchingAds = Supersonic.ConfigHandler.GetInt ("MaxWatchableAdvertsForFreeTokenPerDay");
		AdvertsNeededToGetAToken = Supersonic.ConfigHandler.GetInt ("AdvertsNeededToGetATokenAndroid");

		AdvertsWatchedCount = 0;
		VideoAdvertStartPoint = 0;
		NumFacebookPosts = 0;
		NumTwitterTweets = 0;
		LastTapjoyAmount = 0;

		// Get the current date and calc a version to store

		DateTime myNow = DateTime.Now;
		// Day count as 365 per year plus the day of the year, ignoring leap days. For a year Y and
		// day 40 it gives 365 * Y + 40, and consecutive days within one year give consecutive
		// numbers.
		int date1 = 365 * myNow.Year + myNow.DayOfYear;
		DateFirstPlayed = date1;

		touchedhintorgoldengrid = 0;
		touchedpausebutton = 0;
		touchedprogressbutton = 0;
		touchedtimebutton = 0;
		// Hints start switched on, and LoadProgress also defaults a missing hintson key to 1.
		hintson = 1;
		likedonfacebook = 0;
		followedontwitter = 0;
		lifetimeIAPvalue = 0;

		lastPurchasedIAPTier = 0;
	}

	public static void SetToSaveEverything()
	{

		// Replaces any pending mask with all bits. SaveProgress then writes every group and all
		// 400 packed boards.
		NeedtoSave = SAVEEVERYTHING;
	}

	public static void ForcePrefsSave()
	{
		// Also marks the settings group, so SaveProgress does not return early and can reach the
		// PlayerPrefs.Save call.
		forceprefssave = true;
		NeedtoSave |= SAVESETTINGS;
	}

	public static void SaveProgress()
	{

		// Returning here leaves forceprefssave untouched, but ForcePrefsSave always sets a bit, so
		// a forced save is never skipped.
		if(NeedtoSave==0)
		{
			return;
		}

		// Empty prefix added to every key; save and load must use the same prefix for keys to
		// match.
		string storename = string.Empty;

		// The settings group covers currency, purchase logs, flags, volumes, offer dates and ad
		// counters, all as single ints.
		if ( ( NeedtoSave & SAVESETTINGS ) != 0 )
		{

			PlayerPrefs.SetInt (storename+EverythingOpen_PrefKey, EverythingOpen);
			PlayerPrefs.SetInt (storename+givenfreecoinsflag_PrefsKey, givenfreecoinsflag);
			PlayerPrefs.SetInt (storename+visualstyle_PrefsKey, visualstyle);
			PlayerPrefs.SetInt (storename+AorB_PrefsKey, AorB);
			PlayerPrefs.SetInt (storename+PromoOrSocial_PrefsKey, PromoOrSocial);		
			PlayerPrefs.SetInt (storename+showbackgroundpic_PrefsKey, showbackgroundpic);

			PlayerPrefs.SetInt (storename+Coins_PrefsKey, Coins);
			PlayerPrefs.SetInt (storename+TotalCoinsSpent_PrefsKey, TotalCoinsSpent);
			PlayerPrefs.SetInt (storename+NumTimesShownDoublerAdvert_PrefsKey, NumTimesShownDoublerAdvert);
			PlayerPrefs.SetInt (storename+TotalCoinsWon_PrefsKey, TotalCoinsWon);
			PlayerPrefs.SetInt (storename+Tokens_PrefsKey, Tokens);
			PlayerPrefs.SetInt (storename+RewardedTokens_PrefsKey, RewardedTokens);
			PlayerPrefs.SetInt (storename+NumberOfSquaresSolved_PrefsKey, NumberOfSquaresSolved);
			
			PlayerPrefs.SetInt (storename+TotalCoinsPurchased_PrefsKey, TotalCoinsPurchased);
			PlayerPrefs.SetInt (storename+DateOfLastCoinsPurchase_PrefsKey, DateOfLastCoinsPurchase);
			PlayerPrefs.SetInt (storename+TotalTokensPurchased_PrefsKey, TotalTokensPurchased);
			PlayerPrefs.SetInt (storename+DateOfLastTokensPurchase_PrefsKey, DateOfLastTokensPurchase);
			
			PlayerPrefs.SetInt (storename+CoinDoubler_PrefsKey, CoinDoubler);
			PlayerPrefs.SetInt (storename+NoAdverts_PrefsKey, NoAdverts);
			PlayerPrefs.SetInt (storename+TodaysDayNum_PrefsKey, TodaysDayNum);
			PlayerPrefs.SetInt (storename+LastPlayDate_PrefsKey, LastPlayDate);


			// Reads the live volumes back from Example.comp, so the saved value is whatever the
			// audio settings show now; a volume of 0.75 is saved as 750.
			MusicVol = (int)( Example.comp.musicVolume * 1000 );
			SFXVol = (int)( Example.comp.sfxVolume * 1000 );

			PlayerPrefs.SetInt( storename+MusicVol_PrefsKey, MusicVol );
			PlayerPrefs.SetInt( storename+SFXVol_PrefsKey, SFXVol );

			// The timestamp is renewed on each settings save rather than when a value changes.
			timestamp = GetTimeStamp ();
			PlayerPrefs.SetInt(storename+timestamp_PrefsKey, timestamp);

			PlayerPrefs.SetInt (storename+NoMoreRateThisApp_PrefsKey, NoMoreRateThisApp);

			PlayerPrefs.SetInt (storename+CoinsOnSpecialOffer_PrefsKey, CoinsOnSpecialOffer);
			PlayerPrefs.SetInt (storename+TokensOnSpecialOffer_PrefsKey, TokensOnSpecialOffer);
			PlayerPrefs.SetInt (storename+CoinsExtraPercentage_PrefsKey, CoinsExtraPercentage);
			PlayerPrefs.SetInt (storename+TokensExtraPercentage_PrefsKey, TokensExtraPercentage);
			PlayerPrefs.SetInt (storename+SpecialOffer1LastDateOffered_PrefsKey, SpecialOffer1LastDateOffered);
			PlayerPrefs.SetInt (storename+SpecialOffer2LastDateOffered_PrefsKey, SpecialOffer2LastDateOffered);
			PlayerPrefs.SetInt (storename+SpecialOffer3LastDateOffered_PrefsKey, SpecialOffer3LastDateOffered);
			PlayerPrefs.SetInt (storename+SpecialOffer4LastDateOffered_PrefsKey, SpecialOffer4LastDateOffered);
			PlayerPrefs.SetInt (storename+SpecialOfferTimeStamp_PrefsKey, SpecialOfferTimeStamp);


			PlayerPrefs.SetInt (storename+NumFreeTokensLeftForWatchingAds_PrefsKey, NumFreeTokensLeftForWatchingAds);
			PlayerPrefs.SetInt (storename+AdvertsWatchedCount_PrefsKey, AdvertsWatchedCount);
			PlayerPrefs.SetInt (storename+VideoAdvertStartPoint_PrefsKey, VideoAdvertStartPoint);
			PlayerPrefs.SetInt (storename+AskedAboutNotifications_PrefsKey, AskedAboutNotifications);

			PlayerPrefs.SetInt (storename+NumFacebookPosts_PrefsKey, NumFacebookPosts);
			PlayerPrefs.SetInt (storename+NumTwitterTweets_PrefsKey, NumTwitterTweets);
			PlayerPrefs.SetInt (storename+LastTapjoyAmount_PrefsKey, LastTapjoyAmount);

			PlayerPrefs.SetInt (storename+DateFirstPlayed_PrefsKey, DateFirstPlayed);
			PlayerPrefs.SetInt (storename+touchedhintorgoldengrid_PrefsKey, touchedhintorgoldengrid);
			PlayerPrefs.SetInt (storename+touchedpausebutton_PrefsKey, touchedpausebutton);
			PlayerPrefs.SetInt (storename+touchedprogressbutton_PrefsKey, touchedprogressbutton);
			PlayerPrefs.SetInt (storename+touchedtimebutton_PrefsKey, touchedtimebutton);
			PlayerPrefs.SetInt (storename+hintson_PrefsKey, hintson);
			PlayerPrefs.SetInt (storename+likedonfacebook_PrefsKey, likedonfacebook);
			PlayerPrefs.SetInt (storename+followedontwitter_PrefsKey, followedontwitter);
			PlayerPrefs.SetInt (storename+lifetimeIAPvalue_PrefsKey, lifetimeIAPvalue);
		}

		// Each achievement is stored under its own indexed key, so 20 writes.
		if ( ( NeedtoSave & SAVE_ACHIEVEMENTS ) != 0 )
		{



			for (int c = 0; c < MAXACHIEVEMENTS; c++)
			{
				string tt = AchievementsWon_PrefsKey + c;
				PlayerPrefs.SetInt (storename+tt, AchievementsWon[ c ] );
			}
		}

		// Each quest is stored under its own indexed key, so 100 writes.
		if ( ( NeedtoSave & SAVE_QUESTS ) != 0 )
		{
			for (int c = 0; c < MAXQUESTS; c++)
			{
				string tt = HasPlayerBeatenQuests_PrefsKey + c;
				PlayerPrefs.SetInt (storename+tt, HasPlayerBeatenQuests [c]);
			}
		}

		// Each trophy is stored under its own indexed key, so 50 writes.
		if ( ( NeedtoSave & SAVE_TROPHIES ) != 0 )
		{
			for (int c = 0; c < MAXTROPHIES; c++)
			{
				string tt = DoesPlayerOwnTrophies_PrefsKey + c;
				PlayerPrefs.SetInt (storename+tt, DoesPlayerOwnTrophies [c] );
			}

		}

		// PuzzleTime and TokenTime share the SAVE_MAINTIME bit set by SetMainTimeSave.
		if ( ( NeedtoSave & SAVE_MAINTIME ) != 0 )
		{
			string tt = PuzzleTimes_PrefsKey;
			PlayerPrefs.SetInt (storename+tt, PuzzleTime);
			PlayerPrefs.SetInt (storename+TokenTime_PrefsKey, TokenTime);
		}


		// One flag writes 400 lock values plus 400 statuses and the paused size and rotation of
		// every section, 1600 keys in all.
		if ( ( NeedtoSave & SAVE_LOCKED ) != 0 )
		{
			for (int c = 0; c < MAXMINIPUZZLES; c++)
			{
				string tt = MiniPuzzlesLocked_PrefsKey + c;
				PlayerPrefs.SetInt (storename+tt, MiniPuzzlesLocked [c]);
			}
			
			for (int c = 0; c < MAXMINIPUZZLES; c++)
			{
				string tt = MiniPuzzleStatus_PrefsKey + c;
				PlayerPrefs.SetInt (storename+tt, MiniPuzzleStatus [c]);

				tt = PausedPuzzleSize_PrefKey + c;
				PlayerPrefs.SetInt (storename+tt, PausedPuzzleSize [c]);

				tt = PausedPuzzleRotated_PrefKey + c;
				PlayerPrefs.SetInt (storename+tt, PausedPuzzleRotated [c]);

			}
		}

		// Exact equality, not a bit test: only a mask of exactly 65535 writes all boards. Because
		// every flag lies within those sixteen bits, ORing more flags after SetToSaveEverything
		// keeps it equal.
		if ( NeedtoSave == SAVEEVERYTHING )
		{

			// For each section, pack its 100 board flags into gridbitwise and write the four ints
			// under keys with suffix A to D.
			for (int i = 0; i < MAXMINIPUZZLES; i++)
			{
				whichgridtosave = i;
				PreparePuzzleBitWise( i );

				string tt = storename+gridbitwise_PrefKey + "A" + whichgridtosave;
				PlayerPrefs.SetInt ( tt, gridbitwise [0] );
				tt = storename+gridbitwise_PrefKey + "B" + whichgridtosave;
				PlayerPrefs.SetInt ( tt, gridbitwise [1] );
				tt = storename+gridbitwise_PrefKey + "C" + whichgridtosave;
				PlayerPrefs.SetInt (tt, gridbitwise [2] );
				tt = storename+gridbitwise_PrefKey + "D" + whichgridtosave;
				PlayerPrefs.SetInt ( tt, gridbitwise [3] );


				// Paused size and rotation are written again here under the same keys the
				// SAVE_LOCKED step uses, with the same values.
				tt = storename+PausedPuzzleSize_PrefKey + whichgridtosave;
				PlayerPrefs.SetInt ( tt, PausedPuzzleSize [i] );

				tt = storename+PausedPuzzleRotated_PrefKey + whichgridtosave;
				PlayerPrefs.SetInt ( tt, PausedPuzzleRotated [i] );
			}


		}

		// A full save also has this bit set, so the step runs after the loop for whichgridtosave,
		// which the loop has left at 399.
		if ( ( NeedtoSave & SAVE_JUSTONEPUZZLE ) != 0 )
		{
			// Guards against an index that was never set or is out of range before packing and
			// writing.
			if( whichgridtosave >= 0 && whichgridtosave < MAXMINIPUZZLES )
			{
				PreparePuzzleBitWise( whichgridtosave );

				string tt = storename+gridbitwise_PrefKey + "A" + whichgridtosave;

				PlayerPrefs.SetInt ( tt, gridbitwise [0] );
				tt = storename+gridbitwise_PrefKey + "B" + whichgridtosave;
				PlayerPrefs.SetInt ( tt, gridbitwise [1] );
				tt = storename+gridbitwise_PrefKey + "C" + whichgridtosave;
				PlayerPrefs.SetInt (tt, gridbitwise [2] );
				tt = storename+gridbitwise_PrefKey + "D" + whichgridtosave;
				PlayerPrefs.SetInt ( tt, gridbitwise [3] );


				tt = storename+PausedPuzzleSize_PrefKey + whichgridtosave;
				PlayerPrefs.SetInt ( tt, PausedPuzzleSize [whichgridtosave] );

				tt = storename+PausedPuzzleRotated_PrefKey + whichgridtosave;
				PlayerPrefs.SetInt ( tt, PausedPuzzleRotated [whichgridtosave] );

			}
		}



		// Without this call the values stay in PlayerPrefs until Unity writes them to disk itself.
		if ( forceprefssave == true )
			PlayerPrefs.Save ();

		forceprefssave = false;

		// Cleared only after all writes, so flags set during this call are also dropped.
		NeedtoSave = NOSAVENEEDED;
	}

	public static void ChooseAorB ()
	{

		DateTime myNow = DateTime.Now;
		// Picks the variant from the parity of the current second: an even second such as 42 gives
		// 0, an odd one gives 1.
		int seconds = myNow.TimeOfDay.Seconds;

		if( ( seconds & 1 ) == 0 )
			AorB = 0;
		else
			AorB = 1;

		// Choosing a variant also switches the background picture off.
		showbackgroundpic = 0;
	}

	public static void DecideAorBConsideringSaveState()
	{
		// The random pick runs first and always resets showbackgroundpic, then a saved AorB value
		// replaces the pick so a returning player keeps the same variant.
		ChooseAorB ();
		if (PlayerPrefs.HasKey (AorB_PrefsKey))
		{
			AorB = PlayerPrefs.GetInt (AorB_PrefsKey, 0 );
		}
	}

	public static void LoadProgress()
	{

		// Defaults are set before reading, and the presence of the AorB key decides whether a save
		// exists at all. Every settings save writes that key.
		InitialisePlayerProgress ();

		string storename = string.Empty;

		// Check if file exists
		if( PlayerPrefs.HasKey (AorB_PrefsKey))
		{
			// Load file values

			EverythingOpen= PlayerPrefs.GetInt ( storename+EverythingOpen_PrefKey );
			// A missing key gives 1, so a save without this flag counts as already having received
			// the free coins.
			givenfreecoinsflag = PlayerPrefs.GetInt (storename+givenfreecoinsflag_PrefsKey, 1);

			visualstyle = PlayerPrefs.GetInt ( storename+visualstyle_PrefsKey, 0 );
			AorB = PlayerPrefs.GetInt ( storename+AorB_PrefsKey, 0 );
			PromoOrSocial = PlayerPrefs.GetInt ( storename+PromoOrSocial_PrefsKey, 0 );
			showbackgroundpic = PlayerPrefs.GetInt ( storename+showbackgroundpic_PrefsKey, 0 );

			// Where no default is passed, Unity's GetInt returns 0 for a missing key, so these
			// fields fall to 0 rather than to the values InitialisePlayerProgress set.
			Coins = PlayerPrefs.GetInt ( storename+Coins_PrefsKey );						
			TotalCoinsSpent = PlayerPrefs.GetInt (storename+TotalCoinsSpent_PrefsKey);
			NumTimesShownDoublerAdvert = PlayerPrefs.GetInt (storename+NumTimesShownDoublerAdvert_PrefsKey);
			TotalCoinsWon = PlayerPrefs.GetInt ( storename+TotalCoinsWon_PrefsKey );
			Tokens = PlayerPrefs.GetInt ( storename+Tokens_PrefsKey );						
			RewardedTokens = PlayerPrefs.GetInt ( storename+RewardedTokens_PrefsKey );
			NumberOfSquaresSolved = PlayerPrefs.GetInt (storename+NumberOfSquaresSolved_PrefsKey , 0 );

			TotalCoinsPurchased = PlayerPrefs.GetInt (storename+TotalCoinsPurchased_PrefsKey);
			DateOfLastCoinsPurchase = PlayerPrefs.GetInt (storename+DateOfLastCoinsPurchase_PrefsKey);
			// These two pass the just-initialised value as the default, so a missing key keeps 0
			// and -1.
			TotalTokensPurchased = PlayerPrefs.GetInt (storename+TotalTokensPurchased_PrefsKey, TotalTokensPurchased);
			DateOfLastTokensPurchase = PlayerPrefs.GetInt (storename+DateOfLastTokensPurchase_PrefsKey, DateOfLastTokensPurchase);

			CoinDoubler = PlayerPrefs.GetInt ( storename+CoinDoubler_PrefsKey );
			NoAdverts = PlayerPrefs.GetInt ( storename+NoAdverts_PrefsKey );
			TodaysDayNum = PlayerPrefs.GetInt ( storename+TodaysDayNum_PrefsKey );
			LastPlayDate = PlayerPrefs.GetInt ( storename+LastPlayDate_PrefsKey );

			// Missing volume keys give 500, which is 0.5 once divided by 1000.
			MusicVol = PlayerPrefs.GetInt( storename+MusicVol_PrefsKey, 500 );
			SFXVol = PlayerPrefs.GetInt( storename+SFXVol_PrefsKey, 500);

			Example.comp.musicVolume = MusicVol / 1000f;
			Example.comp.sfxVolume = SFXVol / 1000f;

			// A save without this key counts as having opted out of the rate-this-app prompt.
			NoMoreRateThisApp = PlayerPrefs.GetInt( storename+NoMoreRateThisApp_PrefsKey, 1 );

			CoinsOnSpecialOffer = PlayerPrefs.GetInt( storename+CoinsOnSpecialOffer_PrefsKey, 0 );
			TokensOnSpecialOffer = PlayerPrefs.GetInt (storename+TokensOnSpecialOffer_PrefsKey, 0);
			CoinsExtraPercentage = PlayerPrefs.GetInt (storename+CoinsExtraPercentage_PrefsKey, 0);
			TokensExtraPercentage = PlayerPrefs.GetInt (storename+TokensExtraPercentage_PrefsKey, 0);
			// A missing offer date gives -1, the same value a new player starts with.
			SpecialOffer1LastDateOffered = PlayerPrefs.GetInt (storename+SpecialOffer1LastDateOffered_PrefsKey, -1);
			SpecialOffer2LastDateOffered = PlayerPrefs.GetInt (storename+SpecialOffer2LastDateOffered_PrefsKey, -1);
			SpecialOffer3LastDateOffered = PlayerPrefs.GetInt (storename+SpecialOffer3LastDateOffered_PrefsKey, -1);
			SpecialOffer4LastDateOffered = PlayerPrefs.GetInt (storename+SpecialOffer4LastDateOffered_PrefsKey, -1);
			SpecialOfferTimeStamp = PlayerPrefs.GetInt (storename+SpecialOfferTimeStamp_PrefsKey, 0);


			NumFreeTokensLeftForWatchingAds = PlayerPrefs.GetInt( storename+NumFreeTokensLeftForWatchingAds_PrefsKey );
			AdvertsWatchedCount = PlayerPrefs.GetInt( storename+AdvertsWatchedCount_PrefsKey );
			VideoAdvertStartPoint = PlayerPrefs.GetInt (storename+VideoAdvertStartPoint_PrefsKey);
			AskedAboutNotifications = PlayerPrefs.GetInt (storename+AskedAboutNotifications_PrefsKey);

			NumFacebookPosts = PlayerPrefs.GetInt(storename+NumFacebookPosts_PrefsKey, 0);
			NumTwitterTweets = PlayerPrefs.GetInt(storename+NumTwitterTweets_PrefsKey, 0);
			LastTapjoyAmount = PlayerPrefs.GetInt(storename+LastTapjoyAmount_PrefsKey, 0);
			DateFirstPlayed = PlayerPrefs.GetInt(storename+DateFirstPlayed_PrefsKey, 0);
			touchedhintorgoldengrid = PlayerPrefs.GetInt (storename+touchedhintorgoldengrid_PrefsKey, 0);
			touchedpausebutton = PlayerPrefs.GetInt (storename+touchedpausebutton_PrefsKey, 0);
			touchedprogressbutton = PlayerPrefs.GetInt (storename+touchedprogressbutton_PrefsKey, 0);
			touchedtimebutton = PlayerPrefs.GetInt (storename+touchedtimebutton_PrefsKey, 0);
			hintson = PlayerPrefs.GetInt (storename+hintson_PrefsKey, 1);
			likedonfacebook = PlayerPrefs.GetInt (storename+likedonfacebook_PrefsKey, 0);
			followedontwitter = PlayerPrefs.GetInt (storename+followedontwitter_PrefsKey, 0);
			lifetimeIAPvalue = PlayerPrefs.GetInt (storename+lifetimeIAPvalue_PrefsKey, 0);

			for (int c = 0; c < MAXACHIEVEMENTS; c++)
			{
				string tt = AchievementsWon_PrefsKey + c;
				AchievementsWon [c] = PlayerPrefs.GetInt (storename+tt );
			}

			for (int c = 0; c < MAXQUESTS; c++)
			{
				string tt = HasPlayerBeatenQuests_PrefsKey + c;
				HasPlayerBeatenQuests [c] = PlayerPrefs.GetInt (storename+tt );
			}

			for (int c = 0; c < MAXTROPHIES; c++)
			{
				string tt = DoesPlayerOwnTrophies_PrefsKey + c;
				DoesPlayerOwnTrophies [c] = PlayerPrefs.GetInt (storename+tt);
			}

			string ttprefs = PuzzleTimes_PrefsKey;
			PuzzleTime = PlayerPrefs.GetInt ( storename+ttprefs );

			TokenTime = PlayerPrefs.GetInt (storename+TokenTime_PrefsKey);


			// Lock flags missing from the save read as 0, which means open.
			for (int c = 0; c < MAXMINIPUZZLES; c++) 
			{
				string tt = MiniPuzzlesLocked_PrefsKey + c;
				MiniPuzzlesLocked [c] = PlayerPrefs.GetInt (storename+tt);
			}

			for (int c = 0; c < MAXMINIPUZZLES; c++) 
			{
				string tt = MiniPuzzleStatus_PrefsKey + c;
				MiniPuzzleStatus [c] = PlayerPrefs.GetInt (storename+tt);
			}

			// For each section, read the four packed ints into the shared scratch array and unpack
			// them straight into that section's 100 board flags before moving on, since the next
			// section overwrites the scratch.
			for (int i = 0; i < MAXMINIPUZZLES; i++) 
			{
				whichgridtosave = i;

				string tt = storename+gridbitwise_PrefKey + "A" + whichgridtosave;
				gridbitwise [0] = PlayerPrefs.GetInt ( tt);
				tt = storename+gridbitwise_PrefKey + "B" + whichgridtosave;
				gridbitwise [1] = PlayerPrefs.GetInt ( tt );
				tt = storename+gridbitwise_PrefKey + "C" + whichgridtosave;
				gridbitwise [2] = PlayerPrefs.GetInt ( tt);
				tt = storename+gridbitwise_PrefKey + "D" + whichgridtosave;
				gridbitwise [3] = PlayerPrefs.GetInt ( tt);

				DecodePuzzleBitWise( i );

				tt = storename+PausedPuzzleSize_PrefKey + whichgridtosave;
				// A missing size reads as 2 and a missing rotation reads as 0, off.
				PausedPuzzleSize [whichgridtosave] = PlayerPrefs.GetInt ( tt , 2 );
				tt = storename+PausedPuzzleRotated_PrefKey + whichgridtosave;
				PausedPuzzleRotated [whichgridtosave] = PlayerPrefs.GetInt ( tt , 0 );
			}

		}
			
		else
		{
			// First run with no save: every group and every board is written at once.
			NeedtoSave = SAVEEVERYTHING;
			SaveProgress();
		}


		// Runs on both paths, so the sale state always reflects today's date and the current
		// config.
		SetupSaleIfRequired ();



		// Amazon builds turn off every rewarded-ad source except Chartboost, whichever values the
		// config supplied.
		if (AndroidUtils.isAmazonBuild )
		{

			TapjoyOn = 0;
			UnityRewardedAdsPriority = 0;
			VungleRewardedAdsPriority = 0;
			FlurryRewardedAdsPriority = 0;
			TapjoyRewardedAdsPriority = 0;
			ChartboostRewardedAdsPriority = 1;
		}

	}

	// -------------------------------------------------------------------------
	public static int GetTodaysDayNum()
	{
		// ------------------------------------

		return TodaysDayNum;
	}
	// -------------------------------------------------------------------------
	public static int GetLastPlayDate()
	{
		// ------------------------------------

		return LastPlayDate;
	}

	// -------------------------------------------------------------------------
	public static int GetEverythingOpen()
	{
		// ------------------------------------

		return EverythingOpen;
	}

	// -------------------------------------------------------------------------
	public static void SetNeedToSave( int flag )
	{
		// ------------------------------------

		NeedtoSave |= flag;
	}

	// -------------------------------------------------------------------------
	public static int Getgivenfreecoinsflag()
	{
		// ------------------------------------

		return givenfreecoinsflag;
	}
	// -------------------------------------------------------------------------
	public static int Getvisualstyle()
	{
		// ------------------------------------

		return visualstyle;
	}

	// -------------------------------------------------------------------------
	public static int GetAorB()
	{
		// ------------------------------------

		return AorB;
	}
	// -------------------------------------------------------------------------
	public static int GetPromoOrSocial()
	{
		// ------------------------------------

		return PromoOrSocial;
	}

	// -------------------------------------------------------------------------
	public static int Getshowbackgroundpic()
	{
		// ------------------------------------

		return showbackgroundpic;
	}

	// -------------------------------------------------------------------------
	public static int GetCoins()
	{
		// ------------------------------------

		return Coins;
	}
	// -------------------------------------------------------------------------
	public static int GetTotalCoinsSpent()
	{
		// ------------------------------------

		return TotalCoinsSpent;
	}

	// -------------------------------------------------------------------------
	public static int GetNumTimesShownDoublerAdvert()
	{
		// ------------------------------------

		return NumTimesShownDoublerAdvert;
	}

	// -------------------------------------------------------------------------
	public static int GetTotalCoinsWon()
	{
		// ------------------------------------

		return TotalCoinsWon;
	}

	// -------------------------------------------------------------------------
	public static int getCoinsShowing()
	{
		// ------------------------------------

		return coinsshowing;
	}

	// -------------------------------------------------------------------------
	public static int GetTokens()
	{
		// ------------------------------------

		return Tokens;
	}

	// -------------------------------------------------------------------------
	public static int GetRewardedTokens()
	{
		// ------------------------------------

		return RewardedTokens;
	}

	// -------------------------------------------------------------------------
	public static int GetCoinDoubler()
	{
		// ------------------------------------

		return CoinDoubler;
	}

	// -------------------------------------------------------------------------
	public static int GetAchievementWon( int whichachievement)
	{
		// ------------------------------------

		return AchievementsWon [whichachievement];
	}

	// -------------------------------------------------------------------------
	public static int GetHasPlayerBeatenQuests( int questnum)
	{
		// ------------------------------------

		return HasPlayerBeatenQuests [questnum];
	}

	// -------------------------------------------------------------------------
	public static int GetDoesPlayerOwnTrophy( int trophynum)
	{
		// ------------------------------------

		return DoesPlayerOwnTrophies [trophynum];
	}

	// -------------------------------------------------------------------------
	public static int getMainTime()
	{
		// ------------------------------------

		return PuzzleTime;
	}

		// -------------------------------------------------------------------------
	public static int getTokenTime()
	{
		// ------------------------------------

		return TokenTime;
	}
			
	// -------------------------------------------------------------------------
	public static int getShowGoldenGridPopup()
	{
		// ------------------------------------
		
		return ShowGoldenGridPopup;
	}
			
	// -------------------------------------------------------------------------
	public static int getShowHintPopup()
	{
		// ------------------------------------
		
		return ShowHintPopup;
	}

	// -------------------------------------------------------------------------
	public static int getcostperreveal()
	{
		// ------------------------------------

		return costperreveal;
	}

	// -------------------------------------------------------------------------
	public static int getcostperbin()
	{
		// ------------------------------------

		return costperbin;
	}

	// -------------------------------------------------------------------------
	public static int getcostpertrophy()
	{
		// ------------------------------------

		return costpertrophy;
	}

	// -------------------------------------------------------------------------
	public static int getcostpertimedchallenge()
	{
		// ------------------------------------
		
		return costpertimedchallenge;
	}

	// -------------------------------------------------------------------------
	public static int getCostPerQuest()
	{
		// ------------------------------------

		return CostPerQuest;
	}

	// -------------------------------------------------------------------------
	public static int getGiftCoins()
	{
		// ------------------------------------

		return GiftCoins;
	}

	// -------------------------------------------------------------------------
	public static int getRewardForTrophyWord()
	{
		// ------------------------------------

		return RewardForTrophyWord;
	}

	// -------------------------------------------------------------------------
	public static int getRewardForFindingWord()
	{
		// ------------------------------------

		return RewardForFindingWord;
	}

	// -------------------------------------------------------------------------
	public static int getMaxRegenTokens()
	{
		// ------------------------------------

		return MaxRegenTokens;
	}

	/// <summary>
	/// Amount of the most recent GiveTokens call; it is not saved.
	/// </summary>
	public static int getLastTokenReward()
	{
		// ------------------------------------

		return LastTokenReward;
	}

	// -------------------------------------------------------------------------
	public static int GetNumFreeTokensFromWatchingAd()
	{
		// ------------------------------------

		return NumFreeTokensLeftForWatchingAds;
	}

	// -------------------------------------------------------------------------
	public static int GetAdvertsWatchedCount()
	{
		// ------------------------------------

		return AdvertsWatchedCount;
	}

	// -------------------------------------------------------------------------
	public static int GetAdvertsNeededToGetAToken()
	{
		// ------------------------------------

		return AdvertsNeededToGetAToken;
	}

	// -------------------------------------------------------------------------
	public static int GetNumFaceBookPosts()
	{
		// ------------------------------------
		
		return NumFacebookPosts;
	}
	
	// -------------------------------------------------------------------------
	public static int GetNumTwitterTweets()
	{
		// ------------------------------------
		
		return NumTwitterTweets;
	}
	
	// -------------------------------------------------------------------------
	public static int GetLastTapjoyAmount()
	{
		// ------------------------------------
		
		return LastTapjoyAmount;
	}

	// -------------------------------------------------------------------------
	public static int GetDateFirstPlayed()
	{
		// ------------------------------------
		
		return DateFirstPlayed;
	}

	// -------------------------------------------------------------------------
	public static bool Gettouchedhintorgoldengrid()
	{
		// ------------------------------------
		
		return ( touchedhintorgoldengrid == 1 ? true : false );
	}
	
	// -------------------------------------------------------------------------
	public static bool Gettouchedpausebutton()
	{
		// ------------------------------------
		
		return ( touchedpausebutton == 1 ? true : false );
	}
	
	// -------------------------------------------------------------------------
	public static bool Gettouchedprogressbutton()
	{
		// ------------------------------------
		
		return ( touchedprogressbutton == 1 ? true : false );
	}
	
	// -------------------------------------------------------------------------
	public static bool Gettouchedtimebutton()
	{
		// ------------------------------------
		
		return ( touchedtimebutton == 1 ? true : false );
	}
	
	// -------------------------------------------------------------------------
	public static bool Gethintson()
	{
		// ------------------------------------
		
		return ( hintson == 1 ? true : false );
	}

	// -------------------------------------------------------------------------
	public static bool Getlikedonfacebook()
	{
		// ------------------------------------
		
		return ( likedonfacebook == 1 ? true : false );
	}
	
	// -------------------------------------------------------------------------
	public static bool Getfollowedontwitter()
	{
		// ------------------------------------
		
		return ( followedontwitter == 1 ? true : false );
	}
	
	// -------------------------------------------------------------------------
	public static int GetlifetimeIAPvalue()
	{
		// ------------------------------------
		
		return lifetimeIAPvalue;
	}

	// -------------------------------------------------------------------------
	public static bool GetTapjoyOn()
	{
		// ------------------------------------
		
		return ( TapjoyOn == 1 ? true : false );
	}
	
	// -------------------------------------------------------------------------
	public static int GetVungleRewardedAdsPriority()
	{
		// ------------------------------------
		
		return VungleRewardedAdsPriority;
	}
	
	// -------------------------------------------------------------------------
	public static int GetFlurryRewardedAdsPriority()
	{
		// ------------------------------------
		
		return FlurryRewardedAdsPriority;
	}

	// -------------------------------------------------------------------------
	public static int GetChartBoostOnBootup()
	{
		// ------------------------------------
		
		return ChartBoostOnBootup;
	}
	
	// -------------------------------------------------------------------------
	public static int GetVungleGender()
	{
		// ------------------------------------
		
		return VungleGender;
	}

	// -------------------------------------------------------------------------
	public static int GetVungleAge()
	{
		// ------------------------------------
		
		return VungleAge;
	}
	
	// -------------------------------------------------------------------------
	public static int GetNoAdverts()
	{
		// ------------------------------------
		
		return NoAdverts;
	}

	// -------------------------------------------------------------------------
	public static int GetVungleRewardScreenRewardTokens()
	{
		// ------------------------------------
		
		return VungleRewardScreenRewardTokens;
	}

	// -------------------------------------------------------------------------
	public static int GetVideoAdvertStartPoint()
	{
		// ------------------------------------
		
		return VideoAdvertStartPoint;
	}

	// -------------------------------------------------------------------------
	public static int GetChartboostInterstitialOn()
	{
		// ------------------------------------
		
		return ChartboostInterstitialOn;
	}

	// -------------------------------------------------------------------------
	public static int GetAmazonInterstitialOn()
	{
		// ------------------------------------
		
		return AmazonInterstitialOn;
	}

	// -------------------------------------------------------------------------
	public static int GetFacebookInterstitialOn()
	{
		// ------------------------------------
		
		return FacebookInterstitialOn;
	}

	// -------------------------------------------------------------------------
	public static int GetChartboostRewardedAdsPriority()
	{
		// ------------------------------------
		
		return ChartboostRewardedAdsPriority;
	}
	
	// -------------------------------------------------------------------------
	public static int GetTapjoyRewardedAdsPriority()
	{
		// ------------------------------------
		
		return TapjoyRewardedAdsPriority;
	}
	
	// -------------------------------------------------------------------------
	public static int GetUnityRewardedAdsPriority()
	{
		// ------------------------------------
		
		return UnityRewardedAdsPriority;
	}

    /// <summary>
    /// 0 until SetAskedAboutNotifications sets it to 1.
    /// </summary>
    public static int GetAskedAboutNotifications()
    {
        // ------------------------------------

        return AskedAboutNotifications;
    }

    /// <summary>
    /// Sets a flag that is saved with the settings group.
    /// </summary>
    public static void SetAskedAboutNotifications()
    {
        // ------------------------------------

        AskedAboutNotifications = 1;
        // The flag is only marked for saving; it reaches PlayerPrefs at the next SaveProgress.
        NeedtoSave |= SAVESETTINGS;
    }

    // -------------------------------------------------------------------------
    public static void setsuppressbanners( int val )
	{
		// ------------------------------------
		
		suppressbanners = val;
	}

	// -------------------------------------------------------------------------
	public static int GetSuppressBanners()
	{
		// ------------------------------------

		return suppressbanners;
	}

	// -------------------------------------------------------------------------
	public static void setTapJoyPressed()
	{
		// ------------------------------------
		
		tapjoyhasbeenpressed = 1;
	}
	
	// -------------------------------------------------------------------------
	public static int GetTapJoyPressed()
	{
		// ------------------------------------
		
		return tapjoyhasbeenpressed;
	}
	
	// -------------------------------------------------------------------------
	public static int GetNumberOfQuestsBeaten()
	{
		// ------------------------------------
		
		int num = 0;
		
		// A quest counts only when its stored status equals 65535; any other nonzero status is not
		// counted.
		for (int c = 0; c < MAXQUESTS; c++)
		{
			// Compares against 65535, the same value that makes SetHasBeatenQuest stop accepting
			// changes for that quest.
			if( HasPlayerBeatenQuests[ c ] == SAVEEVERYTHING )
				num++;
		}
		
		return num;
	}

	// -------------------------------------------------------------------------
	public static int GetNumberOfTrophiesOwned()
	{
		// ------------------------------------
		
		int num = 0;
		
		for (int c = 0; c < MAXTROPHIES; c++)
		{
			// Any nonzero entry counts, though SetPlayerOwnsTrophy only ever writes 1.
			if( DoesPlayerOwnTrophies[ c ] != 0 )
				num++;
		}
		
		return num;
	}

	// -------------------------------------------------------------------------
	public static int GetNumberOfSquaresFound()
	{
		// ------------------------------------
		
		return NumberOfSquaresSolved;
	}
	
	// -------------------------------------------------------------------------
	public static int GetNumberOfSectionsCompleted()
	{
		// ------------------------------------
		
		int num = 0;
		
		for (int c = 0; c < MAXMINIPUZZLES; c++)
		{
			// Statuses 2 and 3 both count as completed.
			if( MiniPuzzleStatus[ c ] >= 2 )
				num++;
		}
		
		return num;
	}

	// -------------------------------------------------------------------------
	public static int GetNumberOfSectionsStarted()
	{
		// ------------------------------------
		
		int num = 0;
		
		for (int c = 0; c < MAXMINIPUZZLES; c++)
		{
			// Any status other than 0, including completed ones, counts as started.
			if( MiniPuzzleStatus[ c ] != 0 )
				num++;
		}
		
		return num;
	}

	// -------------------------------------------------------------------------
	public static string getTimeString()
	{
		// ------------------------------------

		int totalTime = getMainTime();

		// Formats the total seconds in PuzzleTime through makeatimestring.
		string rtnstring = makeatimestring(totalTime);

		return rtnstring;
	}

	// -------------------------------------------------------------------------
	public static string makeatimestring(int totalTime)
	{
		// ------------------------------------
		
		int days = 0;
		string chr1 = string.Empty;
		string chr2 = string.Empty;
		string chr3 = string.Empty;

		// Worked example: 90061 seconds gives 25 hours, 1 minute and 1 second. The 25 hours then
		// become 1 day and 1 hour, and the result is the day count, a space and the localized
		// dayMess text, followed directly by 01:01:01.
		int hours = totalTime / 3600;
		int minutes = ( totalTime % 3600 ) / 60;
		int seconds = ( totalTime % 3600 ) % 60;

		// Days are split off only from 24 hours up, so shorter totals show just hh:mm:ss.
		if ( hours >= 24)
		{
			days = hours / 24;
			hours %= 24;
		}

		// Pads single digits with a leading zero, so 7 becomes 07; hours of 100 or more cannot
		// occur here because they have been folded into days.
		if (hours < 10)
		{
			chr1 = "0" + hours.ToString ();
		}
		else
		{
			chr1 = hours.ToString ();
		}

		if (minutes < 10)
		{
			chr2 = "0" + minutes.ToString ();
		}
		else
		{
			chr2 = minutes.ToString ();
		}
		
		if (seconds < 10)
		{
			chr3 = "0" + seconds.ToString ();
		}
		else
		{
			chr3 = seconds.ToString ();
		}

		string rtnstring = string.Empty;

		// The localized singular text is used for exactly one day and the plural for more; zero
		// days adds nothing.
		if (days == 1)
			rtnstring += days + " " + Supersonic.TextHandler.GetString ("dayMess");

		if (days>1)
			rtnstring += days + " " + Supersonic.TextHandler.GetString ("daysMess");

		// The day text, when present, runs straight into the clock part with no separator between
		// them.
		rtnstring += chr1 + ":" + chr2 + ":" + chr3;

		return rtnstring;
	}


	// -------------------------------------------------------------------------
	public static string makeasmalltimestring(int totalTime)
	{
		// ------------------------------------

		int minutes = ( totalTime % 3600 ) / 60;
		// Hours are discarded, so 3725 seconds gives 2 minutes and 5 seconds, "02:05", not 62
		// minutes.
		int seconds = ( totalTime % 3600 ) % 60;

		string chr2 = string.Empty;
		string chr3 = string.Empty;
		
		// Minutes and seconds are padded to two digits in the same way as in makeatimestring.
		if (minutes < 10)
		{
			chr2 = "0" + minutes.ToString ();
		}
		else
		{
			chr2 = minutes.ToString ();
		}
		
		if (seconds < 10)
		{
			chr3 = "0" + seconds.ToString ();
		}
		else
		{
			chr3 = seconds.ToString ();
		}

		// Always exactly mm:ss, since both parts are below 60 here.
		string rtnstring = chr2 + ":" + chr3;

		return rtnstring;
	}


	// -------------------------------------------------------------------------
	public static void SetVideoAdvertStartPoint( int num )
	{
		// ------------------------------------

		VideoAdvertStartPoint = num;
		// Marked for saving only; the value reaches PlayerPrefs at the next SaveProgress.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void setshowbackgroundpic( int num)
	{
		// ------------------------------------
		
		showbackgroundpic = num;
	}

	// -------------------------------------------------------------------------
	public static void setShowHintPopup()
	{
		// ------------------------------------
		
		ShowHintPopup = 1;
	}

	// -------------------------------------------------------------------------
	public static void setShowGoldenGridPopup()
	{
		// ------------------------------------
		
		ShowGoldenGridPopup = 1;
	}

	// -------------------------------------------------------------------------
	public static void AdvancePromoOrSocial()
	{
		// ------------------------------------

		int tt = GetPromoOrSocial ();

		// Cycles the value 0, 1, 0, 1; any starting value above 0 wraps to 0.
		tt++;

		// Every value above 1 folds back to 0, so only the two states 0 and 1 occur after a call.
		if (tt > 1)		// For now just do promo and social
			tt = 0;

		// Goes through SetPromoOrSocial so the change is also marked for saving.
		SetPromoOrSocial (tt);
	}

	// -------------------------------------------------------------------------
	public static void SetPromoOrSocial( int val )
	{
		// ------------------------------------

		PromoOrSocial = val;
		// Only marks the settings group; the value reaches PlayerPrefs at the next SaveProgress.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void Settouchedhintorgoldengrid()
	{
		// ------------------------------------
		
		touchedhintorgoldengrid = 1;
		// Each of these one-way setters only ever writes 1; nothing in this code resets the flag
		// to 0.
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void Settouchedpausebutton()
	{
		// ------------------------------------
		
		touchedpausebutton = 1;
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void Settouchedprogressbutton()
	{
		// ------------------------------------
		
		touchedprogressbutton = 1;
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void Settouchedtimebutton()
	{
		// ------------------------------------
		
		touchedtimebutton = 1;
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void Setgivenfreecoinsflag()
	{
		// ------------------------------------
		
		givenfreecoinsflag = 1;
		// Once set, the flag stays 1; LoadProgress also treats a missing key as 1.
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void Setvisualstyle( int style )
	{
		// ------------------------------------
		
		visualstyle = style;

		// Moves the selection tick 115 units per style, from -230 for style 0 to 230 for style 4.
		// Any other style value is still stored but leaves the tick where it was.
		if (style == 0)
			Popup.comp.styleTick.localPositionX = -230f;

		if (style == 1)
			Popup.comp.styleTick.localPositionX = -115f;

		if (style == 2)
			Popup.comp.styleTick.localPositionX = 0f;

		if (style == 3)
			Popup.comp.styleTick.localPositionX = 115f;

		if (style == 4)
			Popup.comp.styleTick.localPositionX = 230f;

		// The style is marked for saving before the grid is redrawn.
		NeedtoSave |= SAVESETTINGS;

		// The colour swatches are rebuilt before the grid applies the style, so the grid redraws
		// with the new colours.
		Grid.SetupColourSwatches ();
		Grid.comp.AdjustVisualStyle ();
	}
	
	// -------------------------------------------------------------------------
	public static void Sethintson( int onoff )
	{
		// ------------------------------------
		
		hintson = onoff;
		// Only marks the settings group; the value reaches PlayerPrefs at the next SaveProgress.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void Setlikedonfacebook( int onoff )
	{
		// ------------------------------------
		
		likedonfacebook = onoff;
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void Setfollowedontwitter( int onoff )
	{
		// ------------------------------------
		
		followedontwitter = onoff;
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void AddtolifetimeIAPvalue( int num )
	{
		// ------------------------------------
		
		lifetimeIAPvalue += num;

		// Only the running total is saved; lastPurchasedIAPTier, set next, lasts only for this
		// run.
		NeedtoSave |= SAVESETTINGS;

		// Records the amount of the latest purchase, which is not the running total.
		lastPurchasedIAPTier = num;
	}

	// -------------------------------------------------------------------------
	public static void SetSpecialOffer1LastDateOffered()
	{
		// ------------------------------------

		DateTime myNow = DateTime.Now;

		// Date as yyyymmdd: month 3, day 7 of year Y gives Y * 10000 + 307. Later dates always
		// compare greater as plain ints.
		var date1 = 10000 * myNow.Year + 100 * myNow.Month + myNow.Day;

		SpecialOffer1LastDateOffered = date1;

		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetSpecialOffer2LastDateOffered()
	{
		// ------------------------------------
		
		DateTime myNow = DateTime.Now;
		
		// Same yyyymmdd encoding as offer 1, stored for offer 2.
		var date1 = 10000 * myNow.Year + 100 * myNow.Month + myNow.Day;
		
		SpecialOffer2LastDateOffered = date1;
		
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetSpecialOffer3LastDateOffered()
	{
		// ------------------------------------
		
		DateTime myNow = DateTime.Now;
		
		// Same yyyymmdd encoding as offer 1, stored for offer 3.
		var date1 = 10000 * myNow.Year + 100 * myNow.Month + myNow.Day;
		
		SpecialOffer3LastDateOffered = date1;
		
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetSpecialOffer4LastDateOffered()
	{
		// ------------------------------------
		
		DateTime myNow = DateTime.Now;
		
		// Same yyyymmdd encoding as offer 1, stored for offer 4.
		var date1 = 10000 * myNow.Year + 100 * myNow.Month + myNow.Day;
		
		SpecialOffer4LastDateOffered = date1;
		
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetSpecialOfferTimeStamp( int num )
	{
		// ------------------------------------

		SpecialOfferTimeStamp = GetTimeStamp () + num;

		// The expiry just stored is GetTimeStamp plus num seconds, so it uses the same day-of-year
		// scale. SetupStandardLocalNotifications subtracts a fresh stamp from it to schedule the
		// reminder.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SwitchOffSpecialOffer()
	{
		// ------------------------------------
		
		CoinsOnSpecialOffer = 0;
		// Clearing both flags ends any special offer; the extra percentages are left as they are.
		TokensOnSpecialOffer = 0;
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SpendCoins( int num)
	{
		// ------------------------------------
		
		TotalCoinsSpent += num;

		// The lifetime total grows before the balance drops. SetCoins then also lowers the
		// displayed amount, because the new value is below the current one.
		SetCoins( Coins - num );
	}

	// -------------------------------------------------------------------------
	public static void SetCoins( int num)
	{
		// ------------------------------------

		if( num < Coins )
			SetCoinsShowing( num );
		
		// SetCoinsShowing runs just above only when the balance falls. A spend therefore updates
		// the displayed figure at once, while a gain keeps the older figure that IncreaseCoins
		// recorded.
		Coins = num;
		NeedtoSave |= SAVESETTINGS;

		// Refreshes the on-screen coin text on every change, so Info.comp must exist by then.
		Info.comp.UpDateVCText ();

	}

	// -------------------------------------------------------------------------
	public static void SetCoinsShowing( int num)
	{
		// ------------------------------------
		
		coinsshowing = num;
	}

	// -------------------------------------------------------------------------
	public static void SetNumTimesShownDoublerAdvert( int num)
	{
		// ------------------------------------
		
		NumTimesShownDoublerAdvert = num;
		// Only marks the settings group; the value reaches PlayerPrefs at the next SaveProgress.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void GiveTokens( int num)
	{
		// ------------------------------------

		LastTokenReward = num;
		// Tracks tokens given as rewards separately from purchased ones.
		RewardedTokens += num;
		// Goes through SetTokens, so regeneration timing and reminder notifications are updated
		// too.
		SetTokens( Tokens + num );
	}
	// -------------------------------------------------------------------------
	public static void SetTokens( int num)
	{
		// ------------------------------------

		Tokens = num;
		// While below the regeneration cap, each balance change restarts the countdown from now,
		// with the interval for the new balance.
		if( num < MaxRegenTokens )
		{
			CalcNewTokenTime ();
			SetMainTimeSave();
		}
		NeedtoSave |= SAVESETTINGS;

		Info.comp.UpDateTokenText ();

		// With fewer than 10 tokens, every pending local notification is replaced by a token
		// reminder plus the standard set.
		if (Tokens < 10 )
		{
            // Everything pending is cancelled first, so the reminders from previous calls do not
            // pile up.
            LocalNotifications.instance.CancelAll();

            // The reminder normally fires 1 hour ahead.
            int timeoffset = 1;
			
			DateTime myNow = DateTime.Now;
			int tt = myNow.Hour;
			// Between 20:00 and 06:59 the reminder is pushed to about 09:00. At hour 22 the offset
			// is 1 + (32 - 22) = 11 hours; at hour 3 the hour counts as 27, giving 1 + 5 = 6
			// hours.
			if (tt >= 20 || tt < 7 )
			{
				if( tt < 7 )
					tt = tt + 24;
				// 32 is 08:00 of the next day in hours counted from today's midnight, and the
				// extra hour added above makes 09:00.
				int ttt = 32 - tt;
				timeoffset = timeoffset + ttt;
			}
            // The offset is converted from hours to seconds for the notification.
            LocalNotifications.instance.CreateNew(timeoffset * 60 * 60, Supersonic.TextHandler.GetString("JSlocalnotificationnagtokensMess"));
            // Adds back the standard reminders that CancelAll removed.
            PlayerProgress.SetupStandardLocalNotifications();
        }

	}
	// -------------------------------------------------------------------------
	public static void SetNumFreeTokensLeftForWatchingAdverts( int num)
	{
		// ------------------------------------
		
		NumFreeTokensLeftForWatchingAds = num;
		// Only marks the settings group; the value reaches PlayerPrefs at the next SaveProgress.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetAdvertsWatchedCount( int num)
	{
		// ------------------------------------
		
		AdvertsWatchedCount = num;
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetNumNumFacebookPosts(int num)
	{
		// ------------------------------------
		
		NumFacebookPosts = num;
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void SetNumTwitterTweets(int num)
	{
		// ------------------------------------
		
		NumTwitterTweets = num;
		NeedtoSave |= SAVESETTINGS;
	}
	
	// -------------------------------------------------------------------------
	public static void SetLastTapjoyAmount(int num)
	{
		// ------------------------------------
		
		LastTapjoyAmount = num;
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetCoinDoubler()
	{
		// ------------------------------------
		
		CoinDoubler = 1;
		// One-way flags: 1 once bought, and nothing here sets them back to 0.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetNoAdverts()
	{
		// ------------------------------------
		
		NoAdverts = 1;
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void SetLastPlayDate( int num )
	{
		// ------------------------------------
		
		NeedtoSave |= SAVESETTINGS;

		// The flag is set before the value, but both happen in this same call.
		LastPlayDate = num;
	}

	// -------------------------------------------------------------------------
	public static void SetTodaysDayNum( int num )
	{
		// ------------------------------------
		
		NeedtoSave |= SAVESETTINGS;

		// Clamped to 0 to 5, so 7 is stored as 5 and -2 as 0.
		if (num > 5)
			num = 5;

		if (num < 0)
			num = 0;

		// Only the clamped value is stored.
		TodaysDayNum = num;
	}

	// -------------------------------------------------------------------------
	public static void SetMusicAndSfxVolume( )
	{
		// ------------------------------------

		NeedtoSave |= SAVESETTINGS;

	}

	// -------------------------------------------------------------------------
	public static void SetAchievementWon( int whichachievement )
	{
		// ------------------------------------

		if( AchievementsWon [whichachievement] == 0 )
		{
			// Only a first win marks the save and records LastAchievementWon; repeat calls change
			// nothing.
			NeedtoSave |= SAVE_ACHIEVEMENTS;
			AchievementsWon [whichachievement] = 1;
            LastAchievementWon = whichachievement;
		}

	}

	// -------------------------------------------------------------------------
	public static void SetHasBeatenQuest( int qnum, int status )
	{
		// ------------------------------------

		if( HasPlayerBeatenQuests[ qnum ] != SAVEEVERYTHING)
		{
			// The status is written only while the quest does not yet hold 65535. Once 65535 is
			// stored, later calls leave the quest as it is.
			NeedtoSave |= SAVE_QUESTS;
			HasPlayerBeatenQuests [qnum] = status;
            LastQuestBeaten = qnum;
        }
	}
	
	
	// -------------------------------------------------------------------------
	public static void SetPlayerOwnsTrophy( int tnum )
	{
		// ------------------------------------
		
		if( DoesPlayerOwnTrophies[ tnum ] == 0 )
		{
			// Only the first grant marks the save and updates LastTrophyFound.
			NeedtoSave |= SAVE_TROPHIES;
			DoesPlayerOwnTrophies [tnum] = 1;
            LastTrophyFound = tnum;
        }
	}

	// -------------------------------------------------------------------------
	public static bool allStandardWordsFound()
	{
		// ------------------------------------

		return false;
	}


	// -------------------------------------------------------------------------
	public static bool seeIfWholePuzzleFinished()
	{
		// allStandardWordsFound always returns false, so this method returns false on every call.
		if (allStandardWordsFound () == false)
			return false;

		return true;
	}
	

	// -------------------------------------------------------------------------
	protected virtual void Start ()
	{
		
	}
	
	// -------------------------------------------------------------------------

	// -------------------------------------------------------------------------
	protected virtual void OnDestroy()
	{

	}
	
	// -------------------------------------------------------------------------
	public static int GetTimeStamp()
	{
		// ------------------------------------
		
		DateTime myNow = DateTime.Now;
		
		// Seconds since the start of the year. On day 2 at 01:00:05 this gives 2 * 86400 + 3600 +
		// 5 = 176405.
		int dayofyear = myNow.DayOfYear;
		
		// The year is not part of the value, so a stamp taken early in a year is smaller than one
		// taken late in the previous year. The largest value, day 366 at 23:59:59, fits easily in
		// an int.
		int date1 = dayofyear*24*60*60 + myNow.TimeOfDay.Hours*60*60 + myNow.TimeOfDay.Minutes*60 + myNow.TimeOfDay.Seconds;
		
		return date1;
	}

	// -------------------------------------------------------------------------
	public static bool GetNoMoreRateThisApp()
	{
		// ------------------------------------
		
		return ( NoMoreRateThisApp == 1 ? true :false );
	}

	// -------------------------------------------------------------------------
	public static void SetNoMoreRateThisApp()
	{
		// ------------------------------------
		
		NoMoreRateThisApp = 1;
		// Only marks the settings group; the value reaches PlayerPrefs at the next SaveProgress.
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void LogCoinsPurchase( int num )
	{
		// ------------------------------------

		DateTime myNow = DateTime.Now;
		
		// Purchase day stored in the same yyyymmdd form as the offer dates.
		var date1 = 10000 * myNow.Year + 100 * myNow.Month + myNow.Day;

		TotalCoinsPurchased += num;
		DateOfLastCoinsPurchase = date1;
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void LogTokensPurchase( int num )
	{
		// ------------------------------------
		
		DateTime myNow = DateTime.Now;
		
		// The token purchase day uses the same yyyymmdd form.
		var date1 = 10000 * myNow.Year + 100 * myNow.Month + myNow.Day;
		
		TotalTokensPurchased += num;
		DateOfLastTokensPurchase = date1;
		NeedtoSave |= SAVESETTINGS;
	}

	// -------------------------------------------------------------------------
	public static void IncreaseCoins( int amountToAdd )
	{
		// ------------------------------------

		int coins = GetCoins();

		// Records the pre-reward balance as the displayed figure before adding, since SetCoins
		// leaves the display alone on an increase.
		coinsshowing = coins;

		// With the doubler owned the award is doubled, so 15 coins become 30, and the doubled
		// amount is what the totals, the display and Coins receive.
		if (CoinDoubler == 1)
			amountToAdd *= 2;

		lastCoinsReward = amountToAdd;
		// The reward figure is marked to show for 5 units; setlastCoinsRewardshowtime lets other
		// code count it down.
		lastCoinsRewardshowtime = 5f;

		TotalCoinsWon += amountToAdd;

		SetCoins( coins + amountToAdd );

		// The quest event fires after the balance has changed.
		Quests.comp.EventHappened (Quests.questType.EARNXCOINS);

	}

	// -------------------------------------------------------------------------
	public static int getlastCoinsReward()
	{
		// ------------------------------------
		
		return lastCoinsReward;
	}

	// -------------------------------------------------------------------------
	public static float getlastCoinsRewardshowtime()
	{
		// ------------------------------------
		
		return lastCoinsRewardshowtime;
	}
	
	// -------------------------------------------------------------------------
	public static void setlastCoinsRewardshowtime( float tt )
	{
		// ------------------------------------
		
		lastCoinsRewardshowtime = tt;
	}
	
	// -------------------------------------------------------------------------
	public static int GetStatusOfThisPuzzle( int pnum)
	{
		// ------------------------------------

		if (pnum == -1)
			return 0;

		// -1 and -2 are treated as no section and give status 0 instead of indexing the array.
		if (pnum == -2)
			return 0;

		// Other values index the status array directly, so callers keep them within 0 to 399.
		return MiniPuzzleStatus [pnum];
	}

	// -------------------------------------------------------------------------
	public static void UpdateStatusOfThisPuzzle(int gx, int gy, int newstatus)
	{
		// ------------------------------------

		if (gx < 0 )
			return;


		// Coordinates must each be 0 to 19, matching the 20 by 20 section map.
		if (gx > 19)
			return;

		
		if (gy < 0 )
			return;

		
		if (gy > 19)
			return;

		// Nothing is recorded while Example.comp.TTStatus is nonzero.
		if (Example.comp.TTStatus != 0 )
			return;

		// Row-major index, so column 9, row 9 is 189.
		int pnum = gy*20 + gx;
		
		// Completing a section also records it as the last themed puzzle completed.
		if (newstatus == 2)
		{
			MiniPuzzleStatus [pnum] = 2;
            LastThemedPuzzleCompleted = pnum;
            NeedtoSave |= SAVE_LOCKED;
		}
		else 
		{
			if( newstatus == 1 )
			{
				MiniPuzzleStatus [pnum] = 1;
				NeedtoSave |= SAVE_LOCKED;
			}
			else if( newstatus == 3 )
			{
				MiniPuzzleStatus [pnum] = 3;
				NeedtoSave |= SAVE_LOCKED;
			}
			else
			{
				// Any status other than 1, 2 or 3, such as 4 or -1, resets the section to 0.
				MiniPuzzleStatus [pnum] = 0;
				NeedtoSave |= SAVE_LOCKED;
			}
		}

	}

	// -------------------------------------------------------------------------
	public static void IncMainTime()
	{
		// ------------------------------------

		PuzzleTime++;
	}

	// -------------------------------------------------------------------------
	public static void DecTokenTime()
	{
		// ------------------------------------

		bool done = false;
		// Notes whether any token was granted, so the save and UI refresh happen once after the
		// loop.
		bool donesomething = false;

		int secondsneeded = 0;
		int secondsnexttoken = 0;

		while (done == false)
		{
			done = true;
			
			// Looks up the wait for the current balance and the wait for the token after it.
			switch( Tokens )
			{
			case 0:
				secondsneeded = TimeToNewToken1;
				secondsnexttoken = TimeToNewToken2;
				break;
			case 1:
				secondsneeded = TimeToNewToken2;
				secondsnexttoken = TimeToNewToken3;
				break;
			case 2:
				secondsneeded = TimeToNewToken3;
				secondsnexttoken = TimeToNewToken4;
				break;
			case 3:
				secondsneeded = TimeToNewToken4;
				secondsnexttoken = TimeToNewToken5;
				break;
			case 4:
				secondsneeded = TimeToNewToken5;
				secondsnexttoken = TimeToNewToken6;
				break;
			case 5:
				secondsneeded = TimeToNewToken6;
				secondsnexttoken = TimeToNewToken7;
				break;
			case 6:
				secondsneeded = TimeToNewToken7;
				secondsnexttoken = TimeToNewToken8;
				break;
			case 7:
				secondsneeded = TimeToNewToken8;
				secondsnexttoken = TimeToNewToken9;
				break;
			case 8:
				secondsneeded = TimeToNewToken9;
				secondsnexttoken = TimeToNewToken10;
				break;
			default:
				// From 9 tokens up, both waits are fixed at 1800 seconds.
				secondsneeded = 1800;
				secondsnexttoken = 1800;
				break;
			}


			// At or above the cap the loop ends after one pass without granting anything.
			if( Tokens < MaxRegenTokens )
			{
				DateTime myNow = DateTime.Now;
				
				// Current seconds since midnight, 0 to 86399, the same scale CalcNewTokenTime
				// uses.
				int date1 = myNow.Second;
				date1 += myNow.Minute * 60;
				date1 += myNow.Hour * 60 * 60;


				// Grants a token when the due time has passed. It also grants when the due time
				// lies more than one full interval ahead: if TokenTime is 87000 from a late-night
				// set and the clock passes midnight to 600, the gap of 86400 exceeds the interval.
				if( date1 >= TokenTime || ( TokenTime - date1 ) > secondsneeded )
				{
					Tokens++;
					// The next due time is the previous due time plus the next interval, not now
					// plus the interval, so time that passed while the game was away can pay out
					// several tokens in one call.
					TokenTime += secondsnexttoken;

					donesomething = true;

					// Loops again so several tokens can be granted at once until the cap is
					// reached or the next token is not yet due.
					done = false;

				}
			}
		}

		// The save flags and the token text are updated only when at least one token was granted.
		if (donesomething == true)
		{
			SetMainTimeSave ();
			NeedtoSave |= SAVESETTINGS;
			Info.comp.UpDateTokenText ();
		}
	}

	// -------------------------------------------------------------------------
	public static void CalcNewTokenTime()
	{
		// ------------------------------------

		int secondsneeded = TimeToNewToken1;
		
		// The default branch is listed first but matches only counts outside 1 to 8, such as 0 or
		// 9 and above, which keep TimeToNewToken1.
		switch( Tokens )
		{
		default:
			break;
		case 1:
			secondsneeded = TimeToNewToken2;
			break;
		case 2:
			secondsneeded = TimeToNewToken3;
			break;
		case 3:
			secondsneeded = TimeToNewToken4;
			break;
		case 4:
			secondsneeded = TimeToNewToken5;
			break;
		case 5:
			secondsneeded = TimeToNewToken6;
			break;
		case 6:
			secondsneeded = TimeToNewToken7;
			break;
		case 7:
			secondsneeded = TimeToNewToken8;
			break;
		case 8:
			secondsneeded = TimeToNewToken9;
			break;
		}
		
		DateTime myNow = DateTime.Now;

		// Seconds since midnight: 14:00:00 is 50400.
		int date1 = myNow.Second;
		date1 += myNow.Minute * 60;
		date1 += myNow.Hour * 60 * 60;
		
		// Due time is now plus the wait. With a 600-second wait at 14:00:00 that is 51000, and a
		// set late at night can exceed 86400.
		date1 += secondsneeded;
		
		// This only sets the value; callers such as SetTokens mark SAVE_MAINTIME themselves.
		TokenTime = date1;
		
	}
	
	// -------------------------------------------------------------------------
	public static void SetMainTimeSave()
	{
		// ------------------------------------
		
		NeedtoSave |= SAVE_MAINTIME;
	}

    public static int GetLastTrophyFound()
    {
        // ------------------------------------

        return LastTrophyFound;
    }

    public static int GetLastThemedPuzzleCompleted()
    {
        // ------------------------------------

        return LastThemedPuzzleCompleted;
    }

    // -------------------------------------------------------------------------

    public static bool IsThisPuzzleLocked( int pnum )
	{
		// ------------------------------------

		if (pnum >= MAXMINIPUZZLES )
			return true;	// out of range sections count as locked
		
		// Only the value 1 counts as locked. Negative indices are not checked here, and indices of
		// 400 or more have already returned true.
		if (MiniPuzzlesLocked [pnum] == 1)
			return true;

		return false;
	}
 
	// -------------------------------------------------------------------------
	public static int HowManyPuzzlesUnlocked()
	{
		// ------------------------------------
		
		int num=0;
		
		for (int c = 0; c < MAXMINIPUZZLES; c++) 
		{
			// Anything other than 1 counts as open.
			if( MiniPuzzlesLocked [c] != 1 )
				num++;
		}
		
		return num;
	}

	// -------------------------------------------------------------------------
	public static void OpenMiniPuzzle ( int pnum )
	{
		// ------------------------------------

		MiniPuzzlesLocked [pnum] = 0;

		// The map icons are refreshed before the save is marked, so the UI shows the new section
		// at once.
		Grid.comp.SetMapModeIconTextures ();

		NeedtoSave |= SAVE_LOCKED;

        LastSectionUnlocked = pnum;

        // Sends the unlock event through Example.comp's analytics helper.
        Example.comp.setUpFlurryAnalyticsEvent ( Example.flurryEvent.FE_PUZZLE_SECTION_UNLOCKED );
	}

	
	// -------------------------------------------------------------------------
	public static int SetWhichPuzzlesLocked( int pnum)
	{
		// ------------------------------------
		
		if( pnum == MAXACHIEVEMENTS * firstpuzzleY + firstpuzzleX )
		{
			// Only index 20 * 9 + 9 = 189, the first section, starts open; every other index gets
			// 1, locked.
			return 0;
		}
		
		return 1;
	}

	// -------------------------------------------------------------------------
	public static int getNumberOfAchievements()
	{
		// ------------------------------------
		
		int num = 0;
		int start = 0;

		// Only the first 10 of the 20 achievement slots are counted, and only entries equal to 1.
		for (int c = 0; c < 10; c++) 
		{
			if( AchievementsWon [start] == 1 )
				num++;
			start++;
		}
		
		return num;
	}
	

	// -------------------------------------------------------------------------
	public static bool HasPlayerBeatenFirstPuzzle()
	{
		// ------------------------------------
		
		if( GetStatusOfThisPuzzle ( firstpuzzleY * MAXACHIEVEMENTS + firstpuzzleX )  >= 2 )
			return true;
		
		// Reached when section 189 has a status below 2.
		return false;
	}
	
	// -------------------------------------------------------------------------
	public static bool AreFirstNewPuzzlesOpen()
	{
		// ------------------------------------
		
		if (IsThisPuzzleLocked (firstpuzzleY * MAXACHIEVEMENTS + firstpuzzleX + 1))
			return false;
		
		// The section checked is 190, the one to the right of the first section on the same row.
		return true;
	}

	// -------------------------------------------------------------------------
	private static void SetupSaleIfRequired()
	{
		// ------------------------------------

		CoinsOnSale = false;
		TokensOnSale = false;

		// While either special offer flag is on, no general sale is set and the extra percentages
		// keep the values loaded from the save.
		if (CoinsOnSpecialOffer == 1)
			return;

		if (TokensOnSpecialOffer == 1)
			return;

		// A sale needs SaleOn set to 1 and a positive extra amount, checked for coins and tokens
		// separately.
		if( Supersonic.ConfigHandler.GetInt ("SaleOn") == 1 && Supersonic.ConfigHandler.GetInt ("CoinsExtra") > 0 )
		{
			CoinsOnSale = true;
		}
		
		if( Supersonic.ConfigHandler.GetInt ("SaleOn") == 1 && Supersonic.ConfigHandler.GetInt ("TokensExtra") > 0 )
		{
			TokensOnSale = true;
		}
		
		DateTime myNow = DateTime.Now;
		
		// Today as yyyymmdd, so it compares directly with the config's start and end dates.
		var date1 = 10000 * myNow.Year + 100 * myNow.Month + myNow.Day;
		
		int tt = Supersonic.ConfigHandler.GetInt("SaleStartDate");
		int yy = Supersonic.ConfigHandler.GetInt("SaleEndDate");

		SaleEndDate = yy;
		
        // Both bounds are inclusive: a sale whose start and end are the same day is on for that
        // whole day.
        if ( date1 < tt || date1 > yy )
		{
			CoinsOnSale = TokensOnSale =false;
		}

		// The percentages are copied from config even when no sale is running.
		CoinsExtraPercentage = Supersonic.ConfigHandler.GetInt ("CoinsExtra");
		TokensExtraPercentage = Supersonic.ConfigHandler.GetInt ("TokensExtra");
	}

	// -------------------------------------------------------------------------
	public static bool OnlyLockedSectionsAvailable()
	{
		int numopenedsquares = 0;
		int tt = Supersonic.ConfigHandler.GetInt ("InitialOpenedPuzzles");
		// Allowance of open sections: 3, plus 2 when the config opens at least 4 sections, plus 4
		// more when it opens at least 8, so 3, 5 or 9.
		int maxsquares = 3;

		if (tt >= 4)
			maxsquares += 2;

		if (tt >= 8)
			maxsquares += 4;
		
		for( int t = 0; t < MAXMINIPUZZLES; t++ )
		{
			// Any open section whose status is neither 2 nor 3 means there is still something to
			// play.
			if( MiniPuzzlesLocked[t]!=1 && MiniPuzzleStatus[t] != 2 && MiniPuzzleStatus[t] != 3 )
				return false;

			// Counts open sections and stops with false once the count passes the allowance. With
			// an allowance of 5, a sixth open section returns false.
			if( MiniPuzzlesLocked[t] == 0 )
				numopenedsquares++;

			if( numopenedsquares > maxsquares )
				return false;
		}
		// True only when every open section is completed and there are no more open sections than
		// the allowance.
		return true;
	}

	// -------------------------------------------------------------------------
	public static void SetupStandardLocalNotifications()
	{
        // ------------------------------------
        LocalNotifications.instance.CreateNew(24 * 60 * 60, Supersonic.TextHandler.GetString("JSlocalnotificationnagMess"));
        // Reminders fire after one, two and seven days, counted in seconds.
        LocalNotifications.instance.CreateNew( 2 * 24 * 60 * 60, Supersonic.TextHandler.GetString("JSlocalnotificationnaglongtimeMess"));
		LocalNotifications.instance.CreateNew( 7 * 24 * 60 * 60, Supersonic.TextHandler.GetString("JSlocalnotificationnaglongtimeMess"));
		
		// A reminder one hour before the end of a running sale.
		if (Exchange.comp.AreCoinsOnSale () || Exchange.comp.AreTokensOnSale ()) 
		{
			// SaleEndDate is year, month and day as yyyymmdd; the sale runs to the end of that day.
			DateTime saleEnd = new DateTime( SaleEndDate / 10000, SaleEndDate / 100 % 100, SaleEndDate % 100 ).AddDays( 1 );

			DateTime myNow = DateTime.Now;
			
			// Seconds from now until midnight after the sale's last day.
			int timeoffset = (int)( saleEnd - myNow ).TotalSeconds;

			// One hour earlier than the end; when less than an hour is left the result is not
			// positive and no reminder is made.
			timeoffset -= ( 1 * 60* 60 );

			if( timeoffset > 0 )
                LocalNotifications.instance.CreateNew(timeoffset, Supersonic.TextHandler.GetString("JSlocalnotificationrunoutMess"));
		}
		
		if (Exchange.comp.AreCoinsOnSpecialOffer () || Exchange.comp.AreTokensOnSpecialOffer ()) 
		{
			// SpecialOfferTimeStamp and GetTimeStamp share the day-of-year seconds scale, so the
			// difference is the time left on the offer.
			int timeoffset = SpecialOfferTimeStamp - GetTimeStamp ();
			
			timeoffset -= ( 1 * 60* 60 );
					
			if( timeoffset > 0 )
                LocalNotifications.instance.CreateNew(timeoffset, Supersonic.TextHandler.GetString("JSlocalnotificationrunoutMess"));
		}
		
	}

    // -------------------------------------------------------------------------
    public static void SetSolvedGridStatus(bool clue)
	{
		// ------------------------------------

		if (clue == false)
		{
			// -1 means the current square is not a trophy square.
			int tt = TextDataCreator.comp.IsSquareaTrophySquare (Grid.comp.validGrids [0]);
			if (tt != -1) 
			{

				// The reward is given only for a trophy the player does not own yet.
				if ( GetDoesPlayerOwnTrophy( tt ) == 0)
				{
					
					// IncreaseCoins may double the reward, but amt below takes the undoubled
					// amount.
					IncreaseCoins (getRewardForTrophyWord ());
					int amt = getRewardForTrophyWord ();

					SetPlayerOwnsTrophy (tt);
					
					Popup.comp.QueueAPopup (Popup.popupid.TROPHY_WORD_FOUND, false);
					
					Quests.comp.EventHappened (Quests.questType.FINDATROPHY);
					
					// At most 20 coin sprites are spawned at the touch position, whatever the
					// reward size.
					if( amt > 20 )
						amt = 20;
					
					for (int i = 0; i < amt; i++)
						Tutorials.comp.GenerateACoin (Grid.comp.currenttouchpos.x, Grid.comp.currenttouchpos.y, 0);
					
				}
			}
		}
	}

    // -------------------------------------------------------------------------
    public static void UpdateIndividualPuzzle( int gx, int gy, int newstatus)
	{
		// ------------------------------------

		if ( Example.comp.TTStatus == 0 )
		{
			// The section index is read from the grid's first valid entry, and the gx and gy
			// arguments are not used.
			int pnum = Grid.comp.validGrids [0];

			// The status before the update is passed to the popup so it can tell an already
			// completed section from a new completion.
			int oldone = GetStatusOfThisPuzzle( pnum );

			// The section coordinates come from the grid position divided by 9, so grid position
			// 81 maps to section column 9.
			UpdateStatusOfThisPuzzle( (int)Grid.comp.gridX / 9 , (int)Grid.comp.gridY / 9 , newstatus);
			int newone = GetStatusOfThisPuzzle(pnum);
			
			Popup.comp.oldpuzzlestate = oldone;
			
			// Quest and achievement events fire whenever the new status is 2, even when the
			// section was already at 2.
			if ( newone == 2 )
			{
				Popup.comp.QueueAPopup( Popup.popupid.THEMED_SECTION_BEATEN, false );

				Achievements.comp.seeIfAchievement ();

				Quests.comp.EventHappened (Quests.questType.COMPLETETHEMEDSECTION);

				// Jigsaw sizes 4, 5, 7 and 9 map to the easy, medium, hard and super-hard quests;
				// other sizes fire none of these.
				if( Grid.comp.jigsawsize == 4)
					Quests.comp.EventHappened (Quests.questType.COMPLETEEASYSECTION);

				if( Grid.comp.jigsawsize == 5)
					Quests.comp.EventHappened (Quests.questType.COMPLETEMEDIUMSECTION);
					
				if( Grid.comp.jigsawsize == 7)
					Quests.comp.EventHappened (Quests.questType.COMPLETEHARDSECTION);
					
				if( Grid.comp.jigsawsize == 9)
					Quests.comp.EventHappened (Quests.questType.COMPLETESUPERHARDSECTION);

				// A section can count as both cat and dog, and each match also fires
				// FINDACATORDOG.
				if( TextDataCreator.comp.getIsItACat( Grid.comp.validGrids[ 0 ] ) ) 
				{
					Quests.comp.EventHappened( Quests.questType.FINDACAT );
					Quests.comp.EventHappened( Quests.questType.FINDACATORDOG );
				}

				if( TextDataCreator.comp.getIsItADog( Grid.comp.validGrids[ 0 ] ) ) 
				{
					Quests.comp.EventHappened( Quests.questType.FINDADOG );
					Quests.comp.EventHappened( Quests.questType.FINDACATORDOG );
				}

				if( TextDataCreator.comp.getIsItABird( Grid.comp.validGrids[ 0 ] ) ) 
					Quests.comp.EventHappened( Quests.questType.FINDABIRD );

				if( TextDataCreator.comp.getIsItAHorse( Grid.comp.validGrids[ 0 ] ) ) 
					Quests.comp.EventHappened( Quests.questType.FINDAHORSE );

				if( TextDataCreator.comp.getIsItACity( Grid.comp.validGrids[ 0 ] ) ) 
					Quests.comp.EventHappened( Quests.questType.FINDACITY );

				// Playing with more pieces than the puzzle's default counts as a replay with more
				// pieces.
				if (Grid.comp.jigsawsize > TextDataCreator.comp.getDefaultNumPieces (Grid.comp.validGrids[0]))
				{
					Quests.comp.EventHappened (Quests.questType.REPLAYMORE);
				}
				
				if (Grid.comp.rotationonoff == true)
				{
					Quests.comp.EventHappened (Quests.questType.REPLAYROTATE);
				}
				
			}
		}
	}

	// -------------------------------------------------------------------------
	public static void ClearPauseLockedFlags(int puzzlenum)
	{
		// ------------------------------------
		
		for (int gx = 0; gx < 10; gx++) 
		{
			// Clears the board's 100 flags; the nesting order does not matter here because every
			// slot gets the same value.
			for (int gy = 0; gy < 10; gy++)
			{
				int x = gx + gy * 10;		// grab the details
				// Each puzzle's flags start at puzzlenum * 100.
				PausedPuzzleLockedOnBoard[ puzzlenum * MAXQUESTS + x ] = false;

			}
		}

		// The single-puzzle save writes the grid in validGrids[0], so the cleared flags reach
		// PlayerPrefs only when that matches puzzlenum.
		whichgridtosave = Grid.comp.validGrids[ 0 ];
		
		NeedtoSave |= SAVE_JUSTONEPUZZLE;
	}


	// -------------------------------------------------------------------------
	public static void UpDateSaveForThisPuzzle(int puzzlenum)
	{
		// ------------------------------------
		
		PausedPuzzleSize[ puzzlenum ] = Grid.comp.jigsawsize;

		// Rotation is stored as 1 when on, 0 when off.
		if (Grid.comp.rotationonoff == true)
			PausedPuzzleRotated [puzzlenum] = 1;
		else
			PausedPuzzleRotated [puzzlenum] = 0;
		
		for (int gx = 0; gx < 10; gx++) 
		{
			for (int gy = 0; gy < 10; gy++)
			{
				int x = gx + gy * 10;		// grab the details
				// Copies each piece's locked-on-board state by its 0 to 99 slot index from the
				// live grid.
				PausedPuzzleLockedOnBoard[ puzzlenum * MAXQUESTS + x ] = Grid.comp.jigsawpiece[ x ].lockedonboard;
			}
		}
		
		// As in ClearPauseLockedFlags, the saved board is the one in validGrids[0].
		whichgridtosave = Grid.comp.validGrids[ 0 ];

		NeedtoSave |= SAVE_JUSTONEPUZZLE;
	}
	

	// -------------------------------------------------------------------------
	public static void PreparePuzzleBitWise(int puzzlenum)
	{
		// ------------------------------------
		
		if (puzzlenum < 0 || puzzlenum > ( MAXMINIPUZZLES - 1 ) )
			return;
		
		// Clears the scratch array first, since bits are only ever ORed in.
		gridbitwise[ 0 ] = 0;
		gridbitwise[ 1 ] = 0;
		gridbitwise[ 2 ] = 0;
		gridbitwise[ 3 ] = 0;
		
		// onevalue is the current bit mask, whichone the bit position within the current int, and
		// basenum which of the four ints is being filled.
		int onevalue = 1;
		int whichone = 0;
		int basenum = 0;
		
		for (int gx = 0; gx < 10; gx++) 
		{
			for (int gy = 0; gy < 10; gy++)
			{
				// Bits are taken in column order: x = gx + gy * 10, with gy moving fastest.
				// DecodePuzzleBitWise walks the same order, so the packing round-trips.
				int x = gx + gy * 10;		// grab the details
				bool gd = PausedPuzzleLockedOnBoard[ puzzlenum * MAXQUESTS + x ];
				
				if( gd == true)
				{
					// Sets the bit for this slot; slots whose flag is false stay 0.
					gridbitwise[ basenum ] |= onevalue;
				}
				
				whichone++;
				// After 32 bits the next int is used. Slots 0 to 31 of the walk fill int 0, and
				// the last 4 of the 100 slots land in the low bits of int 3.
				if( whichone == 32 )
				{
					onevalue = 1;
					basenum++;
					whichone = 0;
				}
				else
				{
					// Doubling 1 << 30 wraps to the sign bit in C#'s default unchecked arithmetic,
					// and it is still a single-bit mask.
					onevalue *= 2;
				}
				
			}
		}
	}
	
	// -------------------------------------------------------------------------
	public static void DecodePuzzleBitWise(int puzzlenum)
	{
		// ------------------------------------
		
		if (puzzlenum < 0 || puzzlenum > ( MAXMINIPUZZLES - 1 ) )
			return;
		
		// Same walk as PreparePuzzleBitWise, reading the bits back from gridbitwise in the same
		// order.
		int onevalue = 1;
		int whichone = 0;
		int basenum = 0;
		
		for (int gx = 0; gx < 10; gx++) 
		{
			for (int gy = 0; gy < 10; gy++)
			{
				int x = gx + gy * 10;		// grab the details

				// A nonzero AND means the bit was set, including the sign bit in position 31.
				int andedval = gridbitwise[ basenum ] & onevalue;
				
				if( andedval == 0 )
				{
					PausedPuzzleLockedOnBoard[ puzzlenum * MAXQUESTS + x ] = false;
				}
				else
				{
					PausedPuzzleLockedOnBoard[ puzzlenum * MAXQUESTS + x ] = true;
				}
				
				// Advances to the next bit, or to the next int after 32, exactly as during
				// packing.
				whichone++;
				if( whichone == 32 )
				{
					onevalue = 1;
					basenum++;
					whichone = 0;
				}
				else
				{
					onevalue *= 2;
				}
				
			}
		}
	}
	

	// -------------------------------------------------------------------------
	public static bool GetLockedOnBoardState(int puzzlenum, int place)
	{
		// No range check here: the caller keeps puzzlenum within 0 to 399 and place within 0 to
		// 99.
		return PausedPuzzleLockedOnBoard [puzzlenum * MAXQUESTS + place];
    }

    public static int GetPausedJigsawSizeForPuzzle(int puzzlenum)
    {
        // No range check here; the index must be within 0 to 399.
        return PausedPuzzleSize[puzzlenum];
    }

    public static bool GetPausedRotationForPuzzle(int puzzlenum)
    {
        // Only 1 counts as rotated.
        if (PausedPuzzleRotated[puzzlenum] == 1)
            return true;

        return false;
    }

    public static void SetPausedPuzzleSizeAndRotation( int puzzlenum )
    {
        // Copies the live jigsaw size and rotation into this section's paused settings.
        PausedPuzzleSize[puzzlenum] = Grid.comp.jigsawsize;

        if (Grid.comp.rotationonoff == true)
            PausedPuzzleRotated[puzzlenum] = 1;
        else
            PausedPuzzleRotated[puzzlenum] = 0;

        // Saved through the SAVE_LOCKED group, which also rewrites every lock and status value.
        NeedtoSave |= SAVE_LOCKED;
    }

}

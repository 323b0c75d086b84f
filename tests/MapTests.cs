/*
 * Drives a returning player through the map, the title box, the stores and rewarded video using
 * the Game helper. Each test builds the game in a using block, passing tab-separated name and
 * value settings such as SaleOn\t1, and the game is disposed at the end. Most tests call
 * BeatFirstPuzzle and PlayIntoMap, then tap a map cell and confirm its title box with Tick.
 * Section indices are (row - 1) x 20 + column letter index, so K9 is 8 x 20 + 10 = 170 and E10 is
 * 9 x 20 + 4 = 184. Shared static state such as Popup.comp and GoogleV2IAP.testPurchasesPay is
 * read and set directly.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The map, the title box, opening puzzles, the stores and rewarded video, for a returning player.
/// </summary>
public class MapTests
{
	static string MapRow(int row)
	{
		// Finds the screen dump line "map row N at y <number>: <cells>" and returns the cell
		// string; " +" allows padded numbers. A row that is absent gives the empty string, because
		// a failed Match has an empty group value.
		return Regex.Match(Commands.Screen(), "map row +" + row + @" at y +-?\d+: (\S+)").Groups[1].Value;
	}

	static void Tick()
	{
		Game.TapButton("titleboxtickButton");
		// The 3 s wait lets the move into the puzzle finish before the caller checks tokens, view
		// mode or board size.
		Commands.Wait(3f);
	}

	[Fact]
	public void ReturningPlayerPlaysIntoTheMapWithTheSalePauseButtonDuringASale()
	{
		using (Game game = new Game("SaleOn\t1", "CoinsExtra\t20"))
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			// viewModeAim 1 is the map view; entering a puzzle sets it to 0, as the Tick test
			// shows.
			Assert.Equal(1f, Grid.comp.viewModeAim);
			string screen = Commands.Screen();
			// During a sale salepauseButton takes the place of pauseButton, so exactly one of the
			// two is listed.
			Assert.Contains("button salepauseButton", screen);
			Assert.DoesNotContain("button pauseButton", screen);
			// J10 is finished and hidden, its neighbours open, K9 locked and very easy.
			Assert.Equal("554433221o1223344555", MapRow(9));
			Assert.Equal("55443322o.o223344555", MapRow(10));
		}
	}

	[Fact]
	public void TappingACellZoomsToItAndPinchingZoomsOut()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.TapMapCell('K', 9);
			// The tapped cell becomes the first valid grid: K9 is 8 x 20 + 10 = 170.
			Assert.Equal(8 * 20 + 10, Grid.comp.validGrids[0]);
			Assert.Equal(1f, Grid.comp.mapzoomMode);
			string screen = Commands.Screen();
			Assert.Contains("text \"1 token\"", screen);
			Assert.Contains("text \"New puzzle\"", screen);
			Assert.Contains("text \"Cost 1 tokens\"", screen);

			// A pinch zooms back out, and the 1 s wait lets mapzoomMode settle at 0 and the title
			// box text leave the screen.
			Commands.Pinch();
			Commands.Wait(1f);
			Assert.Equal(0f, Grid.comp.mapzoomMode);
			Assert.DoesNotContain("text \"1 token\"", Commands.Screen());
		}
	}

	[Fact]
	public void TickOpensALockedSectionForItsTokensOnce()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.TapMapCell('K', 9);
			int tokens = PlayerProgress.GetTokens();
			Tick();
			// Opening the locked K9 costs one token and unlocks it, and the board that follows is
			// 3 pieces a side.
			Assert.Equal(tokens - 1, PlayerProgress.GetTokens());
			Assert.False(PlayerProgress.IsThisPuzzleLocked(8 * 20 + 10));
			Assert.Equal(0f, Grid.comp.viewModeAim);
			Assert.Equal(3, Grid.comp.jigsawsize);
		}
	}

	[Fact]
	public void TitleBoxOffersAReplayOfAFinishedSectionForCoinsAboveFifty()
	{
		using (Game game = new Game("CostPerTimedChallenge\t60"))
		{
			game.BeatFirstPuzzle();
			// E10 has rotation on by default: its replay shows On selected (locked).
			PlayerProgress.OpenMiniPuzzle(9 * 20 + 4);
			// Opening E10 and setting its status to 2 makes it a finished section, the same status
			// J10 has after BeatFirstPuzzle.
			PlayerProgress.UpdateStatusOfThisPuzzle(4, 9, 2);
			Game.PlayIntoMap();
			Game.TapMapCell('E', 10);
			Assert.True(Grid.comp.rotationonoff);
			Assert.True(Titles.comp.rotationOnButton.locked);
			Assert.False(Titles.comp.rotationOffButton.locked);
			// Zooms out so the next cell can be tapped from the whole map.
			Commands.Pinch();
			Commands.Wait(1f);

			Game.TapMapCell('J', 10);
			string screen = Commands.Screen();
			Assert.Contains("text \"Replay puzzle\"", screen);
			Assert.Contains("text \"Cost 60 coins\"", screen);
			Assert.Contains("text \"4\"", screen);

			// The arrows change the piece count, and with it the reward.
			for (int i = 0; i < 4; i++)
			{
				Game.TapButton("numPiecesRightButton");
			}
			// Four taps of the right arrow leave the board at 6 a side, and the title box now
			// offers a token as the reward.
			Assert.Equal(6, Grid.comp.jigsawsize);
			Assert.Contains("text \"Reward 1 token\"", Commands.Screen());

			int coins = PlayerProgress.GetCoins();
			int tokens = PlayerProgress.GetTokens();
			Tick();
			// A replay costs coins, not tokens: 60 are taken off and the token count is unchanged.
			Assert.Equal(coins - 60, PlayerProgress.GetCoins());
			Assert.Equal(tokens, PlayerProgress.GetTokens());
			Assert.Equal(6, Grid.comp.jigsawsize);
			// 6 to 8 pieces a side are cut from the medium detail slices.
			Assert.Contains("/Medium/", Grid.comp.jp.transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().sharedMesh.name);
		}
	}

	[Fact]
	public void TooFewTokensOpenTheirPopupWhichLeadsToTheStoreAndAVideo()
	{
		using (Game game = new Game("InitialTokens\t0", "MaxRegenTokens\t0"))
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.TapMapCell('K', 9);
			Tick();
			Assert.Equal(Popup.popupid.NOT_ENOUGH_TOKENS, Popup.comp.popupID);
			// With no tokens and no regeneration, the tick only raises NOT_ENOUGH_TOKENS, and K9
			// stays locked.
			Assert.True(PlayerProgress.IsThisPuzzleLocked(8 * 20 + 10));
			Assert.Contains("Watch a video for a free token", Commands.Screen());

			Game.TapLabel("Get tokens");
			Assert.Equal(Popup.popupid.STORE_TOKENS, Popup.comp.popupID);
			// (-250, 280) is the popup back button, which returns from the store to
			// NOT_ENOUGH_TOKENS.
			Commands.Tap(-250f, 280f);

			// Two videos (AdvertsNeededToGetAToken) give a token; Vungle has the top priority.
			Game.TapLabel("Watch a video for a free token");
			// The first video closes the popup but gives no token, because two videos are needed
			// for one.
			Assert.False(Popup.comp.doingPopup);
			Assert.Equal(0, PlayerProgress.GetTokens());
			// Reopens the popup by setting its fields directly; the two frames let it start before
			// its video label is tapped again.
			Popup.comp.doingPopup = true;
			Popup.comp.popupStatus = Popup.popupstatus.START;
			Popup.comp.popupID = Popup.popupid.NOT_ENOUGH_TOKENS;
			Commands.Frames(2);
			Game.TapLabel("Watch a video for a free token");
			Assert.Equal(1, PlayerProgress.GetTokens());
			Assert.Equal(4, PlayerProgress.GetNumFreeTokensFromWatchingAd());
			// Both videos were logged as played through Vungle.
			Assert.Equal(2, Regex.Matches(game.log.ToString(), "vungle video played").Count);
		}
	}

	[Fact]
	public void VideoGoesThroughTheReadyNetworkWithTheHighestPriority()
	{
		using (Game game = new Game("VungleRewardedAdsPriority\t0", "ChartboostRewardedAdsPriority\t1", "UnityRewardedAdsPriority\t9"))
		{
			Assert.True(VideoAdCascade.instance.IsVideoAvailable());
			VideoAdCascade.instance.ShowVideo();
			// Priority 9 is the highest of the three, so Unity Ads plays, and one watched advert
			// is counted.
			Assert.Contains("unity ads video played", game.log.ToString());
			Assert.Equal(1, PlayerProgress.GetAdvertsWatchedCount());
		}
	}

	[Fact]
	public void StorePacksAreBoughtOnlyWhenPaid()
	{
		using (Game game = new Game("SaleOn\t1", "CoinsExtra\t20"))
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			// This tap point opens the coin store from the map.
			Commands.Tap(-252f, 376f);
			Assert.Equal(Popup.popupid.STORE_COINS, Popup.comp.popupID);
			string screen = Commands.Screen();
			Assert.Contains("text \"20% extra on every pack!\"", screen);
			Assert.Contains("text \"600 coins\"", screen);

			int coins = PlayerProgress.GetCoins();
			Game.TapLabel("600 coins");
			// Without testPurchasesPay the purchase fails: the coins are unchanged and the failure
			// message shows.
			Assert.Equal(coins, PlayerProgress.GetCoins());
			Assert.Contains("The purchase failed: not paid", Commands.Screen());

			// The flag is static, so finally clears it even if the tap throws, and later tests go
			// back to unpaid purchases.
			GoogleV2IAP.testPurchasesPay = true;
			try
			{
				Game.TapLabel("600 coins");
			}
			finally
			{
				GoogleV2IAP.testPurchasesPay = false;
			}
			// The pack adds its 600 coins, counts them as purchased, and is consumed so the pack
			// can be bought again.
			Assert.Equal(coins + 600, PlayerProgress.GetCoins());
			Assert.Equal(600, PlayerProgress.TotalCoinsPurchased);
			Assert.Contains("billing: consumed wbjs.iap.coins.1", game.log.ToString());
			Assert.Contains("Thank you! +600 coins", Commands.Screen());
		}
	}

	[Fact]
	public void SpecialOffersStartWhenTheirConditionsHoldAndEndInTime()
	{
		using (Game game = new Game("SpecialOffer1CompletedPuzzles\t0", "SpecialOffer1LowCoinsThreshold\t1000"))
		{
			// With no puzzles needed and a 1000-coin threshold, the offer is on from the start;
			// ExtraPercentage gives 50 for true and 0 for false.
			Assert.True(Exchange.comp.AreCoinsOnSpecialOffer());
			Assert.Equal(50, Exchange.comp.ExtraPercentage(true));
			Assert.Equal(0, Exchange.comp.ExtraPercentage(false));

			// Not again within SpecialOffer1DaysBetween, even once this one has ended.
			PlayerProgress.SpecialOfferTimeStamp = PlayerProgress.GetTimeStamp() - 1;
			// Setting the timestamp to one before now ends the offer.
			Assert.False(Exchange.comp.AreCoinsOnSpecialOffer());
			Commands.Frames(1);
			// After a restart the offer still does not come back.
			game.Restart();
			Assert.False(Exchange.comp.AreCoinsOnSpecialOffer());
			Assert.Equal(0, Exchange.comp.ExtraPercentage(true));
		}
	}

	[Fact]
	public void ResetButtonShowsOnlyWhenAvailableAndResetsProgress()
	{
		using (Game game = new Game("ResetAvailable\t1"))
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Assert.True(PlayerProgress.HasPlayerBeatenFirstPuzzle());
			// The reset button is one of the buttons shown in a puzzle.
			Game.TapMapCell('J', 9);
			Tick();
			Assert.True(Grid.comp.resetButton.touchable);
			// Its left edge, clear of the menu button in front of the rest of it.
			Commands.Tap(-325f, -478f);
			// Resetting clears the first puzzle's win and sets the coins to 200.
			Assert.False(PlayerProgress.HasPlayerBeatenFirstPuzzle());
			Assert.Equal(200, PlayerProgress.GetCoins());
		}
		// A second game without ResetAvailable does not show the button.
		using (Game game = new Game())
		{
			Assert.False(Grid.comp.resetButton.shown);
		}
	}
}

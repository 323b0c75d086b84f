/*
 * Tests what survives a Restart, how tokens and coins change over time, and the rows on the start
 * screen. Tests pass settings as tab-separated pairs, read PlayerPrefs.txt in the game's folder,
 * and restart to load it again. K9 is section 8 x 20 + 10.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Progress kept between starts, the currencies and the start screen.
/// </summary>
public class ProgressTests
{
	const int K9 = 8 * 20 + 10;

	[Fact]
	public void ProgressIsSavedToThePrefsFileAndLoadedAtTheNextStart()
	{
		using (Game game = new Game())
		{
			// A first start writes everything, with the one-time gift coins given.
			game.Restart();
			Assert.Equal(300, PlayerProgress.GetCoins());
			// (?m) lets ^ and $ match a single line of the prefs file.
			Assert.Matches("(?m)^Coins\t300$", File.ReadAllText(Path.Combine(game.folder, "PlayerPrefs.txt")));

			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			Game.DragPieceHome(0, 0);
			// In a puzzle Back opens the pause popup, where the style and sound are changed.
			Commands.Back();
			Game.TapButton("styleButton3");
			Game.TapLabel("Sound On");
			int tokens = PlayerProgress.GetTokens();
			int achievement = PlayerProgress.GetAchievementWon(0);
			game.Restart();

			// The coins are unchanged because opening K9 cost a token.
			Assert.Equal(300, PlayerProgress.GetCoins());
			Assert.Equal(tokens, PlayerProgress.GetTokens());
			// J10 is finished (2) and K9 is opened (1); of K9's pieces only piece 0 is saved as
			// locked on the board.
			Assert.Equal(2, PlayerProgress.GetStatusOfThisPuzzle(9 * 20 + 9));
			Assert.Equal(1, PlayerProgress.GetStatusOfThisPuzzle(K9));
			Assert.False(PlayerProgress.IsThisPuzzleLocked(K9));
			Assert.True(PlayerProgress.GetLockedOnBoardState(K9, 0));
			Assert.False(PlayerProgress.GetLockedOnBoardState(K9, 1));
			Assert.Equal(1, PlayerProgress.GetHasPlayerBeatenQuests(0));
			Assert.Equal(1, PlayerProgress.GetHasPlayerBeatenQuests(1));
			Assert.Equal(1, achievement);
			Assert.Equal(1, PlayerProgress.GetAchievementWon(0));
			Assert.Equal(3, PlayerProgress.Getvisualstyle());
			Assert.Equal(0f, Example.comp.sfxVolume);
		}
	}

	[Fact]
	public void TokensComeBackInTimeBelowTheRegenerationCap()
	{
		using (Game game = new Game("InitialTokens\t1", "TimeToNewToken1\t2", "TimeToNewToken5\t2"))
		{
			// Below MaxRegenTokens (5) the first start's tokens come back at once.
			Commands.Wait(1f);
			Assert.Equal(5, PlayerProgress.GetTokens());
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			Assert.Equal(4, PlayerProgress.GetTokens());
			// The text shows the count and a countdown of one or two seconds to the next token,
			// and a notification for full tokens is logged.
			Assert.Matches(@"^4 \(00:0[12]\)$", Info.comp.tokensText.text);
			Assert.Matches(@"notification \d+ in \d+ s: Your tokens are full again\.", game.log.ToString());

			// Sleeps 2.1 s of real time, past the 2 s period, and then runs frames so the token
			// comes back and the countdown disappears.
			System.Threading.Thread.Sleep(2100);
			Commands.Wait(1f);
			Assert.Equal(5, PlayerProgress.GetTokens());
			Assert.Equal("5", Info.comp.tokensText.text);
		}
	}

	[Fact]
	public void CoinsCountUpShowTheirRewardAndDoubleWithTheDoubler()
	{
		using (Game game = new Game())
		{
			int coins = PlayerProgress.GetCoins();
			PlayerProgress.SetCoinDoubler();
			PlayerProgress.IncreaseCoins(30);
			// The doubler doubles the 30 at once in the stored total.
			Assert.Equal(coins + 60, PlayerProgress.GetCoins());
			Commands.Frames(10);
			// The shown count climbs: after 10 frames it is 10 above the start, with the pending
			// reward shown as +30x2.
			Assert.Equal((coins + 10).ToString(), Info.comp.vcText.text);
			Assert.Equal("+30x2", Info.comp.vcText2.text);
			Commands.Wait(5f);
			Assert.Equal((coins + 60).ToString(), Info.comp.vcText.text);
			Assert.Equal(string.Empty, Info.comp.vcText2.text);
		}
	}

	[Fact]
	public void FewCoinsAndNoTokensMakeTheCountersFlash()
	{
		using (Game game = new Game("InitialCoins\t0", "GiftCoins\t0", "InitialTokens\t0", "MaxRegenTokens\t0"))
		{
			bool coinsFlashed = false;
			bool tokensFlashed = false;
			// Scans 240 frames, because a flash changes the red channel only on some frames; one
			// difference from hudtextcol is enough.
			for (int frame = 0; frame < 240; frame++)
			{
				Player.RunFrame();
				coinsFlashed |= Info.comp.vcText.colour.r != Grid.hudtextcol.r;
				tokensFlashed |= Info.comp.tokensText.colour.r != Grid.hudtextcol.r;
			}
			Assert.True(coinsFlashed);
			Assert.True(tokensFlashed);
		}
	}

	[Fact]
	public void StartScreenAlternatesPromoAndSocialRowsWhoseButtonsOpenTheirLinks()
	{
		using (Game game = new Game())
		{
			string screen = Commands.Screen();
			// Before the first puzzle is beaten, neither row shows.
			Assert.DoesNotContain("fblogo", screen);
			Assert.DoesNotContain("PromoWB", screen);

			game.BeatFirstPuzzle();
			screen = Commands.Screen();
			bool social = screen.Contains("button fblogo");
			// Exactly one of the social and promo rows shows, and the next start shows the other.
			Assert.True(social != screen.Contains("button PromoWB"));
			game.Restart();
			screen = Commands.Screen();
			Assert.Equal(!social, screen.Contains("button fblogo"));
			// If the social row is showing now, one more restart brings back the promo row.
			if (!social)
			{
				game.Restart();
			}

			// Four promos switched on: laid out from -182, 121 apart.
			screen = Commands.Screen();
			Assert.Contains("button PromoWBPC at (-182, -400)", screen);
			Assert.Contains("button PromoWBCW at (181, -400)", screen);
			Game.TapButton("PromoWBPC");
			Assert.Contains("open url: market://details?id=com.example.wbpc", game.log.ToString());

			game.Restart();
			int tokens = PlayerProgress.GetTokens();
			Game.TapButton("fblogo");
			Assert.Contains("open url: https://social.example/facebook", game.log.ToString());
			// The Facebook button gives 5 tokens and then stops showing.
			Assert.Equal(tokens + 5, PlayerProgress.GetTokens());
			Assert.DoesNotContain("fblogo", Commands.Screen());
			// Two restarts land on the social row again, now with twitterlogo and without fblogo.
			game.Restart();
			game.Restart();
			Assert.DoesNotContain("fblogo", Commands.Screen());
			Assert.Contains("twitterlogo", Commands.Screen());
		}
	}
}

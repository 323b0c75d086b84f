/*
 * Runs a whole Game through the harness commands (waits, taps, frames) and checks SDK behaviour by
 * matching lines in game.log. Count tallies regex matches over everything logged so far. Each test
 * opens its own Game in a using block, so it is disposed when the test ends. Rows passed to the
 * Game constructor as tab-separated key and value strings tune options for that test only. Tests
 * that change static switches such as Player.operatingSystem or TwitterAndroid.testLoginRefused
 * set them back.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Ads, tweets, notifications, sound and the other SDK jobs, as the stand-ins log them.
/// </summary>
public class SdkTests
{
	/// <summary>
	/// Matches are cumulative from game start and need not cover a whole line, so "banner shown"
	/// also counts "amazon banner shown" and "facebook banner shown".
	/// </summary>
	static int Count(Game game, string pattern)
	{
		return Regex.Matches(game.log.ToString(), pattern).Count;
	}

	[Fact]
	public void StartUpInitialisesTheSdks()
	{
		using (Game game = new Game())
		{
			// (?s) lets .* cross newlines, so this checks the order of the init lines, not that
			// they are adjacent. The literal \n makes the vungle line end right after Unknown.
			Assert.Matches("(?s)google play games signed in.*tapjoy init.*vungle init: Unknown\n.*unity ads init.*facebook init.*appsflyer init", game.log.ToString());
			VideoAdCascade.instance.ShowVideo();
			Assert.Equal(1, PlayerProgress.GetAdvertsWatchedCount());
		}
		// operatingSystem is static, so it is saved here and restored in finally even if an
		// assertion throws; otherwise later tests would run as Android.
		string android = Player.operatingSystem;
		Player.operatingSystem = "Android OS 5.0.2 / API-21";
		try
		{
			// On this Android string Tapjoy is not initialised, and Vungle reads gender 1 and age
			// 30 from the config rows, logging Male, age 30.
			using (Game game = new Game("VungleGender\t1", "VungleAge\t30"))
			{
				Assert.DoesNotContain("tapjoy init", game.log.ToString());
				Assert.Contains("vungle init: Male, age 30", game.log.ToString());
			}
		}
		finally
		{
			Player.operatingSystem = android;
		}
	}

	[Fact]
	public void BannersAlternateEveryThirtySecondsOnceTheFirstPuzzleIsBeatenAndGoWithAdverts()
	{
		using (Game game = new Game())
		{
			// Before the first puzzle is beaten, 31 s passes with no banner at all.
			Commands.Wait(31f);
			Assert.Equal(0, Count(game, "banner shown"));
			game.BeatFirstPuzzle();
			// Timeline after beating it: amazon at 31 s, facebook at 61 s, amazon again at 91 s,
			// so banners alternate every 30 s.
			Commands.Wait(31f);
			Assert.Equal(1, Count(game, "amazon banner shown"));
			Commands.Wait(30f);
			Assert.Equal(1, Count(game, "facebook banner shown"));
			Commands.Wait(30f);
			Assert.Equal(2, Count(game, "amazon banner shown"));

			// Two frames are enough for no-adverts to remove the current banners. A further 60 s,
			// which would cover two more turns, leaves the amazon count at 2.
			PlayerProgress.SetNoAdverts();
			Commands.Frames(2);
			Assert.Contains("amazon banner removed", game.log.ToString());
			Assert.Contains("flurry ad removed: 0", game.log.ToString());
			Commands.Wait(60f);
			Assert.Equal(2, Count(game, "amazon banner shown"));
		}
	}

	[Fact]
	public void InterstitialsLoadEveryThirtySecondsAndShowOnLeavingAPuzzleForTheMap()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('J', 9);
			// 30 s caches or loads an interstitial on three networks, but nothing shows while the
			// player stays in the puzzle.
			Commands.Wait(30f);
			Assert.Contains("chartboost interstitial cached: MainMenu", game.log.ToString());
			Assert.Contains("amazon interstitial loaded", game.log.ToString());
			Assert.Contains("facebook interstitial loaded", game.log.ToString());
			Assert.Equal(0, Count(game, "interstitial shown"));

			// The tap followed by BackToMapButton leaves the puzzle, and one interstitial is shown
			// within a second.
			Commands.Tap(-260f, -458f);
			Game.TapButton("BackToMapButton");
			Commands.Wait(1f);
			Assert.Equal(1, Count(game, "interstitial shown"));

			bool completed = false;
			// The coroutine's callback has not fired at 0.5 s but has by 1 s, so its delay falls
			// in that window. It shows a second interstitial.
			ChartBoostAssistant.instance.StartCoroutine(ChartBoostAssistant.instance.ShowCBInterstitialAfterSmallDelay(() => completed = true));
			Commands.Wait(0.5f);
			Assert.False(completed);
			Commands.Wait(0.5f);
			Assert.True(completed);
			Assert.Equal(2, Count(game, "interstitial shown"));
		}
	}

	[Fact]
	public void TweetsLogInOnceAndRewardTheFirstOfACycleAndEveryQuestTweet()
	{
		using (Game game = new Game())
		{
			Assert.Contains("www: https://puzzle-images.example/images/questcompleted.png", game.log.ToString());
			// A tweet whose login is refused does not go out with a later one.
			Prime31.TwitterAndroid.testLoginRefused = true;
			// Type 1 with PostTweet(..., 1) is the quest kind; 0 below is the section kind.
			Popup.comp.facebookposttype = 1;
			Twitter.comp.PostTweet("refused tweet", 1);
			Commands.Frames(2);
			Prime31.TwitterAndroid.testLoginRefused = false;
			// Tokens are read after the refused tweet, so only the rewards that follow are
			// measured.
			int tokens = PlayerProgress.GetTokens();
			Popup.comp.facebookposttype = 0;
			for (int i = 0; i < 5; i++)
			{
				Twitter.comp.PostTweet("section tweet " + i, 0);
				Commands.Frames(2);
			}
			// The trailing \n limits the match to the bare login line. One login serves all five
			// posts.
			Assert.Equal(1, Count(game, "twitter login\n"));
			Assert.Equal(0, Count(game, "tweet: refused tweet"));
			Assert.Equal(5, Count(game, @"tweet: section tweet \d \(0 bytes\)"));
			// NumTokensForTweet 2 for the first of each cycle of NumTweetsForFreeToken (3) more.
			Assert.Equal(tokens + 4, PlayerProgress.GetTokens());

			Popup.comp.facebookposttype = 1;
			Twitter.comp.PostTweet("quest tweet", 1);
			Twitter.comp.PostTweet("quest tweet", 1);
			// Each quest tweet adds one token, taking the total from tokens + 4 to tokens + 6.
			Assert.Equal(tokens + 6, PlayerProgress.GetTokens());
		}
	}

	[Fact]
	public void TapjoyPlacementsAreRequestedWhenUsedUpUntilTheirCap()
	{
		using (Game game = new Game("TapjoyRewardedAdsPriority\t9"))
		{
			// AppLaunch first, then a second's wait.
			Commands.Wait(2f);
			Assert.Equal(1, Count(game, "tapjoy placement: RewardedVideo"));
			TapjoyAssistant.instance.AddPlacement("Extra");
			// Four videos 3 s apart give only three Tapjoy plays.
			for (int i = 0; i < 4; i++)
			{
				VideoAdCascade.instance.ShowVideo();
				Commands.Wait(3f);
			}
			Assert.Equal(3, Count(game, "tapjoy video played: RewardedVideo"));
			// maxRequests 3 in the scene: the placement is not asked for again.
			Assert.Equal(3, Count(game, "tapjoy placement: RewardedVideo"));
			// The added placement is requested once, alongside RewardedVideo.
			Assert.Equal(1, Count(game, "tapjoy placement: Extra"));
		}
	}

	[Fact]
	public void NotificationsAreScheduledAndCancelledAsProgressAsks()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			string log = game.log.ToString();
			// The backreference \1 requires the cancelled id to be the same one that was just
			// scheduled for full tokens.
			Assert.Matches(@"notification (\d+) in \d+ s: Your tokens are full again\.\nnotification \1 cancelled", log);
			// 86400 s is one day, and 604800 s below is seven days.
			Assert.Matches(@"notification \d+ in 86400 s: Your puzzles are waiting!", log);
			Assert.Matches(@"notification \d+ in 604800 s: Come back and finish your puzzles!", log);
		}
	}

	[Fact]
	public void RateThisAppAsksAfterThreeSectionsUntilThePlayerAgrees()
	{
		// Zeros remove the wait before the first popup and between popups.
		using (Game game = new Game("timeTillFirstRateThisAppPopUp\t0", "timeBetweenRateThisAppPopUps\t0"))
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			foreach (char column in "JI")
			{
				Game.OpenSection(column, column == 'J' ? 9 : 10);
				Game.DragPiecesHome();
				Commands.Wait(2f);
				Game.ClosePopups();
				Commands.Tap(-260f, -458f);
				Game.TapButton("BackToMapButton");
				Commands.Wait(2f);
				Game.ClosePopups();
			}
			Assert.Equal(3, PlayerProgress.GetNumberOfSectionsCompleted());
			Assert.Equal(1, Count(game, "review prompt: Rate this app"));

			// Cancel leaves the prompt enabled; only OK sets the no-more flag.
			Player.SendNativeMessage("NativeMessageHandler", "HandleMessage", "IOS_RATENOW_CANCEL");
			Assert.False(PlayerProgress.GetNoMoreRateThisApp());
			Player.SendNativeMessage("NativeMessageHandler", "HandleMessage", "IOS_RATENOW_OK");
			Assert.True(PlayerProgress.GetNoMoreRateThisApp());
		}
	}

	[Fact]
	public void MusicPlaysRandomTracksAtTheMusicVolumeAndEffectsAtTheSoundVolume()
	{
		using (Game game = new Game())
		{
			// Tracks start at music volume 0.5, and the Play tap's effect at sound volume 0.5.
			Assert.Matches(@"play: Track\d at volume 0\.5", game.log.ToString());
			Commands.Tap(0f, -180f);
			Assert.Contains("sfx: selectletter at volume 0.5", game.log.ToString());
			Example.comp.musicVolume = 0f;
			Example.comp.sfxVolume = 0.25f;
			// New volumes take hold on the next track, which has started by 60 s. The \n pins the
			// volume to exactly 0.
			Commands.Wait(60f);
			Assert.Matches(@"play: Track\d at volume 0\n", game.log.ToString());
			Commands.Tap(-260f, -458f);
			Assert.Contains("sfx: Notification at volume 0.25", game.log.ToString());

			// Paused music stays paused until it is resumed.
			AudioSource music = Music.instance.GetComponent<AudioSource>();
			// Pause must hold across a second of frames, and Resume restarts playback at once.
			Music.instance.Pause();
			Commands.Wait(1f);
			Assert.False(music.isPlaying);
			Music.instance.Resume();
			Assert.True(music.isPlaying);
		}
	}

	[Fact]
	public void StoreHelpersRegisterRestoreAndKeepTheSpecialsAndTheGoogleAchievementIds()
	{
		using (Game game = new Game())
		{
			Assert.Contains("billing: restore handler set", game.log.ToString());
			// Special products are not consumable whatever the case of the id; numbered coin packs
			// are.
			Assert.False(GoogleIAPHelper.instance.IsProductConsumable("WBJS.IAP.SPECIAL.REMOVEADS"));
			Assert.False(GoogleIAPHelper.instance.IsProductConsumable("wbjs.iap.special.coindoubler"));
			Assert.True(GoogleIAPHelper.instance.IsProductConsumable("wbjs.iap.coins.1"));
			Assert.Equal(10, GoogleSocialGamingLookUpData.instance.achievements.Length);
			// Index 9 is the last of the ten achievement entries.
			Assert.Equal("wbjs_ach_sectionexpert", GoogleSocialGamingLookUpData.instance.achievements[9].supersonic_alias);
		}
	}
}

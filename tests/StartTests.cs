/*
 * Checks boot, the start screen and the first puzzle through a full Game, the splash layout chosen
 * by screen size, and the config, text and line parsers fed with inline text. LANG is
 * process-wide, so the boot test restores it in finally.
 */
using System;
using Supersonic;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot, the start screen, the first puzzle, and the data tables they rest on.
/// </summary>
public class StartTests
{
	[Fact]
	public void BootShowsTheWelcomeToastInTheDeviceLanguageAndLoadsMain()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
		try
		{
			using (Game game = new Game())
			{
				Assert.Contains("toast: Bienvenue", game.log.ToString());
				// UnityEngine.Object converts to bool, true while the object exists and is not
				// destroyed.
				Assert.True(Example.comp);
				Assert.Empty(Player.errors);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void StartScreenShowsPlay()
	{
		using (new Game())
		{
			string screen = Commands.Screen();
			// This is the button the next test taps to play.
			Assert.Contains("button mainmenubutton at (0, -180)", screen);
			Assert.Contains("text \"Play\"", screen);
			Assert.DoesNotContain("piece", screen);
		}
	}

	[Fact]
	public void PlayOpensTheFirstPuzzleForANewPlayer()
	{
		using (new Game())
		{
			Commands.Tap(0f, -180f);
			Commands.Wait(3f);
			Assert.Equal(1, Example.gameStatus);
			// 9 * 20 + 9 is 189.
			Assert.Equal(9 * 20 + 9, Grid.comp.validGrids[0]);
			Assert.Equal(2, Grid.comp.jigsawsize);
			string screen = Commands.Screen();
			// Split gives one more part than there are matches, so this counts four "piece row"
			// entries.
			Assert.Equal(4, screen.Split("piece row").Length - 1);
			Assert.Empty(Player.errors);
		}
	}

	[Fact]
	public void SplashPicksItsLayoutByAspect()
	{
		foreach ((int width, int height, string layout) in new[] { (768, 1024, "3_4"), (640, 960, "2_3"), (1080, 1920, "9_16") })
		{
			// Reset before each size so the boot scene is built fresh rather than stacked on the
			// last one.
			Player.Reset();
			Player.SetScreenSize(width, height);
			Scenes.BuildBoot();
			Player.RunFrame();
			// Exactly one of the three layout objects is active for each size.
			Assert.True(Splash.instance._2_3.activeSelf == (layout == "2_3"));
			Assert.True(Splash.instance._3_4.activeSelf == (layout == "3_4"));
			Assert.True(Splash.instance._9_16.activeSelf == (layout == "9_16"));
		}
	}

	[Fact]
	public void ConfigKeysIgnoreCaseAndRowsHoldSeveralValues()
	{
		// A comment row and a key with no value do not count as keys. Index 1 reads the second
		// value, 7. A missing string gives empty and non-numeric text gives 0.
		ConfigHandler.Init("// a comment\tline\nSomeKey\t5\t7\nkeyonly\nText\tabc\n");
		Assert.Equal(5, ConfigHandler.GetInt("SOMEKEY"));
		Assert.Equal(7, ConfigHandler.GetInt("somekey", 1));
		Assert.False(ConfigHandler.KeyExists("// a comment"));
		Assert.False(ConfigHandler.KeyExists("keyonly"));
		Assert.Equal(string.Empty, ConfigHandler.GetString("missing"));
		Assert.Equal(0, ConfigHandler.GetInt("text"));
	}

	[Fact]
	public void TextsComeFromTheLanguageColumnOrTheFirst()
	{
		// The first row names the language columns. French reads column two, and German, which is
		// not listed, falls back to the first column. Keys ignore case.
		string file = "languagefilenames\tEnglish\tFrench\t0\nhelloMess\tHello\tBonjour\nnotatext\tx\tx\n";
		TextHandler.SetUpTextFile(file, "French");
		Assert.Equal("Bonjour", TextHandler.GetString("HELLOmess"));
		Assert.Equal("@@@@", TextHandler.GetString("notatext"));
		TextHandler.SetUpTextFile(file, "German");
		Assert.Equal("Hello", TextHandler.GetString("helloMess"));
	}

	[Fact]
	public void LineFiltersIgnoreAndRequireStarts()
	{
		TextUtils.LineFilter filter = new TextUtils.LineFilter();
		filter.m_StartsWith.m_Ignore = new[] { "//" };
		// Ignore drops lines starting with //. Require keeps only lines starting with one of its
		// prefixes, in file order.
		Assert.Equal(new[] { "a", "#b" }, TextUtils.Lines("a\n// c\n#b\n", filter));
		filter.m_StartsWith.m_Require = new[] { "#", "//" };
		Assert.Equal(new[] { "// c", "#b" }, TextUtils.Lines("a\n// c\n#b\n", filter));
	}
}

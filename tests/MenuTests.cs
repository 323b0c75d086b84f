/*
 * Tests the pause menu, the progress popup, the first tutorial and the Android back key, each in a
 * fresh Game inside a using block. A tap at (-260, -458) opens the in-puzzle HUD that holds the
 * pause and back-to-map buttons. Restart reloads the game from its save to check which settings
 * persist. Popup and tutorial state is read directly from the static comp fields.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The pause menu, the progress popup, tutorials and the Android back key.
/// </summary>
public class MenuTests
{
	[Fact]
	public void PauseMenuResumesSetsStyleHintsMusicAndSoundAndLeadsToHelpAndTheMainMenu()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			Commands.Tap(-260f, -458f);
			Game.TapButton("pauseButton");
			Assert.Equal(Popup.popupid.MAIN_GAME_PAUSE, Popup.comp.popupID);
			// Pausing stops the game clock.
			Assert.False(Example.comp.updateTimeFlag);

			Game.TapButton("styleButton1");
			Assert.Equal(1, PlayerProgress.Getvisualstyle());
			// The tick mark moves under the chosen style button.
			Assert.Equal(-115f, Popup.comp.styleTick.localPositionX);
			Assert.Equal(0.675f, Grid.comp.GetBaseBackGroundColour().g);

			Game.TapLabel("Hints On");
			// Each toggle label turns its setting off, and the music label then reads Music Off.
			Assert.False(PlayerProgress.Gethintson());
			Game.TapLabel("Music On");
			Assert.Equal(0f, Music.instance.GetComponent<AudioSource>().volume);
			Game.TapLabel("Sound On");
			Assert.Equal(0f, Example.comp.sfxVolume);
			Assert.Contains("text \"Music Off\"", Commands.Screen());

			Game.TapLabel("Help");
			Assert.Equal(Popup.popupid.HELP, Popup.comp.popupID);
			// The back button at (-250, 280) returns from Help to the pause popup that opened it.
			Commands.Tap(-250f, 280f);
			Assert.Equal(Popup.popupid.MAIN_GAME_PAUSE, Popup.comp.popupID);

			Game.TapLabel("Resume");
			Assert.False(Popup.comp.doingPopup);
			Assert.True(Example.comp.updateTimeFlag);

			Game.TapButton("pauseButton");
			Game.TapLabel("Main menu");
			// The 1 s wait lets the return finish; gameStatus 0 is the start screen, with its main
			// menu button at (0, -180).
			Commands.Wait(1f);
			Assert.Equal(0, Example.gameStatus);
			Assert.Contains("button mainmenubutton at (0, -180)", Commands.Screen());
			Game.PlayIntoMap();
			Assert.Equal(1f, Grid.comp.viewModeAim);

			// The settings are kept in the save.
			game.Restart();
			Assert.Equal(0f, Example.comp.musicVolume);
			Assert.Equal(1, PlayerProgress.Getvisualstyle());
			Assert.False(PlayerProgress.Gethintson());

			// Style 5, on style 4's picture, has style 4's text colour.
			PlayerProgress.Setvisualstyle(5);
			// Compared to three decimal places, because the colour is stored as a float fraction.
			Assert.Equal(56f / 255f, Info.comp.RevealCoinText.colour.g, 3);
		}
	}

	[Fact]
	public void ProgressBoxShowsSectionsTimeTrophiesAchievementsAndQuests()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.TapButton("progressbox");
			Assert.Equal(Popup.popupid.PROFILE_MENU, Popup.comp.popupID);
			// The text is checked in two parts so that the seconds of time played can take any
			// value.
			Assert.Contains("text \"Sections completed: 1/400 / Time played: 00:00:0", Commands.Screen());
			Assert.Contains(" / Trophies: 0 / Achievements: 1/10 / Complete 2 sections (1/2) / Place 9 pieces (0/9) / Place 8 edge pieces (0/8)\"", Commands.Screen());
		}
	}

	[Fact]
	public void TutorialOpensTheFirstNeighboursSlidesInAndGivesBackTheButtonsOnX()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			// Before the map is first reached, K10 (9 x 20 + 10) is still locked; tapping the main
			// menu button starts play and opens it.
			Assert.True(PlayerProgress.IsThisPuzzleLocked(9 * 20 + 10));
			Commands.Tap(0f, -180f);
			Commands.Wait(3f);
			Assert.True(Tutorials.comp.doingTutorial);
			Assert.Contains("text \"New sections are open on the map.\"", Commands.Screen());
			// InitialOpenedPuzzles 4: left, right, above and below the first puzzle.
			foreach (int neighbour in new[] { 9 * 20 + 8, 9 * 20 + 10, 8 * 20 + 9, 10 * 20 + 9 })
			{
				Assert.False(PlayerProgress.IsThisPuzzleLocked(neighbour));
			}
			// The tutorial panel has slid in to the left of x = 100, and the pause button takes no
			// touch while it shows.
			Assert.True(Tutorials.comp.tutorialContainer.localPositionX < 100f);
			Assert.False(Info.comp.pauseButton.touchable);

			Game.TapButton("tutorialxbutton");
			// The X closes the tutorial, and the pause button takes touches again.
			Commands.Wait(1f);
			Assert.False(Tutorials.comp.doingTutorial);
			Assert.True(Info.comp.pauseButton.touchable);
		}
	}

	[Fact]
	public void BackKeyActsOnThePopupTitleBoxMapPuzzleAndStartScreen()
	{
		using (Game game = new Game())
		{
			Commands.Back();
			// On the start screen Back moves the app to the background.
			Assert.Contains("moveTaskToBack(True)", game.log.ToString());

			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.TapButton("progressbox");
			Commands.Back();
			Assert.False(Popup.comp.doingPopup);

			Game.TapMapCell('K', 9);
			Commands.Back();
			// Back on a title box hides it and stays in the map view; the half-second wait lets
			// this finish before the next section opens.
			Assert.True(Titles.comp.titleboxContainer.hidden);
			Assert.Equal(1f, Grid.comp.viewModeAim);
			Commands.Wait(0.5f);

			Game.OpenSection('J', 9);
			Assert.Equal(0f, Grid.comp.viewModeAim);
			Commands.Back();
			// In a puzzle Back opens the pause popup, and a second Back closes it.
			Assert.Equal(Popup.popupid.MAIN_GAME_PAUSE, Popup.comp.popupID);
			Assert.True(Popup.comp.doingPopup);
			Commands.Back();
			Assert.False(Popup.comp.doingPopup);

			Commands.Tap(-260f, -458f);
			Game.TapButton("BackToMapButton");
			Commands.Wait(2f);
			// A tutorial may show after the return to the map; it is closed so that Back acts on
			// the map itself.
			if (Tutorials.comp.doingTutorial)
			{
				Game.TapButton("tutorialxbutton");
			}
			Commands.Back();
			Commands.Wait(1f);
			// Back on the map returns to the start screen.
			Assert.Equal(0, Example.gameStatus);
		}
	}

	[Fact]
	public void RegainingFocusAfterMoreDismissesThePopup()
	{
		using (new Game())
		{
			Popup.comp.QueueAPopup(Popup.popupid.PLACE_A_PIECE, true);
			Commands.Frames(2);
			Player.SendApplicationFocus(true);
			Commands.Frames(2);
			// Regaining focus on its own leaves the popup up.
			Assert.True(Popup.comp.doingPopup);

			// With morePressed set, losing and regaining focus closes the popup and clears the
			// flag.
			AndroidQuit.morePressed = true;
			Player.SendApplicationFocus(false);
			Player.SendApplicationFocus(true);
			Commands.Frames(2);
			Assert.False(Popup.comp.doingPopup);
			Assert.False(AndroidQuit.morePressed);
		}
	}
}

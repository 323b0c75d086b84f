/*
 * Plays puzzles through Game and Commands and checks the board in Grid.comp. jigsawpiece holds 10
 * slots per row, so the piece at row r and column c is jigsawpiece[c + r x 10]; the 3 x 3 loops
 * and the index arithmetic here rely on this. Sections are indexed (row - 1) x 20 + column letter
 * index, so K9 is 170. Most tests beat the first puzzle, go to the map and open K9 before acting.
 * Popups are closed with the X at (250, 280), and a tap at (-260, -458) opens the HUD.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a puzzle: the board, dragging, the HUD, the doubler advert and completion.
/// </summary>
public class PuzzleTests
{
	const int K9 = 8 * 20 + 10;

	static Grid grid { get { return Grid.comp; } }

	static string SliceMesh()
	{
		// The first child of the board's first child holds the cut mesh, whose name includes its
		// detail folder, such as /High/ or /Medium/.
		return grid.jp.transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().sharedMesh.name;
	}

	[Fact]
	public void BoardIsCutForItsSizeAndGetsItsPlacedPiecesBack()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			// Counts only children that have a Piece: a 3 x 3 board has 9, cut from the high
			// detail slices.
			Assert.Equal(9, Enumerable.Range(0, grid.jp.transform.childCount).Count(i => grid.jp.transform.GetChild(i).GetComponent<Piece>() != null));
			Assert.Contains("/High/", SliceMesh());

			Game.DragPieceHome(0, 0);
			Assert.True(Game.Piece(0, 0).placed);
			// Placing a piece saves it at once: piece 0 of K9 is marked locked on the board.
			Assert.True(PlayerProgress.GetLockedOnBoardState(K9, 0));

			Commands.Tap(-260f, -458f);
			Game.TapButton("BackToMapButton");
			Commands.Wait(2f);
			// Popups and any tutorial shown after the return are closed so the tap on the map
			// lands.
			Game.ClosePopups();
			if (Tutorials.comp.doingTutorial)
			{
				Game.TapButton("tutorialxbutton");
			}
			Game.TapMapCell('K', 9);
			// A started section offers Continue, and the board comes back with piece 0 placed and
			// piece 1 loose.
			Assert.Contains("text \"Continue puzzle\"", Commands.Screen());
			Game.TapButton("titleboxtickButton");
			Commands.Wait(3f);
			Assert.True(Game.Piece(0, 0).placed);
			Assert.False(Game.Piece(0, 1).placed);
		}
	}

	[Fact]
	public void DroppedNextToItsNeighbourAPieceJoinsItAndTheGroupLocksHome()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			var a = Game.Piece(0, 0);
			var b = Game.Piece(0, 1);
			Vector2 free = new Vector2(0f, 250f);
			Commands.Drag(b.at.x, b.at.y, free.x, free.y);
			// a is dropped at the same offset from b as between their home positions, so the pair
			// sits as in the solution and joins, though away from home.
			Vector2 beside = free + (a.home - b.home);
			Commands.Drag(a.at.x, a.at.y, beside.x, beside.y);
			Assert.True(grid.jigsawpiece[0].lockedtopieceright);
			Assert.True(grid.jigsawpiece[1].lockedtopieceleft);
			Assert.False(Game.Piece(0, 0).placed);
			// The piece touched last is in front.
			Assert.Equal(grid.jigsawpiece[0].zco, Enumerable.Range(0, 3).SelectMany(y => Enumerable.Range(0, 3).Select(x => grid.jigsawpiece[x + y * 10].zco)).Min());

			// Dragged home by one piece, the group locks there.
			b = Game.Piece(0, 1);
			Commands.Drag(b.at.x, b.at.y, b.home.x, b.home.y);
			Assert.True(Game.Piece(0, 0).placed);
			Assert.True(Game.Piece(0, 1).placed);
			// The save marks piece 1 locked as well.
			Assert.True(PlayerProgress.GetLockedOnBoardState(K9, 1));
			// Quest group 0: place 9 pieces and place 8 edges.
			Assert.Equal(2, PlayerProgress.GetHasPlayerBeatenQuests(1));
			Assert.Equal(2, PlayerProgress.GetHasPlayerBeatenQuests(2));
		}
	}

	[Fact]
	public void DraggingEmptySpaceMovesTheBoardWithinItsLimits()
	{
		using (new Game())
		{
			Commands.Tap(0f, -180f);
			Commands.Wait(3f);
			float home = grid.jigsawpiece[0].aimxco;
			Commands.Drag(0f, 100f, 300f, 100f);
			// A 300-unit drag over empty space moves the board only 128, its limit, and each
			// piece's aim position moves with it.
			Assert.Equal(128f, Grid.backgroundboardpos.x);
			Assert.Equal(home + 128f, grid.jigsawpiece[0].aimxco);
		}
	}

	[Fact]
	public void QuickTapTurnsAPieceWhenRotationIsOn()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.TapMapCell('J', 10);
			Game.TapButton("titleboxRotationOnButton");
			Game.TapButton("titleboxtickButton");
			Commands.Wait(3f);
			Assert.True(grid.rotationonoff);
			// The screen lists pieces front to back; the front one is surely the one tapped.
			System.Text.RegularExpressions.Match front = System.Text.RegularExpressions.Regex.Match(Commands.Screen(), @"piece row (\d) col (\d)");
			// The regex groups are row, then column; index = column + row x 10, and Piece gets
			// them back as index / 10 and index % 10.
			int index = int.Parse(front.Groups[2].Value) + int.Parse(front.Groups[1].Value) * 10;
			var piece = Game.Piece(index / 10, index % 10);
			float before = grid.jigsawpiece[index].gotorotation;
			Commands.Tap(piece.at.x, piece.at.y);
			// A turn is a quarter: the difference modulo 180 is 90 whether it went +90, -90 or
			// wrapped to 270.
			Assert.Equal(90f, System.Math.Abs(grid.jigsawpiece[index].gotorotation - before) % 180f);
		}
	}

	[Fact]
	public void HudMenuRevealsShufflesShowsEdgesAndThePictureAndGoesBackToTheMap()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			Commands.Tap(-260f, -458f);
			// The tap shows both the top and the bottom HUD.
			Assert.Equal(1f, Info.comp.bottomhudonoffaim);
			Assert.Equal(1f, Info.comp.tophudonoffaim);

			// The first reveal explains itself; its OK makes the next one place a piece for coins.
			Game.TapButton("RevealButton");
			Assert.Equal(Popup.popupid.PLACE_A_PIECE, Popup.comp.popupID);
			Game.TapLabel("OK");
			Assert.Equal(1, PlayerProgress.getShowHintPopup());
			int coins = PlayerProgress.GetCoins();
			Game.TapButton("RevealButton");
			Commands.Wait(1f);
			// The paid reveal takes 20 coins and places one piece, counted by the occurrences of "
			// placed " in the screen dump.
			Assert.Equal(coins - 20, PlayerProgress.GetCoins());
			Assert.Equal(1, Commands.Screen().Split(" placed ").Length - 1);

			// The loose piece is whichever of the first two the reveal did not place.
			var loose = Game.Piece(0, 0).placed ? Game.Piece(0, 1) : Game.Piece(0, 0);
			Game.TapButton("ShuffleButton");
			Commands.Wait(1f);
			Assert.Equal(1, Commands.Screen().Split(" placed ").Length - 1);
			// Shuffling moves it but leaves the placed count at one.
			Assert.NotEqual(loose.at, (Game.Piece(0, 0).placed ? Game.Piece(0, 1) : Game.Piece(0, 0)).at);

			// Edges only hides the one inner piece of a 3 x 3 board, and all brings it back.
			Game.TapButton("ShowAllButton");
			// Piece 11, at row 1 and column 1, is the centre piece; tapping ShowAllButton hides
			// it, and ShowEdgesButton brings it back.
			Assert.False(grid.jigsawpiece[11].pc.gameObject.activeSelf);
			Game.TapButton("ShowEdgesButton");
			Assert.True(grid.jigsawpiece[11].pc.gameObject.activeSelf);

			Game.TapButton("ShowImageButton");
			Assert.Equal(1, PlayerProgress.Getshowbackgroundpic());
			Game.TapButton("HideImageButton");
			Assert.Equal(0, PlayerProgress.Getshowbackgroundpic());

			Game.TapButton("CloseButton");
			// CloseButton lowers the bottom HUD; opening the HUD again gives BackToMapButton,
			// which returns to the map view.
			Assert.Equal(0f, Info.comp.bottomhudonoffaim);
			Commands.Tap(-260f, -458f);
			Game.TapButton("BackToMapButton");
			Assert.Equal(1f, grid.viewModeAim);
		}
	}

	/// <summary>
	/// A returning player's first reveal in K9, after the popup that explains it.
	/// </summary>
	static void RevealInK9(Game game)
	{
		game.BeatFirstPuzzle();
		Game.PlayIntoMap();
		Game.OpenSection('K', 9);
		Commands.Tap(-260f, -458f);
		Game.TapButton("RevealButton");
		Game.TapLabel("OK");
		// The second reveal is the paid one.
		Game.TapButton("RevealButton");
	}

	[Fact]
	public void RevealWithoutTheCoinsOpensNotEnoughCoins()
	{
		using (Game game = new Game("InitialCoins\t0", "GiftCoins\t0"))
		{
			RevealInK9(game);
			Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);
			// Without coins, no piece is placed.
			Assert.Equal(0, Commands.Screen().Split(" placed ").Length - 1);
		}
	}

	[Fact]
	public void SpendingPastTheThresholdOffersTheCoinDoubler()
	{
		using (Game game = new Game("CoinsToUseBeforeFirstDoublerAdvert\t10"))
		{
			RevealInK9(game);
			Commands.Wait(1f);
			// A 20-coin reveal passes the 10-coin threshold, and one second later the specials
			// offer is up.
			Assert.Equal(Popup.popupid.SPECIALS_ADVERT, Popup.comp.popupID);
			string screen = Commands.Screen();
			Assert.Contains("text \"Coin doubler\"", screen);
			Assert.Contains("text \"Remove adverts\"", screen);

			// The static flag is cleared in finally so that later tests do not buy anything.
			GoogleV2IAP.testPurchasesPay = true;
			try
			{
				Game.TapLabel("Coin doubler");
			}
			finally
			{
				GoogleV2IAP.testPurchasesPay = false;
			}
			Assert.Equal(1, PlayerProgress.GetCoinDoubler());
			// The doubler is owned, and unlike the coin pack no consume is logged.
			Assert.DoesNotContain("billing: consumed", game.log.ToString());
		}
	}

	[Fact]
	public void FirstPuzzleEndsWithTheSectionPopupsAndItsRewardThenTheMap()
	{
		using (Game game = new Game())
		{
			Commands.Tap(0f, -180f);
			Commands.Wait(3f);
			// Places every piece of the first puzzle; the 2 s wait lets the completion popups
			// appear.
			Game.DragPiecesHome();
			Commands.Wait(2f);
			Assert.Equal(2, PlayerProgress.GetStatusOfThisPuzzle(9 * 20 + 9));
			Assert.Equal(Popup.popupid.THEMED_SECTION_BEATEN, Popup.comp.popupID);
			// The solved picture is fetched for sharing; the stand-in has no network.
			Assert.Contains("www: https://picture-host.example/images/j10.png", game.log.ToString());
			Assert.Contains("text \"Section J10\" at (0, 200)", Commands.Screen());
			// The quest banner: one of two sections.
			Assert.Contains("text \"Complete 2 sections (1/2)\"", Commands.Screen());

			int tokens = PlayerProgress.GetTokens();
			Game.TapLabel("Tweet");
			Assert.Contains("tweet: I have just completed Section J10!", game.log.ToString());
			// The tweet gives 2 tokens, the video 2 more, and Collect 1, for 5 in all.
			Assert.Equal(tokens + 2, PlayerProgress.GetTokens());

			Game.TapLabel("Continue");
			Assert.Equal(Popup.popupid.SHOW_SECTION_REWARD, Popup.comp.popupID);
			Game.TapLabel("Watch a video for 2 more tokens");
			Assert.Equal(tokens + 4, PlayerProgress.GetTokens());
			Game.TapLabel("Collect");
			Assert.Equal(tokens + 5, PlayerProgress.GetTokens());
			Commands.Wait(2f);
			// After that the map view returns with the achievement popup.
			Assert.Equal(1f, grid.viewModeAim);
			Assert.Equal(Popup.popupid.ACHIEVEMENT_X_SECTIONS_FOUND, Popup.comp.popupID);
			Assert.Contains("text \"Up and running\"", Commands.Screen());
		}
	}

	[Fact]
	public void TrophySquareAndQuestGroupRewardTheirCompletion()
	{
		using (Game game = new Game())
		{
			game.BeatFirstPuzzle();
			Game.PlayIntoMap();
			Game.OpenSection('K', 9);
			int coins = PlayerProgress.GetCoins();
			int tokens = PlayerProgress.GetTokens();
			Game.DragPiecesHome();
			Commands.Wait(2f);

			// The quests beaten while placing come first; the puzzle is solved once they are closed.
			string seen = string.Empty;
			// Closes up to ten popups with the X, recording each id and screen, so a popup that
			// stays up cannot hang the test.
			for (int i = 0; i < 10 && Popup.comp.doingPopup; i++)
			{
				seen += Popup.comp.popupID + ": " + Commands.Screen();
				Commands.Tap(250f, 280f);
				Commands.Wait(0.5f);
			}
			Assert.Equal(2, PlayerProgress.GetStatusOfThisPuzzle(K9));
			Assert.Equal(1, PlayerProgress.GetDoesPlayerOwnTrophy(0));
			// The trophy adds 50 coins and the finished quest group adds 2 tokens; the first group
			// not yet complete is then 1.
			Assert.Equal(coins + 50, PlayerProgress.GetCoins());
			Assert.Contains("TROPHY_WORD_FOUND: text \"Trophy found\" at (0, 270)\ntext \"SUN - Collection 1\"", seen);
			Assert.Contains("text \"Place 9 pieces (9/9)\" at (0, 200)", seen);
			Assert.Contains("text \"Complete 2 sections (2/2)\" at (0, 200)", seen);
			Assert.Contains("Quest group complete: +2 tokens!", seen);
			Assert.Equal(tokens + 2, PlayerProgress.GetTokens());
			Assert.Equal(1, Quests.comp.findFirstNonCompleteQuestGroup());
		}
	}

	[Fact]
	public void AQuestThatCanNoLongerBeDoneIsReplacedByAFreshOne()
	{
		using (Game game = new Game())
		{
			// Group 3's trophy quest, set to need 3 trophies, has 2 when the last of the 45 is owned.
			Data.instance.SetText("WBJS_Quests", Data.instance.GetText("WBJS_Quests").Replace("quest12Mess\t1", "quest12Mess\t3"));
			// setupQuests reloads the edited text so that the changed quest12Mess value takes
			// effect.
			Quests.comp.setupQuests();
			for (int quest = 0; quest < 9; quest++)
			{
				// Quests 0 to 8 are set to 65535 and quest 11 to 2; the test expects quest 11 to
				// end at 65535 once its quest is replaced.
				PlayerProgress.SetHasBeatenQuest(quest, 65535);
			}
			PlayerProgress.SetHasBeatenQuest(11, 2);
			for (int trophy = 0; trophy < 45; trophy++)
			{
				PlayerProgress.SetPlayerOwnsTrophy(trophy);
			}
			// The beatability check runs before the event that lets the game replace the quest.
			Quests.comp.ensureCurrentQuestsAreBeatable();
			Quests.comp.EventHappened(Quests.questType.COMPLETETHEMEDSECTION);
			Assert.Equal(65535, PlayerProgress.GetHasPlayerBeatenQuests(11));
		}
	}

	[Fact]
	public void PlayingTimeAdvancesTimeQuestsButNotWhileAPopupIsUp()
	{
		using (Game game = new Game())
		{
			// Group 1 is find a cat, replay with more pieces, and play for 5 more minutes.
			for (int quest = 0; quest < 3; quest++)
			{
				// Setting quests 0 to 2 makes group 1 current; quest 5 then gains one per second
				// played, as the +20 after 20 s shows.
				PlayerProgress.SetHasBeatenQuest(quest, 65535);
			}
			Commands.Tap(0f, -180f);
			int progress = PlayerProgress.GetHasPlayerBeatenQuests(5);
			Commands.Wait(20f);
			Assert.Equal(progress + 20, PlayerProgress.GetHasPlayerBeatenQuests(5));
			// While a popup is up the clock stops, so 20 more seconds add nothing.
			Popup.comp.QueueAPopup(Popup.popupid.PLACE_A_PIECE, true);
			Commands.Wait(20f);
			Assert.Equal(progress + 20, PlayerProgress.GetHasPlayerBeatenQuests(5));
		}
	}
}

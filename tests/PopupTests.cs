/*
 * Tests the popup queue through the Game and Commands helpers. Popups are queued, or opened by
 * setting Popup.comp fields, and two frames let them start. They are closed with the X at (250,
 * 280) or the back button at (-250, 280).
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The popup queue, the X and back buttons, and the game clock while a popup is up.
/// </summary>
public class PopupTests
{
	[Fact]
	public void QueueShowsNowFirstAndXDismissesAndRestoresTheClock()
	{
		using (new Game())
		{
			Commands.Tap(0f, -180f);
			Commands.Wait(3f);
			Assert.True(Example.comp.updateTimeFlag);

			Popup.comp.QueueAPopup(Popup.popupid.PLACE_A_PIECE, false);
			// The second argument true puts NOT_ENOUGH_COINS ahead of the popup queued before it.
			Popup.comp.QueueAPopup(Popup.popupid.NOT_ENOUGH_COINS, true);
			Commands.Frames(2);
			Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);
			Assert.Contains("text \"Not enough coins\"", Commands.Screen());
			Assert.False(Example.comp.updateTimeFlag);

			// The popup keeps touches from the board behind it.
			Commands.Tap(0f, 300f);
			Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);

			Commands.Tap(250f, 280f);
			// Closing one popup shows the next in the queue, and closing the last one restores the
			// clock.
			Assert.Equal(Popup.popupid.PLACE_A_PIECE, Popup.comp.popupID);
			Commands.Tap(250f, 280f);
			Assert.False(Popup.comp.doingPopup);
			Assert.True(Example.comp.updateTimeFlag);
			Assert.DoesNotContain("popupXButton", Commands.Screen());
		}
	}

	[Fact]
	public void BackReturnsToThePopupItWasOpenedFrom()
	{
		using (new Game())
		{
			Popup.comp.doingPopup = true;
			Popup.comp.popupStatus = Popup.popupstatus.START;
			Popup.comp.popupID = Popup.popupid.NOT_ENOUGH_COINS;
			Commands.Frames(2);
			// Opened directly, with no popup before it, it has no back button.
			Assert.DoesNotContain("popupBackButton", Commands.Screen());

			Game.TapLabel("Get coins");
			Assert.Equal(Popup.popupid.STORE_COINS, Popup.comp.popupID);
			Assert.Contains("popupBackButton", Commands.Screen());

			Commands.Tap(-250f, 280f);
			Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);
			Assert.True(Popup.comp.doingPopup);
		}
	}
}

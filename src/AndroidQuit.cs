using UnityEngine;
using Prime31;

public class AndroidQuit : MonoBehaviour
{
	public static bool morePressed;
	

	//This is needed for the back button on the menu when you reopen the app
	public static bool mapMode = true;



	// Use this for initialization
	void Start()
	{
		Debug.Log("QUIT BUTTON START");
	
		morePressed = false;
	
	
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("QUIT BUTTON SHOWN");
			Debug.Log("AW Here1 MapMode = " + mapMode);
		
			//
			//First check for a popup
			//		
			if (Popup.comp.doingPopup)
			{
				//Simulate either a back or x button on a popup
				if (!Popup.comp.backButton.hidden)
				{
					Popup.comp.processBackButtonPress();
				}
				else
				{
					Popup.comp.processXButtonPress();
				}

				return;
			}

			//If back button pressed on main cookie screen then go to background
			if (Example.backStatus == 0)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call<bool>("moveTaskToBack", true);
				jo.Dispose();
				jc.Dispose();
			}

			//If back button pressed on map screen go to splash screen (cog)
			if (Example.backStatus == 1)
			{
				// An open title box is only closed, with its close time recorded. The map screen
				// stays put until a second press.
				if (Titles.comp.titleboxContainer.hidden == false)
				{
					Sfx.instance.Play("xbutton");

					Titles.comp.titleboxContainer.hiddenRecursive = true;
					Titles.comp.titleboxdismissedtime = Time.time;

					//Reset the map mode icon to a valid grid that is complete
					Grid.comp.SetMapModeIconTextures();
					// validGrids[0] must be a valid index into puzzleMapIconSprites.
					FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].gameObject.SetActive(true);
					return;
				}
				else
				{
					dismissTutorials();
					//Start timer so map screen will fade to puzzle screen
					FrontEnd.comp.fadeDir = 1;
					FrontEnd.comp.fadeVal = 0;

					//New game set back to normal mode so that puzzle goes depending on if cookie is already completed or not
					Example.newGameStatus = 0;

					FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = true;
				}
			}

			if (Example.backStatus == 2)
			{
				dismissTutorials();
				//Show popup when in puzzle mode
				//Stop movement of pieces, if dragging
				//Previously hidden first time so don't bother to make popup come on screen
				PlayerProgress.Settouchedpausebutton();

				// The negative time value is passed to the pause-button lesson timer when the game
				// is paused by the back key.
				Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PAUSE_BUTTON, -120);

				Popup.comp.doingPopup = true;
				Popup.comp.popupStatus = Popup.popupstatus.START;
				Popup.comp.popupID = Popup.popupid.MAIN_GAME_PAUSE;
				Example.comp.updateTimeFlag = false;
			}
		}

		// Runs every frame, not only on a key press, so banners stay removed once adverts are
		// disabled.
		if (PlayerProgress.GetNoAdverts() == 1) {
			FAAManager.system.RemoveAd (Example.topBannerAdSpace);
		}

	}

	void OnDestroy()
	{
		Debug.Log("QUIT BUTTON DESTROY");
	}

	void alertButtonClickedEvent(string positiveButton)
	{
		Debug.Log("alertButtonClickedEvent " + positiveButton);

		// Quits only when the pressed button text matches the localised OK text, ignoring case.
		// Pending local notifications are cancelled first.
		if (string.Compare(positiveButton, Supersonic.TextHandler.GetString("okMess"), true) == 0)
		{
			LocalNotifications.instance.CancelAll();
			Application.Quit();
		}
	}

	void OnApplicationQuit()
	{
		Debug.Log("QUIT OnApplicationQuit ");
	}

	void OnApplicationFocus(bool state)
	{
		// On regaining focus after morePressed was set, the popup is dismissed and its timer
		// restarts.
		if (state) {
			if (morePressed){
				Popup.comp.restartTimerFlag = true;
				Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
			}
			morePressed = false;
		}
	}

	void dismissTutorials ()
	{
		if (Tutorials.comp.doingTutorial) {
			Tutorials.comp.restoreDisabledButtons();
			Tutorials.comp.tutorialContainer.hiddenRecursive = true;
			Tutorials.comp.doingTutorial = false;
			Tutorials.comp.tutorialStatus = Tutorials.tutorialstatus.START;
			// The game clock resumes only if the tutorial had recorded that it should.
			Example.comp.updateTimeFlag = Tutorials.comp.restartTimerFlag;
			Tutorials.comp.restartTimerFlag = false;
		}
	}
}

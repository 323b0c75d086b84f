/*
 * Builds and drives the puzzle-screen HUD: the top bar with coin, token and progress texts and the
 * pause buttons, and a row of bottom buttons for hints, shuffling, piece filtering, background
 * image, closing the bar and returning to the map. CreateInfo must run once to create every
 * control and wire its touch handler before Update touches them, and Awake must run first so the
 * static comp accessor is set. Each frame Update slides the two bars toward their target
 * positions, sets which paired buttons are visible and flashes warnings. The UpDate and Animate
 * methods refresh text from PlayerProgress and are invoked from outside this class.
 */
using UnityEngine;

public class Info : MonoBehaviour
{
	public NuiText vcText;
	public NuiText vcText2;
	public NuiText tokensText;
	public NuiText progressText;
	public NuiText progressheading;
	public NuiContainer topTouchButtonsContainer;
	public NuiButton pauseButton;
	public NuiButton salepauseButton;
	public NuiFlowingText salepauseButtonText;
	public NuiButton RevealButton;
	public NuiPicture RevealButtonPic;
	public NuiPicture RevealCoin;
	public NuiText RevealCoinText;
	public NuiButton ShuffleButton;
	public NuiPicture ShuffleButtonPic;
	public NuiButton ShowEdgesButton;
	public NuiPicture ShowEdgesButtonPic;
	public NuiButton ShowAllButton;
	public NuiPicture ShowAllButtonPic;
	public NuiButton ShowImageButton;
	public NuiPicture ShowImageButtonPic;
	public NuiButton HideImageButton;
	public NuiPicture HideImageButtonPic;
	public NuiButton CloseButton;
	public NuiPicture CloseButtonPic;
	public NuiButton ShowMenuButton;
	public NuiPicture ShowMenuButtonPic;
	public NuiButton BackToMapButton;
	public NuiPicture BackToMapButtonPic;
	/// <summary>
	/// Set true by ShowEdgesButton and ShowAllPieces, false by ShowAllButton; Update reads it to
	/// show only one of those two buttons, which share a position and so act as one toggle.
	/// </summary>
	public bool showallpieces = false;
	/// <summary>
	/// Current slide amount of the top bar, stepped toward tophudonoffaim each frame and never past
	/// it; at 1 MoveHeadingsBar gets offset 0, at 0 it gets 300.
	/// </summary>
	public float tophudonoff = 0;
	public float tophudonoffaim = 0;
	/// <summary>
	/// Current slide amount of the bottom button row; at 1 the buttons sit at y -440, at 0 at y
	/// -740. Within this class its target is set only to 0 or 1.
	/// </summary>
	public float bottomhudonoff = 0;
	public float bottomhudonoffaim = 0;
	/// <summary>
	/// Enables the show-all/show-edges pair; ShowMenuButton sets it true except when
	/// Grid.comp.jigsawsize is 2.
	/// </summary>
	public bool AllowAllToggle = false;

	/// <summary>
	/// Advanced by DealWithHint; RevealButton sets it to 0.001 when a piece is paid for.
	/// </summary>
	public static float hintState = 0;

	static Info m_component;

	public static bool flashPause = false;
	public static bool flashMapViewButton = false;

	/// <summary>
	/// Returns the instance last stored by Awake, so it is null until an Info has woken, and
	/// MoveHeadingsBar reads fields through it rather than through this.
	/// </summary>
	public static Info comp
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
	/// Start is called on the frame when a script is enabled just before any
	/// of the Update methods is called the first time.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update()
	{
		// Reset before the step below so the top bar slides back while newGameStatus is 0.
		if (Example.newGameStatus == 0)
		{
			tophudonoffaim = 0;
		}

		// Rate of 8 units per second, so a full 0-to-1 slide takes about an eighth of a second;
		// each overshoot is clamped onto the target.
		float speed = Time.deltaTime * 8f;
		if (tophudonoff < tophudonoffaim)
		{
			tophudonoff += speed;
			if (tophudonoff > tophudonoffaim)
			{
				tophudonoff = tophudonoffaim;
			}
		}
		if (tophudonoff > tophudonoffaim)
		{
			tophudonoff -= speed;
			if (tophudonoff < tophudonoffaim)
			{
				tophudonoff = tophudonoffaim;
			}
		}


		if (bottomhudonoff < bottomhudonoffaim)
		{
			bottomhudonoff += speed;
			if (bottomhudonoff > bottomhudonoffaim)
			{
				bottomhudonoff = bottomhudonoffaim;
			}
		}
		if (bottomhudonoff > bottomhudonoffaim)
		{
			bottomhudonoff -= speed;
			if (bottomhudonoff < bottomhudonoffaim)
			{
				bottomhudonoff = bottomhudonoffaim;
			}
		}
		// Maps the bottom slide amount to a y shared by every bottom button: 1 gives -440, 0.5
		// gives -590, 0 gives -740.
		float wantedy = -440f - ((1f - bottomhudonoff) * 300f);
		ShuffleButton.localPositionY = ShowEdgesButton.localPositionY = ShowAllButton.localPositionY = ShowImageButton.localPositionY = HideImageButton.localPositionY = CloseButton.localPositionY = RevealButton.localPositionY = BackToMapButton.localPositionY = wantedy;

		// Aims set here take effect on the next frame's step, since this frame's step has already
		// run.
		if (Grid.comp.viewModeAim == 1)
		{
			bottomhudonoffaim = 0f;
			tophudonoffaim = 1f;
		}

		// Visibility of the paired buttons is recomputed every frame only outside view mode 1, so
		// in view mode 1 the states left by the last frame or a touch handler remain.
		if ((Example.newGameStatus != 0) && (Grid.comp.viewModeAim != 1))
		{
			// The saved preference picks which of the two image buttons at the same spot is
			// visible: 1 shows HideImageButton, anything else shows ShowImageButton.
			if (PlayerProgress.Getshowbackgroundpic() == 1)
			{
				ShowImageButton.hiddenRecursive = true;
				HideImageButton.hiddenRecursive = false;
			}
			else
			{
				ShowImageButton.hiddenRecursive = false;
				HideImageButton.hiddenRecursive = true;
			}

			if (AllowAllToggle)
			{
				if (showallpieces)
				{
					ShowAllButton.hiddenRecursive = false;
					ShowEdgesButton.hiddenRecursive = true;
				}
				else
				{
					ShowAllButton.hiddenRecursive = true;
					ShowEdgesButton.hiddenRecursive = false;
				}
			}
			else
			{
				ShowAllButton.hiddenRecursive = true;
				ShowEdgesButton.hiddenRecursive = true;
			}
		}

		// Keeps the puzzle title 110 units above the bottom row as it slides.
		Titles.comp.puzzleTitle.label.localPositionY = wantedy + 110;
		float valtoaddtogo = 300f;

		if ((Grid.comp.viewModeAim == 0) && (!PlayerProgress.HasPlayerBeatenFirstPuzzle()))
		{
			BackToMapButton.hiddenRecursive = true;
		}

		// The menu button slides sideways rather than down: bottom slide 0 puts it at x -260, 1
		// pushes it to x -560.
		float closep = -260f - (bottomhudonoff * valtoaddtogo);
		ShowMenuButton.localPositionX = closep;

		wantedy = (1f - tophudonoff) * valtoaddtogo;
		MoveHeadingsBar(wantedy);

		Color tmpcol = Color.white;

		// Flash timing from a counter n = Time.time*32. temp is zero when (n+16) mod 128 falls in
		// 0..31, so warnings flash for one second out of every four. The low five bits are folded
		// into a 0..15 triangle and mapped to grey 0.33 to about 0.955; for n = 20, 20 & 31 is 20,
		// folded to 11, giving 11/24 + 0.33 ≈ 0.79.
		float tempf = Time.time * 32f;
		int temp = ((int)tempf + 16) & 96;
		tempf = (int)tempf & 31;
		if (tempf > 15)
		{
			tempf = 31 - tempf;
		}
		float fpend = tempf / 24f;
		fpend += 0.33f;
		tmpcol.r = fpend;
		tmpcol.g = fpend;
		tmpcol.b = fpend;
		// The pause button pulses continuously while flashPause is set, with no four-second gate.
		if (flashPause)
		{
			pauseButton.upColour = tmpcol;
		}
		else
		{
			pauseButton.upColour = Color.white;
		}

		// Rocks the sale button between -15 and +15, one full swing about every 1.26 seconds.
		float offvalue = Mathf.Sin(Time.time * 5f);
		offvalue *= 15f;
		salepauseButton.localRotation = offvalue;

		// The token count flashes during the gated second only when the player has no tokens;
		// otherwise it uses the standard HUD colour.
		if ((PlayerProgress.GetTokens() < 1) && (temp == 0))
		{
			tokensText.colour = tmpcol;
		}
		else
		{
			tokensText.colour = Grid.hudtextcol;
		}

		// The coin count flashes the same way when fewer than 100 coins are held.
		if ((PlayerProgress.GetCoins() < 100) && (temp == 0))
		{
			vcText.colour = tmpcol;
		}
		else
		{
			vcText.colour = Grid.hudtextcol;
		}

		vcText2.colour = Grid.hudtextcol;

		// Forces the top bar's backgrounds and texts visible every frame.
		Grid.comp.Tokensbackground.hiddenRecursive = false;
		Grid.comp.Coinsbackground.hiddenRecursive = false;
		Grid.comp.HudBar.hiddenRecursive = false;
		vcText.hiddenRecursive = false;
		vcText2.hiddenRecursive = false;
		tokensText.hiddenRecursive = false;
	}

	/// <summary>
	/// Creates every HUD control under root with fixed coordinates and hooks their touch handlers;
	/// the fields filled here are the ones Update and the text methods dereference.
	/// </summary>
	public void CreateInfo(NuiControlRenderer fontRenderer, NuiRoot root)
	{
		float sox = 0;
		float soy = 400;


		float off = 10;
		Color tempColour = Color.grey;
		tempColour.r = 0.8784314f;
		tempColour.g = 0.8784314f;
		tempColour.b = 0.8784314f;

		// Runs before any Grid colour field is read below.
		Grid.SetupColourSwatches();

		// Starts both slide amounts and aims at 0, so the bars begin at their shifted positions
		// until an aim is raised.
		tophudonoff = 0;
		tophudonoffaim = 0;
		bottomhudonoff = 0;
		bottomhudonoffaim = 0;

		topTouchButtonsContainer = NuiContainer.Create("topTouchButtonsContainer", new Vector2(0, 0));
		topTouchButtonsContainer.parent = root;

		off = 0;

		sox = 252;
		soy = 365;

		pauseButton = NuiButton.Create("pauseButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Hud_Options.png", "Hud_Options.png", "Button_HUD_B.png", off);
		pauseButton.downColour = tempColour;
		pauseButton.lockedColour = Color.gray;
		pauseButton.parent = root;


		pauseButton.upTouchOffset = new Nui.TouchOffset(10f);

		// Opens the main pause popup, stops the time update and records the pause-button touch for
		// the pause tutorial timer.
		pauseButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("select");
			Titles.comp.dismissPuzzleSelectBox();
			PlayerProgress.Settouchedpausebutton();
			Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PAUSE_BUTTON, -120f);
			Popup.comp.doingPopup = true;
			Popup.comp.popupStatus = Popup.popupstatus.START;
			Popup.comp.popupID = Popup.popupid.MAIN_GAME_PAUSE;
			Popup.comp.includehelpbutton = true;
			Example.comp.updateTimeFlag = false;
			PlayerProgress.setsuppressbanners(0);
		};

		// The container and pause button are created locked.
		topTouchButtonsContainer.lockedRecursive = true;
		pauseButton.lockedRecursive = true;

		salepauseButton = NuiButton.Create("salepauseButton", Example.comp.mainBlendRenderer, new Vector2(sox - 10, soy+80), "BestValue.png", "BestValue.png", "BestValue.png", off);
		salepauseButton.parent = root;
		salepauseButton.scale = new Vector2(0.75f,0.75f);
		salepauseButton.upTouchOffset = new Nui.TouchOffset(-10f);

		// Performs the same actions as the pause button, so the sale badge opens the same pause
		// popup.
		salepauseButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("select");
			Titles.comp.dismissPuzzleSelectBox();
			PlayerProgress.Settouchedpausebutton();
			Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PAUSE_BUTTON, -120f);
			Popup.comp.doingPopup = true;
			Popup.comp.popupStatus = Popup.popupstatus.START;
			Popup.comp.popupID = Popup.popupid.MAIN_GAME_PAUSE;
			Popup.comp.includehelpbutton = true;
			Example.comp.updateTimeFlag = false;
			PlayerProgress.setsuppressbanners(0);
		};

		salepauseButton.lockedRecursive = true;

		Color tempc;
		tempc.r = 0.43137255f;
		tempc.g = 0.2627451f;
		tempc.b = 0.09411765f;
		tempc.a = 1;
		off = 0.3f;
		// Sale text is a child of the rocking badge, so it rotates and scales with it.
		salepauseButtonText = NuiFlowingText.Create("saleLabelText0", Example.comp.popupFontRenderer, new Vector2(0, 14), 40, string.Empty, off, tempc, 10f);
		salepauseButtonText.parent = salepauseButton;
		salepauseButtonText.lineSpacingScale = 0.9f;
		salepauseButtonText.text = Supersonic.TextHandler.GetString("saleMess");


		off = 0.4f;
		float offy = 0f;

		soy = -440;
		sox = 156;

		RevealButton = NuiButton.Create("RevealButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		RevealButtonPic = NuiPicture.Create("RevealButtonPic", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_PlacePiece.png", offy);
		RevealButtonPic.parent = RevealButton;

		RevealButton.upColour = Grid.hudboxcolup;
		RevealButton.downColour = Grid.hudboxcoldown;

		RevealButton.parent = root;
		// Three outcomes: if the hint popup flag is 0 an explanatory popup is queued instead of
		// spending; with enough coins for getcostperreveal a piece is placed; otherwise the
		// not-enough-coins popup is queued.
		RevealButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			PlayerProgress.Settouchedhintorgoldengrid();
			if (PlayerProgress.getShowHintPopup() == 0)
			{
				Popup.comp.QueueAPopup(Popup.popupid.PLACE_A_PIECE, false);
			}
			else if (PlayerProgress.GetCoins() >= PlayerProgress.getcostperreveal())
			{
				hintState = 0.001f;
				// because we are taking coins, we may need to show dobler

				Grid.comp.PlaceAPiece();
			}
			else 
			{
				Popup.comp.QueueAPopup(Popup.popupid.NOT_ENOUGH_COINS, false);
			}
		};

		RevealCoin = NuiPicture.Create("RevealCoin", Example.comp.mainBlendRenderer, new Vector2(-22, -31), "Hud_Coins.png", offy);
		RevealCoin.scale = new Vector2(0.4f, 0.4f);
		RevealCoin.parent = RevealButton;

		// The cost label is filled once here from getcostperreveal and not refreshed by Update.
		string str1 = string.Empty + PlayerProgress.getcostperreveal();

		RevealCoinText = NuiText.Create("RevealCoinText", fontRenderer, new Vector2(-10f, -15f), str1, 0.325f, Grid.hudtextcol, offy);
		RevealCoinText.horizontalAnchor = Nui.HorizontalAnchor.Left;
		RevealCoinText.parent = RevealButton;
		soy = -440;
		sox = 52;

		ShuffleButton = NuiButton.Create("ShuffleButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		ShuffleButtonPic = NuiPicture.Create("ShuffleButtonPic", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_Shuffle.png", offy);
		ShuffleButtonPic.parent = ShuffleButton;

		ShuffleButton.upColour = Grid.hudboxcolup;
		ShuffleButton.downColour = Grid.hudboxcoldown;

		ShuffleButton.parent = root;
		ShuffleButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			Grid.comp.ShufflePieces();
		};

		soy = -440;
		sox = -52;

		// ShowEdgesButton and ShowAllButton are created at the same point (-52, -440); Update
		// hides one of them according to showallpieces.
		ShowEdgesButton = NuiButton.Create("ShowEdgesButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		ShowEdgesButtonPic = NuiPicture.Create("ShowEdgesButtonPic", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_ShowEdges.png", offy);
		ShowEdgesButtonPic.parent = ShowEdgesButton;

		ShowEdgesButton.upColour = Grid.hudboxcolup;
		ShowEdgesButton.downColour = Grid.hudboxcoldown;

		ShowEdgesButton.parent = root;
		// Sets showallpieces true, which on the next Update swaps this button for ShowAllButton.
		ShowEdgesButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			showallpieces = true;
			Grid.comp.ShowAllPieces();
		};

		ShowAllButton = NuiButton.Create("ShowAllButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		ShowAllButtonPic = NuiPicture.Create("ShowAllButtonPic", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_ShowAll.png", offy);
		ShowAllButtonPic.parent = ShowAllButton;

		ShowAllButton.upColour = Grid.hudboxcolup;
		ShowAllButton.downColour = Grid.hudboxcoldown;

		ShowAllButton.parent = root;
		ShowAllButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			showallpieces = false;
			Grid.comp.ShowOnlyEdges();
		};

		soy = -440;
		sox = -156;

		// ShowImageButton and HideImageButton share (-156, -440); each handler swaps their hidden
		// flags at once and saves the preference that Update uses to pick the visible one.
		ShowImageButton = NuiButton.Create("ShowImageButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		ShowImageButtonPic = NuiPicture.Create("ShowImageButtonPic", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_ImageShow.png", offy);
		ShowImageButtonPic.parent = ShowImageButton;

		ShowImageButton.upColour = Grid.hudboxcolup;
		ShowImageButton.downColour = Grid.hudboxcoldown;

		ShowImageButton.parent = root;
		ShowImageButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			ShowImageButton.hidden = true;
			HideImageButton.hidden = false;

			PlayerProgress.setshowbackgroundpic(1);
		};

		HideImageButton = NuiButton.Create("HideImageButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		HideImageButtonPic = NuiPicture.Create("HideImageButtonPic", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_ImageHide.png", offy);
		HideImageButtonPic.parent = HideImageButton;

		HideImageButton.upColour = Grid.hudboxcolup;
		HideImageButton.downColour = Grid.hudboxcoldown;

		HideImageButton.parent = root;
		HideImageButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			HideImageButton.hidden = true;
			ShowImageButton.hidden = false;

			PlayerProgress.setshowbackgroundpic(0);
		};

		soy = -440;
		sox = -260;

		CloseButton = NuiButton.Create("CloseButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		CloseButtonPic = NuiPicture.Create("CloseButton", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_Close.png", offy);
		CloseButtonPic.parent = CloseButton;

		CloseButton.upColour = Grid.hudboxcolup;
		CloseButton.downColour = Grid.hudboxcoldown;

		CloseButton.parent = root;
		// Lowering both aims makes Update slide the top bar and bottom row to their 0 positions.
		CloseButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			
			bottomhudonoffaim = 0f;
			tophudonoffaim = 0f;
		};

		soy = -458;
		sox = -260;

		ShowMenuButton = NuiButton.Create("ShowMenuButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		ShowMenuButtonPic = NuiPicture.Create("ShowMenuButton", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_ShowMenuB.png", offy);
		ShowMenuButtonPic.parent = ShowMenuButton;

		ShowMenuButton.upColour = Grid.hudboxcolup;
		ShowMenuButton.downColour = Grid.hudboxcoldown;

		ShowMenuButton.parent = root;
		// Raising both aims slides both bars to their 1 positions; when rotation is on the title
		// shows a rotation hint in place of the puzzle name.
		ShowMenuButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			Titles.comp.SetupTitleOfPuzzle();
			if (Grid.comp.rotationonoff)
			{
				Titles.comp.setPuzzleTitleString(Supersonic.TextHandler.GetString("JSrotatebytappingMess"));
			}
			bottomhudonoffaim = 1f;
			tophudonoffaim = 1f;

			AllowAllToggle = true;
			if (Grid.comp.jigsawsize == 2)
			{
				//allow all pieces on small jigsaw makes it too easy so not on shop
				AllowAllToggle = false;
			}

			// When CheckIfAllEdgesDown is true neither filter button is shown.
			if (Grid.comp.CheckIfAllEdgesDown())
			{
				ShowAllButton.hiddenRecursive = true;
				ShowEdgesButton.hiddenRecursive = true;
			}
		};

		soy = -360;
		sox = 260;

		BackToMapButton = NuiButton.Create("BackToMapButton", Example.comp.mainBlendRenderer, new Vector2(sox, soy), "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", "Button_HUD_ShowMenuA.png", offy);
		BackToMapButtonPic = NuiPicture.Create("BackToMapButtonPic", Example.comp.mainBlendRenderer, new Vector2(0, 0), "Button_HUD_Map.png", offy);
		BackToMapButtonPic.parent = BackToMapButton;

		BackToMapButton.upColour = Grid.hudboxcolup;
		BackToMapButton.downColour = Grid.hudboxcoldown;

		BackToMapButton.parent = root;
		// Switches to map mode only from view mode 0 and only once the first puzzle is beaten;
		// otherwise the touch plays the sound and does nothing.
		BackToMapButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("Notification");
			if ((Grid.comp.viewModeAim == 0) && (PlayerProgress.HasPlayerBeatenFirstPuzzle()))
			{
				Grid.comp.SetMapMode();
			}
		};



		off = 0.39f;
		sox = -252;
		soy = 449;
		// Placeholder strings; UpDateVCText and UpDateProgressText overwrite them when called.
		vcText = NuiText.Create("vcText", fontRenderer, new Vector2(sox, soy), "4321", off, Color.white, offy);
		vcText.parent = root;
		off = 0.3f;
		sox = -224;
		soy = 466;
		vcText2 = NuiText.Create("vcText2", fontRenderer, new Vector2(sox, soy), "+123", off, Color.white, offy);
		vcText2.horizontalAnchor = Nui.HorizontalAnchor.Left;
		vcText2.parent = root;
		off = 0.39f;
		sox = -84;
		soy = 415;
		tokensText = NuiText.Create("tokensText", fontRenderer, new Vector2(sox, soy), "0", off, Color.white, offy);
		tokensText.parent = root;
		off = 0.39f;
		sox = 84;
		soy = 514;
		progressText = NuiText.Create("progressText", fontRenderer, new Vector2(sox, soy), "1234/5000", off, Grid.hudtextcol, offy);
		progressText.parent = root;
	}

	public void SeeIfShowCoinDoublerAdvert()
	{
		// Only runs when the coin doubler is not active. The threshold is
		// CoinsToUseBeforeFirstDoublerAdvert plus twice CoinsToUseBeforeNextDoublerAdvert per
		// earlier showing; with 100 and 50 after two showings it is 100 + 50*2*2 = 300, and total
		// coins spent must exceed it.
		if (PlayerProgress.GetCoinDoubler() != 1)
		{
			int numTimesShown = PlayerProgress.GetNumTimesShownDoublerAdvert();
			int startAmount=Supersonic.ConfigHandler.GetInt("CoinsToUseBeforeFirstDoublerAdvert");
			int addAmount=Supersonic.ConfigHandler.GetInt("CoinsToUseBeforeNextDoublerAdvert");
			if (numTimesShown>0)
			{
				startAmount+= addAmount*numTimesShown*2;
			}
			int coinsSpent=PlayerProgress.GetTotalCoinsSpent();
			if ( coinsSpent> startAmount)
			{
				// Starts the advert popup, stops the time update and counts the showing, which
				// raises the next threshold.
				Popup.comp.doingPopup = true;
				Popup.comp.popupStatus = Popup.popupstatus.START;
				Popup.comp.popupID = Popup.popupid.SPECIALS_ADVERT;
				Example.comp.updateTimeFlag = false;
				PlayerProgress.SetNumTimesShownDoublerAdvert(numTimesShown+1);
			}
		}
	}


	/// <summary>
	/// Advances hintState at 4 per second while no popup is open; on reaching 2, after about half a
	/// second, it resets to 0 and checks for the doubler advert.
	/// </summary>
	public void DealWithHint()
	{
		if ((!Popup.comp.doingPopup))
		{
			hintState += Time.deltaTime * 4f;
			if (hintState >= 2f)
			{
				hintState = 0f;
				SeeIfShowCoinDoublerAdvert();
			}
		}
	}

	/// <summary>
	/// Sets the displayed coin count from the animated value, not the real balance. With the
	/// doubler the last reward is halved by integer division and marked x2, so a reward of 30 shows
	/// "+15x2".
	/// </summary>
	public void UpDateVCText()
	{
		int tempc = PlayerProgress.getCoinsShowing();
		vcText.text = string.Empty + tempc;
		if (PlayerProgress.GetCoinDoubler() == 1)
		{
			vcText2.text = "+"+PlayerProgress.getlastCoinsReward()/2 +"x2";
		}
		else
		{
			vcText2.text = "+"+PlayerProgress.getlastCoinsReward();
		}
		tokensText.text = string.Empty + PlayerProgress.GetTokens();
	}

	/// <summary>
	/// At or above getMaxRegenTokens only the count is shown; below it the count is followed by the
	/// time until the next token in brackets.
	/// </summary>
	public void UpDateTokenText()
	{
		int maxtime = PlayerProgress.getMaxRegenTokens();
		if (PlayerProgress.GetTokens() >= maxtime)
		{
			tokensText.text = string.Empty + PlayerProgress.GetTokens();
		}
		else
		{
			// Converts the local time to seconds since midnight, e.g. 01:02:03 gives 3723, and
			// subtracts it from getTokenTime, so both are treated as on the same seconds-of-day
			// scale.
			System.DateTime currenttime = System.DateTime.Now;
			int timeinthisformat = currenttime.Second;
			timeinthisformat += currenttime.Minute * 60;
			timeinthisformat += currenttime.Hour * 60 * 60;
			tokensText.text = string.Empty + PlayerProgress.GetTokens()+" (";
			int temptime = PlayerProgress.getTokenTime() - timeinthisformat;

			tokensText.text += PlayerProgress.makeasmalltimestring(temptime);
			tokensText.text +=")";
		}
	}

	/// <summary>
	/// Counts the displayed coins toward the real balance one per call, jumping straight there when
	/// 100 or more behind. Showing 50 with 200 real steps to 51, sees a gap of 149 and jumps to
	/// 200. The reward label timer only runs down while no popup, quest popup or tutorial is
	/// active.
	/// </summary>
	public void AnimateVCText()
	{
		float ftmtt = PlayerProgress.getlastCoinsRewardshowtime();
		if ((!Popup.comp.doingPopup) && (!Popup.comp.doingQuestPopup) && (!Tutorials.comp.doingTutorial))
		{
			int showing = PlayerProgress.getCoinsShowing();
			int real = PlayerProgress.GetCoins();
			if ((showing) < real)
			{
				showing += 1;
			}
			if (((real) - (showing)) >= 100)
			{
				showing = real;
			}
			PlayerProgress.SetCoinsShowing(showing);
			vcText.text = string.Empty + showing;
			ftmtt -= Time.deltaTime;
		}
		// Once the timer passes zero the reward label is cleared and the timer held at 0, then
		// saved back each call.
		if (ftmtt < 0f)
		{
			ftmtt = 0f;
			vcText2.text = string.Empty;
		}
		PlayerProgress.setlastCoinsRewardshowtime(ftmtt);
	}
	public void UpDateProgressText()
	{
		// Shows completed sections against a fixed total of 400.
		progressText.text = PlayerProgress.GetNumberOfSectionsCompleted() +"/400";
	}

	/// <summary>
	/// Takes the top bar offset from Update (0 when fully on, 300 when fully off), subtracts 100
	/// and places each top element at its own fixed height above that plus Grid's HUDBoxOffset; at
	/// offset 0 the pause button sits at -100+380+106 = 386 plus HUDBoxOffset.
	/// </summary>
	public void MoveHeadingsBar(float aimy)
	{

		float wantedy = aimy;

		wantedy -= 100f;

		comp.topTouchButtonsContainer.localPositionY = wantedy+Grid.comp.HUDBoxOffset;
		comp.pauseButton.localPositionY = wantedy + 380f + 106 + Grid.comp.HUDBoxOffset;
		comp.salepauseButton.localPositionY = wantedy + 390f + 106 + Grid.comp.HUDBoxOffset;

		Grid.comp.HudBar.localPositionY = wantedy + 374f + 106 + Grid.comp.HUDBoxOffset;

		comp.tokensText.localPositionY = wantedy + 362 + 106 + Grid.comp.HUDBoxOffset;
		comp.vcText.localPositionY = wantedy + 362 + 106+ Grid.comp.HUDBoxOffset;
		comp.vcText2.localPositionY = wantedy + 380 + 106+ Grid.comp.HUDBoxOffset;
		comp.progressText.localPositionY = wantedy + 362 + 106+ Grid.comp.HUDBoxOffset;
	}

	/// <summary>
	/// Does what the ShowEdgesButton handler does without the sound, and so also makes
	/// ShowAllButton the visible one of the pair.
	/// </summary>
	public void ShowAllPieces()
	{
		showallpieces = true;
		Grid.comp.ShowAllPieces();
	}
}

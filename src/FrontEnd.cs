/*
 * Drives the front end: the animated start screen, the 20 by 20 grid of puzzle map icons, the main
 * menu button, and a full-screen fade that moves between screens. CreatePuzzleMap and
 * CreateMainMenu must run first, because Update, processFade and the setup methods use the
 * sprites, button and fade picture they make. While Example.newGameStatus is 0, Update lays out
 * the start screen again every frame. Pressing the play button sets newGameStatus to 1 or 2 and
 * starts a fade. processFade then calls the setup method for that status, copies it to
 * Example.gameStatus and pushes it onto Example's menu history. Most of the state lives in
 * Grid.comp, Info.comp, Titles.comp and PlayerProgress.
 */
using System;
using UnityEngine;

public class FrontEnd
:
	MonoBehaviour
{

	//background container
	public NuiContainer		puzzleBackgroundContainer;

	//puzzle map icons
	public SuSprite[]			puzzleMapIconSprites;
	/// <summary>
	/// The three arrays have 8 entries each. Index n holds the UV rectangle and size of the nth
	/// atlas image named in CreatePuzzleMap, so each index stands for one icon state.
	/// </summary>
	public Vector2[]			puzzleMapIconSpritesminUV;
	public Vector2[]			puzzleMapIconSpritesmaxUV;
	public Vector2[]			puzzleMapIconSpritesSize;

#region preinit game declaration

	//standard main menu stuff
	NuiPicture				mainmenubackground;
	public NuiButton			mainMenuButton;
	public NuiText				mainMenuLabel;
	NuiContainer				mainmenuContainer;

	//general back button stuff
	public NuiButton			backButton;
	NuiText						backLabel;
	bool						backButtonPressed = false;

	//general fade background stuff
	public NuiPicture			fadebackground;
	/// <summary>
	/// fadeDir is the fade target and fadeVal is its current value. A target of 1 runs the normal
	/// completion path. A target of 2 jumps to the end and can open the pause popup. Both go back
	/// to 0 when a fade finishes.
	/// </summary>
	public float				fadeDir = 0f;
	public float				fadeVal = 0f;

	/// <summary>
	/// These offsets build up each frame in Update. Start and setupStartMenu set them back to zero
	/// so the start screen animation starts over.
	/// </summary>
	float						logospeed;
	float						logospeed2;
	float						logospeed3;
	/// <summary>
	/// A brightness factor that climbs from 0 to 1. Update multiplies the base background colour by
	/// it, so the screen comes up from black over about one second.
	/// </summary>
	float						backcolour;
	/// <summary>
	/// Makes sure the bootup interstitial is shown at most once after Start. Only Start clears it.
	/// </summary>
	bool						shownbootupCB = false;

#endregion

	/// <summary>
	/// The last instance to run Awake is the one comp returns. comp is null until an Awake has run.
	/// </summary>
	static FrontEnd m_component = null;
	public static FrontEnd comp { get { return m_component; } }

	void Awake()
	{
		m_component = this;
	}

	// Use this for initialization
	void Start ()
	{
		logospeed = 0f;
		logospeed2 = 0f;
		logospeed3 = 0f;
		backcolour = 0f;
		shownbootupCB = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Status 0 is the start screen. In every other status this method does nothing.
		if (Example.newGameStatus == 0)
		{
			//make sure to lock the top buttons
			Info.comp.topTouchButtonsContainer.lockedRecursive = true;
			
			//lock the grid
			Grid.comp.SetgridContainerHiddenRecursive(true);


			// The logo offset moves down 20 units per second. The Valterix and social offsets move
			// up 12 and 8 units per second.
			logospeed-=Time.deltaTime*20f;
			logospeed2+=Time.deltaTime*12f;
			logospeed3+=Time.deltaTime*8f;
			backcolour+=Time.deltaTime;
			// Clamping at 1 keeps the background from getting brighter than its base colour.
			if (backcolour>1f)
				backcolour = 1f;

			// Only the RGB channels are scaled and alpha is set to 1. The background fades from
			// black but always stays fully opaque.
			Color c = Grid.comp.GetBaseBackGroundColour();
			c.r *= backcolour;
			c.g *= backcolour;
			c.b *= backcolour;
			c.a = 1f;
			Grid.comp.background.colour = c;

			float	ty;	
			ty = Grid.comp.logo.localPositionY;
			ty+= logospeed;
			if (ty<190f)
			{
				ty=190f;
				logospeed*=-0.3f;
			}
			// The value written is always 160 here, so mainMenuButton ends up at -20 - 160 = -180.
			ty = 160f;
			Grid.comp.logo.localPositionY = ty;
			mainMenuButton.localPositionY = -20f - ty;

			Grid.comp.logoValterix.localPositionX = 0f;
			ty = Grid.comp.logoValterix.localPositionY;
			ty+= logospeed2;
			if (ty>(-330f))
			{
				ty=(-330f);
				logospeed2*=-0.2f;
			}
			// The Valterix logo is always written at -380. It is also hidden further down in this
			// method.
			ty = (-380f);
			Grid.comp.logoValterix.localPositionY = ty;

			Grid.comp.logoFacebook.localPositionX = -150f;
			Grid.comp.logoTwitter.localPositionX = 150f;
			ty = Grid.comp.logoFacebook.localPositionY;
			ty+= logospeed3;
			if (ty>(-290f))
			{
				ty=(-290f);
				logospeed3*=-0.2f;
			}

			//no google play saving for now
			Grid.comp.googleSignIn.hidden = true;
			Grid.comp.googleAchievements.hidden = true;

			// A promotype of 1 shows the promo row and moves the social logos off screen. Any
			// other value does the reverse. Until at least one section is done, the social layout
			// is forced.
			int	promotype = PlayerProgress.GetPromoOrSocial();
			if (PlayerProgress.GetNumberOfSectionsCompleted()<1)
				promotype = 0;

			// ty is the social logo row and ty2 is the promo row. The row that is not used goes to
			// -1900, below the screen. Example: for promotype 1 the label sits at -390 + 90 = -300
			// and the promos at -400.
			ty = (-350f);
			float	ty2 = (-1900f);
			if (promotype==1)
			{
				ty = (-1900f);
				ty2 = (-390f);
			}
			Grid.comp.logoFacebook.localPositionY = ty;
			Grid.comp.logoTwitter.localPositionY = ty;


			// Every promo gets the row Y here first. Promos that are off are moved to -2000
			// further down, which overrides this.
			Grid.comp.likethistrythese.localPositionY = ty2+90f;
			Grid.comp.PromoWBPC.localPositionY = ty2-10f;
			Grid.comp.PromoWBWS.localPositionY = ty2-10f;
			Grid.comp.PromoWBSD.localPositionY = ty2-10f;
			Grid.comp.PromoWBCW.localPositionY = ty2-10f;
			Grid.comp.PromoWBMJ.localPositionY = ty2-10f;
			Grid.comp.PromoOCCW.localPositionY = ty2-10f;
			Grid.comp.PromoWBST.localPositionY = ty2-10f;

			Grid.comp.PromoWBPC.scale = new Vector2(0.75f,0.75f);
			Grid.comp.PromoWBSD.scale = new Vector2(0.75f,0.75f);
			Grid.comp.PromoWBWS.scale = new Vector2(0.75f,0.75f);
			Grid.comp.PromoWBCW.scale = new Vector2(0.75f,0.75f);
			Grid.comp.PromoWBMJ.scale = new Vector2(0.75f,0.75f);
			Grid.comp.PromoOCCW.scale = new Vector2(0.75f,0.75f);
			Grid.comp.PromoWBST.scale = new Vector2(0.75f,0.75f);

			// vis counts the promos that are turned on. Its value picks the left start position
			// and spacing so the row is centred.
			int vis = 0;
			int stp = -300;
			int spc = 120;
			if (PlayerProgress.promoWBPC==1)
				vis++;
			if (PlayerProgress.promoWBSD==1)
				vis++;
			if (PlayerProgress.promoWBWS==1)
				vis++;
			if (PlayerProgress.promoWBCW==1)
				vis++;
			if (PlayerProgress.promoWBMJ==1)
				vis++;
			if (PlayerProgress.promoOCCW==1)
				vis++;
			if (PlayerProgress.promoWBST==1)
				vis++;
			// A count of 1, 6 or 7 keeps the defaults of -300 and 120.
			if (vis==5)		//5
			{
				stp = -260;
				spc = 130;
			}
			if (vis==4)		//4
			{
				stp = -195;
				spc = 130;
			}
			if (vis==3)		//3
			{
				stp = -130;
				spc = 130;
			}
			if (vis==2)		//2
			{
				stp = -65;
				spc = 130;
			}
			// Both values are scaled by 0.75/0.8 = 0.9375 and cut to int, to match the 0.75 icon
			// scale. Example: for 3 promos, -130 becomes -121 and 130 becomes 121, so the X
			// positions are -121, 0 and 121.
			stp = (int)((float)stp * 0.75f / 0.8f);
			spc = (int)((float)spc * 0.75f / 0.8f);

			//do WBPC
			if (PlayerProgress.promoWBPC==1)
			{
				// Promos that are on take the next X slot in this fixed order: WBPC, WBSD, WBWS,
				// WBCW, WBMJ, OCCW, WBST. Promos that are off use no slot.
				Grid.comp.PromoWBPC.localPositionX = stp;
				stp+=spc;
			}
			else
				Grid.comp.PromoWBPC.localPositionY = -2000f;

			//do WBSD
			if (PlayerProgress.promoWBSD==1)
			{
				Grid.comp.PromoWBSD.localPositionX = stp;
				stp+=spc;
			}
			else
				Grid.comp.PromoWBSD.localPositionY = -2000f;

			//do WBWS
			if (PlayerProgress.promoWBWS==1)
			{
				Grid.comp.PromoWBWS.localPositionX = stp;
				stp+=spc;
			}
			else
				Grid.comp.PromoWBWS.localPositionY = -2000f;

			//do WBCW
			if (PlayerProgress.promoWBCW==1)
			{
				Grid.comp.PromoWBCW.localPositionX = stp;
				stp+=spc;
			}
			else
				Grid.comp.PromoWBCW.localPositionY = -2000f;

			//do WBMJ
			if (PlayerProgress.promoWBMJ==1)
			{
				Grid.comp.PromoWBMJ.localPositionX = stp;
				stp+=spc;
			}
			else
				Grid.comp.PromoWBMJ.localPositionY = -2000f;

			//do OCCW
			if (PlayerProgress.promoOCCW==1)
			{
				Grid.comp.PromoOCCW.localPositionX = stp;
				stp+=spc;
			}
			else
				Grid.comp.PromoOCCW.localPositionY = -2000f;

			//do WBST
			if (PlayerProgress.promoWBST==1)
			{
				Grid.comp.PromoWBST.localPositionX = stp;
				stp+=spc;
			}
			else
				Grid.comp.PromoWBST.localPositionY = -2000f;

			Grid.comp.logoSupersonic.hidden = true;
			Grid.comp.logoValterix.hidden = true;

			//keep top pull down rows off on start screen
			Info.comp.RevealButton.hiddenRecursive = true;
			Info.comp.ShuffleButton.hiddenRecursive = true;
			Info.comp.BackToMapButton.hiddenRecursive = true;
			Info.comp.ShowEdgesButton.hiddenRecursive = true;
			Info.comp.ShowAllButton.hiddenRecursive = true;
			Info.comp.ShowImageButton.hiddenRecursive = true;
			Info.comp.HideImageButton.hiddenRecursive = true;
			Info.comp.CloseButton.hiddenRecursive = true;
			Info.comp.ShowMenuButton.hiddenRecursive = true;
			// A target of 0 keeps the bottom HUD away on the start screen.
			Info.comp.bottomhudonoffaim = 0f;

			//check for share like and twitter
			if (PlayerProgress.Getlikedonfacebook())
				Grid.comp.logoFacebook.hiddenRecursive = true;
			if (PlayerProgress.Getfollowedontwitter())
				Grid.comp.logoTwitter.hiddenRecursive = true;


			//hide all social stuff if only teaching one letter puzzle
			if (PlayerProgress.HasPlayerBeatenFirstPuzzle()==false)
			{
				// This comes after the like and follow checks. Until the first puzzle is beaten,
				// it hides every social and promo item, whatever the earlier checks set.
				Grid.comp.logoFacebook.hiddenRecursive = true;
				Grid.comp.logoTwitter.hiddenRecursive = true;

				Grid.comp.likethistrythese.hiddenRecursive = true;
				Grid.comp.PromoWBPC.hiddenRecursive = true;
				Grid.comp.PromoWBWS.hiddenRecursive = true;
				Grid.comp.PromoWBCW.hiddenRecursive = true;
				Grid.comp.PromoWBSD.hiddenRecursive = true;
				Grid.comp.PromoWBMJ.hiddenRecursive = true;
				Grid.comp.PromoOCCW.hiddenRecursive = true;
				Grid.comp.PromoWBST.hiddenRecursive = true;
			}
		}
	}

	/// <summary>
	/// Must run before any call to SetpuzzleMapContainerHiddenRecursive, because that method
	/// indexes puzzleMapIconSprites.
	/// </summary>
	public void CreatePuzzleMap(NuiRoot root)
	{
		comp.puzzleBackgroundContainer = NuiContainer.Create("puzzleBackgroundContainer", new Vector2(0f,0f));
		comp.puzzleBackgroundContainer.parent = root;


		// Makes 400 slots, one for each cell of the 20 by 20 map, stored row by row at x + y*20.
		puzzleMapIconSprites = new SuSprite[20*20];
		puzzleMapIconSpritesminUV = new Vector2[8];
		puzzleMapIconSpritesmaxUV = new Vector2[8];
		puzzleMapIconSpritesSize = new Vector2[8];

		Vector2		tp;
		string[] str = {	"Map_VeryEasy_Locked.png",
								"Map_Easy_Locked.png",
								"Map_Normal_Locked.png",
								"Map_Hard_Locked.png",
								"Map_VeryHard_Locked.png",
								"Map_Open.png",
								"Map_Paused.png",
								"Icon_Map_Frame.png"
								};
		// The clones go under the template sprite's parent, not under puzzleBackgroundContainer.
		// That container's hiddenRecursive setting does not reach them, which is why they are
		// switched on and off one by one.
		Transform parenttransform = SpriteExample.instance.MainAtlasSpriteToClone.transform.parent;
		TextureAtlas ta = Example.comp.gridBlendRenderer.textureAtlas;
		Vector2		uvMin = Vector2.zero;
		Vector2		uvMax = Vector2.one;
		for (int n=0;n<8;n++)
		{
			// Looks up each of the 8 map images in the grid atlas, in the order of str. Index 0 is
			// the locked very easy icon.
			TextureAtlas.SubTexture sub = ta.GetSubTexture(str[n]);
			uvMin = sub.uvMin;
			uvMax = sub.uvMax;
			// The icons are 34 units wide while the spacing is 32.965, so next icons overlap by
			// about one unit.
			Vector2 sz = new Vector2(34f,34f);
			puzzleMapIconSpritesminUV[n] = uvMin;
			puzzleMapIconSpritesmaxUV[n] = uvMax;
			puzzleMapIconSpritesSize[n] = sz;
		}

		//create MAIN map icons
		tp.y = 319.035f;
		// The grid starts at (-314, 319.035). Example: the cell at (19,19) lands near (312.3,
		// -307.3).
		for (int y=0;y<20;y++)
		{
			tp.x = -314f;
			for (int x=0;x<20;x++)
			{
				// Names each clone "x,y", for example "3,7", so it can be found by its cell.
				string n = string.Format("{0},{1}", x, y);

				SuSprite newSprite2	= UnityEngine.Object.Instantiate(SpriteExample.instance.MainAtlasSpriteToClone) as SuSprite;
				newSprite2.name = n;
				newSprite2.transform.parent = parenttransform;
				newSprite2.transform.localPosition = new Vector3(tp.x,tp.y,0f);
				// Every icon starts with entry 0 of the UV tables. Other textures are set later by
				// Grid.SetMapModeIconTextures.
				newSprite2.size = puzzleMapIconSpritesSize[0];
				newSprite2.minUV = puzzleMapIconSpritesminUV[0];
				newSprite2.maxUV = puzzleMapIconSpritesmaxUV[0];
				puzzleMapIconSprites[x+y*20] = newSprite2;

				//increment X position
				tp.x+=32.965f;
			}

			//increment Y position
			tp.y-=32.965f;
		}
		// The map starts hidden and only appears through the setup methods or the play button.
		SetpuzzleMapContainerHiddenRecursive(true);

		puzzleBackgroundContainer.hiddenRecursive = true;
	}

	public void CreateMainMenu( NuiControlRenderer fontRenderer, NuiRoot root )
	{
		int		newdepth;
		Vector2	newpos;
		float	newSize;



		// A light grey (224/255) used as the tint while the play button is pressed.
		Color barcol = Color.grey;
		barcol.r = 224f/255f;
		barcol.g = 224f/255f;
		barcol.b = 224f/255f;

		mainmenuContainer = NuiContainer.Create("mainmenuContainer", new Vector2(0f,0f));
		mainmenuContainer.parent = root;

		Grid.SetupColourSwatches();
		Color tc = Grid.hudtextcol;

		////////////////
		// MAIN STUFF //
		////////////////

		newdepth = 9;
		newpos.x = 0f;
		newpos.y = -100f;
		// The play button sits at y -100, depth 9. Update moves it to -180 while the start screen
		// is showing.
		mainMenuButton = NuiButton.Create("mainmenubutton", Example.comp.mainBlendRenderer, newpos, "Button_A.png","Button_A.png", (float)newdepth);
		mainMenuButton.upColour = Color.white;
		mainMenuButton.downColour = barcol;
		mainMenuButton.parent = mainmenuContainer;
		mainMenuButton.onTouchEnded += ((NuiButton button, CustomTouch touch) =>
		{
			Grid.comp.AdjustVisualStyle();

			// Puzzle coordinates are scaled by 9 into grid units. Integer division by 13 then
			// turns them back into a map cell. Example: firstpuzzleX 3 and firstpuzzleY 5 give
			// gridX 27 and gridY 45, then px 2 and py 3, so validGrids[0] = 3*20 + 2 = 62.
			Grid.comp.gridX = PlayerProgress.firstpuzzleX*9;
			Grid.comp.gridY = PlayerProgress.firstpuzzleY*9;

			int px = (int)Grid.comp.gridX/13;
			int py = (int)Grid.comp.gridY/13;
			Grid.comp.validGrids[0] = py*20+px;

			Grid.comp.mapzoomModeAim = 0f;
			Grid.comp.mapzoomModeTimer = 5f;
			Grid.comp.updateValidGrids();

			Info.comp.UpDateProgressText();

			Titles.comp.updateGridTitles();

			//show bootup interstitial if allowed and available
			if (PlayerProgress.GetChartBoostOnBootup()==1 && shownbootupCB==false &&
				PlayerProgress.GetNoAdverts()==0 && Grid.rateThisAppFlag==false &&
				PlayerProgress.GetNumberOfSectionsStarted()>1 &&
				InterstitialCascade.instance.IsAnInterstitialAdAvailable())
			{
				ChartBoostAssistant.instance.NewShowInterstitial();
				shownbootupCB = true;
			}

			// A target of 1 with a value of 0 starts the fade that processFade completes. That is
			// where the screen for the new status is set up.
			fadeDir = 1f;
			fadeVal = 0f;
			// A new player goes straight into the first puzzle with status 1. Everyone else gets
			// status 2, and the map view is set up here right away.
			if (PlayerProgress.HasPlayerBeatenFirstPuzzle()==false)
			{
				Example.newGameStatus = 1;
			}
			else
			{
				Example.newGameStatus = 2;
				Grid.comp.viewMode = 1f;
				Grid.comp.viewModeAim = 1f;
				Grid.comp.viewModeChangedFlag = true;
				FrontEnd.comp.SetpuzzleMapContainerHiddenRecursive(false);
				Grid.comp.SetMapModeIconTextures();

				Grid.comp.SetgridContainerHiddenRecursive(true);
				Grid.comp.navButtonsContainer.hiddenRecursive = true;

				FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = true;

				Grid.comp.SetMapMode();

				SetpuzzleMapContainerHiddenRecursive(false);
				Grid.comp.SetMapModeIconTextures();

				//show the sale pause button if anything is on sale or on offer
				bool onsale = false;
				// Only one of the two pause buttons is shown. The sale version appears when coins
				// or tokens are on sale or on special offer.
				if (Exchange.comp.AreCoinsOnSale() || Exchange.comp.AreTokensOnSale())
					onsale = true;
				if (Exchange.comp.AreCoinsOnSpecialOffer() || Exchange.comp.AreTokensOnSpecialOffer())
					onsale = true;
				if (onsale)
				{
					Info.comp.pauseButton.hiddenRecursive = true;
					Info.comp.salepauseButton.hiddenRecursive = false;
				}
				else
				{
					Info.comp.pauseButton.hiddenRecursive = false;
					Info.comp.salepauseButton.hiddenRecursive = true;
				}
			}

			Sfx.instance.Play("selectletter");
		});

		newdepth = 8;
		newSize = 0.75f;
		// The label is a child of the button at offset (0, 40), so it moves and hides along with
		// the button.
		mainMenuLabel = NuiText.Create("mainmenulabel", fontRenderer, new Vector2(0f,40f), Supersonic.TextHandler.GetString("playMess"),newSize,tc,newdepth);
		mainMenuLabel.parent = mainMenuButton;

		setStartMenuItemsHidden(false);


		Color fadecol = Color.blue;
		fadecol.a = 0f;
		// The picture has no texture, is 1200 by 1200, and starts at alpha 0 and hidden.
		// processFade sets its colour again on every call.
		fadebackground = NuiPicture.Create("mainmenubackground", Example.comp.fadeBlendRenderer, new Vector2(0f,0f),null,1.0f);
		fadebackground.parent = root;
		fadebackground.size = new Vector2(1200f,1200f);
		fadebackground.colour = fadecol;
		fadebackground.hidden = true;
	}

	public void setStartMenuItemsHidden( bool state )
	{
		mainMenuButton.hiddenRecursive = state;
	}

	/// <summary>
	/// Returns to the start screen. The logos and promos are placed off screen, and the animation
	/// offsets and brightness are set to zero, so Update brings them back in from black. The map,
	/// grid, nav buttons and game buttons are hidden or locked.
	/// </summary>
	public void setupStartMenu()
	{
		//unhide stuff
		setStartMenuItemsHidden(false);

		//set background to grey and zero logos
		Grid.SetupColourSwatches();
		// These starting positions are replaced on the next Update while the status is 0.
		Grid.comp.logo.localPositionY = 750f;
		Grid.comp.logo.hiddenRecursive = false;
		Grid.comp.logoValterix.localPositionY = -1520f;
		Grid.comp.logoValterix.hiddenRecursive = false;
		logospeed = 0f;
		logospeed2 = 0f;
		logospeed3 = 0f;
		backcolour = 0f;

		Grid.comp.logoFacebook.localPositionY = -1920f;
		Grid.comp.logoTwitter.localPositionY = -1920f;
		Grid.comp.logoFacebook.hiddenRecursive = false;
		Grid.comp.logoTwitter.hiddenRecursive = false;

		Grid.comp.PromoWBPC.localPositionY = -1920f;
		Grid.comp.PromoWBWS.localPositionY = -1920f;
		Grid.comp.PromoWBCW.localPositionY = -1920f;
		Grid.comp.PromoWBSD.localPositionY = -1920f;
		Grid.comp.PromoWBMJ.localPositionY = -1920f;
		Grid.comp.PromoOCCW.localPositionY = -1920f;
		Grid.comp.PromoWBST.localPositionY = -1920f;
		Grid.comp.likethistrythese.hiddenRecursive = false;
		Grid.comp.PromoWBPC.hiddenRecursive = false;
		Grid.comp.PromoWBWS.hiddenRecursive = false;
		Grid.comp.PromoWBCW.hiddenRecursive = false;
		Grid.comp.PromoWBSD.hiddenRecursive = false;
		Grid.comp.PromoWBMJ.hiddenRecursive = false;
		Grid.comp.PromoOCCW.hiddenRecursive = false;
		Grid.comp.PromoWBST.hiddenRecursive = false;

		//check for share like and twitter
		if (PlayerProgress.Getlikedonfacebook())
			Grid.comp.logoFacebook.hiddenRecursive = true;
		if (PlayerProgress.Getfollowedontwitter())
			Grid.comp.logoTwitter.hiddenRecursive = true;

		//remove map
		Info.comp.tophudonoffaim = 0f;

		SetpuzzleMapContainerHiddenRecursive(true);
		puzzleBackgroundContainer.hiddenRecursive = true;

		Titles.comp.setPuzzleTitleViewable(true);

		//make sure game is locked and 'hidden'

		//lock buttons
		Info.comp.topTouchButtonsContainer.lockedRecursive = true;
		Info.comp.pauseButton.lockedRecursive = true;
		Info.comp.salepauseButton.lockedRecursive = true;

		//hide nav buttons
		Grid.comp.navButtonsContainer.hiddenRecursive = true;

		//hide all grid stuff
		Grid.comp.SetgridContainerHiddenRecursive(true);
		Grid.comp.gridtouch.hiddenRecursive = true;
		Titles.comp.SwitchOffAnswerTiles();

		//hide nav buttons
		Grid.comp.navButtonsContainer.hiddenRecursive = true;
	}

	/// <summary>
	/// Shows the map and grid and unlocks the game buttons. Nav buttons appear only if
	/// PlayerProgress says the first new puzzles are open.
	/// </summary>
	public void setupGame()
	{
		//show map
		SetpuzzleMapContainerHiddenRecursive(false);
		Grid.comp.SetMapModeIconTextures();
		puzzleBackgroundContainer.hiddenRecursive = false;

		//unlock buttons
		Info.comp.topTouchButtonsContainer.lockedRecursive = false;
		Info.comp.pauseButton.lockedRecursive = false;
		Info.comp.salepauseButton.lockedRecursive = false;

		if (PlayerProgress.AreFirstNewPuzzlesOpen()==true)
			Grid.comp.navButtonsContainer.hiddenRecursive = false;
		else
			Grid.comp.navButtonsContainer.hiddenRecursive = true;

		// The reset button is hidden and disabled unless the config value ResetAvailable is
		// exactly 1. If the key is missing or set to something else, it stays off.
		if (Supersonic.ConfigHandler.GetInt("ResetAvailable") != 1)
			Grid.comp.resetButton.hiddenRecursive = Grid.comp.resetButton.disabled = true;

		//unlock grid
		Grid.comp.SetgridContainerHiddenRecursive(false);
		Grid.comp.gridtouch.hiddenRecursive = false;

		Titles.comp.updateGridTitles();

		Example.comp.updateTimeFlag = true;
	}

	/// <summary>
	/// Hides the map, grid and nav buttons and locks the top, pause and sale pause buttons. It is
	/// the hiding counterpart of setupGame.
	/// </summary>
	public void setupGameHidden()
	{
		//hide map
		SetpuzzleMapContainerHiddenRecursive(true);
		puzzleBackgroundContainer.hiddenRecursive = true;

		Titles.comp.setPuzzleTitleViewable(true);

		//lock buttons
		Info.comp.topTouchButtonsContainer.lockedRecursive = true;
		Info.comp.pauseButton.lockedRecursive = true;
		Info.comp.salepauseButton.lockedRecursive = true;

		//hide nav buttons
		Grid.comp.navButtonsContainer.hiddenRecursive = true;

		//hide all grid stuff
		Grid.comp.SetgridContainerHiddenRecursive(true);
		Grid.comp.gridtouch.hiddenRecursive = true;

	}

	/// <summary>
	/// Map selection keeps the top buttons locked but unlocks the two pause buttons. It points the
	/// grid at the player's first puzzle using the same ×9 scaling as the play button.
	/// </summary>
	public void setupMapSelection()
	{
		//show map
		SetpuzzleMapContainerHiddenRecursive(false);
		Grid.comp.SetMapModeIconTextures();
		puzzleBackgroundContainer.hiddenRecursive = false;

		Grid.comp.setViewMode(1f,1f);

		//make grid visible
		Grid.comp.gridtouch.hiddenRecursive = false;

		setStartMenuItemsHidden(true);
		Info.comp.topTouchButtonsContainer.lockedRecursive = true;
		Info.comp.pauseButton.lockedRecursive = false;
		Info.comp.salepauseButton.lockedRecursive = false;

		Grid.comp.gridX = PlayerProgress.firstpuzzleX*9;
		Grid.comp.gridY = PlayerProgress.firstpuzzleY*9;
		Grid.comp.updateValidGrids();

		Titles.comp.updateGridTitles();
	}

	/// <summary>
	/// Sets the overlay to black and uses fadeVal as its alpha.
	/// </summary>
	public void processFade()
	{
		Color fadecol = Color.blue;
		fadecol.r = 0f;
		fadecol.g = 0f;
		fadecol.b = 0f;
		fadecol.a = 1f;
		// While a popup is active, other than the themed section beaten popup, the overlay is held
		// at 0.6 alpha and the method returns. The fade state is left unchanged until the popup
		// ends.
		if (Popup.comp.doingPopup==true && Popup.comp.popupStatus!=Popup.popupstatus.OFF &&
			Popup.comp.popupID!=Popup.popupid.THEMED_SECTION_BEATEN)
		{
			fadecol.a = 0.6f;
			fadebackground.colour = fadecol;
			fadebackground.hidden = false;
			return;
		}

		// fadeVal goes up to fadeDir here. Because fadeVal is then set equal to fadeDir, the
		// completion branch below runs in the same call.
		if (fadeVal<fadeDir)
		{
			if (fadeDir==2f)
			{
				fadeVal = 2f;
			}
			else
			{
				fadebackground.hidden = false;
				fadeVal+=Time.deltaTime*2.5f;
			}
			
			fadeVal = fadeDir;
			fadebackground.hidden = true;
			if (fadeVal>=fadeDir)
			{
				// The jump path with a target of 2 resets to zero. If the menu was opened from a
				// popup, it restarts the main game pause popup with the help button.
				if (fadeVal==2f && fadeDir==2f)
				{
					fadeVal=fadeDir=0f;
					fadebackground.hidden = true;

					//signal this is coming from a touch
					if (Popup.comp.menuFromPopup==true)
					{
						Popup.comp.doingPopup = true;
						Popup.comp.popupStatus = Popup.popupstatus.START;
						Popup.comp.popupID = Popup.popupid.MAIN_GAME_PAUSE;
						Popup.comp.includehelpbutton = true;
						fadecol.a = 0.75f;
						fadebackground.colour = fadecol;
						fadebackground.hidden = false;
					}
				}
				else
				{
					//reset bright and saturation
					Grid.SetupColourSwatches();
					Info.comp.tophudonoffaim = 1f;

					fadeVal=1f;
					fadeDir=0f;

					fadeVal=fadeDir=0f;
				}

				// Sets up the screen for the status chosen by the play button. Status 0 rebuilds
				// the start screen, status 2 clears the start screen items and opens map
				// selection, and status 1 enters a puzzle.
				switch(Example.newGameStatus)
				{
				case 0:	setupStartMenu();
						break;
				case 2:	//remove logo
						Grid.comp.logo.hidden = true;
						Grid.comp.logoSupersonic.hiddenRecursive = true;
						Grid.comp.logoValterix.hiddenRecursive = true;
						Grid.comp.logoFacebook.hiddenRecursive = true;
						Grid.comp.logoTwitter.hiddenRecursive = true;
						Grid.comp.likethistrythese.hiddenRecursive = true;
						Grid.comp.PromoWBPC.hiddenRecursive = true;
						Grid.comp.PromoWBWS.hiddenRecursive = true;
						Grid.comp.PromoWBCW.hiddenRecursive = true;
						Grid.comp.PromoWBSD.hiddenRecursive = true;
						Grid.comp.PromoWBMJ.hiddenRecursive = true;
						Grid.comp.PromoOCCW.hiddenRecursive = true;
						Grid.comp.PromoWBST.hiddenRecursive = true;
						Grid.comp.googleSignIn.hiddenRecursive = true;
						Grid.comp.googleAchievements.hiddenRecursive = true;
						setupMapSelection();
						break;
				case 1:
						// A new player goes straight into the first puzzle with rotation off. The
						// piece count is the default for validGrids[0], the cell the play button
						// worked out.
						if (PlayerProgress.HasPlayerBeatenFirstPuzzle()==false)
						{
							//remove logo
							Grid.comp.PromoWBPC.hiddenRecursive = true;
							Grid.comp.PromoWBWS.hiddenRecursive = true;
							Grid.comp.PromoWBSD.hiddenRecursive = true;
							Grid.comp.PromoWBCW.hiddenRecursive = true;
							Grid.comp.PromoWBMJ.hiddenRecursive = true;
							Grid.comp.PromoOCCW.hiddenRecursive = true;
							Grid.comp.PromoWBST.hiddenRecursive = true;
							Grid.comp.logo.hidden = true;
							Grid.comp.logoSupersonic.hidden = true;
							Grid.comp.logoValterix.hidden = true;
							Grid.comp.logoFacebook.hiddenRecursive = true;
							Grid.comp.logoTwitter.hiddenRecursive = true;

							Grid.comp.allowrotation = false;
							Grid.comp.jigsawsize = TextDataCreator.comp.getDefaultNumPieces(Grid.comp.validGrids[0]);
							setStartMenuItemsHidden(true);

							puzzleBackgroundContainer.hiddenRecursive = false;

							//make grid visible
							Grid.comp.gridtouch.hiddenRecursive = false;

							Info.comp.topTouchButtonsContainer.lockedRecursive = true;
							Info.comp.pauseButton.lockedRecursive = false;
							Info.comp.salepauseButton.lockedRecursive = false;

							Grid.comp.SetPuzzleMode();
						}
						else
						{
							setupGame();

							//check if we are coming from pause screen (such as lock screen display)
							if (Popup.comp.menuFromPopup==true)
							{
								Popup.comp.menuFromPopup = false;
								Example.comp.updateTimeFlag = false;
							}
						}

						//hide google play stuff for now
					Grid.comp.googleSignIn.hiddenRecursive = true;
					Grid.comp.googleAchievements.hiddenRecursive = true;
						break;
				}

				Example.gameStatus = Example.newGameStatus;

				//handle menu array
				if (backButtonPressed==true)
				{
					backButtonPressed = false;
				}
				else
				{
					Example.comp.menuArrayIndex++;
					Example.comp.menuArray[Example.comp.menuArrayIndex] = Example.newGameStatus;
				}
				
			}
				

		}
		else
		{
			// Fading back down at 2.5 units per second takes 0.4 seconds from 1 to 0. Idle calls
			// with both values at 0 keep the overlay hidden.
			fadeVal-=Time.deltaTime*2.5f;
			
			if (fadeVal<=fadeDir)
			{
				fadeVal=fadeDir=0f;
				fadebackground.hidden = true;
			}
		}
		fadecol.a = fadeVal;
		fadebackground.colour = fadecol;
	}
#region puzzle map container stuff
	
	/// <summary>
	/// A true flag hides the icons and a false flag shows them. Puzzles whose status is 2 are
	/// always switched off, whatever the flag.
	/// </summary>
	public void SetpuzzleMapContainerHiddenRecursive(bool flag)
	{
		bool flag2 = false;
		if (flag==false)
			flag2 = true;
		for (int n=0;n<20*20;n++)
		{
			// PlayerProgress is asked about all 400 cells, using the same x + y*20 index as the
			// sprite array.
			int status = PlayerProgress.GetStatusOfThisPuzzle(n);


			if (status==2)
				puzzleMapIconSprites[n].gameObject.SetActive(false);
			else
				puzzleMapIconSprites[n].gameObject.SetActive(flag2);
		}
	}
#endregion

}

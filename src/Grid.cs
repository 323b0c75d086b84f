/*
 * Runs the jigsaw board and the 20 by 20 puzzle map, through one instance that every static and
 * outside caller reaches as comp. CreateGrid builds the shared touch area and the HUD and button
 * widgets. Its touch handlers pick, drag, rotate and drop pieces in puzzle mode, and pan and
 * select map tiles in map mode. Each frame Update eases every piece from xco/yco toward its goto
 * target and then checks whether the puzzle is complete. The public DealWithToggleViewMode and
 * ScrollAroundGrid, which nothing inside this class calls, fade between map and puzzle and lay out
 * the map icons. Pieces sit in a fixed 100-entry array indexed column + row*10, and each join
 * between neighbours is stored on both pieces, so drags, drops and board placement spread through
 * whole groups.
 */
using UnityEngine;
using System.Collections;
using Toolbox;

public class Grid: MonoBehaviour
{
	/// <summary>
	/// Map coordinates gridX and gridY are kept in these units: map column c is stored as c*9 and
	/// recovered by dividing by 9, and several methods use the literal 9 for the same purpose.
	/// </summary>
	public const int GRIDTILESIZE = 9;
	/// <summary>
	/// Set in Awake and exposed through comp; static members such as SetupColourSwatches read it,
	/// so they depend on Awake having run first.
	/// </summary>
	static Grid m_component = null;
	
	public NuiPicture gridbackground;
	public NuiPicture gridbackground2;
	public SuSprite fullpicsprite;
	/// <summary>
	/// Target depth and alpha for the full picture sprite. MovePiecesToGotoPlaces applies them each
	/// frame in puzzle mode; they are set to 12 and 0.5 when pieces are built and to 0 and 1 once
	/// the puzzle is complete.
	/// </summary>
	public float fullpicspriteaimzco=0f;
	public float fullpicspriteaimalpha=0f;
	/// <summary>
	/// Seconds during which puzzle-mode touches return early and pieces do not move. It is set to 2
	/// when a puzzle is built and when the map starts fading in, and counted down in
	/// MovePiecesToGotoPlaces.
	/// </summary>
	private float holdatstart=0f;
	/// <summary>
	/// Latches the solve handling in CheckIfPuzzleComplete so it runs once per completion; it is
	/// cleared on any frame where the board is found not complete.
	/// </summary>
	private bool donesolvedflag = false;
	/// <summary>
	/// When true, the next arrival in map mode skips the interstitial check; DealWithToggleViewMode
	/// sets it back to false on every arrival in map mode.
	/// </summary>
	public bool suppressChartboostThisTime = false;
	
	public static Grid comp {
		get { return m_component; }
	}
	
	void Awake () 
	{
		m_component=this;
	}

	void Start () 
	{
		// Runs after Awake, so comp is already set when the static colour setup reads it.
		SetupColourSwatches();
	}
	
	public Color GetBaseBackGroundColour()
	{
		// Styles 0, 2, 3 and any other value keep plain white; only styles 1, 4 and 5 tint the
		// background.
		Color basecol=Color.white;
		
		int vstyle=PlayerProgress.Getvisualstyle();

		if (vstyle==1)
		{
			basecol.r=0f;
			basecol.g=0.675f;
			basecol.b=0f;
		}
		if (vstyle==4)
		{
			basecol.r=0.65f;
			basecol.g=0.5f;
			basecol.b=0.875f;
		}
		if (vstyle==5)
		{
			basecol.r=0.9f;
			basecol.g=0.75f;
			basecol.b=0.75f;
		}
		
		return basecol;
	}
	
	/// <summary>
	/// Fills the static colour swatches shared by the UI from the stored visual style and points
	/// the background picture at the texture with the same index. Each style block writes a full
	/// set of swatches. For a style outside 0 to 5 no block runs, and the style-specific swatches
	/// keep whatever values they already held.
	/// </summary>
	public static void SetupColourSwatches()
	{
		int vstyle=PlayerProgress.Getvisualstyle();
		
		// Needs background to exist, so Createbackground must have run before this is called.
		comp.background.textureIndex=vstyle;
		comp.background.colour=comp.GetBaseBackGroundColour();
		
		maplockedcol=Color.white;
		mapopenedcol=Color.white;
		
		// Local tints reused by every style below: cream for the pressed entry colour, cream2 for
		// the second square colour, and cream3, white at 0.75 alpha, for pressed popup buttons.
		Color cream=Color.white;
		cream.g=0.9f;
		cream.b=0.7f;
		
		Color cream2=Color.white;
		cream2.b=1f;
		cream2.g=0.95f;
		cream2.r=0.85f;
		
		Color cream3=Color.white;
		cream3.a=0.75f;

		wronganswercol=Color.red;

		// Channel values are 0-255 components divided by 255; the pressed variant is the same
		// colour scaled by 0.9.
		if (vstyle==0)
		{
			entercol.r=254f/255f;
			entercol.g=195f/255f;
			entercol.b= 67f/255f;
			entercol.a=1.0f;
			
			entercoldown.r=254f/255f*0.9f;
			entercoldown.g=195f/255f*0.9f;
			entercoldown.b= 67f/255f*0.9f;
			entercoldown.a=1.0f;
	
			entercoldown=cream;
			
			entercoltext.r= 50f/255f;
			entercoltext.g= 49f/255f;
			entercoltext.b= 47f/255f;
			entercoltext.a=1.0f;
			
			entercoltextcontrast.r=0.0f;
			entercoltextcontrast.g=0.0f;
			entercoltextcontrast.b=0.0f;
			entercoltextcontrast.a=1.0f;
			
			greyedpuzzle=Color.white;

			whitesquares=Color.white;
			
			whitesquares2=cream2;
			
			hudboxcolup=Color.white;
			hudboxcoldown=Color.white;
			hudboxcoldown.a=0.4f;
			
			hudtextcol.r= 45f/255f;
			hudtextcol.g=168f/255f;
			hudtextcol.b= 52f/255f;
			hudtextcol.a=1.0f;
			
			cluetextcol=Color.white;
			
			iconscol=Color.white;
			
			popupbuttoncolup=Color.white;
			popupbuttoncoldown=cream3;
			popuptextcol=Color.white;
			popuptextcol2=Color.black;
			
			questpopupcol=Color.gray;
			questpopupcol.a=0.95f;
			
			gridbackgroundcolour=Color.black;
			gridbackgroundcolour.a=0f;
		}

		if (vstyle==1)
		{
			entercol.r=255f/255f;
			entercol.g=220f/255f;
			entercol.b=160f/255f;
			entercol.a=1.0f;
	
			entercoldown.r=255f/255f*0.9f;
			entercoldown.g=220f/255f*0.9f;
			entercoldown.b=160f/255f*0.9f;
			entercoldown.a=1.0f;
			
			entercoldown=cream;
			
			entercoltext.r=0f;
			entercoltext.g=0f;
			entercoltext.b=0f;
			entercoltext.a=1.0f;
			
			entercoltextcontrast.r=0.0f;
			entercoltextcontrast.g=0.0f;
			entercoltextcontrast.b=0.0f;
			entercoltextcontrast.a=1.0f;
			
			greyedpuzzle.r=192f/255f;
			greyedpuzzle.g=192f/255f;
			greyedpuzzle.b=192f/255f;
			greyedpuzzle.a=1.0f;
			
			greyedpuzzle=Color.white;

			whitesquares=Color.white;
			
			whitesquares2=cream2;
			
			hudboxcolup=Color.white;
			hudboxcoldown=Color.gray;

			hudtextcol.r=51f/255f;
			hudtextcol.g= 50f/255f;
			hudtextcol.b= 49f/255f;
			hudtextcol.a=1.0f;
			
			cluetextcol=hudtextcol;
			
			iconscol=hudtextcol;
			
			popupbuttoncolup=Color.white;
			popupbuttoncoldown=cream3;
			popuptextcol=Color.white;
			popuptextcol2=Color.black;
			
			questpopupcol=Color.gray;
			questpopupcol.a=0.95f;
			
			gridbackgroundcolour=Color.black;
			gridbackgroundcolour.a=0f;
		}

		if (vstyle==2)
		{
			entercol.r=208f/255f;
			entercol.g=192f/255f;
			entercol.b=176f/255f;
			entercol.a=1.0f;
	
			entercoldown.r=208f/255f*0.9f;
			entercoldown.g=192f/255f*0.9f;
			entercoldown.b=176f/255f*0.9f;
			entercoldown.a=1.0f;
			
			entercoldown=cream;
			
			entercoltext.r= 50f/255f;
			entercoltext.g= 49f/255f;
			entercoltext.b= 47f/255f;
			entercoltext.a=1.0f;
			
			entercoltextcontrast.r=0.0f;
			entercoltextcontrast.g=0.0f;
			entercoltextcontrast.b=0.0f;
			entercoltextcontrast.a=1.0f;
			
			greyedpuzzle=Color.white;

			whitesquares=Color.white;
			
			whitesquares2=cream2;
			
			Color black2=Color.black;
			black2.r=106f/255f;
			black2.g= 84f/255f;
			black2.b= 59f/255f;
			
			hudboxcolup=Color.white;
			hudboxcolup.a=0.6f;
			hudboxcoldown=Color.white;
			hudboxcoldown.a=0.3f;
			
			hudtextcol=black2;
			
			cluetextcol=hudtextcol;
			
			iconscol=hudtextcol;
			
			popupbuttoncolup=Color.white;
			popupbuttoncoldown=cream3;
			popuptextcol=Color.white;
			popuptextcol2=Color.black;
			
			questpopupcol=Color.gray;
			questpopupcol.a=0.95f;
			
			gridbackgroundcolour=Color.black;
			gridbackgroundcolour.a=0f;

			// Only style 2 greys out locked map icons; every other style keeps both map colours
			// white from the reset above.
			maplockedcol=Color.grey;
			mapopenedcol=Color.white;

		}

		if (vstyle==3)
		{
			entercol.r=255f/255f;
			entercol.g=214f/255f;
			entercol.b= 74f/255f;
			entercol.a=1.0f;
	
			entercoldown.r=255f/255f*0.9f;
			entercoldown.g=214f/255f*0.9f;
			entercoldown.b= 74f/255f*0.9f;
			entercoldown.a=1.0f;
			
			entercoldown=cream;
			
			entercoltext.r= 50f/255f;
			entercoltext.g= 49f/255f;
			entercoltext.b= 47f/255f;
			entercoltext.a=1.0f;
			
			entercoltextcontrast.r=0.0f;
			entercoltextcontrast.g=0.0f;
			entercoltextcontrast.b=0.0f;
			entercoltextcontrast.a=1.0f;
			
			greyedpuzzle=Color.white;

			whitesquares=Color.white;
			
			whitesquares2=cream2;
			
			hudboxcolup=Color.white;
			hudboxcoldown=Color.white;

			Color purple=Color.white;
			purple.a=1.0f;
			purple.r=134f/255f;
			purple.g= 37f/255f;
			purple.b=188f/255f;
			
			hudtextcol=purple;
			
			cluetextcol=Color.white;
			
			iconscol=purple;
			
			popupbuttoncolup=Color.white;
			popupbuttoncoldown=cream3;
			popuptextcol=Color.white;
			popuptextcol2=Color.black;
			
			questpopupcol=Color.gray;
			questpopupcol.a=0.95f;
			
			gridbackgroundcolour=Color.black;
			gridbackgroundcolour.a=0f;
		}

		// Style 5 shares style 4's background picture, and its colours.
		if (vstyle==4 || vstyle==5)
		{
			entercol.r=255f/255f;
			entercol.g=220f/255f;
			entercol.b=160f/255f;
			entercol.a=1.0f;
	
			entercoldown.r=255f/255f*0.9f;
			entercoldown.g=220f/255f*0.9f;
			entercoldown.b=160f/255f*0.9f;
			entercoldown.a=1.0f;
			
			entercoldown=cream;
			
			entercoltext.r=0f;
			entercoltext.g=0f;
			entercoltext.b=0f;
			entercoltext.a=1.0f;
			
			entercoltextcontrast.r=0.0f;
			entercoltextcontrast.g=0.0f;
			entercoltextcontrast.b=0.0f;
			entercoltextcontrast.a=1.0f;
			
			greyedpuzzle.r=192f/255f;
			greyedpuzzle.g=192f/255f;
			greyedpuzzle.b=192f/255f;
			greyedpuzzle.a=1.0f;
			
			greyedpuzzle=Color.white;

			whitesquares=Color.white;
			
			whitesquares2=cream2;
			
			hudboxcolup=Color.white;
			hudboxcoldown=Color.gray;

			Color purple=Color.white;
			purple.a=1.0f;
			purple.r=254f/255f;
			purple.g= 56f/255f;
			purple.b=  0f/255f;
			
			hudtextcol=purple;
			
			cluetextcol=Color.white;
			
			iconscol=purple;
			
			popupbuttoncolup=Color.white;
			popupbuttoncoldown=cream3;
			popuptextcol=Color.white;
			popuptextcol2=Color.black;
			
			questpopupcol=Color.gray;
			questpopupcol.a=0.95f;
			
			gridbackgroundcolour=Color.black;
			gridbackgroundcolour.a=0f;
		}

		// This runs after the style blocks, so whatever they set, the grid background ends opaque
		// white and the second background ends white at 0.45 alpha. DealWithToggleViewMode later
		// scales these alphas by the fade.
		gridbackgroundcolour=Color.white;
		gridbackgroundcolour.a=1f;
		
		gridbackgroundcolour2=Color.white;
		gridbackgroundcolour2.a=0.45f;
	}
	
	/// <summary>
	/// Reapplies the current swatches to the grid backgrounds and HUD widgets. Setting
	/// viewModeChangedFlag makes the next ScrollAroundGrid rewrite every map icon's alpha instead
	/// of only re-laying out the icons.
	/// </summary>
	public void AdjustVisualStyle()
	{
		viewModeChangedFlag=true;
		gridbackground.colour=gridbackgroundcolour;
		gridbackground2.colour=gridbackgroundcolour2;
		Popup.comp.questprogressbackground.colour=questpopupcol;
		
		like.colour=hudtextcol;
		fbplus.colour=hudtextcol;
		follow.colour=hudtextcol;
		twplus.colour=hudtextcol;
		
		Info.comp.RevealCoinText.colour=hudtextcol;
		Info.comp.progressText.colour=hudtextcol;
		
		Titles.comp.puzzleTitle.label.colour=cluetextcol;

		// Copies of the swatches with fixed alphas, 0.7 up and 0.6 down, so every HUD button
		// shares them whatever alpha the style itself gave.
		Color hudbox1=hudboxcolup;
		Color hudbox2=hudboxcoldown;
		hudbox1.a=0.7f;
		hudbox2.a=0.6f;
		
		Info.comp.CloseButtonPic.colour=hudtextcol;
		Info.comp.CloseButton.upColour=hudbox1;
		Info.comp.CloseButton.downColour=hudbox2;
		Info.comp.ShowMenuButtonPic.colour=hudtextcol;
		Info.comp.ShowMenuButton.upColour=hudbox1;
		Info.comp.ShowMenuButton.downColour=hudbox2;
		Info.comp.ShowImageButtonPic.colour=hudtextcol;
		Info.comp.ShowImageButton.upColour=hudbox1;
		Info.comp.ShowImageButton.downColour=hudbox2;
		Info.comp.HideImageButtonPic.colour=hudtextcol;
		Info.comp.HideImageButton.upColour=hudbox1;
		Info.comp.HideImageButton.downColour=hudbox2;
		Info.comp.ShowEdgesButtonPic.colour=hudtextcol;
		Info.comp.ShowEdgesButton.upColour=hudbox1;
		Info.comp.ShowEdgesButton.downColour=hudbox2;
		Info.comp.ShowAllButtonPic.colour=hudtextcol;
		Info.comp.ShowAllButton.upColour=hudbox1;
		Info.comp.ShowAllButton.downColour=hudbox2;
		Info.comp.ShuffleButtonPic.colour=hudtextcol;
		Info.comp.ShuffleButton.upColour=hudbox1;
		Info.comp.ShuffleButton.downColour=hudbox2;
		Info.comp.RevealButtonPic.colour=hudtextcol;
		Info.comp.RevealButton.upColour=hudbox1;
		Info.comp.RevealButton.downColour=hudbox2;
		Info.comp.BackToMapButtonPic.colour=hudtextcol;
		Info.comp.BackToMapButton.upColour=hudbox1;
		Info.comp.BackToMapButton.downColour=hudbox2;
	}
	
	/// <summary>
	/// Pieces are eased before the completion check, so the check sees this frame's positions.
	/// </summary>
	void Update () 
	{
		MovePiecesToGotoPlaces();
		CheckIfPuzzleComplete();
		
		// Show the token cost tip over the selected map icon, if appropriate...
		if (toolTokenFlag)
		{
			// The tip shows only while a locked tile is selected and no popup is up. In this class
			// toolTokenFlag is set only when a map zoom-in finishes and is cleared while zooming
			// out.
			if (PlayerProgress.IsThisPuzzleLocked(Grid.comp.validGrids[0]) && (!Popup.comp.doingPopup))
			{
				// Setting the flag true and then false makes the tip redraw even when it was
				// already shown.
				tokenTip.hiddenRecursive=true; // A precaution - IF it is already false, this will force proper re-rendering
				tokenTip.hiddenRecursive=false;
				
				// Places the tip on the selected icon. It sits 22 below the icon in the upper half
				// of the screen and 97 above it in the lower half, and it is hidden when the icon
				// lies outside -375 to 370 on y.
				float xco=FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].transform.localPosition.x;
				float yco=FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].transform.localPosition.y;
				tokenTip.localPositionX=xco;
				tokenTip.localPositionY=yco-22f;
				if (yco<0f)
				{
					tokenTip.localPositionY=yco+97f;
				}
				if (yco<-375f || yco>370f)
				{
					tokenTip.hiddenRecursive=true;
				}
				
			}
			else
			{
				tokenTip.hiddenRecursive=true;
			}
		}
		else
		{
			tokenTip.hiddenRecursive=true;
		}

		// Triangle wave with a one-second period. ctr counts 0 to 31 at 32 per second and folds to
		// 0..15..0, so flashvalue runs from 0.33 up to 15/24 + 0.33, about 0.955, and back down.
		Color flashcol=Color.white;
		int ctr=(int)(Time.time*32f);
		ctr=ctr&31;
		if (ctr>15) ctr=31-ctr;
		float flashvalue=(float)ctr/24f;
		flashvalue+=0.33f;
		flashcol.r=flashvalue;
		flashcol.g=flashvalue;
		flashcol.b=flashvalue;
		
		// flashVC drives both currency backgrounds, but the tokens background is written again
		// below from flashTokens, so that flag alone decides its final colour.
		if (flashVC)
		{
			Coinsbackground.upColour=flashcol;
			Tokensbackground.upColour=flashcol;
		}
		else
		{
			Coinsbackground.upColour=hudboxcolup;
			Tokensbackground.upColour=hudboxcolup;
		}
		
		if (flashProgress)
		{
			progressbackground.upColour=flashcol;
		}
		else
		{
			progressbackground.upColour=hudboxcolup;
		}
		
		if (flashTokens)
		{
			Tokensbackground.upColour=flashcol;
		}
		else
		{
			Tokensbackground.upColour=hudboxcolup;
		}

	}
	
	/// <summary>
	/// Builds the board background, a multi-texture picture chosen by visual style, and four
	/// translucent frame bars under it. Moving background therefore moves the frame as well.
	/// </summary>
	public void Createbackground( NuiRoot root ) 
	{
		float zco=15f;
		// Indexed by visual style through textureIndex in SetupColourSwatches; the six entries
		// cover styles 0 to 5.
		string[] pressets = { "Background_Aaf.png","Background_Baf.png","Background_Caf.png","Background_Daf.png","Background_Eaf.png","Background_Eaf.png" };
		background = NuiMultiPicture.Create( "background", Example.comp.backgroundSolidRenderer, new Vector2( 0.0f, 0.0f ), pressets,zco );
		background.parent = root;
		background.scale = new Vector2( 2.0f, 2.0f );
		
		Color cola=Color.black;
		cola.a=0.2f;
		
		// Borders around background edges
		backgroundframe = NuiPicture.Create( "jigsawframe", Example.comp.backgroundBlendRenderer, new Vector2( 0.0f-2f, 0.0f-280f ), "framebar.png",zco );
		backgroundframe.scale = new Vector2( 2.0f, 2.0f );
		backgroundframe.parent = background;
		backgroundframe.colour=cola;
	
		backgroundframetop = NuiPicture.Create( "backgroundframetop", Example.comp.backgroundBlendRenderer, new Vector2( 0.0f-0f, 0.0f+520f ), "framebar.png",zco );
		backgroundframetop.scale = new Vector2( 2.0f, 2.0f );
		backgroundframetop.parent = backgroundframe;
		backgroundframetop.colour=cola;

	 	backgroundframeleft = NuiPicture.Create( "backgroundframeleft", Example.comp.backgroundBlendRenderer, new Vector2( 0.0f-260f, 0.0f+260f ), "framebarside.png",zco );
		backgroundframeleft.scale = new Vector2( 2.0f, 2.0f );
		backgroundframeleft.parent = backgroundframe;
		backgroundframeleft.colour=cola;
	 
		backgroundframeright = NuiPicture.Create( "backgroundframeright", Example.comp.backgroundBlendRenderer, new Vector2( 0.0f+260f, 0.0f+260f ), "framebarside.png",zco );
		backgroundframeright.scale = new Vector2( 2.0f, 2.0f );
		backgroundframeright.parent = backgroundframe;
		backgroundframeright.colour=cola;
		
		// Start off hidden.
		backgroundframe.hiddenRecursive=true;
		
		// The board starts 50 below centre and at rest, because its position and its aim are
		// equal.
		backgroundboardaimpos=backgroundboardpos=new Vector2(0f,0f-50f);
	}
	
	/// <summary>
	/// Builds the shared grid touch area with its three handlers, the token tip, the reset and
	/// pinch handling, the logos, the promotion and social buttons, and the HUD bar. It also resets
	/// view and zoom state to puzzle mode and points gridX and gridY at the first puzzle.
	/// </summary>
	public void CreateGrid( Camera referenceCamera, NuiRoot root, NuiControlRenderer fontRenderer ) 
	{
		Color cola=Color.grey;
			cola.r=224f/255f;
			cola.g=224f/255f;
			cola.b=224f/255f;
		
		// The swatches must be ready before the grid backgrounds below take their colours from
		// them.
		SetupColourSwatches();

		Example.comp.updateTimeFlag=true;
		
		validGrids[0]=0;

		oldviewMode=0f;
		viewMode=0f;
		viewModeAim=0f;
		
		mapzoomMode=0f;
		mapzoomModeAim=0f; 
		
		mapzoomModeTimer=0f;
		
		// Set so as opening puzzle is in center of screen
		gridX=(PlayerProgress.firstpuzzleX*GRIDTILESIZE);
		gridY=(PlayerProgress.firstpuzzleY*GRIDTILESIZE);

		float xco=0f;
		float yco=400f;
		float zco=1f;
		
		float xsize=51.0f;
		float ysize=51.0f;
		
		float tsize=10f;
		
		
		// xmini and ymini come to 51*13/20 = 33.15; the map-pan handler below limits the pan
		// offset to 30 times this, 994.5 units.
		float xmini=xsize* 13f/ 20f;
		float ymini=ysize* 13f/ 20f;
		
		m_xStep = xsize;
		m_yStep = ysize;
		
		gridContainer = NuiContainer.Create( "gridContainer", new Vector2( 0.0f, 0.0f ) );
		gridContainer.parent = root;
		
		tsize=10f;
		
		gridbackground = NuiPicture.Create( "gridbackground", Example.comp.lisamosaicBlendRenderer, new Vector2( 0.0f, 0.0f ), "LisaMosaic3560.bmp",tsize );
		
		gridbackground.scale=new Vector2(0.8629f,0.8629f);
		gridbackground.parent=FrontEnd.comp.puzzleBackgroundContainer;
		gridbackground.colour=gridbackgroundcolour;
		
		gridbackground2 = NuiPicture.Create( "gridbackground2", Example.comp.lisamosaicBlendRenderer, new Vector2( 0.0f, 0.0f ), "LisaImage512.bmp",tsize );
		gridbackground2.scale=new Vector2(0.3f,0.3f);
		gridbackground2.parent=FrontEnd.comp.puzzleBackgroundContainer;
		gridbackground2.colour=gridbackgroundcolour2;
		 		
		
		float refOrthosize = referenceCamera.orthographicSize;
		float refOrthotop = refOrthosize * referenceCamera.aspect;
		
		
		
		// On screens narrower than 2:3, the row height shrinks in proportion to the real aspect
		// against the camera's aspect, which changes the touch area's height and centre.
		if (Example.comp.realAspectRatio<0.6666f)
		{
			ysize=53f*Example.comp.realAspectRatio/referenceCamera.aspect;
		}
		
		// The touch area spans the full camera width and 13 rows plus three extra bands of 3.25
		// rows, with its centre moved down by half a band from y 40. With ysize 51 it is 663 +
		// 497.25 = 1160.25 high and centred at 40 - 82.875 = -42.875.
		yco=40f;
		float xsizetot=refOrthotop*2;
		float ysizetot=ysize*13;
		yco-=(ysize*3.25f)/2f;
		ysizetot+=(ysize*3.25f)*3f;
		
		gridtouch = NuiTouchArea.Create( "gridtouch", Example.comp.mainBlendRenderer, new Vector2( 0f, yco ), new Vector2( xsizetot, ysizetot )  );
		gridtouch.parent=root;
		
		gridtouch.hiddenRecursive=true;
		
		// Stored so ScrollAroundGrid can place the touch area GridBoxOffset below this base.
		GridTouchBaseY=yco;
		
		// Touch start: records the start position and time, then in puzzle mode picks the piece to
		// drag.
		gridtouch.onTouchBegan += ( NuiTouchArea area, CustomTouch touch ) => 
		{
			// Don't show adverts for a while (set timer)
			PlayerProgress.setsuppressbanners(0);
			
			// The touch is scaled by the camera's orthographic width and height values and shifted
			// by GridBoxOffset. The move and release handlers use the same conversion, so
			// differences between positions are in board units.
			float orthosize = referenceCamera.orthographicSize;
			float orthotop = orthosize * referenceCamera.aspect;
			Vector2 sizes = new Vector2(orthotop, orthosize);
			Vector2 touchpos = Vector2.Scale( touch.position, sizes);
			
			touchpos.y+=GridBoxOffset;
			
			TimeDoingNothing=0f;
			
			initialtouchpos=touchpos;
			
			Grid.touchpos=touchpos;
			
			modeWhenBegun=viewMode;

			// Remember when touched
			firsttouchtime=Time.time;

			if (viewMode==0f)
			{
				// hold Onscreen after zoom
				if (holdatstart>0f)
				{
					return;
				}
				
				// -1 means no piece; the move and release handlers act on whatever index is left
				// here.
				Grid.puzzleparttouched=-1;
				
				// Find the topmost piece under the touch, with a wider fallback area
				int highestGridpos=-1;
				// Lower zco is nearer the front, so the search keeps the smallest zco. Starting at
				// 10 excludes pieces at 10, the depth given to pieces placed on the board.
				float highestpos=10f;
				float highestextendedpos=10f;
				
				float boxsize;
				float maxboxsize;

				for (int loopx=0;loopx<jigsawsize;loopx++)
				{
					for (int loopy=0;loopy<jigsawsize;loopy++)
					{
						// Pieces are stored with a row stride of 10 whatever jigsawsize is, so
						// index 23 is column 3 of row 2.
						int num=loopx+(loopy*10);
						boxsize=jigsawpiece[num].size/2f;
						maxboxsize=jigsawpiece[num].size/2f+30;
						
						if (jigsawpiece[num].pc.gameObject.activeSelf==true)
						{
							if (jigsawpiece[num].lockedonboard==false)
							{
								float xd=touchpos.x-jigsawpiece[num].xco;
								float yd=touchpos.y-jigsawpiece[num].yco;
								// The hit box is the piece's half size around a point 80 units
								// above the piece coordinate. The second test widens that box by
								// 30 on each side and serves as a fallback.
								if (xd>-boxsize && xd<boxsize && yd> -boxsize+80 && yd<boxsize+80 && jigsawpiece[num].zco<highestpos)
								{
									Grid.puzzleparttouched=num;
									highestpos=jigsawpiece[num].zco;
								}
								
								if (xd>-maxboxsize && xd<maxboxsize && yd> -maxboxsize+80 && yd<maxboxsize+80 && jigsawpiece[num].zco<highestextendedpos)
								{
									highestGridpos=num;
									highestextendedpos=jigsawpiece[num].zco;
								}
							}
						}
					}
				}
				
				// A direct hit always wins; the widened box is used only when nothing was hit
				// directly.
				if (Grid.puzzleparttouched==-1)
				{
					if (highestGridpos!=-1)
					{
						Grid.puzzleparttouched=highestGridpos;
					}
				}
				
				// Bring this one to the top
				if (Grid.puzzleparttouched!=-1)
				{
					SortZOrderOnFirstTouch(Grid.puzzleparttouched);
				}
			}
			
		};
		
		// Drag: in puzzle mode it moves the touched group, or pans the whole board, by the change
		// since the previous move; in fully zoomed map mode it pans the map.
		gridtouch.onTouchMoved += ( NuiTouchArea area, CustomTouch touch ) => 
		{
			float orthosize = referenceCamera.orthographicSize;
			float orthotop = orthosize * referenceCamera.aspect;
			Vector2 sizes = new Vector2(orthotop, orthosize);
			Vector2 touchpos = Vector2.Scale( touch.position, sizes);
			
			touchpos.y+=GridBoxOffset;
			
			if (viewMode==0f)
			{
				// hold Onscreen after zoom
				if (holdatstart>0f)
				{
					return;
				}

				// x and y are the previous position minus the current one, so they are subtracted
				// below to follow the finger.
				float x=initialtouchpos.x-touchpos.x;
				float y=initialtouchpos.y-touchpos.y;
				
				if (Grid.puzzleparttouched!=-1)
				{
					// If single piece is moved, clear the move flags for all pieces, and create a new list starting from the piece
					ClearMoveFlags();
					// snap true moves the group at once instead of easing it. ClearMoveFlags must
					// come first, because MoveAJigsawPiece skips any piece already flagged as
					// moved.
					MoveAJigsawPiece(Grid.puzzleparttouched,0f-x,0f-y,true);
				}
				
				// If empty space moved include everything...
				if (Grid.puzzleparttouched==-1)
				{
					backgroundboardpos.x -=x;
					backgroundboardpos.y -=y;
					
					// Limit how far the board can be dragged from the middle of the screen
					if (backgroundboardpos.x<-128f+0f)
					{
						// Any drag beyond the limit is taken back out of x or y, so the pieces
						// move by exactly what the board moved. For example, board x of -120
						// dragged by 20 gives -140, which clamps to -128; x becomes 8, and board
						// and pieces both move by 8.
						x-=-128f-backgroundboardpos.x;
						backgroundboardpos.x=-128f+0f;
					}
					if (backgroundboardpos.x> 128f+0f)
					{
						x+=backgroundboardpos.x-128f;						
						backgroundboardpos.x= 128f+0f;
					}
					if (backgroundboardpos.y<-256f)
					{
						y-=-256f-backgroundboardpos.y;
						backgroundboardpos.y=-256f;
					}
					if (backgroundboardpos.y>128f+0f)
					{
						y+=backgroundboardpos.y-(128f+0f);
						backgroundboardpos.y=128f+0f;
					}
					
					
					backgroundboardaimpos=backgroundboardpos;
		 			background.localPosition = backgroundboardpos;

					for (int loopx=0;loopx<jigsawsize;loopx++)
					{
						for (int loopy=0;loopy<jigsawsize;loopy++)
						{
							int num=loopx+(loopy*10);
							// This part MUST use 'shouldbe' positions or bug will occur...
							jigsawpiece[num].aimxco-=x;
							jigsawpiece[num].aimyco-=y;
							jigsawpiece[num].xco-=x;
							jigsawpiece[num].yco-=y;
							// Goto targets follow the new position and the step count is cleared,
							// so the easing in MovePiecesToGotoPlaces does not pull pieces back
							// toward targets set before the pan.
							jigsawpiece[num].gotoxco=jigsawpiece[num].xco;
							jigsawpiece[num].gotoyco=jigsawpiece[num].yco;
							jigsawpiece[num].gotostepsremaining=0f;
						}
					}
					
				}
				
				// Each move is measured from the previous move, not from where the touch began.
				initialtouchpos=touchpos;
				
			}
			
			// Map panning applies only when the touch also began in map mode, and below only when
			// the map is fully zoomed.
			if (viewMode==1f && modeWhenBegun==1f)
			{
				bool flag=true;
				// Touches from 240 left to 260 right of the shown title box's position, and from
				// 100 below to 266 above it, are left to the box.
				if (Titles.comp.titleboxContainer.hidden==false)
				{
					float xd=Titles.comp.titleboxContainer.localPositionX-Grid.touchpos.x;
					float yd=Titles.comp.titleboxContainer.localPositionY-Grid.touchpos.y;
					if (xd>-6.5f*40f && xd<6f*40f && yd> -266f && yd<2.5f*40f)
					{
						flag=false;
					}
				}
				
				if (Grid.touchpos.y>-300f && Grid.touchpos.y<370f && flag==true && Tutorials.comp.doingTutorial==false && mapzoomMode==1f)
				{
					float xdd=(touchpos.x-Grid.touchpos.x);
					float ydd=(touchpos.y-Grid.touchpos.y);
					mapzoomModeXoffsetAim+=xdd;
					mapzoomModeYoffsetAim+=ydd;
					// Clamps the pan to x between -994.5 and 8 and y between -8 and 994.5, using
					// the xmini and ymini of 33.15 computed above.
					if (mapzoomModeXoffsetAim>8f) mapzoomModeXoffsetAim=8f;
					if (mapzoomModeYoffsetAim<-8f) mapzoomModeYoffsetAim=-8f;
					if (mapzoomModeXoffsetAim< -(xmini*20f*1.5f))
					{
						mapzoomModeXoffsetAim=-(xmini*20f*1.5f);
					}
					if (mapzoomModeYoffsetAim> (ymini*20f*1.5f))
					{
						mapzoomModeYoffsetAim=ymini*20f*1.5f;
					}
					
					Grid.touchpos=touchpos;
					// Panning keeps the zoom for five more seconds before DealWithToggleViewMode
					// zooms back out.
					mapzoomModeTimer=5f;
				}
			
			}
		};

		// Release: in puzzle mode a quick tap rotates the touched group and every release drops
		// it; in map mode a tap selects the map tile under it.
		gridtouch.onTouchEnded += ( NuiTouchArea area, CustomTouch touch ) => 
		{
			// Don't play hit testing if not in puzzle mode
			if (viewMode==0f)
			{
				// hold Onscreen after zoom
				if (holdatstart>0f)
				{
					return;
				}
				
				// If touchtime short then rotate the piece (and all pieces joined to it)
				
				if (Grid.puzzleparttouched!=-1)
				{
					firstreleasetime=Time.time;
				
					// A hold shorter than 0.25 seconds counts as a tap and turns the group a
					// quarter turn when rotation is on.
					float td=firstreleasetime-firsttouchtime;
					if (td<0.25f)
					{
						if (rotationonoff)
						{
							RotatePieces(Grid.puzzleparttouched);
						}
					}
					
					// The drop needs fresh move flags and a drop list holding exactly the touched
					// group, because DropAPiece ignores pieces outside that list or already
					// flagged.
					ClearMoveFlags();
					MakeOriginalDropList(Grid.puzzleparttouched);
					DropAPiece(Grid.puzzleparttouched);
					
					
					
					// Progress is saved after every drop, before checking whether all border
					// pieces are placed.
					PlayerProgress.UpDateSaveForThisPuzzle(Grid.comp.validGrids[0]);
					
					CheckIfAllEdgesDown();

				}
			}
			// flag stays true only when the release comes neither within 0.25 seconds of a title
			// box being dismissed nor on the shown box.
			bool flag=true;
			
			// Stop touch on map after closing a title box (ie on pressing I don't need to see this again)
			float timeSinceTitleboxdismissed=Time.time-Titles.comp.titleboxdismissedtime;
			if (timeSinceTitleboxdismissed>=0f && timeSinceTitleboxdismissed<0.25f)
			{
				flag=false;
			}
			
			if (Titles.comp.titleboxContainer.hidden==false)
			{
				float xd=Titles.comp.titleboxContainer.localPositionX-Grid.touchpos.x;
				float yd=Titles.comp.titleboxContainer.localPositionY-Grid.touchpos.y;
				if (xd>-6.5f*40f && xd<6f*40f && yd> -266f && yd<2.5f*40f)
				{
					flag=false;
				}
			}
			
			// Selection needs map mode at both the start and the end of the touch, and no tutorial
			// in progress.
			if (flag==true && Tutorials.comp.doingTutorial==false && viewMode==1f && modeWhenBegun==1f)
			{
				
			float xdd=(touchpos.x-initialtouchpos.x);
			float ydd=(touchpos.y-initialtouchpos.y);
			
			// A tap is a release whose stored position is within 10 units of the start on each
			// axis.
			if (xdd<10f && xdd>-10f && ydd<10f && ydd>-10f)
			{
				Sfx.instance.Play("selectletter");
				
				float orthosize = referenceCamera.orthographicSize;
				float orthotop = orthosize * referenceCamera.aspect;
				
				// The same narrow-screen correction as the touch area, applied here to the
				// vertical scale, followed by a small downward shift of 2% of the height.
				if (Example.comp.realAspectRatio<0.6666f)
				{
					orthosize=orthosize*referenceCamera.aspect/Example.comp.realAspectRatio;
				}
				
				Vector2 sizes = new Vector2(orthotop, orthosize);
				
				int downx=-1;
				int downy=-1;
				
				Vector2 touchpos = Vector2.Scale( touch.position, sizes);
				touchpos.y-=orthosize*0.02f;
				touchpos.y+=GridBoxOffset;

				// check against offsets of each 'tile'
				// but note tile can expand on high zoom.
				for (int loopx=0;loopx<20;loopx++)
				{
					// Columns come from the first row of icons, indices 0 to 19, using each icon's
					// scaled half width; if more than one matches, the last one wins.
					float xsiz=FrontEnd.comp.puzzleMapIconSprites[loopx].size.x/2f*FrontEnd.comp.puzzleMapIconSprites[loopx].transform.localScale.x;
					if (touchpos.x> (FrontEnd.comp.puzzleMapIconSprites[loopx].transform.localPosition.x-xsiz))
					{
						if (touchpos.x<= (FrontEnd.comp.puzzleMapIconSprites[loopx].transform.localPosition.x+xsiz))
						{
							downx=loopx;
						}
					}
				}
				
				for (int loopy=0;loopy<20;loopy++)
				{
					// Rows come from the first icon of each row, index row*20; each row spans from
					// the icon's y up to twice its scaled half height above it.
					float ysiz=FrontEnd.comp.puzzleMapIconSprites[loopy*20].size.y/2f*FrontEnd.comp.puzzleMapIconSprites[loopy*20].transform.localScale.y;
					if (touchpos.y< (FrontEnd.comp.puzzleMapIconSprites[loopy*20].transform.localPosition.y+ysiz*2))
					{
						if (touchpos.y>= (FrontEnd.comp.puzzleMapIconSprites[loopy*20].transform.localPosition.y))
						{
							downy=loopy;
						}
					}
				}
				
				// Releases outside -300 to 370 on y never select a tile.
				if (Grid.touchpos.y<-300f || Grid.touchpos.y>370f)
				{
					downy=-1;
				}
				
				if (downx!=-1 && downy!=-1)
				{
					// We want to know if the position changes, and if we are not in full zoomed map mode
					bool movingflag=false;
					// gridX and gridY hold column and row times 9, so a change of tile is found by
					// comparing them with downx*9 and downy*9.
					if (downx*9!=gridX)
					{
						movingflag=true;
					}
					if (downy*9!=gridY)
					{
						movingflag=true;
					}
					
					// Disregard if first puzzle, as we should be pointing to the first puzzle here anyway :)
					if (PlayerProgress.HasPlayerBeatenFirstPuzzle()==false)
					{
						// Until the first puzzle is beaten the tap is redirected to it. With
						// movingflag cleared and mapzoomMode set to 1, the block below is skipped,
						// so the tap only re-points gridX and gridY at the first puzzle.
						downx=PlayerProgress.firstpuzzleX;
						downy=PlayerProgress.firstpuzzleY;
						movingflag=false;
						mapzoomMode=1f;
						
						// Set the default rotation individually
						Grid.comp.allowrotation=false;
						Grid.comp.rotationonoff=false;
						Grid.comp.jigsawsize=TextDataCreator.comp.getDefaultNumPieces(Grid.comp.validGrids[0]);
					}
				
					gridX=downx*9;
					gridY=downy*9;
					
					// if we haven't moved call zoom out and ask if we want to make this puzzle...
					if (movingflag==true || mapzoomMode!=1f)
					{
						// A tile opens only when the tap moved the selection or the map is not
						// fully zoomed. Opening zooms in on the tile and keeps the zoom for two
						// seconds once no title box is shown.
						mapzoomModeAim=1f;
						mapzoomModeTimer=2f;

						// Do this to update titlebar etc...
						updateValidGrids();
						Titles.comp.updateGridTitles();
							
						int whichgrid=Grid.comp.validGrids[0];
						
						int tokencost=TextDataCreator.comp.getTokenCost(whichgrid);
						// The tip reads the cost plus a singular or plural word from the text
						// table, for example 3 followed by the plural entry.
						string tokenstring=tokencost+" ";
						if (tokencost>1)
						{
							tokenstring+=Supersonic.TextHandler.GetString("tokensMess");
						}
						else
						{
							tokenstring+=Supersonic.TextHandler.GetString("tokenMess");
						}
						tokenTipLabel.text=tokenstring;

						Tutorials.lessonTimer[(int)Tutorials.tutorialid.THREETILES]=(-30f);

						// Set the default rotation individually
						Grid.comp.allowrotation=false;
						Grid.comp.rotationonoff=TextDataCreator.comp.getDefaultRotationAllowed(Grid.comp.validGrids[0]);
						Grid.comp.jigsawsize=TextDataCreator.comp.getDefaultNumPieces(Grid.comp.validGrids[0]);
						Grid.comp.allowsizechange=false;
						
						// Titlebox offset position from screen middle...
						float ysal=60f;
						float xsal=-314f;
						// The title box offsets are chosen by which side of the screen centre the
						// tap fell on, separately for each axis.
						if (Grid.touchpos.x>0f)
						{
							ysal=-60f;	
						}
						if (Grid.touchpos.y<0f)
						{
							xsal=120f;
						}
						
						bool bonusForShowingOpportunityOfRotation=false;
						
						int boxtoshow=0;
						
						// Selected a locked puzzle?
						bool isLocked=PlayerProgress.IsThisPuzzleLocked(Grid.comp.validGrids[0]);
						// boxtoshow is 0 for a locked tile, 2 for status 2 with the timed
						// challenge cost, 1 for status 0 at no cost, and 3 for any other status,
						// which also restores the paused size and rotation.
						if (isLocked)
						{
							// Just ignore we are here as the titlebox will already come up...
							// Had to include this to stop statuses going wrong...
						}
						else if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0])==2)
						{
							// Send to titlebox here so it can show state..
							boxtoshow=2;
							tokencost=PlayerProgress.getcostpertimedchallenge();
							// A timed challenge costing over 50 raises the bonus flag;
							// SetPuzzleMode also takes status-2 costs over 50 in coins rather than
							// tokens.
							if (tokencost>50)
							{
								bonusForShowingOpportunityOfRotation=true;
							}
							
							Grid.comp.allowsizechange=true;
							Grid.comp.allowrotation=true;
							
						}
						else if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0])==0)
						{
							boxtoshow=1;
							tokencost=0;
						}
						else
						{
						
							// Set the correct rotation setting individually
							Grid.comp.jigsawsize=PlayerProgress.GetPausedJigsawSizeForPuzzle(Grid.comp.validGrids[0]);
							Grid.comp.allowrotation=false;
							Grid.comp.rotationonoff=PlayerProgress.GetPausedRotationForPuzzle(Grid.comp.validGrids[0]);
							boxtoshow=3;
							tokencost=0;
						}

						Titles.comp.SwitchOnTitleBox
						(
							boxtoshow,
							Grid.comp.jigsawsize,
							Grid.comp.allowsizechange,
							Grid.comp.allowrotation,
							Grid.comp.rotationonoff,
							tokencost,
							bonusForShowingOpportunityOfRotation,
							ysal,
							xsal
						);
						
						
					}
				}
				
			}
			
			
			
			}
		};
		
		// The picture behind the map starts hidden; DealWithToggleViewMode shows it when the view
		// fades out of a full map.
		FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = true;
		
		Color col;
		col.r = 1f;
		col.g = 1f;
		col.b = 1f;
		col.a = 1.0f;
		
		// Token cost tip, positioned and shown each frame by Update.
		tokenTip = NuiPicture.Create( "tokentipbutton", Example.comp.popupBlendRenderer, new Vector2( 0.0f, 0.0f ), "Button_A.png",0 );
		tokenTip.scale = new Vector2( 0.2f, 0.35f );
		tokenTipLabel = NuiText.Create( "tokentiplabel", Example.comp.popupFontRenderer, new Vector2( 0.0f, 20f ), "1 Token",0.375f, Color.black,0 );
		tokenTipLabel.parent=tokenTip;
		tokenTip.parent=root;

		navButtonsContainer = NuiContainer.Create( "navButtonsContainer", new Vector2( 0.0f, 0.0f ) );
		navButtonsContainer.parent = root;
		
		zco=8f;
		
		// Layout buttons
		xco=-300f;
		yco=-490f;
		resetButton = NuiButton.Create( "resetbutton", Example.comp.mainBlendRenderer, new Vector2( xco, yco), "Button_A.png","Button_A.png", zco );
		resetButton.scale = new Vector2( 0.2f, 0.35f );
		resetButton.parent = navButtonsContainer;
		// Reloads config, reinitialises and saves player progress, then calls Debug.Break, which
		// pauses the player when running in the editor.
		resetButton.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{	
			PlayerProgress.ChooseAorB();
			Example.comp.ReloadConfig();
			PlayerProgress.InitialisePlayerProgress();
			PlayerProgress.SetToSaveEverything();
			PlayerProgress.SaveProgress();

			Debug.Break();
		};
		// Hidden and disabled unless the remote config value ResetAvailable is 1; startNavButtons
		// repeats this check when it shows the nav buttons.
		if (Supersonic.ConfigHandler.GetInt("ResetAvailable")!=1)
		{
			resetButton.hiddenRecursive=resetButton.disabled=true;
		}
		
		zco=7f;
		
		float txtsize=0.4f;
		NuiText resetText = NuiText.Create( "resetlabel", fontRenderer, new Vector2( 0.0f, 22.0f ), "Reset", txtsize, Color.black,zco );
		resetText.parent = resetButton;
		
		// Pinch acts only in map mode: a zoomed map zooms straight back out and its hold timer is
		// cleared.
		Touch_gestures.comp.Pinched += ( object sender ) => 
		{
			// Allow pinch out of the zoomed map view
			if (viewModeAim==0f)
			{
				// But not in puzzle mode
			}
			else
			{
				if (mapzoomMode==1f)
				{
					mapzoomModeTimer=0f;
					mapzoomModeAim=0f;
				}
			}
		};
		
		// The nav buttons start hidden; startNavButtons shows them on reaching puzzle mode once
		// the first new puzzles are open.
		navButtonsContainer.hiddenRecursive=true;
		
		txtsize=0.4f;
		zco=11f;
		
		logo = NuiButton.Create("wbjslogo",Example.comp.mainBlendRenderer, new Vector2( 0.0f,750f ),"TitleLogo.png","TitleLogo.png","TitleLogo.png", zco );
		
		logo.parent = root;
		// The release handler does nothing.
		logo.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			// Just a picture...
		};
		logo.scale = new Vector2( 0.8f, 0.8f);

		logoSupersonic= NuiButton.Create("supersoniclogo",Example.comp.mainBlendRenderer, new Vector2( 0.0f-200f,0f-320f ),"WBWS_LogoPuzzleTv_An.png","WBWS_LogoPuzzleTv_An.png","WBWS_LogoPuzzleTv_An.png", zco );
		
		logoSupersonic.parent = root;
		logoSupersonic.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			// Open partner website
			Application.OpenURL("http://www.partner.example/");
		};

		logoValterix= NuiButton.Create("valterixlogo",Example.comp.mainBlendRenderer, new Vector2( 0.0f+240f,0f-1520f ),"WBWS_LogoValterix_An.png","WBWS_LogoValterix_An.png","WBWS_LogoValterix_An.png", zco );
		
		logoValterix.parent = root;
		logoValterix.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			// Open publisher website
			Application.OpenURL("http://www.publisher.example/");
		};

		// CODE FOR GOOGLE PLAY SERVICES --------------

		googleSignIn = NuiButton.Create("googlesignin",Example.comp.mainBlendRenderer, new Vector2( 0.0f+220f,0f+350f ),"Icon_Android_A.png","Icon_Android_A.png","Icon_Android_A.png", zco );
		
		googleSignIn.parent = root;
		googleSignIn.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
		};
		
		googleAchievements = NuiButton.Create("googleachievements",Example.comp.mainBlendRenderer, new Vector2( 0.0f+220f,0f+370f ),"Icon_AndroidController_An.png","Icon_AndroidController_An.png","Icon_AndroidController_An.png", zco );
		
		googleAchievements.parent = root;
		googleAchievements.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
		};

		
		// END CODE FOR GOOGLE PLAY SERVICES -----------
		
		
		likethistrythese = NuiText.Create( "likethistrythese", Example.comp.popupFontRenderer, new Vector2( 0.0f, 0.0f ), Supersonic.TextHandler.GetString("likethistrytheseMess"), 0.4f, Color.white,0 );
		
		likethistrythese.parent = root;
		
		PromoWBPC = NuiButton.Create("PromoWBPC",Example.comp.mainBlendRenderer, new Vector2( 0.0f-240f,0f-1920f),"WBPC_280.png","WBPC_280.png", zco );
		
		PromoWBPC.parent = root;
		PromoWBPC.downColour=Color.grey;
		
		// Each promotion button logs its own analytics event and opens its store page, using the
		// Amazon store scheme on Amazon builds and the market scheme otherwise.
		PromoWBPC.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_PICTURECROSS_CLICKED);
			
			if (AndroidUtils.isAmazonBuild){
			  Application.OpenURL("amzn://apps/android?p=com.example.wbpc_amazon");
			} else {
				Application.OpenURL("market://details?id=com.example.wbpc");
			}
		};

		PromoWBWS = NuiButton.Create("PromoWBWS",Example.comp.mainBlendRenderer, new Vector2( 0.0f-80f,0f-1920f), "WBWS_280.png","WBWS_280.png", zco );
		
		PromoWBWS.parent = root;
		PromoWBWS.downColour=Color.grey;
		
		PromoWBWS.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_WORDSEARCH_CLICKED);
			
			if (AndroidUtils.isAmazonBuild){
                Application.OpenURL("amzn://apps/android?p=com.example.wbws_amazon");
			} else {
				Application.OpenURL("market://details?id=com.example.wbws");
			}
		};

		PromoWBCW = NuiButton.Create("PromoWBCW",Example.comp.mainBlendRenderer, new Vector2( 0.0f+80f,0f-1920f),"WBCW_280.png","WBCW_280.png", zco );
		
		PromoWBCW.parent = root;
		PromoWBCW.downColour=Color.grey;
		
		PromoWBCW.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_CROSSWORD_CLICKED);
			
			if (AndroidUtils.isAmazonBuild){
               Application.OpenURL("amzn://apps/android?p=com.example.wbcw_amazon");
			} else {
				Application.OpenURL("market://details?id=com.example.wbcw");
			}
		};

		PromoWBSD = NuiButton.Create("PromoWBSD",Example.comp.mainBlendRenderer, new Vector2( 0.0f+280f-40f,0f-1920f),"WBSD_280.png","WBSD_280.png", zco );
		
		PromoWBSD.parent = root;
		PromoWBSD.downColour=Color.grey;
		
		PromoWBSD.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_SUDOKU_CLICKED);
			
			if (AndroidUtils.isAmazonBuild){
               Application.OpenURL("amzn://apps/android?p=com.example.wbsd_amazon");
			} else {
				Application.OpenURL("market://details?id=com.example.wbsd");
			}
		};
		
		
		PromoWBMJ = NuiButton.Create("PromoWBMJ",Example.comp.mainBlendRenderer, new Vector2( 0.0f+280f-20f,0f-1920f),"WBMJ_280.png","WBMJ_280.png", zco );
		
		PromoWBMJ.parent = root;
		PromoWBMJ.downColour=Color.grey;
		
		PromoWBMJ.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_MAHJONG_CLICKED);
			
			if (AndroidUtils.isAmazonBuild){
               Application.OpenURL("amzn://apps/android?p=com.example.wbmj_amazon");
			} else {
				Application.OpenURL("market://details?id=com.example.wbmj");
			}
		};
		
		PromoOCCW = NuiButton.Create("PromoOCCW",Example.comp.mainBlendRenderer, new Vector2( 0.0f+280f-20f,0f-1920f),"OCCW_280.png","OCCW_280.png", zco );
		
		PromoOCCW.parent = root;
		PromoOCCW.downColour=Color.grey;
		
		PromoOCCW.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_OCCW_CLICKED);
			
			if (AndroidUtils.isAmazonBuild){
              Application.OpenURL("amzn://apps/android?p=com.example.occw_amazon");
			} else { 
				Application.OpenURL("market://details?id=com.example.occw");
			}
		};
		
		
		PromoWBST = NuiButton.Create("PromoWBST",Example.comp.mainBlendRenderer, new Vector2( 0.0f+280f+80f,0f-1920f),"WBST_280.png","WBST_280.png", zco );
		
		PromoWBST.parent = root;
		PromoWBST.downColour=Color.grey;
		
		PromoWBST.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_SOLITAIRE_CLICKED);
			
			if (AndroidUtils.isAmazonBuild){
               Application.OpenURL("amzn://apps/android?p=com.example.wbst_amazon");
			} else {
				Application.OpenURL("market://details?id=com.example.wbst");
			}
		};
		
		
		// Each social button carries a fully transparent backing picture, a caption, a token icon
		// and a +5 label, all parented to the button so they move and hide with it.
		NuiPicture fbback = NuiPicture.Create( "fbback", Example.comp.mainBlendRenderer, new Vector2( 0.0f, 0.0f ), "WBWS_LogoValterix_An.png",zco+1 );
		
		like = NuiFlowingText.Create( "likeus", Example.comp.popupFontRenderer, new Vector2( 0.0f+50f, 0.0f +40f ), 180, Supersonic.TextHandler.GetString("likeusMess"), 0.45f, hudtextcol, 0);
		Popup.comp.AdjustForeignLanguages(like,0.45f,180f,50f,50f,0.65f,0f,50f,40f);
		
		NuiPicture fbtoken = NuiPicture.Create( "fbtoken", Example.comp.popupBlendRenderer, new Vector2( 0.0f+75f, 0.0f -28f ), "SocialToken.png",zco );
		fbtoken.scale=new Vector2(0.8f,0.8f);
		
		fbplus = NuiText.Create( "fbplus", Example.comp.popupFontRenderer, new Vector2( 0.0f+20f, 0.0f -8f ), "+5", 0.45f,  hudtextcol,0);
		
		logoFacebook = NuiButton.Create("fblogo",Example.comp.mainBlendRenderer, new Vector2( 0.0f+240f,0f-1920f),"Button_FacebookLike.png","Button_FacebookLike.png", zco );
		
		logoFacebook.parent = root;
		// Opens the page named in the text table, records the like, hides the button and adds 5
		// tokens.
		logoFacebook.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			// Open website
			string URL=Supersonic.TextHandler.GetString("facebookfollowURLMess");
			
			Application.OpenURL(URL);

			PlayerProgress.Setlikedonfacebook(1);
			logoFacebook.hiddenRecursive=true;
			
			PlayerProgress.SetTokens(PlayerProgress.GetTokens()+5);
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_FACEBOOK_LIKE);
		};

		fbback.parent=logoFacebook;
		like.parent=logoFacebook;
		fbtoken.parent=logoFacebook;
		fbplus.parent=logoFacebook;
		
		Color fbcol=Color.white;
		fbcol.a=0.7f;
		logoFacebook.downColour=fbcol;
		
		NuiPicture twback = NuiPicture.Create( "twitterback", Example.comp.mainBlendRenderer, new Vector2( 0.0f, 0.0f ), "WBWS_LogoValterix_An.png",zco+1 );
		
		follow = NuiText.Create( "followus", Example.comp.popupFontRenderer, new Vector2( 0.0f+50f, 0.0f +40f ), Supersonic.TextHandler.GetString("followusMess"), 0.45f,  hudtextcol ,0);
		
		NuiPicture fbtoken0 = NuiPicture.Create( "fbtoken", Example.comp.popupBlendRenderer, new Vector2( 0.0f+75f, 0.0f -28f ), "SocialToken.png",zco );
		fbtoken0.scale=new Vector2(0.8f,0.8f);
		
		twplus = NuiText.Create( "fbplus", Example.comp.popupFontRenderer, new Vector2( 0.0f+20f, 0.0f -8f ), "+5", 0.45f,  hudtextcol,0);
		
		
		logoTwitter = NuiButton.Create("twitterlogo",Example.comp.mainBlendRenderer, new Vector2( 0.0f+240f,0f-1920f),"Button_TwitterFollow.png","Button_TwitterFollow.png", zco );
		
		logoTwitter.parent = root;
		logoTwitter.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			// Open website
			string URL=Supersonic.TextHandler.GetString("followtwitterMess");
			
			Application.OpenURL(URL);
			PlayerProgress.Setfollowedontwitter(1);
			logoTwitter.hiddenRecursive=true;
			PlayerProgress.SetTokens(PlayerProgress.GetTokens()+5);
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_TWITTER_FOLLOW);
		};
		
		twback.parent=logoTwitter;
		follow.parent=logoTwitter;
		fbtoken0.parent=logoTwitter;
		twplus.parent=logoTwitter;
		
		logoTwitter.downColour=fbcol;
		
		// Despite its name this is black at zero alpha, so the backing pictures are invisible.
		Color whiteClear;
		whiteClear.r=0f;
		whiteClear.g=0f;
		whiteClear.b=0f;
		whiteClear.a=0.0f;
		
		twback.colour=whiteClear;
		twback.scale=new Vector2(1.5f,1.5f);
		fbback.colour=whiteClear;
		fbback.scale=new Vector2(1.5f,1.5f);

	
	
		
		
		
		// HUD bars
		
		if (Example.comp.orthosizescalefactor>1.00001f)
		{
			// Above a scale factor of 1 the offset grows with the factor, so 1.2 gives
			// -180*(1-1.2) = 36. Otherwise it follows the real-to-camera aspect ratio and drops by
			// a further 18.
			HUDBoxOffset=-180*(1f-Example.comp.orthosizescalefactor);
		}
		else
		{
			HUDBoxOffset=-100*(1f-(Example.comp.realAspectRatio/Example.comp.referenceCamera.aspect));
			
			HUDBoxOffset-=18f;
		}

		HudBar = NuiPicture.Create( "HudBar", Example.comp.mainBlendRenderer, new Vector2( 0f, 0f ), "Hud_Bar.png",0f );
		HudBar.parent = root;
		
		zco=0f;
		progressbackground = NuiButton.Create("progressbox",Example.comp.mainBlendRenderer, new Vector2( 0.0f+84f,0f+14f),"Hud_Progress.png","Hud_Progress.png","Hud_Progress.png", zco );
		// cola here is the light grey (224/255) set at the top of CreateGrid, used as the pressed
		// colour of the HUD buttons.
		progressbackground.downColour=cola;
		progressbackground.parent = HudBar;
		progressbackground.upTouchOffset=new Nui.TouchOffset(10);
		
		// Records the touch, pushes back the progress lesson, closes any puzzle title box and
		// queues the profile popup.
		progressbackground.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			
			// Remember we've touched the progress button - for game review logic
			PlayerProgress.Settouchedprogressbutton();
			
			Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PROGRESS_BUTTON,-120f);
			
			Titles.comp.dismissPuzzleSelectBox();
			
			Popup.comp.QueueAPopup(Popup.popupid.PROFILE_MENU,true);

			Sfx.instance.Play("select");			
		};

		Tokensbackground = NuiButton.Create("Tokensbackground",Example.comp.mainBlendRenderer, new Vector2( 0.0f-84f,0f+14f),"Hud_Tokens.png","Hud_Tokens.png","Hud_Tokens.png", zco );
		Tokensbackground.downColour=cola;
		Tokensbackground.parent = HudBar;
		Tokensbackground.upTouchOffset=new Nui.TouchOffset(10);
		
		
		Tokensbackground.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Popup.comp.QueueAPopup(Popup.popupid.STORE_TOKENS,true);
			Titles.comp.dismissPuzzleSelectBox();
			Sfx.instance.Play("select");
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_TOKEN_HUD_ICON_CLICKED);
		};

		TokensIcon = NuiPicture.Create( "TokensIcon", Example.comp.mainBlendRenderer, new Vector2( 0.0f-22f, 0.0f+22f), "Hud_Plus.png",zco );
		TokensIcon.parent = Tokensbackground;
		
		Coinsbackground = NuiButton.Create("Coinsbackground",Example.comp.mainBlendRenderer, new Vector2( 0.0f-252f,0f+14f),"Hud_Coins.png","Hud_Coins.png","Hud_Coins.png", zco );
		Coinsbackground.downColour=cola;
		Coinsbackground.parent = HudBar;
		Coinsbackground.upTouchOffset=new Nui.TouchOffset(10);
		
		Coinsbackground.onTouchEnded += ( NuiButton a, CustomTouch b ) => 
		{
			Popup.comp.QueueAPopup(Popup.popupid.STORE_COINS,true);
			Titles.comp.dismissPuzzleSelectBox();
			Sfx.instance.Play("select");
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_COIN_HUD_ICON_CLICKED);
		};

		CoinsIcon = NuiPicture.Create( "CoinsIcon", Example.comp.mainBlendRenderer, new Vector2( 0.0f-22f, 0.0f+22f), "Hud_Plus.png",zco );
		CoinsIcon.parent = Coinsbackground;
		
	}
	
	/// <summary>
	/// Starts the switch to map mode. It hides puzzle HUD parts, shows the normal or the sale pause
	/// button, snaps gridX and gridY to tile multiples and reselects the tile; viewMode itself
	/// fades in DealWithToggleViewMode.
	/// </summary>
	public void SetMapMode()
	{
		AndroidQuit.mapMode=true;
		
		Sfx.instance.Play("zoom");
		Info.comp.bottomhudonoffaim=0f;
		Info.comp.ShowMenuButton.hiddenRecursive=true;

		Example.comp.TTStatus=0;
		Info.comp.UpDateProgressText();

		
		// Map mode
			viewModeAim=1f;
			
			Info.comp.tophudonoffaim=1f;
			
			backgroundframe.hiddenRecursive=true;
			
			Example.comp.updateTimeFlag=false;
		
			// Toggle TOP offset pos
			Info.comp.topTouchButtonsContainer.lockedRecursive=true;
			Info.comp.pauseButton.lockedRecursive=false;
			Info.comp.salepauseButton.lockedRecursive=false;
			
			// Any currency sale or special offer swaps in the sale pause button.
			bool salePause=false;
			
			if(Exchange.comp.AreCoinsOnSale() || Exchange.comp.AreTokensOnSale())
			{
				salePause=true;	
			}
			if(Exchange.comp.AreCoinsOnSpecialOffer() || Exchange.comp.AreTokensOnSpecialOffer())
			{
				salePause=true;	
			}
			
			if (salePause)
			{
				Info.comp.pauseButton.hiddenRecursive=true;
				Info.comp.salepauseButton.hiddenRecursive=false;
			}
			else
			{
				Info.comp.pauseButton.hiddenRecursive=false;
				Info.comp.salepauseButton.hiddenRecursive=true;
			}
			
			// Rounds down to a whole tile: gridX 31 gives (int)(31/9)*9 = 27.
			gridX=((int)(gridX/9)*9);
			gridY=((int)(gridY/9)*9);
			
			updateValidGrids();
			Titles.comp.updateGridTitles();
		
	}
	
	public void SetGridFullView()
	{
		Titles.comp.SwitchOffAnswerTiles();
	}
	/// <summary>
	/// Enters the selected puzzle, paying first when it is locked or is an unstarted timed
	/// challenge. On success it builds the puzzle and starts the fade to puzzle mode; otherwise it
	/// raises a not-enough popup and stays on the map.
	/// </summary>
	public void SetPuzzleMode()
	{
		// Puzzle mode
		AndroidQuit.mapMode=false;
		
		// Ask about notifications once the first puzzle has been beaten
		if (PlayerProgress.GetAskedAboutNotifications()==0 && PlayerProgress.HasPlayerBeatenFirstPuzzle())
		{
			LocalNotifications.instance.RegisterForNotifications();
			PlayerProgress.SetAskedAboutNotifications();
		}
				
		// Update titles...
		Titles.comp.SetupTitleOfPuzzle();

		bool isLocked=false;
		
		// validGrids[0] of -1 means no tile, which skips the lock test and builds directly.
		if (Grid.comp.validGrids[0]>-1)
		{
			isLocked=PlayerProgress.IsThisPuzzleLocked(Grid.comp.validGrids[0]);
			
			// If for any reason the player should have a timed challenge, set up that one as if it is a normal unlock paid puzzle
			if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0])==2)
			{
				isLocked=true;
			}

		}
		
		if (isLocked)
		{
			Example.comp.updateTimeFlag=false;

			// Try and pay for this puzzle... 
			int whichgrid=Grid.comp.validGrids[0];
			
			PlayerProgress.ClearPauseLockedFlags(whichgrid);
			
			int cost=TextDataCreator.comp.getTokenCost(whichgrid);
			
			bool canbuy=true;
			
			// An unstarted timed challenge costing over 50 is paid in coins; every other cost is
			// paid in tokens.
			if (PlayerProgress.GetStatusOfThisPuzzle(whichgrid)==2)
			{
				if (cost>50)
				{
					canbuy=false;	
				}
			}
			
			if (canbuy)
			{
				if (cost<=PlayerProgress.GetTokens())
				{
					PlayerProgress.SetTokens(PlayerProgress.GetTokens()-cost);
					
					// Open mini puzzle as well if appropriate (2)
					PlayerProgress.OpenMiniPuzzle(whichgrid);
					
					Tutorials.lessonStatus[(int)Tutorials.tutorialid.GRIDMAP_TIP]=1; // Never offer tutorial again
					Titles.comp.updateGridTitles();
		
					Example.comp.updateTimeFlag=true;
					
					MakeThePuzzle(validGrids[0]);
					
					// ... and set full puzzle mode - ie dismiss map view...
					ActuallySetPuzzleMode();
				}
				else
				{
					// Can't afford it, show token popup
					Popup.comp.doingPopup=true;
					Popup.comp.popupStatus=Popup.popupstatus.START;
					Popup.comp.popupID=Popup.popupid.NOT_ENOUGH_TOKENS;
					
					// Restores the map icons and makes the selected one visible, since it may have
					// been blinked off while its title box was shown.
					Grid.comp.SetMapModeIconTextures();
					FrontEnd.comp.puzzleMapIconSprites[comp.validGrids[0]].gameObject.SetActive(true);
				}
			}
			else
			{
				// Cost Coins
				if (cost<=PlayerProgress.GetCoins())
				{
					PlayerProgress.SetCoins(PlayerProgress.GetCoins()-cost);
					
					// Open mini puzzle as well if appropriate (2)
					PlayerProgress.OpenMiniPuzzle(whichgrid);
					
					Tutorials.lessonStatus[(int)Tutorials.tutorialid.GRIDMAP_TIP]=1; // Never offer tutorial again
					Titles.comp.updateGridTitles();
		
					Example.comp.updateTimeFlag=true;
	
					MakeThePuzzle(validGrids[0]);
	
					// ... and set full puzzle mode - ie dismiss map view...
					ActuallySetPuzzleMode();
				}
				else
				{
					// Can't afford it, show coins popup
					Popup.comp.doingPopup=true;
					Popup.comp.popupStatus=Popup.popupstatus.START;
					Popup.comp.popupID=Popup.popupid.NOT_ENOUGH_COINS;
					
					Grid.comp.SetMapModeIconTextures();
					FrontEnd.comp.puzzleMapIconSprites[comp.validGrids[0]].gameObject.SetActive(true);
				}
			}
		}
		else
		{
			MakeThePuzzle(validGrids[0]);
			
			ActuallySetPuzzleMode();
		}
	
	}
	/// <summary>
	/// Lays out the pieces for puzzlenum: solved and centred positions, neighbour indices, random
	/// rotations, scattered targets and saved board placements, then slices the texture into
	/// pieces.
	/// </summary>
	void MakeThePuzzle(int puzzlenum)
	{
			PlayerProgress.SetPausedPuzzleSizeAndRotation(puzzlenum);
		
			backgroundboardaimpos=backgroundboardpos=new Vector2(0f,0f);
			
			Info.comp.tophudonoffaim=0f;
			Info.comp.showallpieces=true;
			
			
			Info.comp.RevealButton.hiddenRecursive=false;
			Info.comp.ShuffleButton.hiddenRecursive=false;
			Info.comp.BackToMapButton.hiddenRecursive=false;
			
			Info.comp.ShowEdgesButton.hiddenRecursive=false;
			Info.comp.ShowAllButton.hiddenRecursive=false;
			Info.comp.ShowImageButton.hiddenRecursive=false;
			Info.comp.HideImageButton.hiddenRecursive=false;
			Info.comp.CloseButton.hiddenRecursive=false;
			Info.comp.ShowMenuButton.hiddenRecursive=false;
				
			Info.comp.AllowAllToggle=true;
			
			// A 2 by 2 puzzle disables the show-all toggle.
			if (jigsawsize==2)
			{
				Info.comp.AllowAllToggle=false;	
			}
			
			int OX=validGrids[0];

			float totalpieces=jigsawsize;
			float totalrows=jigsawsize;
	
			for (int gridy=0;gridy<totalrows;gridy++)
			{
				for (int gridx=0;gridx<totalpieces;gridx++)
				{
					Vector2 totalsize;
					totalsize.x=512;
					totalsize.y=512;
					
					float xhalfgrid=(totalsize.x/totalpieces)/2f;
					float yhalfgrid=(totalsize.y/totalrows)/2f;
			
					Vector2 gridmove;
					gridmove.x=0f-320+xhalfgrid+((totalsize.x/totalpieces)*gridx)+128f/(totalpieces-1f)*gridx;
					gridmove.y=0f-350+yhalfgrid+((totalsize.y/totalrows)*gridy)+128f/(totalrows-1f)*gridy;
	
					Vector2 sizea = totalsize;
	
					sizea.x=sizea.x/totalpieces;
					sizea.y=sizea.y/totalrows;
				
					jigsawpiece[gridx+gridy*10].xco=jigsawpiece[gridx+gridy*10].gotoxco=gridmove.x;
					jigsawpiece[gridx+gridy*10].yco=jigsawpiece[gridx+gridy*10].gotoyco=gridmove.y;
					// size is later used as the neighbour offset in the join tests and as the hit
					// box size for touches.
					jigsawpiece[gridx+gridy*10].size=sizea.x;
						
					// Rotation is 0, 90, 180 or 270 when rotation is on, and 0 otherwise.
					int rotation=TextDataCreator.GetIntRandomRange(0,4);
					if (rotationonoff==false)
					{
						rotation=0;
					}
					rotation*=90;
					jigsawpiece[gridx+gridy*10].rotation=jigsawpiece[gridx+gridy*10].gotorotation=rotation;
			
					jigsawpiece[gridx+gridy*10].lockedonboard=false;
			
					// Initial depth is index/10, so later pieces in the array sit further back;
					// all of them stay below 10, the depth of pieces on the board.
					jigsawpiece[gridx+gridy*10].zco=(gridx+gridy*10)/10f;
					
					Vector3 eulers;
			
					eulers.x=0f;
					eulers.y=0f;
					eulers.z=jigsawpiece[gridx+gridy*10].gotorotation;
			
					// Solved position on the 512-wide board: for n = 4, column 0 gets -258 + 64 =
					// -194 and column 3 gets 190. The centred position used after completion is
					// the same point raised by 130.
					gridmove.x=0f-258+xhalfgrid+((totalsize.x/totalpieces)*gridx);
					gridmove.y=0f-276+yhalfgrid+((totalsize.y/totalrows)*gridy);
				
					jigsawpiece[gridx+gridy*10].aimxco=gridmove.x;
					jigsawpiece[gridx+gridy*10].aimyco=gridmove.y;
				
					jigsawpiece[gridx+gridy*10].centeraimxco=gridmove.x;
					jigsawpiece[gridx+gridy*10].centeraimyco=gridmove.y+50f+130f-50f;
				
			
					jigsawpiece[gridx+gridy*10].lockedtopieceabove=false;
					jigsawpiece[gridx+gridy*10].lockedtopiecebelow=false;
					jigsawpiece[gridx+gridy*10].lockedtopieceleft=false;
					jigsawpiece[gridx+gridy*10].lockedtopieceright=false;
			
					// Neighbour indices are +10 above, -10 below, -1 left and +1 right, or -1 at
					// the border; the drop, join and completion code relies on these cached
					// values.
					jigsawpiece[gridx+gridy*10].pieceaboveindex=-1;
					jigsawpiece[gridx+gridy*10].piecebelowindex=-1;
					jigsawpiece[gridx+gridy*10].pieceleftindex=-1;
					jigsawpiece[gridx+gridy*10].piecerightindex=-1;
				
					// Cache these results...
					if (gridy!=(totalrows-1f))
					{
						jigsawpiece[gridx+gridy*10].pieceaboveindex=(gridx+(gridy*10)+10);
					}
					if (gridy!=0)
					{
						jigsawpiece[gridx+gridy*10].piecebelowindex=(gridx+(gridy*10)-10);
					}
					if (gridx!=0)
					{
						jigsawpiece[gridx+gridy*10].pieceleftindex=(gridx+(gridy*10)-1);
					}
					if (gridx!=(totalpieces-1f))
					{
						jigsawpiece[gridx+gridy*10].piecerightindex=(gridx+(gridy*10)+1);
					}
			
				}	
			}
			
			// Scatter pieces
			for (int loopy=0;loopy<jigsawsize;loopy++)
			{
				for (int loopx=0;loopx<jigsawsize;loopx++)
				{
					int num=loopx+(loopy*10);
					
					// Each piece picks one of four bands along the screen edges: bottom, top,
					// right or left.
					int loc=TextDataCreator.GetIntRandomRange(0,4);
					switch (loc)
					{
						case 0:
							jigsawpiece[num].xco=TextDataCreator.GetIntRandomRange(-300,300);
							jigsawpiece[num].yco=TextDataCreator.GetIntRandomRange(-50,50)-370;
							break;
						case 1:
							jigsawpiece[num].xco=TextDataCreator.GetIntRandomRange(-300,300);
							jigsawpiece[num].yco=TextDataCreator.GetIntRandomRange(-50,50)+320;
							break;
						case 2:
							jigsawpiece[num].xco=TextDataCreator.GetIntRandomRange(-50,50)+320;
							jigsawpiece[num].yco=TextDataCreator.GetIntRandomRange(-370,320);
							break;
						case 3:
							jigsawpiece[num].xco=TextDataCreator.GetIntRandomRange(-50,50)-320;
							jigsawpiece[num].yco=TextDataCreator.GetIntRandomRange(-370,320);
							break;
					}
					
					// The random spot becomes the target while the current position is set to the
					// solved one and the rotation to 0. After the hold, the pieces fly out from
					// the finished picture over 24 frames while turning to their goto rotation.
					jigsawpiece[num].gotoxco=jigsawpiece[num].xco;
					jigsawpiece[num].gotoyco=jigsawpiece[num].yco;
					jigsawpiece[num].xco=jigsawpiece[num].aimxco;
					jigsawpiece[num].yco=jigsawpiece[num].aimyco;
					jigsawpiece[num].rotation=0f;
					jigsawpiece[num].gotostepsremaining=24f;
				}
			}
			
			// Check for already in progress pieces and set to locked here, with correct rb / pause status
			int statusofpuzzle=PlayerProgress.GetStatusOfThisPuzzle(puzzlenum);
			if (statusofpuzzle==1 || statusofpuzzle==3)
			{
				for (int gridy=0;gridy<10;gridy++)
				{
					for (int gridx=0;gridx<10;gridx++)
					{
						int num=gridx+(gridy*10);
						if (PlayerProgress.GetLockedOnBoardState(puzzlenum,num)==true)
						{
							jigsawpiece[num].lockedonboard=true;
							// Placed pieces keep the solved position as their target, so the
							// scatter above does not move them.
							jigsawpiece[num].gotoxco=jigsawpiece[num].xco;
							jigsawpiece[num].gotoyco=jigsawpiece[num].yco;
							jigsawpiece[num].rotation=jigsawpiece[num].gotorotation=0f;
							jigsawpiece[num].zco=10f;
						}
					}
				}
			}
			
			// A two-second hold before the pieces scatter and before touches are accepted.
			holdatstart=2f;
			
			// The texture name is a column letter plus the 1-based row: puzzle 43 is row 2, column
			// 3, giving D3.
			int gridlv=OX/20;
			int gridcv=OX-(gridlv*20);
			char plv= (char)(gridcv+'A');
			string textureName = string.Empty + plv + (gridlv+1);
			CreatJigsawPieces(textureName);
	}
	
	/// <summary>
	/// Completes the switch to puzzle mode: starts the fade, unlocks the HUD, and moves the saved
	/// status on, so an unstarted puzzle (0) becomes 1 and an unstarted timed challenge (2) becomes
	/// 3.
	/// </summary>
	void ActuallySetPuzzleMode()
	{
		Sfx.instance.Play("zoom");
		
		viewModeAim=0f;
		Example.gameStatus=(int)(Example.MAINGAMEMODE.ONEPUZZLE);
		
		Info.comp.topTouchButtonsContainer.lockedRecursive=false;
		Info.comp.pauseButton.lockedRecursive=false;
		Info.comp.salepauseButton.lockedRecursive=false;
		
		// Pause buttons
		Info.comp.pauseButton.hiddenRecursive=false;
		Info.comp.salepauseButton.hiddenRecursive=true;

		Example.comp.updateTimeFlag=true;
		
		backgroundframe.hiddenRecursive=false;
		
		// The save slot is row*20 + column taken from gridY and gridX, the same index scheme as
		// validGrids[0].
		PlayerProgress.whichgridtosave=((((int)(gridY/9))*20)+(int)(gridX/9));
		int status=PlayerProgress.GetStatusOfThisPuzzle(PlayerProgress.whichgridtosave);
		// Status 2 becomes 3
		int statuspassed=status;
		if (status==2)
		{
			statuspassed=3;
		}
		// Status 0 becomes 1
		if (status==0)
		{
			statuspassed=1;
		}
		
		PlayerProgress.UpdateStatusOfThisPuzzle((int)Grid.comp.gridX/9,(int)Grid.comp.gridY/9,statuspassed);
	}
	
	/// <summary>
	/// Applies the vertical offset to the grid camera and the touch area. In map mode it then
	/// either fades or lays out the 400 map icons and both backgrounds, and blinks the selected
	/// icon while the title box is open.
	/// </summary>
	public void ScrollAroundGrid(NuiControlRenderer fontRenderer)
	{
		// GridBoxOffset is 66, or 84 when the scale factor is at most 1; the camera rect moves
		// down by offset/1024 of the screen.
		GridBoxOffset=66f;
		
		// Move the bottom bar up to match...
		// Offset
		if (Example.comp.orthosizescalefactor<=1.00001f)
		{
			GridBoxOffset+=18f;
		}
		
		Rect tempRect=Example.comp.BaseGridRect;
		
		tempRect.y=tempRect.y-(GridBoxOffset/1024f);
		((Component)Example.comp.gridFontRenderer.renderingCamera).GetComponent<Camera>().rect=tempRect;
		
		gridtouch.localPositionY=GridTouchBaseY-GridBoxOffset;
		
		
	
		if (viewMode!=0)
		{
			// Force default transformation so things don't get mucked about too much..
			Transform icontrans=SpriteExample.instance.MainAtlasSpriteToClone.transform.parent;
			icontrans.localScale=new Vector3(1f,1f,1f);
			icontrans.localPosition=new Vector3(		0f,		0f,		0f);
		
			float atx=0.725f;

			Color col=maplockedcol;
			col.a=viewMode;
			
			Color col2=mapopenedcol;
			col2.a=viewMode;
		
		 // 7	
			Color colloc7=Color.white;
			
			colloc7.r=0.475f*atx;
			colloc7.g=1f*atx;
			colloc7.b=1f*atx;
			colloc7.a=viewMode;
			
		 // 6	
			Color colloc6=Color.white;
			
			colloc6.r=0.475f*atx;
			colloc6.g=1f*atx;
			colloc6.b=0.475f*atx;
			colloc6.a=viewMode;
			
		 // 5	
			Color colloc5=Color.white;
			
			colloc5.r=1f*atx;
			colloc5.g=0.9f*atx;
			colloc5.b=0.475f*atx;
			colloc5.a=viewMode;
			
		// 4		
			Color colloc4=Color.white;
			
			colloc4.r=1f*atx;
			colloc4.g=0.575f*atx;
			colloc4.b=0.475f*atx;
			colloc4.a=viewMode;
			
		// 3		

			Color colloc3=Color.white;
			
			colloc3.r=1f*atx;
			colloc3.g=0.4f*atx;
			colloc3.b=0.35f*atx;
			colloc3.a=viewMode;
			
			atx=0.95f;


		// 0		
			Color colloc0=Color.white;
			
			colloc0.r=0.925f*atx;
			colloc0.g=1f*atx;
			colloc0.b=1f*atx;
			colloc0.a=viewMode;
			
		// 2		
			Color colloc1=Color.white;
			
			colloc1.r=0.925f*atx;
			colloc1.g=1f*atx;
			colloc1.b=0.925f*atx;
			colloc1.a=viewMode;
			
		// 1		
			Color colloc2=Color.white;
			
			colloc2.r=1f*atx;
			colloc2.g=1f*atx;
			colloc2.b=0.925f*atx;
			colloc2.a=viewMode;
			
		// 3		
			Color colloc00=Color.white;
			
			colloc00.r=1f*atx;
			colloc00.g=0.925f*atx;
			colloc00.b=0.925f*atx;
			colloc00.a=viewMode;
			
		// 4		
			Color colloc01=Color.white;
			
			colloc01.r=1f*atx;
			colloc01.g=0.85f*atx;
			colloc01.b=0.85f*atx;
			colloc01.a=viewMode;
			
			// zoomfactor is 1 unzoomed and 2.5 fully zoomed, so the icon pitch runs from 32.965 to
			// about 82.41.
			float zoomfactor=(1f+((mapzoomMode*1.5f)));
			
			// Distance between map icons at this zoom
			float step=zoomfactor*32.965f;

			float originaldistfromtopx=-314f;
			float originaldistbelowy=319.035f;

			// The origin shifts by half a base pitch per unit of zoom and then by the pan offsets.
			float distfromtopx=0f+originaldistfromtopx+(16.4825f * mapzoomMode);
			float distbelowy=0f+originaldistbelowy-(16.4825f * mapzoomMode);
			
			distfromtopx+=mapzoomModeXoffset;
			distbelowy+=mapzoomModeYoffset;
			
			Vector3 scaleit=new Vector3(zoomfactor,zoomfactor,zoomfactor);
			Vector3 localtouchpos=new Vector3(distfromtopx,distbelowy,0.0f);
			
			// While fading, or on the frame after a settled change, only the icon alphas are
			// updated; the layout pass runs once viewMode sits at 1. In both branches icons are
			// deactivated as soon as the aim is puzzle mode.
			if (viewMode!=1f || viewModeChangedFlag==true)
			{
				for (int loopx=0;loopx<400;loopx++)
				{
					SuSprite temp=FrontEnd.comp.puzzleMapIconSprites[loopx];
					Color tempcol=temp.color;
					tempcol.a=viewMode;
					temp.color=tempcol;
					temp.UpdateMeshColors();
					
					if (viewModeAim==0f)
					{
						temp.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				// Icons are laid out row by row from the top-left origin, with x rising by step
				// and y falling by step, each icon scaled by zoomfactor.
				for (int loopy=0;loopy<400;loopy+=20)
				{
					localtouchpos.x=distfromtopx;
					for (int loopx=0;loopx<20;loopx++)
					{
						SuSprite temp=FrontEnd.comp.puzzleMapIconSprites[loopx+loopy];
						temp.transform.localPosition=localtouchpos;
						temp.transform.localScale=scaleit;

						localtouchpos.x+=step;
						
						if (viewModeAim==0f)
						{
							temp.gameObject.SetActive(false);
						}
					}
					localtouchpos.y-=step;
				}

				float hscalef=0.64f; // Background texture (calculated in Photoshop from pixel sizes)
				// Both backgrounds centre on the middle of the 20 by 20 icon grid, 9.5 steps right
				// of and below the origin.
				float vscalef=(zoomfactor)*hscalef*0.57528f; // fudge factor so square fits top and bottom of hexagon size

				gridbackground.scale=new Vector2(vscalef,vscalef);

				gridbackground.localPositionX=distfromtopx+((step*19)/2f);
				gridbackground.localPositionY=distbelowy-((step*19)/2f);
				
				hscalef=(zoomfactor)*hscalef;
				hscalef*=4f;
				gridbackground2.scale=new Vector2(hscalef,hscalef);

				gridbackground2.localPositionX=distfromtopx+((step*19)/2f);
				gridbackground2.localPositionY=distbelowy-((step*19)/2f);
			}
			
			// Flash the selected grid icon while the titlebox is on screen
			int flash=((int)(Time.time*4f));
			flash=flash&1;
			
			int index=validGrids[0];
			if (Titles.comp.titleboxContainer.hidden==false)
			{
				if (validGrids[0]!=-1)
				{
					FrontEnd.comp.puzzleMapIconSprites[index].gameObject.SetActive((flash==1 ? true : false));
					
					// The blinking icon uses image 6 for a started or resumed puzzle (status 1 or
					// 3) and image 7 otherwise.
					int iconnum=7;
					if (PlayerProgress.GetStatusOfThisPuzzle(validGrids[0])==1)
					{
						iconnum=6;
					}
					if (PlayerProgress.GetStatusOfThisPuzzle(validGrids[0])==3)
					{
						iconnum=6;
					}
					
					FrontEnd.comp.puzzleMapIconSprites[index].minUV=FrontEnd.comp.puzzleMapIconSpritesminUV[iconnum];
					FrontEnd.comp.puzzleMapIconSprites[index].maxUV=FrontEnd.comp.puzzleMapIconSpritesmaxUV[iconnum];	
					
					FrontEnd.comp.puzzleMapIconSprites[index].UpdateMeshUVs();
				}
				
			}
		}
	}

	/// <summary>
	/// Sets the pan aims so the selected tile ends near the centre at the current zoom. Column and
	/// row are stretched by 20/19 so the last one maps to 20; column 19 fully zoomed gives x =
	/// -32.965*20*1.5 + 4 = -984.95.
	/// </summary>
	void calcidealmapzoomModeXandYoffset()
	{
		float zoomextra=mapzoomMode*1.5f;
		
		float xco=-314f+17.35f*zoomextra;
		float basexco=xco;
		
		// Pieces on top row/middle
		int middleonstrip=(validGrids[0]%20);
		float middlestrip=middleonstrip; // 0 to 19
		middlestrip=middlestrip*20f/19f;
		xco-=32.965f*middlestrip*zoomextra;
		xco-=basexco;
		
		xco+=(mapzoomMode*4f);
		mapzoomModeXoffsetAim=xco;
		
		float yco=319.035f-16.4825f*zoomextra;
		float baseyco=yco;
		
		// Pieces on far right column/middle column
		int column=(validGrids[0]/20);
		float middlecolumn=column;
		middlecolumn=middlecolumn*20f/19f;
		yco+=32.965f*middlecolumn*zoomextra;
		yco-=baseyco;
		
		yco-=(mapzoomMode*8f);
		
		mapzoomModeYoffsetAim=yco;
	}
	
	/// <summary>
	/// Restores the previous selection's icon first, hidden for an unstarted timed puzzle and shown
	/// otherwise, since ScrollAroundGrid may have blinked it off. It then recomputes the selected
	/// index from gridX and gridY and refreshes every icon.
	/// </summary>
	public void updateValidGrids()
	{
		// If valid grids currently not -1
		if (viewMode==1f)
		{
			if (validGrids[0]!=-1)
			{
				// Put icon at normal size from display on colection map
				int index=validGrids[0];
				int status=PlayerProgress.GetStatusOfThisPuzzle(index);
	
				if (status==2) // Timed puzzle that hadn't been started
				{
					FrontEnd.comp.puzzleMapIconSprites[index].gameObject.SetActive(false);
				}
				else
				{
					FrontEnd.comp.puzzleMapIconSprites[index].gameObject.SetActive(true);
				}

			}
		}
		
		int newgridx=((int)Grid.comp.gridX/9);
		int newgridy=((int)Grid.comp.gridY/9);
	
		// The index is row*20 + column: gridX 27 and gridY 45 give 5*20 + 3 = 103.
		validGrids[0]=((newgridy*20)+newgridx);
		
		// Now weve intialised this, set all icons graphics accordingly...
		SetMapModeIconTextures();
		
	}
	
	/// <summary>
	/// Per-frame fade work. It dims both grid backgrounds by viewMode, moves viewMode toward
	/// viewModeAim at 3 units a second, runs the arrival work for each mode, counts down the zoom
	/// hold, and eases the zoom and pan.
	/// </summary>
	public void DealWithToggleViewMode()
	{
		viewModeChangedFlag=false;

		Color griddycol=gridbackgroundcolour;
		griddycol.a=gridbackgroundcolour.a*viewMode;
		gridbackground.colour=griddycol;
		
		
		griddycol=gridbackgroundcolour2;
		griddycol.a=gridbackgroundcolour2.a*viewMode*(1f-mapzoomMode);
		gridbackground2.colour=griddycol;
		
		// Marks a settled change once the fade has reached its aim at a value different from the
		// last one recorded.
		if (viewMode==viewModeAim && oldviewMode!=viewMode)
		{
			oldviewMode=viewMode;
			viewModeChangedFlag=true;
		}
		
		if (viewMode>viewModeAim)
		{
			// Leaving a full map: shows the grid container and the picture behind it.
			if (viewMode==1f)
			{
				SetgridContainerHiddenRecursive(false);
				
				// Set Up puzzleBackgroundContainer Picture here
				FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = false;
			}
			
			// Each fade steps 3 per second, so a full fade takes about a third of a second.
			oldviewMode=viewMode;
			viewMode-=Time.deltaTime*3f;
			if (viewMode<viewModeAim)
			{
				viewMode=viewModeAim;
				
				viewModeChangedFlag=true;
				
				// On reaching puzzle mode the nav buttons may appear and the map container is
				// hidden.
				startNavButtons(false);

				FrontEnd.comp.SetpuzzleMapContainerHiddenRecursive(true);
			}
			
			
			
		}
		else if (viewMode<viewModeAim)
		{	
			// Leaving puzzle mode: shows the map with fresh icons and holds touches for two
			// seconds.
			if (viewMode==0f)
			{
				FrontEnd.comp.SetpuzzleMapContainerHiddenRecursive(false);
				
				SetMapModeIconTextures();
		
				holdatstart=2f;
			}
			
			oldviewMode=viewMode;
			viewMode+=Time.deltaTime*3f;
			
			if (viewMode>viewModeAim)
			{
				oldviewMode=viewMode;
				viewMode=viewModeAim;
				
				viewModeChangedFlag=true;

				// On reaching map mode the grid container is hidden, which also destroys the
				// jigsaw pieces.
				SetgridContainerHiddenRecursive(true);
				
				comp.navButtonsContainer.hiddenRecursive=true;
			
				// Only show adverts when not in puzzle mode
	
				DealWithRateThisApp();
				
				// An interstitial is considered only with adverts enabled, no rate prompt just
				// shown and more than one section started.
				if (PlayerProgress.GetNoAdverts()==0 && rateThisAppFlag==false && PlayerProgress.GetNumberOfSectionsStarted()>1)
				{
					if (suppressChartboostThisTime==false)
					{
						// Can show interstitial now?
						if (InterstitialCascade.instance.IsAnInterstitialAdAvailable())
						{
							ChartBoostAssistant.instance.NewShowInterstitial();
						}
					}
					else
					{
						suppressChartboostThisTime=false;
					}
				}
				suppressChartboostThisTime=false;
			}
		}
		
		// The zoom hold counts down only while no title box is shown; when it reaches zero the map
		// zooms out.
		if (mapzoomModeTimer>0f && Titles.comp.titleboxContainer.hidden==true)
		{
			mapzoomModeTimer-=Time.deltaTime;
			if (mapzoomModeTimer<=0f)
			{
				mapzoomModeTimer=0;
				mapzoomModeAim=0f;
			}
		}
		
		bool flag=false;
		
		// Zoom eases at 3 units a second, and each step re-centres the pan aims on the selected
		// tile.
		if (mapzoomMode>mapzoomModeAim)
		{
			// Don't show redo a puzzle tool unless unzooming...
			toolTokenFlag=false;
			mapzoomMode-=Time.deltaTime*3f;
			if (mapzoomMode<mapzoomModeAim)
			{
				mapzoomMode=mapzoomModeAim;
			}
	
			calcidealmapzoomModeXandYoffset();
		}
		
		if (mapzoomMode<mapzoomModeAim)
		{
			mapzoomMode+=Time.deltaTime*3f;
			if (mapzoomMode>mapzoomModeAim)
			{
				mapzoomMode=mapzoomModeAim;
				
				// toolTokenFlag turns on only when a zoom-in finishes, which lets Update show the
				// token tip.
				toolTokenFlag=true;
			}

			calcidealmapzoomModeXandYoffset();
		}
		
		// Move faster while the mapzoom mode is changing...
		float movefactor=1000f;
		
		// At 50000 units a second the offsets effectively jump while the zoom changes, keeping the
		// selected tile centred; otherwise they glide at 1000.
		if (mapzoomMode!=mapzoomModeAim)
		{
			movefactor=50000f;
		}
		
		if (mapzoomModeXoffset<mapzoomModeXoffsetAim)
		{
			mapzoomModeXoffset+=Time.deltaTime*movefactor;
			if (mapzoomModeXoffset>mapzoomModeXoffsetAim)
			{
				mapzoomModeXoffset=mapzoomModeXoffsetAim;
			}
			
		}
		if (mapzoomModeXoffset>mapzoomModeXoffsetAim)
		{
			mapzoomModeXoffset-=Time.deltaTime*movefactor;
			if (mapzoomModeXoffset<mapzoomModeXoffsetAim)
			{
				mapzoomModeXoffset=mapzoomModeXoffsetAim;
			}
		}
		
		if (mapzoomModeYoffset<mapzoomModeYoffsetAim)
		{
			mapzoomModeYoffset+=Time.deltaTime*movefactor;
			if (mapzoomModeYoffset>mapzoomModeYoffsetAim)
			{
				mapzoomModeYoffset=mapzoomModeYoffsetAim;
			}
			
		}
		if (mapzoomModeYoffset>mapzoomModeYoffsetAim)
		{
			mapzoomModeYoffset-=Time.deltaTime*movefactor;
			if (mapzoomModeYoffset<mapzoomModeYoffsetAim)
			{
				mapzoomModeYoffset=mapzoomModeYoffsetAim;
			}
		}
		
	}
	
	public void seeIfShouldOfferTT()
	{

	}
	
	/// <summary>
	/// Sets the current, previous and aimed view mode directly, with no fade.
	/// </summary>
	public void setViewMode(float mode, float modeaim)
	{
		oldviewMode=mode;
		viewMode=mode;
		viewModeAim=modeaim;
	}
	
	/// <summary>
	/// Shows the nav buttons once the first new puzzles are open, and hides and disables the reset
	/// button again unless config enables it.
	/// </summary>
	public void startNavButtons(bool forceit)
	{
		if (PlayerProgress.AreFirstNewPuzzlesOpen())
		{
			comp.navButtonsContainer.hiddenRecursive=false;
			
			// Server controlled setting this may not be there...
			if (Supersonic.ConfigHandler.GetInt("ResetAvailable")!=1)
			{
				comp.resetButton.hiddenRecursive=comp.resetButton.disabled=true;
			}
		}
	}
	
	/// <summary>
	/// Hiding the grid container also destroys the pieces; showing it does not rebuild them, which
	/// MakeThePuzzle does.
	/// </summary>
	public void SetgridContainerHiddenRecursive(bool flag)
	{
		gridContainer.hiddenRecursive=flag;
		if (flag)
		{
			DestroyJigsawPieces();
		}
	}
	
	/// <summary>
	/// Picks each map icon's image from its state. Locked tiles show images 1 to 4 by default piece
	/// count (4-5, 6-7, 8-9, 10 and up), or 0 for fewer pieces. Open tiles show image 6 for status
	/// 1 or 3; status 2 hides the icon and sets image 7; any other status shows image 5.
	/// </summary>
	public void SetMapModeIconTextures()
	{
		for (int loopy=0;loopy<20;loopy++)
		{
			for (int loopx=0;loopx<20;loopx++)
			{
				int sprnameid=loopx+(loopy*20);	

				
				SuSprite airhomer=FrontEnd.comp.puzzleMapIconSprites[sprnameid];
				
				int tempiconnum=0;
				
				int totalNumPieces=TextDataCreator.comp.getDefaultNumPieces(sprnameid);
				if (PlayerProgress.IsThisPuzzleLocked(sprnameid))
				{
					if (totalNumPieces==4 || totalNumPieces==5)
					{
						tempiconnum=1;
					}
					if (totalNumPieces==6 || totalNumPieces==7)
					{
						tempiconnum=2;
					}
					if (totalNumPieces==8 || totalNumPieces==9)
					{
						tempiconnum=3;
					}
					if (totalNumPieces>=10)
					{
						tempiconnum=4;
					}
				}
				else
				{
					// Flash only certain sprites
					bool flashme=false;
	
				 	tempiconnum=PlayerProgress.GetStatusOfThisPuzzle(sprnameid)+1;

					// The checks run in order, so status 2 gives 3, becomes 4, and the next check
					// turns that into 7 with the icon hidden.
					if (tempiconnum==2 || tempiconnum==4)
					{
						tempiconnum=6;
						flashme=true;
					}
					if (tempiconnum==3)
					{
						tempiconnum=4;
						flashme=true;
					}
					

					if (tempiconnum==4)
					{
						((Component)airhomer).gameObject.SetActive(false);
						flashme=true;
						tempiconnum=7;
					}

					if (flashme==false)
					{
						tempiconnum=5;
					}

				}
				airhomer.minUV=FrontEnd.comp.puzzleMapIconSpritesminUV[tempiconnum];
				airhomer.maxUV=FrontEnd.comp.puzzleMapIconSpritesmaxUV[tempiconnum];
				
				airhomer.UpdateMeshUVs();
				
			}
		}
	}

	/// <summary>
	/// Shows the rate prompt when it is not turned off, at least three sections are complete and
	/// the stored timer has passed. It then sets the timer to now plus the configured number of
	/// seconds.
	/// </summary>
	void DealWithRateThisApp()
	{
		rateThisAppFlag = false;
		
		if ((!PlayerProgress.GetNoMoreRateThisApp()) && 
			(PlayerProgress.GetNumberOfSectionsCompleted() >= 3) &&
			(Time.time > PlayerProgress.ratethisapptimer))
		{
			RateThisApp.instance.RateNow();
			rateThisAppFlag = true;
			
			// Set the timer so the store doesn't pop up again for a while
			int time = Supersonic.ConfigHandler.GetInt("timeBetweenRateThisAppPopUps");
			PlayerProgress.ratethisapptimer = (int)(Time.time + time);
		}
	}
		
	/// <summary>
	/// Moves a piece and, through its joins, its whole group by x, y. beenmovedflag stops any piece
	/// moving twice, so ClearMoveFlags must run before each new move. snap places the pieces at
	/// once; otherwise the move eases over 4 frames. -1 and pieces on the board are ignored.
	/// </summary>
	void MoveAJigsawPiece(int piece,float x, float y, bool snap)
	{
		if (piece==-1)
		{
			return;
		}
		
		if (jigsawpiece[piece].lockedonboard)
		{
			return;
		}
		
		if (jigsawpiece[piece].beenmovedflag==false)
		{
			jigsawpiece[piece].gotoxco+=x;
			jigsawpiece[piece].gotoyco+=y;
			jigsawpiece[piece].gotostepsremaining=4f;
			
			if (snap)
			{
				jigsawpiece[piece].xco=jigsawpiece[piece].gotoxco;
				jigsawpiece[piece].yco=jigsawpiece[piece].gotoyco;
				jigsawpiece[piece].gotostepsremaining=0f;
			}

			jigsawpiece[piece].beenmovedflag=true;

			// Do maintenance on all connected pieces...
			if (jigsawpiece[piece].lockedtopieceabove==true) MoveAJigsawPiece(jigsawpiece[piece].pieceaboveindex,x,y,snap);
			if (jigsawpiece[piece].lockedtopiecebelow==true) MoveAJigsawPiece(jigsawpiece[piece].piecebelowindex,x,y,snap);
			if (jigsawpiece[piece].lockedtopieceleft==true) MoveAJigsawPiece(jigsawpiece[piece].pieceleftindex,x,y,snap);
			if (jigsawpiece[piece].lockedtopieceright==true) MoveAJigsawPiece(jigsawpiece[piece].piecerightindex,x,y,snap);
		}
	}
	
	/// <summary>
	/// Sends the piece and every joined piece to their solved places over 4 frames, marks them as
	/// on the board, pushes them back to depth 10 and reports each to quests. The lockedonboard
	/// test ends the recursion at pieces already placed.
	/// </summary>
	void LockAPieceOnTheBoard(int piece)
	{
	
		if (jigsawpiece[piece].lockedonboard==false)
		{
			// Set correct rotation for piece
			jigsawpiece[piece].gotoxco=jigsawpiece[piece].aimxco;
			jigsawpiece[piece].gotoyco=jigsawpiece[piece].aimyco;
			jigsawpiece[piece].gotorotation=0f;
			
			jigsawpiece[piece].gotostepsremaining=4f;
					
			jigsawpiece[piece].lockedonboard=true;
					
			(jigsawpiece[piece].pc).gameObject.SetActive(true);
					
			// Move to correct z position
			jigsawpiece[piece].zco=10f;

			// Awards Quests go here...
			Quests.comp.DealWithQuestsAfterPiecePlaced(IsPieceAnEdge(piece));

			// Do maintenance on all connected pieces...
			if (jigsawpiece[piece].lockedtopieceabove==true) LockAPieceOnTheBoard(jigsawpiece[piece].pieceaboveindex);
			if (jigsawpiece[piece].lockedtopiecebelow==true) LockAPieceOnTheBoard(jigsawpiece[piece].piecebelowindex);
			if (jigsawpiece[piece].lockedtopieceleft==true) LockAPieceOnTheBoard(jigsawpiece[piece].pieceleftindex);
			if (jigsawpiece[piece].lockedtopieceright==true) LockAPieceOnTheBoard(jigsawpiece[piece].piecerightindex);
			
		}
	}
	
	/// <summary>
	/// Joins piece to its neighbour above: shifts its group by the offset that aligns the two, sets
	/// the join on both sides and drops the neighbour too. Nothing happens while either piece is
	/// still easing, or if piece was already moved in this pass.
	/// </summary>
	void LockThisPieceToPieceAboveAndAjust(int piece,float xmove, float ymove)
	{
		
		// Don't allow piece to be dropped if it is between movements..
		if (jigsawpiece[piece].gotostepsremaining!=0f)
		{
			return;
		}
		
		// Don't allow this move unless the target piece is also static
		if (jigsawpiece[jigsawpiece[piece].pieceaboveindex].gotostepsremaining!=0f)
		{
			return;
		}
		
		if (jigsawpiece[piece].beenmovedflag==false)
		{
			// Only call this if actually moving a piece - could be mega wasteful...
			if (xmove!=0 || ymove!=0)
			{
				ClearMoveFlags();
				
				// Clears the pass flags of every piece so the whole group can be shifted.
				MoveAJigsawPiece(piece,xmove,ymove,false);
			}

			jigsawpiece[piece].lockedtopieceabove=true;
		
			DropAPiece(jigsawpiece[piece].pieceaboveindex); // Drop other piece as well..
		
			jigsawpiece[jigsawpiece[piece].pieceaboveindex].lockedtopiecebelow=true;
		}
	}
	
	/// <summary>
	/// Same join as for the neighbour above, here for the neighbour below.
	/// </summary>
	void LockThisPieceToPieceBelowAndAjust(int piece, float xmove, float ymove)
	{
		// Don't allow piece to be dropped if it is between movements..
		if (jigsawpiece[piece].gotostepsremaining!=0f)
		{
			return;
		}
		
		// Don't allow this move unless the target piece is also static
		if (jigsawpiece[jigsawpiece[piece].piecebelowindex].gotostepsremaining!=0f)
		{
			return;
		}

		if (jigsawpiece[piece].beenmovedflag==false)
		{
			
			// Only call this if actually moving a piece - could be mega wasteful...
			if (xmove!=0 || ymove!=0)
			{
				ClearMoveFlags();
				
				MoveAJigsawPiece(piece,xmove,ymove,false);
			}
			jigsawpiece[piece].lockedtopiecebelow=true;
		
			DropAPiece(jigsawpiece[piece].piecebelowindex); // Drop other piece as well..
		
			jigsawpiece[jigsawpiece[piece].piecebelowindex].lockedtopieceabove=true;
		}
		
	}
	
	/// <summary>
	/// Same join as for the neighbour above, here for the neighbour to the left.
	/// </summary>
	void LockThisPieceToPieceToTheLeftAndAjust(int piece, float xmove, float ymove)
	{
		// Don't allow piece to be dropped if it is between movements..
		if (jigsawpiece[piece].gotostepsremaining!=0f)
		{
			return;
		}
		
		// Don't allow this move unless the target piece is also static
		if (jigsawpiece[jigsawpiece[piece].pieceleftindex].gotostepsremaining!=0f)
		{
			return;
		}

		if (jigsawpiece[piece].beenmovedflag==false)
		{
			// Only call this if actually moving a piece - could be mega wasteful...
			if (xmove!=0 || ymove!=0)
			{
				ClearMoveFlags();
				
				MoveAJigsawPiece(piece,xmove,ymove,false);
			}

			jigsawpiece[piece].lockedtopieceleft=true;
		
			DropAPiece(jigsawpiece[piece].pieceleftindex); // Drop other piece as well..
		
			jigsawpiece[jigsawpiece[piece].pieceleftindex].lockedtopieceright=true;
			
		}
	}
	
	/// <summary>
	/// Same join as for the neighbour above, here for the neighbour to the right.
	/// </summary>
	void LockThisPieceToPieceToTheRightAndAjust(int piece, float xmove, float ymove)
	{
		
		// Don't allow piece to be dropped if it is between movements..
		if (jigsawpiece[piece].gotostepsremaining!=0f)
		{
			return;
		}
		
		// Don't allow this move unless the target piece is also static
		if (jigsawpiece[jigsawpiece[piece].piecerightindex].gotostepsremaining!=0f)
		{
			return;
		}

		if (jigsawpiece[piece].beenmovedflag==false)
		{
			// Only call this if actually moving a piece - could be mega wasteful...
			if (xmove!=0 || ymove!=0)
			{
				ClearMoveFlags();
				
				MoveAJigsawPiece(piece,xmove,ymove,false);
			}

			jigsawpiece[piece].lockedtopieceright=true;
		
			DropAPiece(jigsawpiece[piece].piecerightindex); // Drop other piece as well..
		
			jigsawpiece[jigsawpiece[piece].piecerightindex].lockedtopieceleft=true;
		}
	}
	
	/// <summary>
	/// Runs the join test toward each side that has a neighbour and is not yet joined.
	/// </summary>
	void TestsForLocked(int piece)
	{
		if (jigsawpiece[piece].lockedtopieceabove==false && jigsawpiece[piece].pieceaboveindex!=-1)
		{
			TestForPieceAbove(piece);
		}
			
		if (jigsawpiece[piece].lockedtopiecebelow==false && jigsawpiece[piece].piecebelowindex!=-1)
		{
			TestForPieceBelow(piece);
		}
			
		if (jigsawpiece[piece].lockedtopieceleft==false && jigsawpiece[piece].pieceleftindex!=-1)
		{
			TestForPieceToLeft(piece);
		}
		
		if (jigsawpiece[piece].lockedtopieceright==false && jigsawpiece[piece].piecerightindex!=-1)
		{
			TestForPieceToRight(piece);
		}
	}
	
	/// <summary>
	/// Drops a piece that is in the current drop list and not yet handled in this pass. It tests
	/// for joins, recurses through joined neighbours, then places the piece on the board if it is
	/// unrotated and within the snap size of its solved spot.
	/// </summary>
	void DropAPiece(int piece)
	{
		// Set snap boundary size
		float SNAPBOUNDARYSIZE=FindSnapBoundarySize();
	
		if (jigsawpiece[piece].inoriginaldroplist==false)
		{
			return;
		}
	
		if (jigsawpiece[piece].beenmovedflag==true)
		{
			return;
		}
		
		TestsForLocked(piece);
		
		jigsawpiece[piece].beenmovedflag=true;
		
		// Handle detection of locked pieces here, only drop pieces that are not moved.
		if (jigsawpiece[piece].lockedtopieceabove==true && jigsawpiece[jigsawpiece[piece].pieceaboveindex].beenmovedflag==false)
		{
			DropAPiece(jigsawpiece[piece].pieceaboveindex);
		}
		if (jigsawpiece[piece].lockedtopiecebelow==true && jigsawpiece[jigsawpiece[piece].piecebelowindex].beenmovedflag==false)
		{
			DropAPiece(jigsawpiece[piece].piecebelowindex);
		}
		if (jigsawpiece[piece].lockedtopieceleft==true && jigsawpiece[jigsawpiece[piece].pieceleftindex].beenmovedflag==false)
		{
			DropAPiece(jigsawpiece[piece].pieceleftindex);
		}
		if (jigsawpiece[piece].lockedtopieceright==true && jigsawpiece[jigsawpiece[piece].piecerightindex].beenmovedflag==false)
		{
			DropAPiece(jigsawpiece[piece].piecerightindex);
		}
		
		// Test against resting position.
		// This dictates the distance below which a piece will be snapped to its resting position...
		if (jigsawpiece[piece].rotation==0f)
		{
			float xd=jigsawpiece[piece].xco-jigsawpiece[piece].aimxco;
			float yd=jigsawpiece[piece].yco-jigsawpiece[piece].aimyco;
			
			// For jigsawsize 4 the snap size is 28, so a piece 20 left of and 10 below its solved
			// spot is placed, while one 30 off on either axis is not.
			if (xd>-SNAPBOUNDARYSIZE && xd<SNAPBOUNDARYSIZE && yd>-SNAPBOUNDARYSIZE && yd<SNAPBOUNDARYSIZE)
			{
				LockAPieceOnTheBoard(piece);
			}
			
		}
	}
		
		/// <summary>
		/// Checks whether piece sits beside its right neighbour in the layout their shared goto
		/// rotation implies and, if so, joins them. At rotation 0 the neighbour is expected size
		/// units to the right; at 90, 180 and 270 that offset turns with the pieces.
		/// </summary>
		void TestForPieceToRight(int piece)
		{
		// Set snap boundary size
		float SNAPBOUNDARYSIZE=FindSnapBoundarySize();

		
		// Don't allow piece to lock on to this group if its not in a rotation linked to that groups rotation
		float empty=jigsawpiece[piece].size;
		// quarter is half the size; the first test below works out to lockyd lying within the snap
		// size of minus size.
		float quarter=empty/2f;
		if (jigsawpiece[piece].gotorotation!=jigsawpiece[jigsawpiece[piece].piecerightindex].gotorotation)
		{
			return;
		}
		
		lockxd=jigsawpiece[piece].xco-jigsawpiece[jigsawpiece[piece].piecerightindex].xco;
		lockyd=jigsawpiece[piece].yco-jigsawpiece[jigsawpiece[piece].piecerightindex].yco;
			
		//Rotation compatible...
			if (jigsawpiece[piece].gotorotation==90f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE && ((0-(lockyd+quarter))-SNAPBOUNDARYSIZE)<quarter && ((0-(lockyd+quarter))+SNAPBOUNDARYSIZE)>=quarter)
				{
					LockThisPieceToPieceToTheRightAndAjust(piece,-lockxd,0-(lockyd+empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==0f)
			{
				// Worked case at rotation 0 with size 64 and snap 28: a piece 60 left of and 3
				// above its neighbour has lockxd -60 and lockyd 3. Since -60 + 64 = 4 is inside
				// the snap size, the group moves by -4, -3 and ends exactly 64 to the left.
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd+empty<SNAPBOUNDARYSIZE && lockxd+empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceToTheRightAndAjust(piece,0-(lockxd+empty),-lockyd);
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==270f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE && lockyd-empty<SNAPBOUNDARYSIZE && lockyd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceToTheRightAndAjust(piece,-lockxd,0-(lockyd-empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==180f)
			{
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd-empty<SNAPBOUNDARYSIZE && lockxd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceToTheRightAndAjust(piece,0-(lockxd-empty),-lockyd);
					return;
				}
			}
	}
	
	/// <summary>
	/// Left-neighbour version of the same test; at each rotation it expects the opposite offset to
	/// the right-neighbour case.
	/// </summary>
	void TestForPieceToLeft(int piece)
	{
		// Set snap boundary size
		float SNAPBOUNDARYSIZE=FindSnapBoundarySize();
		
		float empty=jigsawpiece[piece].size;
		float quarter=empty/2f;

		// Don't allow piece to lock on to this group if its not in a rotation linked to that groups rotation
		if (jigsawpiece[piece].gotorotation!=jigsawpiece[jigsawpiece[piece].pieceleftindex].gotorotation)
		{
			return;
		}
		
		lockxd=jigsawpiece[piece].xco-jigsawpiece[jigsawpiece[piece].pieceleftindex].xco;
		lockyd=jigsawpiece[piece].yco-jigsawpiece[jigsawpiece[piece].pieceleftindex].yco;
		//Rotation compatible...
			if (jigsawpiece[piece].gotorotation==270f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE
					&& ((0-(lockyd+quarter))-SNAPBOUNDARYSIZE)<quarter && ((0-(lockyd+quarter))+SNAPBOUNDARYSIZE)>=quarter)
				{
					LockThisPieceToPieceToTheLeftAndAjust(piece,-lockxd,0-(lockyd+empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==180f)
			{
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd+empty<SNAPBOUNDARYSIZE && lockxd+empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceToTheLeftAndAjust(piece,0-(lockxd+empty),-lockyd);
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==90f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE && lockyd-empty<SNAPBOUNDARYSIZE && lockyd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceToTheLeftAndAjust(piece,-lockxd,0-(lockyd-empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==0f)
			{
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd-empty<SNAPBOUNDARYSIZE && lockxd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceToTheLeftAndAjust(piece,0-(lockxd-empty),-lockyd);
					return;
				}
			}
		
	}
	
	/// <summary>
	/// Below-neighbour test: at rotation 0 the neighbour below is expected size units lower, so
	/// lockyd must be about +size; the other rotations turn this offset.
	/// </summary>
	void TestForPieceBelow(int piece)
	{
		// Set snap boundary size
		float SNAPBOUNDARYSIZE=FindSnapBoundarySize();
		
		float empty=jigsawpiece[piece].size;
		float quarter=empty/2f;

		// Don't allow piece to lock on to this group if its not in a rotation linked to that groups rotation
		if (jigsawpiece[piece].gotorotation!=jigsawpiece[jigsawpiece[piece].piecebelowindex].gotorotation)
		{
			return;
		}
			
		lockxd=jigsawpiece[piece].xco-jigsawpiece[jigsawpiece[piece].piecebelowindex].xco;
		lockyd=jigsawpiece[piece].yco-jigsawpiece[jigsawpiece[piece].piecebelowindex].yco;
			//Rotation compatible...
			if (jigsawpiece[piece].gotorotation==180f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE
					&& ((0-(lockyd+quarter))-SNAPBOUNDARYSIZE)<quarter && ((0-(lockyd+quarter))+SNAPBOUNDARYSIZE)>=quarter)
				{
					LockThisPieceToPieceBelowAndAjust(piece,-lockxd,0-(lockyd+empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==90f)
			{
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd+empty<SNAPBOUNDARYSIZE && lockxd+empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceBelowAndAjust(piece,0-(lockxd+empty),-lockyd);
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==0f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE && lockyd-empty<SNAPBOUNDARYSIZE && lockyd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceBelowAndAjust(piece,-lockxd,0-(lockyd-empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==270f)
			{
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd-empty<SNAPBOUNDARYSIZE && lockxd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceBelowAndAjust(piece,0-(lockxd-empty),-lockyd);
					return;
				}
			}
	}
	/// <summary>
	/// Above-neighbour test: at rotation 0 the neighbour is size units higher, so lockyd must be
	/// about minus size.
	/// </summary>
	void TestForPieceAbove(int piece)
	{
		// Set snap boundary size
		float SNAPBOUNDARYSIZE=FindSnapBoundarySize();
		
		float empty=jigsawpiece[piece].size;
		float quarter=empty/2f;

		// Don't allow piece to lock on to this group if its not in a rotation linked to that groups rotation
		if (jigsawpiece[piece].gotorotation!=jigsawpiece[jigsawpiece[piece].pieceaboveindex].gotorotation)
		{
			return;
		}
			
		lockxd=jigsawpiece[piece].xco-jigsawpiece[jigsawpiece[piece].pieceaboveindex].xco;
		lockyd=jigsawpiece[piece].yco-jigsawpiece[jigsawpiece[piece].pieceaboveindex].yco;
			
			if (jigsawpiece[piece].gotorotation==0f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE
					&& ((0-(lockyd+quarter))-SNAPBOUNDARYSIZE)<quarter && ((0-(lockyd+quarter))+SNAPBOUNDARYSIZE)>=quarter)
				{
					LockThisPieceToPieceAboveAndAjust(piece,-lockxd,0-(lockyd+empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==270f)
			{
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd+empty<SNAPBOUNDARYSIZE && lockxd+empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceAboveAndAjust(piece,0-(lockxd+empty),-lockyd);
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==180f)
			{
				if (lockxd>-SNAPBOUNDARYSIZE && lockxd<SNAPBOUNDARYSIZE && lockyd-empty<SNAPBOUNDARYSIZE && lockyd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceAboveAndAjust(piece,-lockxd,0-(lockyd-empty));
					return;
				}
			}
		
			if (jigsawpiece[piece].gotorotation==90f)
			{
				if (lockyd>-SNAPBOUNDARYSIZE && lockyd<SNAPBOUNDARYSIZE && lockxd-empty<SNAPBOUNDARYSIZE && lockxd-empty>-SNAPBOUNDARYSIZE)
				{
					LockThisPieceToPieceAboveAndAjust(piece,0-(lockxd-empty),-lockyd);
					return;
				}
			}
	}
	
	
	/// <summary>
	/// The snap size is 36 - 2*jigsawsize: 32 for a 2 by 2 puzzle and 16 for 10 by 10, so larger
	/// puzzles need more precise drops.
	/// </summary>
	float FindSnapBoundarySize()
	{
		// Set snap boundary size depending on the grid size
		float SNAPBOUNDARYSIZE=32f;

		int gridsize=jigsawsize;
		SNAPBOUNDARYSIZE=36-(gridsize*2);
		
		return SNAPBOUNDARYSIZE;
	}
	
	/// <summary>
	/// Clears the pass flags of the active n by n pieces only.
	/// </summary>
	void ClearMoveFlags()
	{
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				jigsawpiece[loopx+(loopy*10)].beenmovedflag=false;
			}
		}
	}
	
	/// <summary>
	/// Marks exactly the group joined to piece as the drop list. considered is also read by
	/// RotatePieces and PlaceAPiece to find that group.
	/// </summary>
	void MakeOriginalDropList(int piece)
	{
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				jigsawpiece[loopx+(loopy*10)].inoriginaldroplist=false;
				jigsawpiece[loopx+(loopy*10)].considered=false;
			}
		}
		
		MarkInOriginalDropListAndRecurse(piece);
	}
	
		/// <summary>
		/// Depth-first flood over the joins; considered stops revisits, since each join is stored
		/// on both pieces.
		/// </summary>
		void MarkInOriginalDropListAndRecurse(int piece)
		{
			if (jigsawpiece[piece].considered==true) return;
			
			jigsawpiece[piece].considered=true;
			jigsawpiece[piece].inoriginaldroplist=true;
		
			if (jigsawpiece[piece].lockedtopieceabove==true) MarkInOriginalDropListAndRecurse(jigsawpiece[piece].pieceaboveindex);
			if (jigsawpiece[piece].lockedtopiecebelow==true) MarkInOriginalDropListAndRecurse(jigsawpiece[piece].piecebelowindex);
			if (jigsawpiece[piece].lockedtopieceleft==true) MarkInOriginalDropListAndRecurse(jigsawpiece[piece].pieceleftindex);
			if (jigsawpiece[piece].lockedtopieceright==true) MarkInOriginalDropListAndRecurse(jigsawpiece[piece].piecerightindex);
			
		}
		
	/// <summary>
	/// Puzzle mode only. After the hold, each frame moves every piece 1/steps of its remaining
	/// distance, which gives even steps: 40 units over 4 frames is 10 a frame. It then eases the
	/// board, updates the full picture sprite and writes every piece's transform.
	/// </summary>
	void MovePiecesToGotoPlaces()
	{
		if (Example.newGameStatus == (int)Example.newGameStatusValues.OFF) {
			return;
		}
	
		if (viewMode==0f)
		{
			float cox,coy;
			float steps;
			
			if (holdatstart>0f)
			{
				holdatstart-=Time.deltaTime;
			}
			else
			{
				for (int loopy=0;loopy<jigsawsize;loopy++)
				{
					for (int loopx=0;loopx<jigsawsize;loopx++)
					{
						int num=loopx+(loopy*10);
						cox=jigsawpiece[num].gotoxco-jigsawpiece[num].xco;
						coy=jigsawpiece[num].gotoyco-jigsawpiece[num].yco;
						steps=jigsawpiece[num].gotostepsremaining;
						
						// steps is at least 1, so a piece with no steps left jumps straight to its
						// target.
						if (steps<1f) steps=1f;
						Vector2 gotoco;
						gotoco.x=cox;
						gotoco.y=coy;
						
						jigsawpiece[num].xco+=gotoco.x/steps;
						jigsawpiece[num].yco+=gotoco.y/steps;
						
							
						// Turns the short way: going from 0 to 270 gives 270, which becomes -90.
						cox=jigsawpiece[num].gotorotation-jigsawpiece[num].rotation;
						
						if (cox<0f)
						{
							cox+= 360f;
						}
						if (cox>180f)
						{
							cox=-(360f-cox);
						}
						
						jigsawpiece[num].rotation+=cox/steps;
						
						if (jigsawpiece[num].rotation>360f)
						{
							jigsawpiece[num].rotation-=360f;
						}
						if (jigsawpiece[num].rotation<0f)
						{
							jigsawpiece[num].rotation+=360f;
						}

						if (jigsawpiece[num].gotostepsremaining>0f)
						{
							jigsawpiece[num].gotostepsremaining--;
							// On the last step the piece lands exactly, clears its pass flag and
							// tests for joins. It is placed on the board if it ended exactly on
							// its solved spot, unrotated.
							if (jigsawpiece[num].gotostepsremaining<=0f)
							{
								jigsawpiece[num].gotostepsremaining=0f;
								jigsawpiece[num].xco=jigsawpiece[num].gotoxco;
								jigsawpiece[num].yco=jigsawpiece[num].gotoyco;
								jigsawpiece[num].rotation=jigsawpiece[num].gotorotation;
								
								jigsawpiece[num].beenmovedflag=false;
								
								// A piece could stop moving and already be locked.
								TestsForLocked(num);

								if (jigsawpiece[num].xco==jigsawpiece[num].aimxco && jigsawpiece[num].yco==jigsawpiece[num].aimyco && jigsawpiece[num].rotation==0f)
								{
									if (jigsawpiece[num].lockedonboard==false)
									{
										jigsawpiece[num].lockedonboard=true;
										
											(jigsawpiece[num].pc).gameObject.SetActive(true);
										
											// Move to correct z position
											jigsawpiece[num].zco=10f;
		
											Quests.comp.DealWithQuestsAfterPiecePlaced(IsPieceAnEdge(num));
							
									}
								}
							}
						}
					}
				}
			}

			
			// Need to do this once, not once per piece..
			cox=backgroundboardaimpos.x-backgroundboardpos.x;
			coy=backgroundboardaimpos.y-backgroundboardpos.y;
			steps=backgroundboardposgotostepsremaining;
						
			if (steps<1f) steps=1f;
			backgroundboardposgotostepsremaining--;
			if (backgroundboardposgotostepsremaining<0f)
			{
				backgroundboardposgotostepsremaining=0f;
			}
	
			Vector2 gotocobackgroundboardpos;
			gotocobackgroundboardpos.x=cox;
			gotocobackgroundboardpos.y=coy;
		
			backgroundboardpos.x+=gotocobackgroundboardpos.x/steps;
			backgroundboardpos.y+=gotocobackgroundboardpos.y/steps;
	
			background.localPosition = backgroundboardpos;	
				
			// Do full picture sprite movement here...
			Vector3 eulers2;
			
			eulers2.x=backgroundboardpos.x-1f;
			eulers2.y=backgroundboardpos.y+1f*50f;
			eulers2.z=fullpicspriteaimzco;
			
			// The picture stays grey until its alpha passes 0.9, which in this class only the
			// completion target of 1 reaches.
			Color col=Color.grey;
			if (fullpicspriteaimalpha>0.9f)
			{
				col=Color.white;
			}
			col.a=fullpicspriteaimalpha;
			
			fullpicsprite.color=col;
			fullpicsprite.UpdateMeshColors();
			
			fullpicsprite.transform.localPosition=eulers2;
			
			// Hide full screen shot after we've seen it?
			bool showptr=true;
			// The picture is hidden when it is not fully opaque and the hide-image button is
			// shown.
			if (fullpicspriteaimalpha!=1f && Info.comp.HideImageButton.hidden==false)
			{
				showptr=false;
			}
			fullpicsprite.gameObject.SetActive(showptr);

			for (int loopy=0;loopy<jigsawsize;loopy++)
			{
				for (int loopx=0;loopx<jigsawsize;loopx++)
				{
					
					int num=loopx+(loopy*10);
					
					jigsawpiece[num].pc.transform.SetPositionX(jigsawpiece[num].xco);
					jigsawpiece[num].pc.transform.SetPositionY(jigsawpiece[num].yco);
					jigsawpiece[num].pc.transform.SetPositionZ(jigsawpiece[num].zco);
					
					Vector3 eulers;
			
					eulers.x=0f;
					eulers.y=0f;
					eulers.z=jigsawpiece[num].rotation;
					
					// Resetting to identity before Rotate makes the angle absolute instead of
					// adding to last frame's rotation.
					jigsawpiece[num].pc.transform.rotation = Quaternion.identity;
					jigsawpiece[num].pc.transform.Rotate( eulers );
				}			
			}
		}
		
		
		}

	/// <summary>
	/// Turns a group by -90 degrees about the average of its targets: a piece at offset (10, 0)
	/// goes to (0, -10), and rotation 0 becomes 270. If a group member is on the board, that member
	/// is snapped to its solved place and nothing turns.
	/// </summary>
	void RotatePieces(int piece)
	{
	
		MakeOriginalDropList(piece);
	
		float xct=0f;
		float yct=0f;
		int countct=0;
		for (int loopx=0;loopx<jigsawsize;loopx++)
		{
			for (int loopy=0;loopy<jigsawsize;loopy++)
			{
				int fewt=loopx+(loopy*10);
				
				if (jigsawpiece[fewt].considered==true)
				{

 					if (jigsawpiece[fewt].lockedonboard==true)
 					{
 						jigsawpiece[fewt].gotoxco=jigsawpiece[fewt].xco=jigsawpiece[fewt].aimxco;
 						jigsawpiece[fewt].gotoyco=jigsawpiece[fewt].yco=jigsawpiece[fewt].aimyco;
 						jigsawpiece[fewt].gotorotation=jigsawpiece[fewt].rotation=0f;
 						return;
 					}
					
					xct+=jigsawpiece[fewt].gotoxco;
					yct+=jigsawpiece[fewt].gotoyco;
					countct++;
				}
			}
		}
		if (countct!=0)
		{
			xct/=countct;
			yct/=countct;
		}
			
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				int fewt=loopx+(loopy*10);
				if (jigsawpiece[fewt].considered==true)
				{
					float cox=jigsawpiece[fewt].gotoxco-xct;
					float coy=jigsawpiece[fewt].gotoyco-yct;
			
					jigsawpiece[fewt].gotoxco=coy+xct;
					jigsawpiece[fewt].gotoyco=0f-cox+yct;
		
					jigsawpiece[fewt].gotorotation-=90f;
					if (jigsawpiece[fewt].gotorotation<0f)
					{
						jigsawpiece[fewt].gotorotation+=360f;
					}
					
					jigsawpiece[fewt].gotostepsremaining=4f;
				}
			}
		}
	}
	/// <summary>
	/// In puzzle mode, once no piece is moving, it counts pieces on the board (lcount) and pieces
	/// that are on the board or joined on every existing side (tcount). When all n*n pieces pass,
	/// the targets move to the centred solved layout, and the solve is handled once unless a popup
	/// is showing.
	/// </summary>
	void CheckIfPuzzleComplete()
	{	
		if (Example.newGameStatus == (int)Example.newGameStatusValues.OFF) {
			return;
		}
	
		if (viewMode==0f)
		{
			int fls=jigsawsize * jigsawsize;
			int tcount=0;
			int lcount=0;
			
			for (int loopy=0;loopy<jigsawsize;loopy++)
			{
				for (int loopx=0;loopx<jigsawsize;loopx++)
				{
					int num=loopx+(loopy*10);
					int t=0;
					int gotit=0;
			
			
					// Any piece still easing postpones the whole check to a later frame.
					if (jigsawpiece[num].gotostepsremaining!=0f)
					{
						return;
					}
					
					if (jigsawpiece[num].lockedonboard==true)
					{
						lcount++;
					}
			
					if (jigsawpiece[num].pieceaboveindex!=-1)
					{
						gotit++;
						if (jigsawpiece[num].lockedtopieceabove==true)
						{
							t++;
						}
					}
					if (jigsawpiece[num].piecebelowindex!=-1)
					{
						gotit++;
						if (jigsawpiece[num].lockedtopiecebelow==true)
						{
							t++;
						}
					}
					if (jigsawpiece[num].pieceleftindex!=-1)
					{
						gotit++;
						if (jigsawpiece[num].lockedtopieceleft==true)
						{
							t++;
						}
					}
					if (jigsawpiece[num].piecerightindex!=-1)
					{
						gotit++;
						if (jigsawpiece[num].lockedtopieceright==true)
						{
							t++;
						}
					}
					
					// A piece with neighbours counts when every existing side is joined; t != 0
					// stops a piece with no neighbours from counting this way.
					if (gotit==t && t!=0) t=1; else t=0;
					
					if (jigsawpiece[num].lockedonboard==true)
					{
						t=1;
					}
					if (t==1)
					{
						tcount++;
					}
				}
			}
			
			// This shuffles them all to the middle.
			if (tcount==fls)
			{
				// While the section reward popup is showing, the centred layout sits 130 lower,
				// the board goes to 0 and the top HUD stays. Otherwise the board rises to 130, the
				// full picture becomes fully opaque and the top HUD is hidden.
				bool flag=true;
				if (Popup.comp.doingPopup && Popup.comp.popupID==Popup.popupid.SHOW_SECTION_REWARD)
				{
					flag=false;
				}
				
				// But only if not doing post solve rewards popup
				if (flag==true)
				{
				 	backgroundboardaimpos.x=0f;
		 			backgroundboardaimpos.y=130f;
		 			backgroundboardposgotostepsremaining=8f;
		 			
		 			fullpicspriteaimzco=0f;
		 			fullpicspriteaimalpha=1f;
		 
			
					for (int loopy=0;loopy<jigsawsize;loopy++)
					{
						for (int loopx=0;loopx<jigsawsize;loopx++)
						{
							Vector2 newaim;
							newaim.x=jigsawpiece[loopx+(loopy*10)].centeraimxco;
							newaim.y=jigsawpiece[loopx+(loopy*10)].centeraimyco;
							jigsawpiece[loopx+(loopy*10)].gotoxco=newaim.x;
							jigsawpiece[loopx+(loopy*10)].gotoyco=newaim.y;
							jigsawpiece[loopx+(loopy*10)].gotorotation=0f;
					
							jigsawpiece[loopx+(loopy*10)].gotostepsremaining=8f;
							
						}
					}
					Info.comp.tophudonoffaim=0f;
				}
				else
				{
				 	backgroundboardaimpos.x=0f;
		 			backgroundboardaimpos.y=0f;
		 			backgroundboardposgotostepsremaining=8f;
		 		
					for (int loopy=0;loopy<jigsawsize;loopy++)
					{
						for (int loopx=0;loopx<jigsawsize;loopx++)
						{
							Vector2 newaim;
							newaim.x=jigsawpiece[loopx+(loopy*10)].centeraimxco;
							newaim.y=jigsawpiece[loopx+(loopy*10)].centeraimyco-1f*130f;
							jigsawpiece[loopx+(loopy*10)].gotoxco=newaim.x;
							jigsawpiece[loopx+(loopy*10)].gotoyco=newaim.y;
							jigsawpiece[loopx+(loopy*10)].gotorotation=0f;
					
							jigsawpiece[loopx+(loopy*10)].gotostepsremaining=8f;
							
						}
					}
					Info.comp.tophudonoffaim=1f;
				}
			}
			

			
			if (lcount==fls || tcount==fls)
			{
				if (Popup.comp.doingPopup==false)
				{
					if (donesolvedflag==false)
					{
						Titles.comp.SolvePuzzle();
	
						donesolvedflag = true;
						
						// Fetch the solved picture so it can be shared
						int grdy = comp.validGrids[0]/20;
						int grdx = comp.validGrids[0]-(grdy*20);
						char grid_char = (char)(grdx + 'a');
						grdy++;
						string textureName = string.Empty + grid_char + grdy + ".png";
						FacebookWBCW.comp.solvedPuzzlePictureName = textureName;
						
						StartCoroutine(Twitter.comp.getPuzzleImageBytes("https://picture-host.example/images/" + FacebookWBCW.comp.solvedPuzzlePictureName));
					}
				}
			}
			else
			{
				donesolvedflag=false;
			}
		}
	}
	/// <summary>
	/// Hint: picks one piece not on the board, favouring border pieces, moves its whole group to
	/// the solved places over 8 frames and charges the reveal cost in coins.
	/// </summary>
	public void PlaceAPiece()
	{
	
	// Total number of random locations available
	// This heavily favours the edge pieces first, and then the inner area.
	int randomlocations=((jigsawsize-2)*4)+4;
	// The border holds 4n-4 pieces and the rest is (n-2)^2: for n = 4 that is 12 border and 4
	// inner entries.
	int maxlocations=((jigsawsize * jigsawsize)-randomlocations);
	
	int[] thesearray = new int[100];
	
	// Number of edges
	int index=0;
	// The array lists the top and bottom rows, then the left and right columns, then the inner
	// pieces, so border pieces fill the first 4n-4 slots.
	for (int loopx=0;loopx<jigsawsize;loopx++)
	{
		thesearray[index]=loopx;
		index++;
		thesearray[index]=loopx+((jigsawsize-1)*10);
		index++;
	}
	for (int loopy=1;loopy<jigsawsize-1;loopy++)
	{
		thesearray[index]=loopy*10;
		index++;
		thesearray[index]=(loopy*10)+jigsawsize-1;
		index++;
	}
	// Number of internal pieces
	for (int loopy=1;loopy<jigsawsize-1;loopy++)
	{
		for (int loopx=1;loopx<jigsawsize-1;loopx++)
		{
			int num=loopx+(loopy*10);
			
			thesearray[index]=num;
			index++;
		}
	}
	
	// Randomise the arrangement
	for (int looper=0;looper<20;looper++)
	{
		// Random swaps stay within each part, so every border piece comes before any inner piece
		// in the search below.
		int pos1=TextDataCreator.GetIntRandomRange(0,randomlocations);
		int pos2=TextDataCreator.GetIntRandomRange(0,randomlocations);
		
		int temp=thesearray[pos1];
		thesearray[pos1]=thesearray[pos2];
		thesearray[pos2]=temp;
	}
	
	// Randomise the inner pieces
	for (int looper=0;looper<40f;looper++)
	{
		int pos1=TextDataCreator.GetIntRandomRange(0,maxlocations)+randomlocations;
		int pos2=TextDataCreator.GetIntRandomRange(0,maxlocations)+randomlocations;
		
		int temp=thesearray[pos1];
		thesearray[pos1]=thesearray[pos2];
		thesearray[pos2]=temp;
	}
	
	// Now take first in random list not already locked on
	int whichpiece=-1;
	
	// The first unplaced entry wins; if every piece is placed, nothing is revealed and no coins
	// are spent.
	for (int looper=0;looper<jigsawsize * jigsawsize;looper++)
	{
		if (jigsawpiece[thesearray[looper]].lockedonboard==false)
		{
			whichpiece=thesearray[looper];
			break;
		}
	}
	
	// Give up if we can't see a suitable piece
	if (whichpiece==-1) return;
		
			MakeOriginalDropList(whichpiece);
	
			// Move all into correct position
			for (int loopy=0;loopy<jigsawsize;loopy++)
			{
				for (int loopx=0;loopx<jigsawsize;loopx++)
				{
					int num=loopx+(loopy*10);
					if (jigsawpiece[num].considered==true)
					{
						jigsawpiece[num].gotoxco=jigsawpiece[num].aimxco;
						jigsawpiece[num].gotoyco=jigsawpiece[num].aimyco;
						jigsawpiece[num].gotorotation=0f;
						jigsawpiece[num].gotostepsremaining=8f;
					}
				}
			}
			PlayerProgress.SpendCoins(PlayerProgress.getcostperreveal());
			Quests.comp.EventHappened(Quests.questType.USEAHINT);
	}
	
	/// <summary>
	/// Decodes the index as row = piece/10 and column = the remainder; the piece is an edge when
	/// either is 0 or n-1. For n = 8, piece 37 is column 7 and so an edge.
	/// </summary>
	bool IsPieceAnEdge(int piece)
	{
	 	int yco=(int)(piece/10);
		int xco=piece-(yco*10);
		if (xco==0)
		{
			return true;
		}
		else if (xco==jigsawsize-1)
		{
			return true;
		}
		else if (yco==0)
		{
			return true;
		}
		else if (yco==jigsawsize-1)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Slices the texture named texname into n by n pieces under a new JIGSAWPIECES object, with
	/// matching tab shapes on shared sides, plus a full picture sprite behind them.
	/// </summary>
	void CreatJigsawPieces(string texname)
	{
		PieceFactory pieceFactory = PieceFactory.instance;
		
		float jigSize = 512f;
		int gridSize = jigsawsize;
	
		Texture tex = Resources.Load<Texture>("Textures/" + texname);
		
		jp = new GameObject("JIGSAWPIECES");
		jp.transform.parent=gameObject.transform;
		
		Transform containerTransform = jp.transform;

		containerTransform.SetPositionX(0.0f );
		containerTransform.SetPositionY(0.0f );
		containerTransform.SetPositionZ(0.0f );

		int layer = LayerMask.NameToLayer( "Main Layer" );
			
		// Coarser slice detail for larger grids: high up to 5, medium for 6 to 8, low for 9 and
		// 10; other sizes keep high.
		SliceLOD LOD = SliceLOD.High;
		switch (gridSize) {
		case 2:
		case 3:
		case 4:
		case 5:
			LOD = SliceLOD.High;
			break;
		case 6:
		case 7:
		case 8:
			LOD = SliceLOD.Medium;
			break;
		case 9:
		case 10:
			LOD = SliceLOD.Low;
			break;
		}
		
		pieceFactory.BeginPieceCreation( jigSize, gridSize, tex, containerTransform, layer, LOD );
		
		// Random side shapes, a quarter each of four kinds. 90 entries are enough, because the
		// largest index used for n = 10 is 8*10 + 9 = 89.
		SliceType[] preFillRight = new SliceType[90];
		SliceType[] preFillUp = new SliceType[90];
		
		for (int loop=0;loop<90;loop++) {

			int rnd=TextDataCreator.GetIntRandomRange(0,100);
			SliceType rightType = SliceType.FemaleA;
			
			if (rnd>=25 && rnd<50)
			{
				rightType=SliceType.MaleA;
			}	
			if (rnd>=50 && rnd<75)
			{
				rightType=SliceType.FemaleB;
			}
			if (rnd>=75)
			{
				rightType=SliceType.MaleB;
			}

			preFillRight[loop] = rightType;
			
			rnd=TextDataCreator.GetIntRandomRange(0,100);
			SliceType upType = SliceType.FemaleA;
			
			if (rnd>=25 && rnd<50)
			{
				upType=SliceType.MaleA;
			}
			if (rnd>=50 && rnd<75)
			{
				upType=SliceType.FemaleB;
			}
			if (rnd>=75)
			{
				upType=SliceType.MaleB;
			}
			preFillUp[loop] = upType;
		}
		
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				int gridindex = loopx + (loopy * 10);
				SliceType aboveType = SliceType.Edge;
				SliceType belowType = SliceType.Edge;
				SliceType rightType = SliceType.Edge;
				SliceType leftType = SliceType.Edge;
				
				// The side shared with the previous row reads that row's entry and swaps male and
				// female, so the two sides fit together. Outer sides stay Edge.
				if (loopy > 0) {
					aboveType = preFillUp[((loopy-1) * 10) + loopx];
					if (aboveType == SliceType.MaleA)
						aboveType = SliceType.FemaleA;
					else if (aboveType == SliceType.FemaleA)
						aboveType = SliceType.MaleA;
					
					else if (aboveType == SliceType.MaleB)
						aboveType = SliceType.FemaleB;
					else if (aboveType == SliceType.FemaleB)
						aboveType = SliceType.MaleB;
				}
				
				if (loopy < jigsawsize - 1) {
					belowType = preFillUp[(loopy * 10) + loopx];
				}

				if (loopx > 0) {
					leftType = preFillRight[((loopx-1) * 10) + loopy];
					if (leftType == SliceType.MaleA)
						leftType = SliceType.FemaleA;
					else if (leftType == SliceType.FemaleA)
						leftType = SliceType.MaleA;
					
					else if (leftType == SliceType.MaleB)
						leftType = SliceType.FemaleB;
					else if (leftType == SliceType.FemaleB)
						leftType = SliceType.MaleB;
				} 
				
				if (loopx < jigsawsize - 1) {
					// Left and right sides read the second table at column*10 + row, a transposed
					// index, and the left side again swaps male and female.
					rightType = preFillRight[(loopx * 10) + loopy];
				}
				
				jigsawpiece[gridindex].pc = pieceFactory.CreatePiece( loopy, loopx, aboveType, rightType, belowType, leftType );
			}
		}
		
		containerTransform.SetLocalPositionY( -70.0f );		
		
		pieceFactory.EndPieceCreation();
		
		// FULL PICTURE SPRITE
		// Make picture same size as final jigsaw, position, alpha value, texture
		string name = "fullpicsprite";
		// Full picture sized to the 512 board and sharing the puzzle texture. It starts at alpha
		// 0.4 and depth 12, and MovePiecesToGotoPlaces then applies the aim of 0.5 alpha.
		SuSprite spr = (SuSprite)Instantiate(SpriteExample.instance.FullPictureSpriteToClone);
		Vector2 minUV = Vector2.zero;
		Vector2 maxUV = Vector2.one;
		Vector2 vsize = new Vector2(514f, 512f);
		spr.name = name;
		spr.transform.parent = containerTransform;
		spr.size=vsize;
		spr.minUV = minUV;
		spr.maxUV = maxUV;
		
		fullpicsprite=spr;
		
		fullpicsprite.GetComponent<Renderer>().material.mainTexture=tex;
		
		// Higher zco means further backwards....
		
		
		Color fullpiccol=Color.white;
		fullpiccol.a=0.4f;
		fullpicsprite.transform.localPosition=new Vector3(0f-2f-0f,0f+0f,1f*12f);
		
		fullpicsprite.color=fullpiccol;
		fullpicsprite.gameObject.SetActive(true);
		
		fullpicspriteaimzco=12f;
		fullpicspriteaimalpha=0.5f;
		
		StartCoroutine( UnloadUnusedAssets() );
	}
	
	/// <summary>
	/// Destroys the whole piece hierarchy, clears each active piece reference and the picture
	/// sprite, then unloads unused assets.
	/// </summary>
	void DestroyJigsawPieces()
	{
		if (jp==null) return;
		
		Destroy(jp);
		
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				int gridindex = loopx + (loopy * 10);
				
				jigsawpiece[gridindex].pc=null;
			}
		}
		
		fullpicsprite=null;
		
		StartCoroutine( UnloadUnusedAssets() );
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so waiting one frame lets the unload find the
	/// pieces gone.
	/// </summary>
	IEnumerator UnloadUnusedAssets(){
		// Wait for all objects to be destroyed first
		yield return null;
		
		yield return StartCoroutine(Coroutines.UnloadUnusedAssets());
	}
	
	/// <summary>
	/// Pushes every loose piece back by 0.01, capped at 9.99 to stay in front of board pieces at
	/// 10, then brings the touched group to the front at 0.
	/// </summary>
	void SortZOrderOnFirstTouch(int piece)
	{
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				if (jigsawpiece[loopx+(loopy*10)].zco!=10f)
				{
					jigsawpiece[loopx+(loopy*10)].zco+=0.01f;
					if (jigsawpiece[loopx+(loopy*10)].zco>=10f) jigsawpiece[loopx+(loopy*10)].zco=9.99f;
				}
			}
		}
			
		// Bring this one to the top
			
		MakeOriginalDropList(piece);
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				if (jigsawpiece[loopx+(loopy*10)].inoriginaldroplist==true)
				{
					jigsawpiece[loopx+(loopy*10)].zco=0f;
				}
			}
		}
	}


	public void ShowAllPieces()
	{
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				int num=loopx+(loopy*10);
				
				(jigsawpiece[num].pc).gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Scratch arrays for ShowOnlyEdges: visited flags for one flood and the resulting marks.
	/// </summary>
	bool[] edgeconsidered=new bool[100];
	bool[] isedgerelated=new bool[100];
	
	/// <summary>
	/// Hides every piece not tied to the border. Border and board pieces are marked first; then a
	/// flood from each piece spreads the mark through the joins, so any group touching a marked
	/// piece stays visible.
	/// </summary>
	public void ShowOnlyEdges()
	{

		for (int loopy=0;loopy<100;loopy++)
		{
				edgeconsidered[loopy]=false;
				isedgerelated[loopy]=false;
		}
		
		
	
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				int num=loopx+(loopy*10);
				
				if (loopx==0) isedgerelated[num]=true;
				if (loopx==jigsawsize-1) isedgerelated[num]=true;
				if (loopy==0) isedgerelated[num]=true;
				if (loopy==jigsawsize-1) isedgerelated[num]=true;
				
				if (jigsawpiece[num].lockedonboard==true)
				{
					isedgerelated[num]=true;
				}
			}
		}
		
	
		for (int loopx=0;loopx<jigsawsize;loopx++)
		{
			for (int loopy=0;loopy<jigsawsize;loopy++)
			{
				int num=loopx+(loopy*10);
				
				// The visited flags are reset for each start, so a later flood can pass through
				// pieces an earlier flood visited before they were marked.
				for (int loopy2=0;loopy2<100;loopy2++)
				{
					edgeconsidered[loopy2]=false;
				}
				
					SeeIfConnectedToAnEdgeAndRecurse(num);
			}
		}
		
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				int num=loopx+(loopy*10);
				
				if (isedgerelated[num]==false)
				{
					(jigsawpiece[num].pc).gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Only a marked piece passes the mark on, and each newly marked neighbour is recursed into.
	/// </summary>
	void SeeIfConnectedToAnEdgeAndRecurse(int piece)
	{
		if (edgeconsidered[piece]==true) return;
		edgeconsidered[piece]=true;
		
		if (jigsawpiece[piece].lockedtopieceabove==true && isedgerelated[piece]==true)
		{
			isedgerelated[jigsawpiece[piece].pieceaboveindex]=true;
			SeeIfConnectedToAnEdgeAndRecurse(jigsawpiece[piece].pieceaboveindex);
		}
		if (jigsawpiece[piece].lockedtopiecebelow==true && isedgerelated[piece]==true)
		{
			isedgerelated[jigsawpiece[piece].piecebelowindex]=true;
			SeeIfConnectedToAnEdgeAndRecurse(jigsawpiece[piece].piecebelowindex);
		}
		if (jigsawpiece[piece].lockedtopieceleft==true && isedgerelated[piece]==true)
		{
			isedgerelated[jigsawpiece[piece].pieceleftindex]=true;
			SeeIfConnectedToAnEdgeAndRecurse(jigsawpiece[piece].pieceleftindex);
		}
		if (jigsawpiece[piece].lockedtopieceright==true && isedgerelated[piece]==true)
		{
			isedgerelated[jigsawpiece[piece].piecerightindex]=true;
			SeeIfConnectedToAnEdgeAndRecurse(jigsawpiece[piece].piecerightindex);
		}
	}
	
	/// <summary>
	/// Only loose single pieces move; anything on the board or joined to another piece stays put.
	/// Movers get a random target in an edge band and reach it over 16 frames.
	/// </summary>
	public void ShufflePieces()
	{
		for (int loopy=0;loopy<jigsawsize;loopy++)
		{
			for (int loopx=0;loopx<jigsawsize;loopx++)
			{
				int num=loopx+(loopy*10);
				if (jigsawpiece[num].lockedonboard==false &&
				jigsawpiece[num].lockedtopieceabove==false &&
				jigsawpiece[num].lockedtopiecebelow==false &&
				jigsawpiece[num].lockedtopieceleft==false &&
				jigsawpiece[num].lockedtopieceright==false)
				{
					jigsawpiece[num].gotostepsremaining=16f;
					int loc=TextDataCreator.GetIntRandomRange(0,4);
					switch (loc)
					{
						case 0:
							jigsawpiece[num].gotoxco=TextDataCreator.GetIntRandomRange(-300,300);
							jigsawpiece[num].gotoyco=TextDataCreator.GetIntRandomRange(-50,50)-370;
							break;
						case 1:
							jigsawpiece[num].gotoxco=TextDataCreator.GetIntRandomRange(-300,300);
							jigsawpiece[num].gotoyco=TextDataCreator.GetIntRandomRange(-50,50)+320;
							break;
						case 2:
							jigsawpiece[num].gotoxco=TextDataCreator.GetIntRandomRange(-50,50)+320;
							jigsawpiece[num].gotoyco=TextDataCreator.GetIntRandomRange(-370,320);
							break;
						case 3:
							jigsawpiece[num].gotoxco=TextDataCreator.GetIntRandomRange(-50,50)-320;
							jigsawpiece[num].gotoyco=TextDataCreator.GetIntRandomRange(-370,320);
							break;
					}

				}
			}
		}
	}
	
	/// <summary>
	/// True when every piece in the top and bottom rows and the left and right columns is on the
	/// board; in that case all pieces are shown and the show-all toggle is disabled.
	/// </summary>
	public bool CheckIfAllEdgesDown()
	{
	
		bool alldone=true;
		for (int loopx=0;loopx<jigsawsize;loopx++)
		{
			if (jigsawpiece[loopx].lockedonboard==false)
			{
				alldone=false;
			}
			if (jigsawpiece[loopx+((jigsawsize-1)*10)].lockedonboard==false)
			{
				alldone=false;
			}
			if (jigsawpiece[loopx*10].lockedonboard==false)
			{
				alldone=false;
			}
			if (jigsawpiece[(loopx*10)+(jigsawsize-1)].lockedonboard==false)
			{
				alldone=false;
			}
			
		}
		if (alldone==true)
		{
			Info.comp.ShowAllPieces(); // Toggle to off is done in showallpieces
			Info.comp.AllowAllToggle=false;
		}
		return(alldone);

	}
	
	/// <summary>
	/// State of one piece: its current pose (xco, yco, zco, rotation), its eased target (goto
	/// fields) and frames left to reach it, its solved and centred solved spots, neighbour indices
	/// with join flags, and per-pass flags for moving and dropping.
	/// </summary>
	public struct jigsawPiece
	{
		public Piece pc;

		public float xco;
		public float yco;
		/// <summary>
		/// Lower is nearer the front: 0 for the touched group, 10 for pieces placed on the board.
		/// </summary>
		public float zco;
		public float rotation;
		public float gotoxco;
		public float gotoyco;
		public float gotorotation;
		/// <summary>
		/// Frames left in the current ease; 0 means at rest, which the join and completion checks
		/// require.
		/// </summary>
		public float gotostepsremaining;
		public float aimxco;
		public float aimyco;
		public float centeraimxco;
		public float centeraimyco;
		/// <summary>
		/// Width of the piece's square cell, 512/jigsawsize.
		/// </summary>
		public float size;
		public bool lockedonboard;
		public int pieceaboveindex;
		public bool lockedtopieceabove;
		public int piecebelowindex;
		public bool lockedtopiecebelow;
		public int pieceleftindex;
		public bool lockedtopieceleft;
		public int piecerightindex;
		public bool lockedtopieceright;
		/// <summary>
		/// Set when the piece is handled in the current move or drop pass; cleared by
		/// ClearMoveFlags and when an ease finishes.
		/// </summary>
		public bool beenmovedflag;
		public bool inoriginaldroplist;
		public bool considered;
	}
	
	/// <summary>
	/// Fixed 10 by 10 storage indexed column + row*10; only the first jigsawsize columns and rows
	/// are used.
	/// </summary>
	public jigsawPiece[] jigsawpiece=new jigsawPiece[100];
	/// <summary>
	/// Selected map tile as row*20 + column, or -1 for none.
	/// </summary>
	public int[] validGrids=new int[1];
	
	/// <summary>
	/// Flags that make Update flash the currency, progress and tokens HUD backgrounds.
	/// </summary>
	public static bool flashVC=false;
	public static bool flashProgress=false;
	public static bool flashTokens=false;
	
	/// <summary>
	/// Touch positions shared by the touch handlers, in scaled board units.
	/// </summary>
	public static Vector2 touchpos;
	public static Vector2 initialtouchpos;
	public static int puzzleparttouched;
	
	public static Vector2 backgroundboardpos;
	public static Vector2 backgroundboardaimpos;
	/// <summary>
	/// Frames left for the board background to reach backgroundboardaimpos.
	/// </summary>
	public static float backgroundboardposgotostepsremaining=0f;

	public static bool rateThisAppFlag = false;
	
	public static Color wronganswercol;
	public static Color entercol;
	public static Color entercoldown;
	public static Color entercoltext;
	public static Color entercoltextcontrast;
	public static Color greyedpuzzle;
	public static Color whitesquares;
	public static Color whitesquares2;
	public static Color hudboxcolup;
	public static Color hudboxcoldown;
	public static Color hudtextcol;
	public static Color cluetextcol;
	public static Color iconscol;
	public static Color popupbuttoncolup;
	public static Color popupbuttoncoldown;
	public static Color popuptextcol;
	public static Color popuptextcol2;
	public static Color questpopupcol;
	
	public static Color gridbackgroundcolour;
	public static Color gridbackgroundcolour2;
	
	public static Color maplockedcol;
	public static Color mapopenedcol;
	
	public NuiContainer gridContainer;
	
	public Vector2 currenttouchpos;

	public float firsttouchtime;
	public float firstreleasetime;
	
	public float lockxd;
	public float lockyd;
	
	public NuiContainer navButtonsContainer;
	public NuiTouchArea gridtouch;
	
	public NuiButton resetButton;
	public NuiPicture HudBar;
	public GameObject jp;
	/// <summary>
	/// Pieces per side, 2 to 10 in the switch in CreatJigsawPieces; every piece loop and the snap
	/// size depend on it.
	/// </summary>
	public int jigsawsize;
	public bool allowsizechange=false;
	public bool allowrotation=false;
	public bool rotationonoff=false;
	public NuiText likethistrythese;
	public NuiButton PromoWBWS;
	public NuiButton PromoWBCW;
	public NuiButton PromoWBSD;
	public NuiButton PromoWBPC;
	public NuiButton PromoWBMJ;
	public NuiButton PromoOCCW;
	public NuiButton PromoWBST;
	public NuiMultiPicture background;
	public NuiPicture backgroundframe;
	public NuiPicture backgroundframetop;
	public NuiPicture backgroundframeleft;
	public NuiPicture backgroundframeright;
	public NuiButton logo;
	public NuiButton logoSupersonic;
	public NuiButton logoValterix;
	public NuiButton logoFacebook;
	public NuiFlowingText like;
	public NuiText fbplus;
	public NuiButton logoTwitter;
	public NuiText follow;
	public NuiText twplus;
	public NuiButton Coinsbackground;
	public NuiPicture CoinsIcon;
	public NuiButton Tokensbackground;
	public NuiPicture TokensIcon;
	public NuiButton progressbackground;
	public NuiPicture tokenTip;
	public NuiText tokenTipLabel;
	public bool toolTokenFlag=false;
	
	public NuiButton googleSignIn;
	public NuiButton googleAchievements;
	
	/// <summary>
	/// Selected map tile as column*9 and row*9.
	/// </summary>
	public float gridX, gridY;
	
	
	public bool currentlytouching=false;

	public float m_xStep;
	public float m_yStep;
	private float m_gridXco;
	private float m_gridYco;
	public float m_gridScale;
	
	public float oldviewMode=0f;
	/// <summary>
	/// Blend between puzzle mode (0) and map mode (1); many handlers act only at exactly 0 or 1.
	/// </summary>
	public float viewMode=0f;
	public bool viewModeChangedFlag=false;
	/// <summary>
	/// viewMode at touch start, so a touch that began in another mode neither pans nor selects the
	/// map.
	/// </summary>
	float modeWhenBegun;
	bool lastviewmodenotone=false;
	
	public float viewModeAim=0f;
	
	/// <summary>
	/// Map zoom blend from 0 to 1, eased toward mapzoomModeAim.
	/// </summary>
	public float mapzoomMode=0f;
	public float mapzoomModeAim=0f; 
	
	/// <summary>
	/// Seconds the map stays zoomed, counted only while no title box is open.
	/// </summary>
	public float mapzoomModeTimer=0f;

	/// <summary>
	/// Current pan offsets of the map icons, chasing the Aim values.
	/// </summary>
	public float mapzoomModeXoffset=0f;
	public float mapzoomModeYoffset=0f;
	public float mapzoomModeXoffsetAim=0f;
	public float mapzoomModeYoffsetAim=0f;
	
	public float HUDBoxOffset=0f;
	/// <summary>
	/// Vertical shift applied to touches, the grid camera and the touch area, set in
	/// ScrollAroundGrid.
	/// </summary>
	public float GridBoxOffset=0f;
	public float GridTouchBaseY=0f;
	
	public float TimeDoingNothing=0f;
	
}

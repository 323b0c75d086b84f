/*
 * Builds and drives a puzzle-select popup and an on-screen puzzle title label, reachable through
 * the static comp instance set in Awake. CreateTitles must run first: it creates every text,
 * button and the cloned title picture, wires the button handlers, and leaves the popup hidden.
 * SwitchOnTitleBox shows the popup for the puzzle in Grid.comp.validGrids[0], crops the title
 * picture to that puzzle's cell of a 20x20 mosaic and places the box off to one side. Each Update
 * then eases the box toward titleboxaimXco/titleboxaimYco and keeps the picture beside it. The
 * piece-count and rotation controls write straight into Grid.comp.jigsawsize and
 * Grid.comp.rotationonoff, and the reward text is recomputed from those values after each change.
 */
using System.Text;



using System.IO;

using UnityEngine;

public class Titles : MonoBehaviour {

	/// <summary>
	/// Its material is copied onto the title sprite template before the template is cloned into
	/// titlepic.
	/// </summary>
	public TextureAtlasAsset meltalorMosaicTextureAtlasAsset;

	public struct Title
    {
		public NuiText label;
	}

	public Title puzzleTitle;


	/// <summary>
	/// Set to Time.time each time the popup is closed, by any of the three popup buttons or by
	/// dismissPuzzleSelectBox.
	/// </summary>
	public float titleboxdismissedtime;
	/// <summary>
	/// Clone of the title sprite template, showing one cell of the mosaic; it is active only while
	/// the popup is visible.
	/// </summary>
	private SuSprite titlepic;


	/// <summary>
	/// Target position the popup eases toward in Update; set by SwitchOnTitleBox.
	/// </summary>
	public float titleboxaimXco = 0;
	public float titleboxaimYco = 0;
	public NuiContainer titleboxContainer;
	private NuiPicture titleboxbackground;
    private NuiText titleboxTitle;
    private NuiText titleboxnametext;
	private NuiButton titleboxxButton;
	private NuiButton titleboxtickButton;

	private NuiButton titleboxnewgameButton;
	private NuiText newgametext;

	
	private NuiText titleboxRotation;	
	private NuiText titleboxCost;	
	private NuiText titleboxReward;

	public NuiText numPiecesTitle;
	public NuiText numPiecesText;
	public NuiText rotationOnOffText;

	public NuiButton numPiecesLeft;
	public NuiButton numPiecesRight;

	public NuiButton rotationOnButton;
	public NuiButton rotationOffButton;




	public NuiText rotationOnButtonText;
	public NuiText rotationOffButtonText;

	Color textCol;
    Color headingCol;

	/// <summary>
	/// Vertical shift derived from the aspect-ratio mismatch in CreateTitles and reused by
	/// updateGridTitles.
	/// </summary>
	float TitlesBoxOffset;


	
	
	// ** Singleton pattern **
	static Titles m_component = null;
	/// <summary>
	/// Holds whichever instance ran Awake last, and is null before any Awake has run.
	/// </summary>
	public static Titles comp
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

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Reads titleboxContainer and titlepic, which CreateTitles assigns. Each frame, each axis
	/// moves a quarter of its remaining distance and snaps to the target once that quarter is under
	/// one unit.
	/// </summary>
	void Update () {
	
		if(!titleboxContainer.hidden)
		{

			// Example: x at 700 aiming at 60 gives diff 160, so x becomes 540, then 420, and so
			// on, until the remaining gap is under 4 units and x snaps to 60.
			float diffx = titleboxContainer.localPositionX - titleboxaimXco;
			diffx *= 0.25f;		
			if(diffx < 1.0f && diffx > -1.0f)
			{	
				titleboxContainer.localPositionX = titleboxaimXco;
			}
			else
			{
				if(diffx < 1.0f && diffx > 0.0f)
				diffx = 1.0f;
			if(diffx > -1.0f && diffx < 0.0f)
				diffx = 1.0f;

				titleboxContainer.localPositionX -= diffx;
			
				// The picture is kept 161 units left and 18 units below the box, and 7 units
				// further right for mosaic columns 9 to 19. It is only repositioned and shown
				// while the box is still moving horizontally.
				Vector2 aimhere;
				aimhere.x = titleboxContainer.localPositionX - 126.0f - 35.0f;
				int gnum = Grid.comp.validGrids[0];
				int h = gnum%20;
				if(h > 8)
				aimhere.x +=7.0f;
				aimhere.y = titleboxContainer.localPositionY - 48.0f + 30.0f;
				titlepic.transform.localPosition = aimhere;	
				titlepic.gameObject.SetActive(true);			
			}
		}
		else
		{
			titlepic.gameObject.SetActive(false);
		}
				
		// Vertical easing runs even while the box is hidden. SwitchOnTitleBox sets Y directly to
		// the target, so on opening the box normally only slides horizontally.
		float diffy = titleboxContainer.localPositionY - titleboxaimYco;
		diffy *= 0.25f;		
		if(diffy < 1.0f && diffy > -1.0f)
		{	
			titleboxContainer.localPositionY = titleboxaimYco;
		}
		else
		{
			if(diffy < 1.0f && diffy > 0.0f)
			diffy = 1.0f;
		if(diffy > -1.0f && diffy < 0.0f)
			diffy = 1.0f;

			titleboxContainer.localPositionY -= diffy;
		}




	}




	
	
	/// <summary>
	/// Builds every popup control as a child of titleboxContainer, attaches the touch handlers, and
	/// hides the container at the end. Everything else in this class relies on the fields this
	/// method assigns.
	/// </summary>
	public void CreateTitles(NuiRoot root, NuiControlRenderer fontRenderer)
	{	
		int Layer;


		Layer = 11;


		// Called before any Grid colour swatch is read.
		Grid.SetupColourSwatches();

		

		// Example: a real aspect of 1.5 against a camera aspect of 1.333 gives 300 * (1 - 1.125) =
		// -37.5, moving the title down; equal aspects give 0.
		TitlesBoxOffset = 300.0f * ( 1.0f - (Example.comp.realAspectRatio/Example.comp.referenceCamera.aspect) ) ;


		float TitlesScale = 0.425f;
		Vector2 puzzleTitlePosition;
		puzzleTitlePosition.x = 0.0f;
		puzzleTitlePosition.y = 25.0f;
		// Only this second value is used: 430 plus the aspect offset.
		puzzleTitlePosition.y = 405.0f + TitlesBoxOffset + 25.0f;

		Grid.SetupColourSwatches();
		Layer = 0;
		puzzleTitle.label = NuiText.Create("label", fontRenderer, 
		          puzzleTitlePosition, TextDataCreator.comp.getName(0), TitlesScale, Grid.cluetextcol, Layer);
		puzzleTitle.label.parent = root;
		puzzleTitle.label.hiddenRecursive = true;

		
		TitlesScale = 0.45f;
		Grid.SetupColourSwatches();
		textCol = Grid.popuptextcol;
		headingCol = Grid.popuptextcol;
		
		
		
		Vector2 titleboxpos;
		titleboxpos.x = 60.0f;
		titleboxpos.y = -320.0f;
		// This starting position is overwritten when SwitchOnTitleBox opens the box.
		titleboxContainer = NuiContainer.Create("titleboxContainer", titleboxpos);
		titleboxContainer.parent = root;		
	

		Layer = 6;
		titleboxpos.x = 0.0f;
		titleboxpos.y = -6f;
		titleboxbackground = NuiPicture.Create("titleboxbackground", Example.comp.popupBlendRenderer, titleboxpos, 
		                        "PlayPuzzleBox.png", Layer);
		titleboxbackground.scale = new Vector2(1.035f, 1f);
		titleboxbackground.parent = titleboxContainer;

		Layer = 6;
		
		Color brownlisa;
		brownlisa.r = 115.0f/255.0f;
		brownlisa.g = 94.0f/255.0f;
		brownlisa.b = 80.0f/255.0f;
		brownlisa.a = 1.0f;
		titleboxpos.x = 0.0f;
		titleboxpos.y = 148.0f;
		titleboxTitle = NuiText.Create("titleboxTitle", Example.comp.popupFontRenderer, titleboxpos, 
		Supersonic.TextHandler.GetString("newpuzzleMess"), 0.5f, brownlisa, Layer);
        titleboxTitle.parent = titleboxContainer;

		// Portuguese gets a smaller heading scale, nudged up 2 units.
		if(Example.GetLanguageEnum()==Example.lang.PORTUGUESE)
		{
            titleboxTitle.scale = new Vector2(0.365f, 0.365f);
		titleboxTitle.localPositionY = 150.0f;
		}

		

		
		TitlesScale = 0.425f;
		Color orangelisa;
		orangelisa.r = 243.0f/255.0f;
		orangelisa.g = 97.0f/255.0f;
		orangelisa.b = 40.0f/255.0f;
		orangelisa.a = 1.0f;
		titleboxpos.x = 0.0f;
		titleboxpos.y = 108.0f;
        titleboxnametext = NuiText.Create("titleboxnametext", Example.comp.popupFontRenderer, titleboxpos, 
		"puzzle name", TitlesScale, orangelisa, Layer);
		titleboxnametext.parent = titleboxContainer;
	

		titleboxpos.x = 225;
		titleboxpos.y = 125;


		
		
		Color colourswatch;
		colourswatch.r = 224.0f/255.0f;
		colourswatch.g = 224.0f/255.0f;
		colourswatch.b = 224.0f/255.0f;
		colourswatch.a = 1.0f;

		// Buttons use Layer-1, one less than the background and texts on layer 6.
		titleboxxButton = NuiButton.Create("titleboxxButton", Example.comp.popupBlendRenderer, titleboxpos, "Button_X.png", "Button_X.png", Layer-1);
		titleboxxButton.downColour = colourswatch;
		titleboxxButton.parent = titleboxContainer;
		// Closes the popup and restores the map icon for the selected puzzle.
		titleboxxButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{			
			Sfx.instance.Play("xbutton");		
			titleboxContainer.hiddenRecursive = true;
			titleboxdismissedtime = Time.time;

			
			
			Grid.comp.SetMapModeIconTextures();
			FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].gameObject.SetActive(true);
		};
		
		
		
		
		titleboxpos.x = 225;
		titleboxpos.y = -138;
		
		titleboxtickButton = NuiButton.Create("titleboxtickButton", Example.comp.popupBlendRenderer, titleboxpos, "Button_Tick.png", "Button_Tick.png", Layer-1);
		titleboxtickButton.downColour = colourswatch;
		titleboxtickButton.parent = titleboxContainer;

		// Starts the selected puzzle in puzzle mode and closes the popup.
		titleboxtickButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("select");
			
			// The new-game button is visible only for heading type 3, so pause-locked flags are
			// cleared for every other heading.
			if(titleboxnewgameButton.hidden)
			{
				PlayerProgress.ClearPauseLockedFlags(Grid.comp.validGrids[0]);
			}
			Grid.comp.SetPuzzleMode();



			titleboxContainer.hiddenRecursive = true;
			titleboxdismissedtime = Time.time;
		};
		
		


		titleboxpos.x = 0;
		titleboxpos.y = -135;
		titleboxnewgameButton = NuiButton.Create("titleboxnewgameButton", Example.comp.popupBlendRenderer, titleboxpos, 
		                                         "Button_PuzzleSection.png", "Button_PuzzleSection.png", Layer-1);
		titleboxnewgameButton.parent = titleboxContainer;
		titleboxnewgameButton.downColour = colourswatch;
		
		// Closes the popup, then reopens it straight away with settings chosen from the puzzle's
		// saved status.
		titleboxnewgameButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{	
			Sfx.instance.Play("select");
			titleboxContainer.hiddenRecursive = true;
			titleboxdismissedtime = Time.time;


			
			Grid.comp.SetMapModeIconTextures();
			FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].gameObject.SetActive(true);


			
			// Captured so the reopened box returns to the same target.
			float aimxco = titleboxaimXco;
			float aimyco = titleboxaimYco;
			
			int gnum = Grid.comp.validGrids[0];
			
			int cost = TextDataCreator.comp.getTokenCost(gnum);

			Grid.comp.allowrotation = false;
			// These defaults stay in effect for a timed challenge; the other branch replaces them
			// with the paused values.
			Grid.comp.rotationonoff = TextDataCreator.comp.getDefaultRotationAllowed(gnum);
			Grid.comp.jigsawsize = TextDataCreator.comp.getDefaultNumPieces(gnum);									
			Grid.comp.allowsizechange = false;
			
			bool jscost = false;

			int titleType = 0;
			
			// For a timed challenge: heading type 2 (replay), the per-challenge cost, coins when
			// the cost is over 50, and the size and rotation controls become editable.
			if(PlayerProgress.GetStatusOfThisPuzzle(gnum)==(int)PlayerProgress.PuzzleStatus.TIMED_CHALLENGE)
			{
				titleType = 2;
				cost = PlayerProgress.getcostpertimedchallenge();
				if(cost>50)
				{
					jscost = true;
				}
			
				Grid.comp.allowsizechange = true;
				Grid.comp.allowrotation = true;
			}
			else
			{
				
				// For any other status: heading type 1 with zero cost, so the cost text ends up
				// empty, plus the paused size and rotation.
				titleType = 1;
				
				
				
				cost = 0;
				
				Grid.comp.jigsawsize = PlayerProgress.GetPausedJigsawSizeForPuzzle(gnum);
				Grid.comp.allowrotation = false;
				Grid.comp.rotationonoff = PlayerProgress.GetPausedRotationForPuzzle(gnum);							
				
			}
			
			// Heading types 1 and 2 hide the new-game button, so a later tick tap clears the
			// pause-locked flags.
			SwitchOnTitleBox(titleType, Grid.comp.jigsawsize, Grid.comp.allowsizechange, 
			                 Grid.comp.allowrotation, Grid.comp.rotationonoff, 
			                 cost, jscost, aimxco, aimyco);
			




		
		};


		// French, Italian and Spanish get a smaller new-game label, one unit lower.
		TitlesScale = 0.45f;
		float newgamepos = 21.0f;
		if(Example.GetLanguageEnum()==Example.lang.FRENCH)
		{
			TitlesScale = 0.35f;
			newgamepos = 20;
		}
		if(Example.GetLanguageEnum()==Example.lang.ITALIAN)
		{
			TitlesScale = 0.35f;
			newgamepos = 20;
		}
		if(Example.GetLanguageEnum()==Example.lang.SPANISH)
		{
			TitlesScale = 0.35f;
			newgamepos = 20;
		}
		
		titleboxpos.x = 0.0f;
		titleboxpos.y = newgamepos;
		newgametext = NuiText.Create("newgametext", Example.comp.popupFontRenderer, titleboxpos, 
		                             Supersonic.TextHandler.GetString("JSnewgameMess"), TitlesScale, orangelisa, Layer-1);
		newgametext.parent = titleboxnewgameButton;




		TitlesScale = 0.45f;

		
		titleboxpos.x = 90.0f;
		titleboxpos.y = 66.0f;





		numPiecesTitle = NuiText.Create("numpiecestitle", Example.comp.popupFontRenderer, titleboxpos, 
		                                Supersonic.TextHandler.GetString("JSnumpiecesMess"), 0.4f, textCol, Layer);
		numPiecesTitle.parent = titleboxContainer;


		
	titleboxpos.x = 92.0f;
		titleboxpos.y = 30.0f;
		numPiecesText = NuiText.Create("numpiecesnumber", Example.comp.popupFontRenderer, titleboxpos, 
		                               "100", 0.325f, Color.white, Layer);
        numPiecesText.parent = titleboxContainer;



		titleboxpos.x = 92.0f;
		titleboxpos.y = -33.0f;

		rotationOnOffText = NuiText.Create("rotonofftext", Example.comp.popupFontRenderer, titleboxpos, 
		                                   "100", 0.325f, Color.white, Layer);
        rotationOnOffText.parent = titleboxContainer;

		titleboxpos.x = -8.0f;
		titleboxpos.y = 15.0f;
		
		// These buttons step the grid side length, not the piece count.
		numPiecesLeft = NuiButton.Create("numPiecesLeftButton", Example.comp.popupBlendRenderer, titleboxpos, "PlayPuzzle_ButtonA_Down.png", Layer);
		numPiecesLeft.downColour = colourswatch;
		numPiecesLeft.parent = titleboxContainer;
		titleboxpos.x = 192.0f;
		titleboxpos.y = 15.0f;
		numPiecesRight = NuiButton.Create("numPiecesRightButton", Example.comp.popupBlendRenderer, titleboxpos, "PlayPuzzle_ButtonA_Up.png", Layer);
		numPiecesRight.downColour = colourswatch;
		numPiecesRight.parent = titleboxContainer;
		

		
		// The side length is clamped to at least 2 and the label shows its square. Example: 5
		// becomes 4, so the label shows 16.
		numPiecesLeft.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			int jss = Grid.comp.jigsawsize;
			jss-=1;
			if(jss<2)
			{
				jss = 2;
			}



			Grid.comp.jigsawsize=jss;
			jss *= jss;
			numPiecesText.text = "" + jss;
			titleboxReward.text = GetRewardStringForPuzzle(Grid.comp.validGrids[0]);
		};
		



		// The side length is clamped to at most 10. Example: 9 becomes 10, shown as 100, and the
		// reward text is refreshed.
		numPiecesRight.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{		
			int jss = Grid.comp.jigsawsize;
			jss+=1;
			if(jss>10)
			{
				jss = 10;
			}
			Grid.comp.jigsawsize=jss;
			jss *= jss;
			numPiecesText.text = "" + jss;
			titleboxReward.text = GetRewardStringForPuzzle(Grid.comp.validGrids[0]);
		};
		



			titleboxpos.x = 12.0f;
			titleboxpos.y = -52.0f;
			// The third image is the look used while a button is locked, which is how the chosen
			// rotation option is marked.
			rotationOffButton = NuiButton.Create("titleboxRotationOffButton", 
			                      Example.comp.popupBlendRenderer, titleboxpos, "PlayPuzzle_ButtonB.png", "PlayPuzzle_ButtonB.png", 
			                      "PlayPuzzle_ButtonB_Selected.png", Layer);
			
			titleboxpos.x = 172.0f;			
			rotationOnButton = NuiButton.Create("titleboxRotationOnButton", 
			                     Example.comp.popupBlendRenderer, titleboxpos, "PlayPuzzle_ButtonB.png", "PlayPuzzle_ButtonB.png", 
			                     "PlayPuzzle_ButtonB_Selected.png", Layer);
			
			
		
			
			
			rotationOffButton.downColour = colourswatch;
			rotationOnButton.downColour = colourswatch;
			
			rotationOffButton.parent = titleboxContainer;
			rotationOnButton.parent = titleboxContainer;

			
			rotationOnButtonText = NuiText.Create("rotontext", Example.comp.popupFontRenderer, 
		                                      new Vector2(0.0f, 18.0f), Supersonic.TextHandler.GetString("onMess"), 
		                                      0.4f, orangelisa,  Layer);
		
			rotationOnButtonText.parent = rotationOnButton;
			
		
		rotationOffButtonText = NuiText.Create("rotofftext", Example.comp.popupFontRenderer, new Vector2(0.0f, 18.0f), Supersonic.TextHandler.GetString("offMess"), 
		                                       0.4f, orangelisa, Layer);
		rotationOffButtonText.parent = rotationOffButton;		
		
		
		
		// Locking the pressed button and unlocking the other keeps exactly one option selected.
		// White text marks the selection.
		rotationOnButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("select");
			Grid.comp.rotationonoff = true;
			rotationOnButton.lockedRecursive = true;
			rotationOffButton.lockedRecursive = false;
			rotationOnButtonText.colour = Color.white;
			rotationOffButtonText.colour = orangelisa;

			titleboxReward.text = GetRewardStringForPuzzle(Grid.comp.validGrids[0]);

			
		};

		
		rotationOffButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
		{
			Sfx.instance.Play("select");
			Grid.comp.rotationonoff = false;
			rotationOnButton.lockedRecursive = false;
			rotationOffButton.lockedRecursive = true;
			rotationOnButtonText.colour = orangelisa;
			rotationOffButtonText.colour = Color.white;
			titleboxReward.text = GetRewardStringForPuzzle(Grid.comp.validGrids[0]);

		};													
		
		
		
		
		

		




				
			titleboxpos.x = 90.0f;
			titleboxpos.y = -2.0f;
			titleboxRotation = NuiText.Create("titleboxRotation", Example.comp.popupFontRenderer, titleboxpos, 
			                                  Supersonic.TextHandler.GetString("JSrotationMess"), 0.375f, headingCol, Layer);
			titleboxRotation.parent = titleboxContainer;


						
			titleboxpos.x = 0.0f;
			titleboxpos.y = -114.0f;
			titleboxCost = NuiText.Create("titleboxCost", Example.comp.popupFontRenderer, titleboxpos, 
			                              Supersonic.TextHandler.GetString("costMess"), 0.425f, orangelisa, Layer);
			titleboxCost.parent = titleboxContainer;

			titleboxpos.x = 90.0f;
			titleboxpos.y = -70.0f;
			titleboxReward = NuiText.Create("titleboxReward", Example.comp.popupFontRenderer, titleboxpos, 
			                                Supersonic.TextHandler.GetString("rewardMess"), 0.375f, headingCol, Layer);
			titleboxReward.parent = titleboxContainer;

		
		// The title picture is cloned under the same parent as the main atlas sprite, at z 5, with
		// full UVs until SwitchOnTitleBox crops them.
		SuSprite tpic;
		Transform parentTransform = SpriteExample.instance.MainAtlasSpriteToClone.transform.parent;

		SpriteExample.instance.TitleSpriteToClone.meshRenderer.material = meltalorMosaicTextureAtlasAsset.material;
		tpic = (SuSprite)GameObject.Instantiate(SpriteExample.instance.TitleSpriteToClone);
		tpic.name = "titlepic";
		tpic.transform.parent = parentTransform;
		tpic.transform.localPosition = new Vector3(0,0,5);
		
		
		
		tpic.size = new Vector2(168,170);
		
		Vector2 cidminUV = Vector2.zero;
		Vector2 cidmaxUV = Vector2.one;

		
		tpic.minUV = cidminUV;
		tpic.maxUV = cidmaxUV;
		
		tpic.gameObject.SetActive(false);
		titlepic = tpic;
		
		// The popup starts hidden; SwitchOnTitleBox is what shows it.
		titleboxContainer.hiddenRecursive = true;


	
	}  
	





	/// <summary>
	/// Shows the popup for Grid.comp.validGrids[0] and fills it in. The piece-count label reads
	/// Grid.comp.jigsawsize rather than jigsawlength, so callers set the grid size first.
	/// aimxco/aimyco become the slide target.
	/// </summary>
	public void SwitchOnTitleBox(int headingtype, int jigsawlength, bool allowslider, 
	                             bool allowrotation, bool rotationstate, 
	                             int cost, bool coinsortokens, float aimxco, float aimyco)
	{
		Color orangelisa;
		orangelisa.r = 243.0f/255.0f;
		orangelisa.g = 97.0f/255.0f;
		orangelisa.b = 40.0f/255.0f;
		orangelisa.a = 1.0f;

		titleboxContainer.hiddenRecursive = false;
		


		Vector2 uvMin = Vector2.zero;
		Vector2 uvMax = Vector2.one;
		
		// Takes the mosaic's rectangle from the atlas and splits it into a 20x20 grid of cells.
		TextureAtlas taSource = Example.comp.lisamosaicBlendRenderer.textureAtlas;
		TextureAtlas.SubTexture stt = taSource.GetSubTexture("MeltalorMosaic3560.bmp");
		uvMin = stt.uvMin;
		uvMax = stt.uvMax;
		
		int gnum = Grid.comp.validGrids[0];
		
		// Example: puzzle 45 gives row 2 and column 5. The row is flipped to 17, so U spans cells
		// 5 to 6 and V spans cells 17 to 18 of the rectangle.
		int i = gnum/20;
		int h = gnum - 20*i;
		
		// Row 0 maps to the highest V band, since V increases upward in Unity UVs.
		i = 19 - i;
		
		
		
		float totalwidth = uvMax.x - uvMin.x;
		float boxwidth = totalwidth/20;		
		float totalheight = uvMax.y - uvMin.y;
		float boxheight = totalheight/20;		
		
		Vector2 newmax, newmin;

			newmin.x = uvMin.x + boxwidth*h;

			newmax.x = uvMin.x + boxwidth*(h+1);
			
			newmax.y = uvMin.y + boxheight*(i+1);
			newmin.y = uvMin.y + boxheight*i;
		titlepic.minUV = newmin;
		titlepic.maxUV = newmax;
		
		titlepic.UpdateMeshUVs();



		
		titleboxaimXco = aimxco;
		titleboxaimYco = aimyco;
		
		// The box starts 700 units out on the target's side of the screen and slides inward in
		// Update.
		if(aimxco>0)
		{
		titleboxContainer.localPositionX = 700.0f; 
		}
		else
		{
		titleboxContainer.localPositionX = -700.0f; 
		}

			titleboxContainer.localPositionY = aimyco; 
	
		// Headings 0 to 3 mean new, continue-with, replay and continue. Any other value leaves the
		// previous heading text.
		if(headingtype==0)
		{
			titleboxTitle.text = Supersonic.TextHandler.GetString("newpuzzleMess");
		}
		if(headingtype==1)
		{
			titleboxTitle.text = Supersonic.TextHandler.GetString("continuewithpuzzleMess");
		}
		if(headingtype==2)
		{
			titleboxTitle.text = Supersonic.TextHandler.GetString("replaypuzzleMess");
		}
		
		// Only heading 3 shows the new-game button.
		if(headingtype==3)
		{
			titleboxTitle.text = Supersonic.TextHandler.GetString("continuepuzzleMess");
			titleboxnewgameButton.hiddenRecursive = false;
		}
		else
		{
			titleboxnewgameButton.hiddenRecursive = true;
		}
		
		

		
		
		
		     
			// Sets the selected rotation button to match rotationstate, as the rotation button
			// handlers do.
			if(rotationstate)
			{
			rotationOnButton.lockedRecursive = true;
			rotationOffButton.lockedRecursive = false;			
			rotationOnButtonText.colour = Color.white;
			rotationOffButtonText.colour = orangelisa;
			}
			else
			{
			rotationOnButton.lockedRecursive = false;
			rotationOffButton.lockedRecursive = true;			
			rotationOnButtonText.colour = orangelisa;
			rotationOffButtonText.colour = Color.white;
			}
			


			// coinsortokens picks the coins or tokens word. A zero cost then blanks the whole
			// line.
			if(coinsortokens)
			{
				titleboxCost.text = Supersonic.TextHandler.GetString("costMess") + " " +cost +" "+ 
						Supersonic.TextHandler.GetString("coinsMess");				
			}	
			else
			{
				titleboxCost.text = Supersonic.TextHandler.GetString("costMess") + " " +cost +" "+ 
						Supersonic.TextHandler.GetString("tokensMess");			
			}
			if(cost==0)
			{
				titleboxCost.text = ""; 				
			}
			titleboxReward.text = GetRewardStringForPuzzle(Grid.comp.validGrids[0]);
			numPiecesText.text = "" + (Grid.comp.jigsawsize*Grid.comp.jigsawsize);
			rotationOnOffText.text = Supersonic.TextHandler.GetString("offMess");
			if(rotationstate)
			rotationOnOffText.text = Supersonic.TextHandler.GetString("onMess");
			
			
			// Only the replay heading (2) makes size and rotation editable. Otherwise the arrow
			// and toggle buttons are hidden and the plain on/off text is shown instead.
			if(headingtype!=2)
			{
				numPiecesLeft.hiddenRecursive = true;
				numPiecesRight.hiddenRecursive = true;
				rotationOnButton.hiddenRecursive = true;
				rotationOffButton.hiddenRecursive = true;
				rotationOnOffText.hidden = false;

			}
			else
			{
				numPiecesLeft.hiddenRecursive = false;
				numPiecesRight.hiddenRecursive = false;
				rotationOnButton.hiddenRecursive = false;
				rotationOffButton.hiddenRecursive = false;
				rotationOnOffText.hidden = true;

			}
	

	}


			
	/// <summary>
	/// A locked, unfinished or paused puzzle shows an unknown reward. Otherwise the amount comes
	/// from the current grid settings rather than from puzzlenum, with singular and plural token
	/// words.
	/// </summary>
	private string GetRewardStringForPuzzle(int puzzlenum)
	{
		string outstring = "";

		int reward = 0;
		
		
		if(PlayerProgress.IsThisPuzzleLocked(puzzlenum))
		{
			outstring = Supersonic.TextHandler.GetString("rewardMess") + " ?";
			return outstring;
		}
		

		
		int ps = PlayerProgress.GetStatusOfThisPuzzle(puzzlenum);
		
		if(ps==(int)PlayerProgress.PuzzleStatus.UNFINISHED || ps==(int)PlayerProgress.PuzzleStatus.PAUSED)
		{
			outstring = Supersonic.TextHandler.GetString("rewardMess") + " ?";
			return outstring;
		}

			// A reward of 0 shows the no-reward text instead of a number.
			reward = getReplayReward();

			if(reward==0)
			{
				outstring = Supersonic.TextHandler.GetString("norewardMess");
				return outstring;
			}
			
			outstring = Supersonic.TextHandler.GetString("rewardMess")+" ";
			
			if(reward>1)
			{
				outstring += reward + " " + Supersonic.TextHandler.GetString("tokensMess");
			}
			else
			{
				outstring +=  reward + " " + Supersonic.TextHandler.GetString("tokenMess");
			}
			
			return outstring;



	}


	
	/// <summary>
	/// Sides up to 5 give 0, 6 to 7 give 1, 8 to 9 give 2 and 10 gives 3. Rotation adds 1 above
	/// size 5. Example: size 8 with rotation gives 3, and size 10 with rotation gives 4.
	/// </summary>
	public int getReplayReward()
	{
		int reward = 0;
			if(Grid.comp.jigsawsize>5)
			{					
				reward = 1;
			}
			if(Grid.comp.jigsawsize>7)
			{					
				reward = 2;
			}											
			if(Grid.comp.jigsawsize==10)
			{					
				reward = 3;
			}


			if(Grid.comp.rotationonoff)
		    {
					if(Grid.comp.jigsawsize>5)
					reward+=1;
			}

		return reward;
	}




		
	/// <summary>
	/// Places the title label 388 units down, adjusted by the aspect offset, and shows it with the
	/// touch-the-grid prompt.
	/// </summary>
	public void updateGridTitles()
	{
		
		
		// The local copy shadows the field with the same value.
		float TitlesBoxOffset = this.TitlesBoxOffset;
		
		// ==== SWITCH OFF ANSWER TILES ====
		SwitchOffAnswerTiles();
		
		
		Vector2 titlePosition;
		titlePosition.x = 0;
		titlePosition.y = -388.0f + TitlesBoxOffset;
		puzzleTitle.label.position = titlePosition;
		
		titlePosition.x = 0.45f;
		titlePosition.y = 0.45f;
		puzzleTitle.label.scale = titlePosition;
		
		// This replaces the difficulty text that SwitchOffAnswerTiles just wrote to the label.
		puzzleTitle.label.text = Supersonic.TextHandler.GetString("touchthegridMess");			

		puzzleTitle.label.hiddenRecursive = false;
		
		
	}
		

	
	/// <summary>
	/// Writes the selected puzzle's difficulty string to both the screen title and the popup's name
	/// line.
	/// </summary>
	public void SetupTitleOfPuzzle()
	{
		string dstring = TextDataCreator.comp.getDifficultyString(Grid.comp.validGrids[0]);
		puzzleTitle.label.text = dstring;
		NuiText titleText = titleboxnametext;
        titleText.text = dstring;		
	}
	
	
	
	
	/// <summary>
	/// Refreshes the title and, in view mode 0, starts the navigation buttons once the first puzzle
	/// is beaten.
	/// </summary>
	public void SwitchOffAnswerTiles()
	{
		
		SetupTitleOfPuzzle();


		if(Grid.comp.viewMode == 0.0f && PlayerProgress.HasPlayerBeatenFirstPuzzle())
		{
			Grid.comp.startNavButtons(true);
		}

	}
		
	/// <summary>
	/// Passing true hides the label and false shows it.
	/// </summary>
	public void setPuzzleTitleViewable(bool state)
   {
		puzzleTitle.label.hiddenRecursive = state;   
	}
		
	public void setPuzzleTitleString(string st)
  {
		puzzleTitle.label.text = st;
	}



	/// <summary>
	/// Clears the solved-grid flag, then marks the puzzle at the grid's current coordinates as
	/// finished.
	/// </summary>
	public void SolvePuzzle() {

		PlayerProgress.SetSolvedGridStatus(false);
		PlayerProgress.UpdateIndividualPuzzle((int)Grid.comp.gridX,(int)Grid.comp.gridY,(int)PlayerProgress.PuzzleStatus.FINISHED);

	}
		
	


	/// <summary>
	/// Same close-and-timestamp step the popup buttons perform, without the sound or map icon
	/// changes.
	/// </summary>
	public void dismissPuzzleSelectBox()
	{
       titleboxContainer.hiddenRecursive = true;
	   titleboxdismissedtime = Time.time;
	}




		
	
	
}

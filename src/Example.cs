using UnityEngine;

/// <summary>
/// The Main scene's controller. It must be the first component of the scene so its Start, which
/// loads progress and the data tables and builds every screen, runs before the others. Its Update
/// does the per-frame work of the screens and the game clock.
/// </summary>
public class Example : MonoBehaviour
{
	public enum lang
	{
		ENGLISH,
		FRENCH,
		GERMAN,
		ITALIAN,
		PORTUGUESE,
		RUSSIAN,
		SPANISH
	}

	public enum MAINGAMEMODE
	{
		ONEPUZZLE = 1
	}

	public enum newGameStatusValues
	{
		OFF = 0
	}

	public enum flurryEvent
	{
		FE_COIN_HUD_ICON_CLICKED,
		FE_TOKEN_HUD_ICON_CLICKED,
		FE_FACEBOOK_LIKE,
		FE_TWITTER_FOLLOW,
		FE_TWEETED_TO_TWITTER,
		FE_CROSSWORD_CLICKED,
		FE_MAHJONG_CLICKED,
		FE_OCCW_CLICKED,
		FE_PICTURECROSS_CLICKED,
		FE_SOLITAIRE_CLICKED,
		FE_SUDOKU_CLICKED,
		FE_WORDSEARCH_CLICKED,
		FE_NEW_REWARDED_AD_WATCHED,
		FE_NEW_REWARDSCREENREWARDED_AD_WATCHED,
		FE_PUZZLE_SECTION_UNLOCKED
	}

	/// <summary>
	/// 0 start screen, 1 the first puzzle (or the map and puzzles once it is beaten), 2 the map
	/// selection; gameStatus follows newGameStatus once the fade has switched screens.
	/// </summary>
	public static int newGameStatus = 0;
	public static int gameStatus = 0;
	/// <summary>
	/// What the Android back key acts on: 0 start screen, 1 map, 2 puzzle.
	/// </summary>
	public static int backStatus = 0;
	public static string systemLanguage;
	public static int topBannerAdSpace = 0;

	// Renderers, drawn in order: background, main, grid, fade, popup.
	public NuiControlRenderer backgroundSolidRenderer;
	public NuiControlRenderer backgroundBlendRenderer;
	public NuiControlRenderer lisamosaicBlendRenderer;
	public NuiControlRenderer mainBlendRenderer;
	public NuiControlRenderer mainFontRenderer;
	public NuiControlRenderer gridBlendRenderer;
	public NuiControlRenderer gridFontRenderer;
	public NuiControlRenderer fadeBlendRenderer;
	public NuiControlRenderer popupBlendRenderer;
	public NuiControlRenderer popupFontRenderer;
	public NuiRoot root;

	/// <summary>
	/// The screen the layout was made for: 640 x 960 units.
	/// </summary>
	public Camera referenceCamera;
	public float realAspectRatio;
	public float orthosizescalefactor = 1f;
	public Rect BaseGridRect = new Rect(0f, 0f, 1f, 1f);

	public bool updateTimeFlag = false;
	public int TTStatus = 0;
	public int[] menuArray = new int[16];
	public int menuArrayIndex = 0;
	public float musicVolume = 0.5f;
	public float sfxVolume = 0.5f;
	public int advertTime = 0;
	public bool showingFAAFullscreenCompletedFlag = false;

	float secondTimer = 0f;
	float questTimer = 0f;

	static Example m_component;

	public static Example comp
	{
		get
		{
			return m_component;
		}
	}

	void Awake()
	{
		m_component = this;
		systemLanguage = Application.systemLanguage.ToString();
		newGameStatus = 0;
		gameStatus = 0;
		backStatus = 0;
	}

	public static lang GetLanguageEnum()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.French:
			return lang.FRENCH;
		case SystemLanguage.German:
			return lang.GERMAN;
		case SystemLanguage.Italian:
			return lang.ITALIAN;
		case SystemLanguage.Portuguese:
			return lang.PORTUGUESE;
		case SystemLanguage.Russian:
			return lang.RUSSIAN;
		case SystemLanguage.Spanish:
			return lang.SPANISH;
		}
		return lang.ENGLISH;
	}

	void Start()
	{
		PlayerProgress.DecideAorBConsideringSaveState();
		PlayerProgress.LoadProgress();

		TextDataCreator.comp.setupJigsawPuzzles();
		Achievements.comp.setupAchievements();
		Quests.comp.setupQuests();
		Quests.comp.ensureCurrentQuestsAreBeatable();

		PlayerProgress.AdvancePromoOrSocial();
		// A player who agrees to rate the game is not asked again.
		RateThisApp.onRateNowOk += PlayerProgress.SetNoMoreRateThisApp;

		CreateRenderers();
		root = NuiRoot.Create("NuiRoot");

		// Later screens parent to, or read, what the earlier ones made: the map sits on the
		// background container, CreateGrid reads the popup's quest banner and the colour swatches,
		// AdjustVisualStyle needs the titles and the popup.
		Grid.comp.Createbackground(root);
		FrontEnd.comp.CreatePuzzleMap(root);
		Popup.comp.CreatePopup(root);
		Info.comp.CreateInfo(mainFontRenderer, root);
		FrontEnd.comp.CreateMainMenu(mainFontRenderer, root);
		Grid.comp.CreateGrid(referenceCamera, root, gridFontRenderer);
		Titles.comp.CreateTitles(root, mainFontRenderer);
		Tutorials.comp.CreateTutorial(root);

		// Giving coins updates the HUD, so it waits for the screens.
		if (PlayerProgress.Getgivenfreecoinsflag() == 0)
		{
			PlayerProgress.SetCoins(PlayerProgress.GetCoins() + PlayerProgress.getGiftCoins());
			PlayerProgress.Setgivenfreecoinsflag();
		}

		FrontEnd.comp.setupStartMenu();
		Grid.comp.AdjustVisualStyle();
		Splash.Destroy();
	}

	void CreateRenderers()
	{
		referenceCamera = new GameObject("ReferenceCamera").AddComponent<Camera>();
		referenceCamera.orthographicSize = 480f;
		referenceCamera.aspect = 2f / 3f;

		realAspectRatio = (float)Screen.width / Screen.height;
		orthosizescalefactor = 1f;
		if (realAspectRatio < referenceCamera.aspect)
		{
			orthosizescalefactor = referenceCamera.aspect / realAspectRatio;
		}

		TextureAtlas atlas = TextureAtlas.Load("Atlas");
		backgroundSolidRenderer = CreateRenderer("backgroundSolid", atlas, 0);
		backgroundBlendRenderer = CreateRenderer("backgroundBlend", atlas, 1);
		lisamosaicBlendRenderer = CreateRenderer("lisamosaicBlend", atlas, 2);
		mainBlendRenderer = CreateRenderer("mainBlend", atlas, 3);
		mainFontRenderer = CreateRenderer("mainFont", atlas, 3);
		gridBlendRenderer = CreateRenderer("gridBlend", atlas, 4);
		gridFontRenderer = CreateRenderer("gridFont", atlas, 4);
		fadeBlendRenderer = CreateRenderer("fadeBlend", atlas, 5);
		popupBlendRenderer = CreateRenderer("popupBlend", atlas, 6);
		popupFontRenderer = CreateRenderer("popupFont", atlas, 6);
	}

	NuiControlRenderer CreateRenderer(string name, TextureAtlas atlas, int order)
	{
		Camera camera = new GameObject(name + "Camera").AddComponent<Camera>();
		camera.orthographicSize = referenceCamera.orthographicSize * orthosizescalefactor;
		camera.aspect = realAspectRatio;
		camera.rect = BaseGridRect;

		NuiControlRenderer renderer = new NuiControlRenderer();
		renderer.name = name;
		renderer.textureAtlas = atlas;
		renderer.renderingCamera = camera;
		renderer.order = order;
		return renderer;
	}

	void Update()
	{
		FrontEnd.comp.processFade();
		Tutorials.comp.processTutorial();
		Grid.comp.DealWithToggleViewMode();
		Grid.comp.ScrollAroundGrid(gridFontRenderer);
		Info.comp.AnimateVCText();
		if (Info.hintState > 0f)
		{
			Info.comp.DealWithHint();
		}

		secondTimer += Time.deltaTime;
		if (secondTimer >= 1f)
		{
			secondTimer -= 1f;
			PlayerProgress.DecTokenTime();
			Info.comp.UpDateTokenText();
			if (updateTimeFlag)
			{
				PlayerProgress.IncMainTime();
			}
		}
		if (updateTimeFlag)
		{
			questTimer += Time.deltaTime;
			if (questTimer >= 10f)
			{
				questTimer -= 10f;
				Quests.comp.QuestTimeProgressed();
			}
		}
		Grid.comp.TimeDoingNothing += Time.deltaTime;

		if (gameStatus == 0)
		{
			backStatus = 0;
		}
		else if (Grid.comp.viewModeAim == 1f)
		{
			backStatus = 1;
		}
		else
		{
			backStatus = 2;
		}

		// FrontEnd pushes every screen change; the history starts again at the start screen, and
		// before it can run off the end.
		if (gameStatus == 0 || menuArrayIndex >= menuArray.Length - 1)
		{
			menuArrayIndex = 0;
			menuArray[0] = 0;
		}

		PlayerProgress.SaveProgress();
	}

	/// <summary>
	/// Reads the config text again from the downloaded data.
	/// </summary>
	public void ReloadConfig()
	{
		Supersonic.ConfigHandler.Init(Data.instance.GetText("config"));
	}

	public void setUpFlurryAnalyticsEvent(flurryEvent e)
	{
		FAAManager.system.LogEvent(e.ToString());
	}
}

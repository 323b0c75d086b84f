/// <summary>
/// Shows one tutorial popup at a time, using a small state machine fed by a first-in, first-out
/// queue of lesson IDs, and runs a pool of ten coin and token sprites that fly up to the HUD. Each
/// processTutorial call either scans the lesson timers, queueing new tutorials and popping the head
/// of the queue, or moves the current tutorial one step through PRESTART, START, WAITING_FOR_INPUT
/// and DISMISS_POPUP. The X button moves the status to DISMISS_POPUP, which re-enables the buttons
/// disabled at start and restores the game clock flag. Lesson progress lives in static arrays
/// indexed by the tutorialid value, and CreateTutorial must run first because it zeroes those
/// arrays and builds every widget used here.
/// </summary>
public class Tutorials : UnityEngine.MonoBehaviour
{
    public enum tutorialid
    {
        NONE,
        MAP_VIEW_NAVIGATION,
        PAUSE_BUTTON,
        PROGRESS_BUTTON,
        BUY_COINS,
        OPENED_NEW_SECTIONS,
        ONLY_LOCKED_SECTIONS1,
        ONLY_LOCKED_SECTIONS2,
        THREETILES,
        GRIDMAP_TIP
    }

    public enum tutorialstatus
    {
        PRESTART,
        START,
        WAITING_FOR_INPUT,
        DISMISS_POPUP
    }

    /// <summary>
    /// One flying sprite in the coin pool. A state of 0 marks a free slot and anything else an
    /// active one; type picks both the texture (0 coins, 1 tokens, in the order CreateTutorial
    /// loads them) and the HUD target.
    /// </summary>
    public struct coinSprite
    {
        /// <summary>
        /// Seconds flown so far. It only advances once delay has run out.
        /// </summary>
        public float timer;

        /// <summary>
        /// Length of the flight in seconds; the sprite is freed once timer passes it.
        /// </summary>
        public float timelength;

        /// <summary>
        /// Seconds left before the sprite appears and starts moving.
        /// </summary>
        public float delay;

        public int state;

        public int type;

        /// <summary>
        /// Start position of the flight; each frame's position is worked out from here, not from
        /// the last frame's.
        /// </summary>
        public float initialx;

        public float initialy;

        public NuiMultiPicture sprite;
    }

    /// <summary>
    /// Group IDs stored in disabledButtonsArray; restoreDisabledButtons switches on these same
    /// values 0, 1 and 2.
    /// </summary>
    public const int TOP_BUTTONS_DISABLED = 0;

    public const int NAV_BUTTONS_DISABLED = 1;

    public const int GRID_DISABLED = 2;

    private const int TUTORIAL_BUTTON_Y = -50;

    public NuiPicture tutorialbackground;

    public NuiContainer tutorialContainer;

    private NuiFlowingText tutorialtext1;

    private NuiText tutorialTitle;

    private NuiButton xButton;

    /// <summary>
    /// True from the moment a tutorial is popped from the queue until DISMISS_POPUP. While it is
    /// set, no lesson scanning happens.
    /// </summary>
    public bool doingTutorial;

    public Tutorials.tutorialstatus tutorialStatus;

    /// <summary>
    /// Set to -1 when a tutorial starts and to 255 when the X button is pressed.
    /// </summary>
    public int buttonPress;

    public bool menuFromTutorial;

    /// <summary>
    /// Records which button groups were disabled, in order; disabledButtonsArrayIndex counts the
    /// valid entries.
    /// </summary>
    public int[] disabledButtonsArray = new int[50];

    public Tutorials.tutorialid tutorialID;

    public int disabledButtonsArrayIndex;

    /// <summary>
    /// Per-lesson gate indexed by tutorialid. The scan only checks a lesson while its entry is 0.
    /// </summary>
    public static int[] lessonStatus = new int[20];

    /// <summary>
    /// Per-lesson extra data whose meaning varies by lesson: a back-off count for BUY_COINS, bit
    /// flags for OPENED_NEW_SECTIONS, and extra seconds of delay for PAUSE_BUTTON and
    /// PROGRESS_BUTTON.
    /// </summary>
    public static int[] lessonUserData = new int[20];

    /// <summary>
    /// Per-lesson timers in seconds. Most count up toward a threshold, but ONLY_LOCKED_SECTIONS1
    /// counts down.
    /// </summary>
    public static float[] lessonTimer = new float[20];

    private float tutorialTimer;

    private float scanForTutorialTimer;

    /// <summary>
    /// Chosen when the X button is pressed and copied into Example.comp.updateTimeFlag on dismiss,
    /// then cleared.
    /// </summary>
    public bool restartTimerFlag;

    /// <summary>
    /// Pending tutorials, packed at the front, with NONE marking empty slots. QueueATutorial fills
    /// the first empty slot and processTutorial pops slot 0.
    /// </summary>
    public static Tutorials.tutorialid[] tutorialQueue = new Tutorials.tutorialid[10];

    public static Tutorials.coinSprite[] coins = new Tutorials.coinSprite[10];

    private UnityEngine.Color textCol;

    private UnityEngine.Color headingCol;

    private static Tutorials m_component = null;

    public static Tutorials comp
    {
        get
        {
            return Tutorials.m_component;
        }
    }

    /// <summary>
    /// Registers the singleton and empties the shared queue. The queue is static, so a second
    /// instance would wipe it and take over comp.
    /// </summary>
    private void Awake()
    {
        Tutorials.m_component = this;
        for (int i = 0; i < 10; i++)
        {
            Tutorials.tutorialQueue[i] = Tutorials.tutorialid.NONE;
        }
    }

    private void Start()
    {
        this.scanForTutorialTimer = 0f;
    }

    private void Update()
    {
        this.ControlCoins();
    }

    /// <summary>
    /// Does one step per call. When no tutorial is running it looks for one to start; otherwise it
    /// advances the current tutorial's state.
    /// </summary>
    public void processTutorial()
    {
        UnityEngine.Color color = UnityEngine.Color.white;
        color.r = 0.5f;
        color.b = 0.5f;
        if (!Tutorials.comp.doingTutorial)
        {
            // Scanning may queue several tutorials in one call, but only the head is started here;
            // the rest wait for later calls.
            this.LookToSeeIfATutorialShouldBeStarted();
            if (Tutorials.tutorialQueue[0] != Tutorials.tutorialid.NONE)
            {
                Tutorials.comp.doingTutorial = true;
                Tutorials.comp.tutorialStatus = Tutorials.tutorialstatus.PRESTART;
                Tutorials.comp.tutorialID = Tutorials.tutorialQueue[0];
                // Starts the box off to the right at x 600 so WAITING_FOR_INPUT can slide it in
                // toward x 60.
                this.tutorialContainer.localPositionX = 600f;
                // Turns the game's time flag off while the tutorial shows; DISMISS_POPUP later
                // sets it back from restartTimerFlag.
                Example.comp.updateTimeFlag = false;
                // Shifts the queue left by one slot to drop the tutorial just taken and frees the
                // last slot.
                for (int i = 1; i < 10; i++)
                {
                    Tutorials.tutorialQueue[i - 1] = Tutorials.tutorialQueue[i];
                }
                Tutorials.tutorialQueue[9] = Tutorials.tutorialid.NONE;
            }
            return;
        }
        // An open popup takes priority: the tutorial is hidden and its status is left alone, so it
        // picks up where it left off once the popup closes.
        if (Popup.comp.doingPopup)
        {
            this.tutorialContainer.hiddenRecursive = true;
            return;
        }
        this.tutorialContainer.hiddenRecursive = false;
        switch (this.tutorialStatus)
        {
            // Disables the HUD, navigation and grid groups and records them, then moves to START
            // on the next call.
            case Tutorials.tutorialstatus.PRESTART:
                this.buttonPress = -1;
                this.disabledButtonsArrayIndex = 0;
                this.DisableLotsOfButtons();
                Tutorials.comp.tutorialStatus = Tutorials.tutorialstatus.START;
                Sfx.instance.Play("whoosh");
                break;
            // Resets the timer and button state, shows the title, and sets the body text for the
            // current ID.
            case Tutorials.tutorialstatus.START:
                this.tutorialTimer = 0f;
                this.tutorialContainer.hiddenRecursive = false;
                this.disabledButtonsArrayIndex = 0;
                this.buttonPress = -1;
                this.tutorialStatus = Tutorials.tutorialstatus.WAITING_FOR_INPUT;
                this.tutorialTitle.hidden = false;
                this.tutorialTitle.text = Supersonic.TextHandler.GetString ("tutorialtext8Mess");
                // The text is hidden first and only re-shown by the cases below. IDs with no case
                // (THREETILES, GRIDMAP_TIP) therefore show only the title.
                this.tutorialtext1.hiddenRecursive = true;
                UnityEngine.Vector2 scale = new UnityEngine.Vector2(0.5f, 0.5f);
                this.tutorialtext1.scale = scale;
                this.tutorialtext1.colour = this.textCol;
                this.tutorialtext1.localPositionY = 68f;
                switch (this.tutorialID)
                {
                    case Tutorials.tutorialid.MAP_VIEW_NAVIGATION:
                        // DisableLotsOfButtons resets its index to 0, so calling it again after
                        // PRESTART still leaves exactly three recorded groups.
                        this.DisableLotsOfButtons();
                        this.TurnOffEverything();
                        this.tutorialtext1.hidden = false;
                        this.tutorialtext1.text = Supersonic.TextHandler.GetString ("JStutorialtext6Mess");
                        break;
                    case Tutorials.tutorialid.PAUSE_BUTTON:
                        this.DisableLotsOfButtons();
                        this.TurnOffEverything();
                        this.tutorialtext1.hidden = false;
                        this.tutorialtext1.text = Supersonic.TextHandler.GetString ("tutorialtext13Mess");
                        break;
                    case Tutorials.tutorialid.PROGRESS_BUTTON:
                        this.DisableLotsOfButtons();
                        this.TurnOffEverything();
                        this.tutorialtext1.hidden = false;
                        this.tutorialtext1.text = Supersonic.TextHandler.GetString ("tutorialtext14Mess");
                        break;
                    case Tutorials.tutorialid.BUY_COINS:
                        this.DisableLotsOfButtons();
                        this.TurnOffEverything();
                        this.tutorialtext1.hidden = false;
                        this.tutorialtext1.text = Supersonic.TextHandler.GetString ("tutorialtext15Mess");
                        break;
                    case Tutorials.tutorialid.OPENED_NEW_SECTIONS:
                        this.DisableLotsOfButtons();
                        this.TurnOffEverything();
                        this.tutorialtext1.hidden = false;
                        this.tutorialtext1.text = Supersonic.TextHandler.GetString ("tutorialtext18Mess");
                        break;
                    case Tutorials.tutorialid.ONLY_LOCKED_SECTIONS1:
                        this.DisableLotsOfButtons();
                        this.TurnOffEverything();
                        this.tutorialtext1.hidden = false;
                        this.tutorialtext1.text = Supersonic.TextHandler.GetString ("tutorialtext19Mess");
                        break;
                    case Tutorials.tutorialid.ONLY_LOCKED_SECTIONS2:
                        this.DisableLotsOfButtons();
                        this.TurnOffEverything();
                        this.tutorialtext1.hidden = false;
                        this.tutorialtext1.text = Supersonic.TextHandler.GetString ("tutorialtext20Mess");
                        break;
                }
                break;
            // Slides the box in and keeps the HUD highlight flags on every frame until the X
            // button clears them.
            case Tutorials.tutorialstatus.WAITING_FOR_INPUT:
                this.tutorialTimer += UnityEngine.Time.deltaTime;
                float num = this.tutorialContainer.localPositionX;
                // Each frame moves a quarter of the remaining distance to x 60, but at least 2
                // units so the box really arrives. From 600 the step is (600-60)/4 = 135, giving
                // 465, then 101.25, giving 363.75, and so on until it clamps at 60.
                float num2 = (num - 60f) / 4f;
                if (num2 < 2f)
                {
                    num2 = 2f;
                }
                num -= num2;
                if (num < 60f)
                {
                    num = 60f;
                }
                this.tutorialContainer.localPositionX = num;
                switch (this.tutorialID)
                {
                    case Tutorials.tutorialid.MAP_VIEW_NAVIGATION:
                        break;
                    case Tutorials.tutorialid.PAUSE_BUTTON:
                        Info.flashPause = true;
                        break;
                    case Tutorials.tutorialid.PROGRESS_BUTTON:
                        Grid.flashProgress = true;
                        break;
                    case Tutorials.tutorialid.BUY_COINS:
                        Grid.flashVC = true;
                        Grid.flashTokens = true;
                        break;
                    case Tutorials.tutorialid.OPENED_NEW_SECTIONS:
                        break;
                    case Tutorials.tutorialid.ONLY_LOCKED_SECTIONS1:
                        Grid.flashTokens = true;
                        break;
                    // Any other ID (such as ONLY_LOCKED_SECTIONS2) flashes nothing and leaves
                    // straight away.
                    default:
                        return;
                }
                break;
            // Re-enables the recorded buttons, hides the box and marks the tutorial done. Setting
            // START here is later overwritten by PRESTART when the next tutorial is popped.
            case Tutorials.tutorialstatus.DISMISS_POPUP:
                this.restoreDisabledButtons();
                this.tutorialContainer.hiddenRecursive = true;
                FrontEnd.comp.fadebackground.hidden = true;
                this.doingTutorial = false;
                this.tutorialStatus = Tutorials.tutorialstatus.START;
                Example.comp.updateTimeFlag = this.restartTimerFlag;
                this.restartTimerFlag = false;
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Sets a lesson's timer by its tutorialid value, for example to hold back or bring forward the
    /// timer-driven lessons the scan checks.
    /// </summary>
    public void SetALessonsTimer(Tutorials.tutorialid lesson, float num)
    {
        Tutorials.lessonTimer[(int)lesson] = num;
    }

    /// <summary>
    /// Advances the lesson timers and queues tutorials whose conditions are met. It is only called
    /// while no tutorial is running.
    /// </summary>
    private void LookToSeeIfATutorialShouldBeStarted()
    {
        // While a popup is open, TTStatus is above 0, or the title box is showing, nothing is
        // checked and no lesson timer moves.
        if (Popup.comp.doingPopup)
        {
            return;
        }
        if (Example.comp.TTStatus > 0)
        {
            return;
        }
        if (!Titles.comp.titleboxContainer.hidden)
        {
            return;
        }
        this.scanForTutorialTimer += UnityEngine.Time.deltaTime;
        // BUY_COINS runs only while gameStatus is 1 and viewModeAim is 0, and only when the player
        // has fewer coins than one bin costs.
        if (Example.gameStatus == 1 && Grid.comp.viewModeAim == 0f)
        {
            if (PlayerProgress.GetCoins() < PlayerProgress.getcostperbin())
            {
                if (Tutorials.lessonStatus[4] == 0)
                {
                    Tutorials.lessonTimer[4] += UnityEngine.Time.deltaTime;
                    // The delay backs off with each showing: 2.5 s the first time, then 602.5 s,
                    // 1202.5 s, and 1802.5 s once lessonUserData[4] caps at 3. The player must
                    // also have been idle for more than 5 s.
                    float num = 2.5f + (float)Tutorials.lessonUserData[4] * 600f;
                    if (Tutorials.lessonTimer[4] > num && Grid.comp.TimeDoingNothing > 5f)
                    {
                        this.QueueATutorial(Tutorials.tutorialid.BUY_COINS);
                        Tutorials.lessonUserData[4]++;
                        if (Tutorials.lessonUserData[4] > 3)
                        {
                            Tutorials.lessonUserData[4] = 3;
                        }
                        Tutorials.lessonTimer[4] = 0f;
                    }
                }
            }
            else
            {
                // Having enough coins resets the back-off, so the next shortage starts again with
                // the 2.5 s delay.
                Tutorials.lessonUserData[4] = 0;
            }
        }
        if (Example.gameStatus == 2 || (Example.gameStatus == 1 && Grid.comp.viewModeAim == 1f))
        {
            // Shown once: bit 2 of lessonUserData[5] is set on the first showing and blocks any
            // repeat.
            if (Tutorials.lessonStatus[5] == 0 && PlayerProgress.HasPlayerBeatenFirstPuzzle() && !PlayerProgress.AreFirstNewPuzzlesOpen() && (Tutorials.lessonUserData[5] & 2) == 0)
            {
                this.QueueATutorial(Tutorials.tutorialid.OPENED_NEW_SECTIONS);
                Tutorials.lessonUserData[5] = (Tutorials.lessonUserData[5] | 2);
                Tutorials.lessonTimer[5] = 0f;
                // Opens puzzles around the first puzzle on a grid 20 wide (index = y*20 + x). Two
                // or more opens left and right, four or more adds up and down, and eight adds the
                // four diagonals. For a first puzzle at x 3, y 2 (index 43), that gives 44 and 42,
                // then 23 and 63, then 64, 22, 62 and 24.
                int @int = Supersonic.ConfigHandler.GetInt("InitialOpenedPuzzles");
                if (@int >= 2)
                {
                    PlayerProgress.OpenMiniPuzzle(PlayerProgress.firstpuzzleY * 20 + PlayerProgress.firstpuzzleX + 1);
                    PlayerProgress.OpenMiniPuzzle(PlayerProgress.firstpuzzleY * 20 + PlayerProgress.firstpuzzleX - 1);
                }
                if (@int >= 4)
                {
                    PlayerProgress.OpenMiniPuzzle((PlayerProgress.firstpuzzleY - 1) * 20 + PlayerProgress.firstpuzzleX);
                    PlayerProgress.OpenMiniPuzzle((PlayerProgress.firstpuzzleY + 1) * 20 + PlayerProgress.firstpuzzleX);
                }
                if (@int >= 8)
                {
                    PlayerProgress.OpenMiniPuzzle((PlayerProgress.firstpuzzleY + 1) * 20 + PlayerProgress.firstpuzzleX + 1);
                    PlayerProgress.OpenMiniPuzzle((PlayerProgress.firstpuzzleY - 1) * 20 + PlayerProgress.firstpuzzleX - 1);
                    PlayerProgress.OpenMiniPuzzle((PlayerProgress.firstpuzzleY + 1) * 20 + PlayerProgress.firstpuzzleX - 1);
                    PlayerProgress.OpenMiniPuzzle((PlayerProgress.firstpuzzleY - 1) * 20 + PlayerProgress.firstpuzzleX + 1);
                }
                // Local notifications are cancelled and set up again after the puzzles open.
                LocalNotifications.instance.CancelAll();
                PlayerProgress.SetupStandardLocalNotifications();
            }
            // The first time only locked sections remain, the timer is set to 1 s. When it runs
            // down to 0 the tutorial is queued and the timer reset to 20 s, so it repeats while
            // the condition holds.
            if (Tutorials.lessonStatus[6] == 0 && PlayerProgress.OnlyLockedSectionsAvailable())
            {
                if (Tutorials.lessonUserData[6] == 0)
                {
                    Tutorials.lessonUserData[6] = 1;
                    Tutorials.lessonTimer[6] = 1f;
                }
                if (Tutorials.lessonTimer[6] > 0f)
                {
                    Tutorials.lessonTimer[6] -= UnityEngine.Time.deltaTime;
                    if (Tutorials.lessonTimer[6] < 0f)
                    {
                        Tutorials.lessonTimer[6] = 0f;
                    }
                }
                else
                {
                    this.QueueATutorial(Tutorials.tutorialid.ONLY_LOCKED_SECTIONS1);
                    Tutorials.lessonTimer[6] = 20f;
                }
            }
            if (Tutorials.lessonStatus[1] == 0)
            {
                Tutorials.lessonTimer[1] += UnityEngine.Time.deltaTime;
                // First shown after 5 s. lessonUserData[1] is then set to 1, so later repeats wait
                // 5 + 15 = 20 s.
                float num2 = 5f + (float)Tutorials.lessonUserData[1] * 15f;
                if (Tutorials.lessonTimer[1] > num2)
                {
                    this.QueueATutorial(Tutorials.tutorialid.MAP_VIEW_NAVIGATION);
                    Tutorials.lessonUserData[1] = 1;
                    Tutorials.lessonTimer[1] = 0f;
                }
            }
        }
        if (Example.gameStatus != 0 && !PlayerProgress.Gettouchedpausebutton() && Tutorials.lessonStatus[2] == 0)
        {
            Tutorials.lessonTimer[2] += UnityEngine.Time.deltaTime;
            // Repeats until the pause button has been touched: first after 218 s, then after 218 +
            // 500 = 718 s, each time also needing more than 5 s idle.
            float num3 = 218f + (float)Tutorials.lessonUserData[2];
            if (Tutorials.lessonTimer[2] > num3 && Grid.comp.TimeDoingNothing > 5f)
            {
                this.QueueATutorial(Tutorials.tutorialid.PAUSE_BUTTON);
                Tutorials.lessonUserData[2] = 500;
                Tutorials.lessonTimer[2] = 0f;
            }
        }
        if (Example.gameStatus != 0 && !PlayerProgress.Gettouchedprogressbutton() && Tutorials.lessonStatus[3] == 0)
        {
            Tutorials.lessonTimer[3] += UnityEngine.Time.deltaTime;
            // Same pattern for the progress button: first after 348 s, then after 348 + 600 = 948
            // s.
            float num4 = 348f + (float)Tutorials.lessonUserData[3];
            if (Tutorials.lessonTimer[3] > num4 && Grid.comp.TimeDoingNothing > 5f)
            {
                this.QueueATutorial(Tutorials.tutorialid.PROGRESS_BUTTON);
                Tutorials.lessonUserData[3] = 600;
                Tutorials.lessonTimer[3] = 0f;
            }
        }
    }

    /// <summary>
    /// Shows the X button and hides the body text; the START cases un-hide the text straight after
    /// calling this.
    /// </summary>
    private void TurnOffEverything()
    {
        this.xButton.hiddenRecursive = false;
        this.tutorialtext1.hiddenRecursive = true;
    }

    /// <summary>
    /// Re-enables only the groups listed in disabledButtonsArray, up to disabledButtonsArrayIndex.
    /// </summary>
    public void restoreDisabledButtons()
    {
        for (int i = 0; i < this.disabledButtonsArrayIndex; i++)
        {
            switch (this.disabledButtonsArray[i])
            {
                case 0:
                    Info.comp.topTouchButtonsContainer.disabledRecursive = false;
                    Info.comp.pauseButton.disabledRecursive = false;
                    Info.comp.salepauseButton.disabledRecursive = false;
                    Grid.comp.Coinsbackground.disabledRecursive = false;
                    Grid.comp.Tokensbackground.disabledRecursive = false;
                    Grid.comp.progressbackground.disabledRecursive = false;
                    Info.comp.RevealButton.disabledRecursive = false;
                    Info.comp.ShuffleButton.disabledRecursive = false;
                    Info.comp.BackToMapButton.disabledRecursive = false;
                    Info.comp.ShowEdgesButton.disabledRecursive = false;
                    Info.comp.ShowAllButton.disabledRecursive = false;
                    Info.comp.ShowImageButton.disabledRecursive = false;
                    Info.comp.HideImageButton.disabledRecursive = false;
                    Info.comp.CloseButton.disabledRecursive = false;
                    Info.comp.ShowMenuButton.disabledRecursive = false;
                    break;
                case 1:
                    Grid.comp.navButtonsContainer.disabledRecursive = false;
                    // After the navigation container is re-enabled, the reset button is hidden and
                    // disabled again unless the config value ResetAvailable is 1.
                    if (Supersonic.ConfigHandler.GetInt("ResetAvailable") != 1)
                    {
                        Grid.comp.resetButton.hiddenRecursive = (Grid.comp.resetButton.disabled = true);
                    }
                    break;
                case 2:
                    Grid.comp.gridContainer.disabledRecursive = false;
                    Grid.comp.gridtouch.disabledRecursive = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the tutorial box and the coin pool under root and clears all lesson progress. Calling
    /// it again restarts every lesson from zero.
    /// </summary>
    public void CreateTutorial(NuiRoot root)
    {
        this.scanForTutorialTimer = 0f;
        for (int i = 0; i < 20; i++)
        {
            Tutorials.lessonStatus[i] = 0;
            Tutorials.lessonUserData[i] = 0;
            Tutorials.lessonTimer[i] = 0f;
        }
        Grid.SetupColourSwatches();
        this.textCol = Grid.popuptextcol;
        this.headingCol = Grid.popuptextcol;
        // The box's resting x of 60 is where the WAITING_FOR_INPUT slide stops.
        this.tutorialContainer = NuiContainer.Create("tutorialContainer", new UnityEngine.Vector2(60f, -110f));
        this.tutorialContainer.parent = root;
        float num = 0f;
        int num2 = 5;
        num = 0.475f;
		this.tutorialtext1 = NuiFlowingText.Create("tutorialtext1", Example.comp.popupFontRenderer, new UnityEngine.Vector2(0f, 28f), 460f, string.Empty, num, this.textCol, (float)num2);
        this.tutorialtext1.parent = this.tutorialContainer;
        this.tutorialtext1.lineSpacingScale = 0.8f;
        this.tutorialbackground = NuiPicture.Create("tutorialfadebackground", Example.comp.popupBlendRenderer, new UnityEngine.Vector2(0f, 0f), "TutorialBox.png", (float)(5));
        UnityEngine.Color colour = UnityEngine.Color.white;
        this.tutorialbackground.colour = colour;
        this.tutorialbackground.parent = this.tutorialContainer;
        UnityEngine.Color colour2 = default(UnityEngine.Color);
        colour2.r = 0.3137255f;
        colour2.g = 0.43529412f;
        colour2.b = 0.30980393f;
        colour2.a = 1f;
		this.tutorialTitle = NuiText.Create("tutorialTitle", Example.comp.popupFontRenderer, new UnityEngine.Vector2(0f, 148f), Supersonic.TextHandler.GetString ("tutorialtext8Mess"), 0.6f, colour2, 4f);
        this.tutorialTitle.parent = this.tutorialContainer;
        UnityEngine.Color colour3 = UnityEngine.Color.white;
        colour3.r = 0.8784314f;
        colour3.g = 0.8784314f;
        colour3.b = 0.8784314f;
        this.xButton = NuiButton.Create("tutorialxbutton", Example.comp.popupBlendRenderer, new UnityEngine.Vector2(215f, 135f), "Button_X.png", "Button_X.png", (float)(4));
        this.xButton.downColour = colour3;
        this.xButton.parent = this.tutorialContainer;
        // The X button's touch-end handler moves the tutorial toward dismissal and plays a sound.
        this.xButton.onTouchEnded += delegate(NuiButton button, CustomTouch touchInfo)
        {
            this.processXButtonPress();
            Sfx.instance.Play("xbutton");
        };
        // The box stays hidden until the first tutorial starts.
        this.tutorialContainer.hiddenRecursive = true;
        this.tutorialStatus = Tutorials.tutorialstatus.START;
        string[] sprites = new string[]
        {
			"Hud_Coins.png",
			"Hud_Tokens.png",
        };
        // Each pool sprite holds both textures; GenerateACoin picks one through textureIndex.
        for (int j = 0; j < 10; j++)
        {
            Tutorials.coins[j].state = 0;
            Tutorials.coins[j].type = 0;
            Tutorials.coins[j].sprite = NuiMultiPicture.Create("coinsprite" + j, Example.comp.popupBlendRenderer, new UnityEngine.Vector2(0f, 0f), sprites, 4f);
            Tutorials.coins[j].sprite.parent = root;
            Tutorials.coins[j].sprite.hidden = true;
        }
    }

    /// <summary>
    /// Handles the X button: the next processTutorial call then dismisses. For IDs with no case
    /// below, the status is left unchanged.
    /// </summary>
    public void processXButtonPress()
    {
        this.buttonPress = 255;
        // The game's time flag is set back on at dismiss only when viewModeAim is not 1.
        if (Grid.comp.viewModeAim == 1f)
        {
            this.restartTimerFlag = false;
        }
        else
        {
            this.restartTimerFlag = true;
        }
        switch (this.tutorialID)
        {
            case Tutorials.tutorialid.MAP_VIEW_NAVIGATION:
                this.tutorialStatus = Tutorials.tutorialstatus.DISMISS_POPUP;
                break;
            case Tutorials.tutorialid.PAUSE_BUTTON:
                Info.flashPause = false;
                this.tutorialStatus = Tutorials.tutorialstatus.DISMISS_POPUP;
                break;
            case Tutorials.tutorialid.PROGRESS_BUTTON:
                Grid.flashProgress = false;
                this.tutorialStatus = Tutorials.tutorialstatus.DISMISS_POPUP;
                break;
            case Tutorials.tutorialid.BUY_COINS:
                Grid.flashVC = false;
                Grid.flashTokens = false;
                this.tutorialStatus = Tutorials.tutorialstatus.DISMISS_POPUP;
                break;
            case Tutorials.tutorialid.OPENED_NEW_SECTIONS:
                this.tutorialStatus = Tutorials.tutorialstatus.DISMISS_POPUP;
                break;
            // Dismissing the first locked-sections tutorial queues the second, which is shown
            // after this one closes, as long as hints are on.
            case Tutorials.tutorialid.ONLY_LOCKED_SECTIONS1:
                this.tutorialStatus = Tutorials.tutorialstatus.DISMISS_POPUP;
                this.QueueATutorial(Tutorials.tutorialid.ONLY_LOCKED_SECTIONS2);
                Tutorials.lessonUserData[7] = 1;
                Tutorials.lessonTimer[7] = 0f;
                Grid.flashTokens = false;
                break;
            case Tutorials.tutorialid.ONLY_LOCKED_SECTIONS2:
                this.tutorialStatus = Tutorials.tutorialstatus.DISMISS_POPUP;
                break;
        }
    }

    /// <summary>
    /// Disables every HUD, navigation and grid control and records the three groups 0, 1 and 2,
    /// leaving disabledButtonsArrayIndex at 3.
    /// </summary>
    private void DisableLotsOfButtons()
    {
        this.disabledButtonsArrayIndex = 0;
        Info.comp.topTouchButtonsContainer.disabledRecursive = true;
        Info.comp.pauseButton.disabledRecursive = true;
        Info.comp.salepauseButton.disabledRecursive = true;
        Grid.comp.Coinsbackground.disabledRecursive = true;
        Grid.comp.Tokensbackground.disabledRecursive = true;
        Grid.comp.progressbackground.disabledRecursive = true;
        Info.comp.RevealButton.disabledRecursive = true;
        Info.comp.ShuffleButton.disabledRecursive = true;
        Info.comp.BackToMapButton.disabledRecursive = true;
        Info.comp.ShowEdgesButton.disabledRecursive = true;
        Info.comp.ShowAllButton.disabledRecursive = true;
        Info.comp.ShowImageButton.disabledRecursive = true;
        Info.comp.HideImageButton.disabledRecursive = true;
        Info.comp.CloseButton.disabledRecursive = true;
        Info.comp.ShowMenuButton.disabledRecursive = true;
        this.disabledButtonsArray[this.disabledButtonsArrayIndex] = 0;
        this.disabledButtonsArrayIndex++;
        Grid.comp.navButtonsContainer.disabledRecursive = true;
        this.disabledButtonsArray[this.disabledButtonsArrayIndex] = 1;
        this.disabledButtonsArrayIndex++;
        Grid.comp.gridContainer.disabledRecursive = true;
        Grid.comp.gridtouch.disabledRecursive = true;
        this.disabledButtonsArray[this.disabledButtonsArrayIndex] = 2;
        this.disabledButtonsArrayIndex++;
    }

    /// <summary>
    /// Appends to the first free queue slot. It does nothing when hints are off and does not check
    /// for duplicates.
    /// </summary>
    public void QueueATutorial(Tutorials.tutorialid type)
    {
        if (!PlayerProgress.Gethintson())
        {
            return;
        }
        bool flag = false;
        int num = 0;
        while (!flag)
        {
            if (Tutorials.tutorialQueue[num] == Tutorials.tutorialid.NONE)
            {
               Tutorials.tutorialQueue[num] = type;
                flag = true;
            }
            num++;
        }
    }

    /// <summary>
    /// Launches one sprite from (x, y) in the first free slot; if all ten slots are busy the call
    /// does nothing.
    /// </summary>
    public void GenerateACoin(float x, float y, int type)
    {
        for (int i = 0; i < 10; i++)
        {
            if (Tutorials.coins[i].state == 0)
            {
                // The delay grows with the slot index so a burst of coins fans out: slot 0 starts
                // at once and slot 3 waits 3/15 = 0.2 s.
                float num = (float)i;
                num /= 15f;
                Tutorials.coins[i].state = 1;
                Tutorials.coins[i].type = type;
                Tutorials.coins[i].timer = 0f;
                Tutorials.coins[i].timelength = 0.6f;
                Tutorials.coins[i].delay = num;
                Tutorials.coins[i].initialx = x;
                Tutorials.coins[i].initialy = y;
                Tutorials.coins[i].sprite.textureIndex = type;
                break;
            }
        }
    }

    /// <summary>
    /// Moves each active sprite along a straight line to its HUD counter, lifted by an arc, and
    /// frees it at the end.
    /// </summary>
    private void ControlCoins()
    {
        for (int i = 0; i < 10; i++)
        {
            if (Tutorials.coins[i].state != 0)
            {
                if (Tutorials.coins[i].delay > 0f)
                {
                    Tutorials.coins[i].delay -= UnityEngine.Time.deltaTime;
                }
                else
                {
                    Tutorials.coins[i].sprite.hidden = false;
                    // Progress runs from 0 toward 1 over the flight. Position is start + (target -
                    // start) * progress.
                    float num = Tutorials.coins[i].timer / Tutorials.coins[i].timelength;
                    float num2 = Tutorials.coins[i].initialx;
                    float num3 = Tutorials.coins[i].initialy;
                    float num4 = Grid.comp.Coinsbackground.localPositionX - Tutorials.coins[i].initialx;
                    if (Tutorials.coins[i].type == 1)
                    {
                        num4 = Grid.comp.Tokensbackground.localPositionX - Tutorials.coins[i].initialx;
                    }
                    float num5 = Grid.comp.HudBar.localPositionY + Grid.comp.Coinsbackground.localPositionY - Tutorials.coins[i].initialy;
                    // When orthosizescalefactor is above 1, the target y becomes 360 times that
                    // factor instead of the HUD bar's position.
                    if (Example.comp.orthosizescalefactor > 1f)
                    {
                        num5 = 360f * Example.comp.orthosizescalefactor - Tutorials.coins[i].initialy;
                    }
                    num4 *= num;
                    num5 *= num;
                    float num6 = num;
                    // The arc adds sin(progress * 3.14) * 150: 0 at both ends and about 150 at the
                    // midpoint. For example, starting at (100, 0) with a target 200 units to the
                    // right, halfway through the sprite is at x 200, lifted about 150 above its
                    // straight-line y.
                    num6 = UnityEngine.Mathf.Sin(num6 * 3.14f);
                    num6 *= 150f;
                    Tutorials.coins[i].sprite.localPositionX = num2 + num4;
                    Tutorials.coins[i].sprite.localPositionY = num3 + num5 + num6;
                    Tutorials.coins[i].timer += UnityEngine.Time.deltaTime;
                    // The slot becomes free for GenerateACoin again once the flight time is used
                    // up.
                    if (Tutorials.coins[i].timer > Tutorials.coins[i].timelength)
                    {
                        Tutorials.coins[i].state = 0;
                        Tutorials.coins[i].sprite.hidden = true;
                    }
                }
            }
        }
    }
}

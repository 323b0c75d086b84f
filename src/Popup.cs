using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup queue and the one popup frame, drawn on the popup renderers in front of the title
/// box and the tutorial box. Callers either queue a popup or start one at once by setting
/// doingPopup, popupStatus (START) and popupID themselves.
/// </summary>
public class Popup : MonoBehaviour
{
	public enum popupid
	{
		NONE,
		MAIN_GAME_PAUSE,
		PLACE_A_PIECE,
		NOT_ENOUGH_COINS,
		NOT_ENOUGH_TOKENS,
		STORE_COINS,
		STORE_TOKENS,
		SPECIALS_ADVERT,
		THEMED_SECTION_BEATEN,
		SHOW_SECTION_REWARD,
		QUEST_BEATEN,
		TROPHY_WORD_FOUND,
		ACHIEVEMENT_X_SECTIONS_FOUND,
		ACHIEVEMENT_X_PIECES_SOLVED,
		ACHIEVEMENT_SPECIFICPUZZLE,
		ACHIEVEMENT_ROTATED,
		PROFILE_MENU,
		HELP
	}

	public enum popupstatus
	{
		OFF,
		START,
		WAITING_FOR_INPUT,
		DISMISS_POPUP
	}

	public const int MAXBUTTONS = 6;

	public bool doingPopup = false;
	public bool doingQuestPopup = false;
	public popupstatus popupStatus = popupstatus.OFF;
	public popupid popupID = popupid.NONE;
	/// <summary>
	/// The game clock's state once the popup is dismissed: true unless it was closed in the map.
	/// </summary>
	public bool restartTimerFlag = false;
	public bool includehelpbutton = false;
	public bool menuFromPopup = false;
	/// <summary>
	/// 0 for a tweet about a beaten section, 1 for a tweet about a beaten quest.
	/// </summary>
	public int facebookposttype = 0;
	/// <summary>
	/// The status the completed puzzle had before it was finished (2 or more: a replay).
	/// </summary>
	public int oldpuzzlestate = 0;

	public NuiContainer popupContainer;
	public NuiTouchArea popupBlocker;
	public NuiPicture popupBackground;
	public NuiText titleText;
	public NuiFlowingText bodyText;
	public NuiButton xButton;
	public NuiButton backButton;
	public NuiButton[] actionButtons = new NuiButton[MAXBUTTONS];
	public NuiText[] actionLabels = new NuiText[MAXBUTTONS];
	public NuiContainer styleContainer;
	public NuiPicture styleTick;
	public NuiPicture questprogressbackground;
	public NuiFlowingText questprogresstext;

	readonly List<popupid> popupQueue = new List<popupid>();
	/// <summary>
	/// The quest text of each QUEST_BEATEN in the queue, as it was when queued: the next beaten
	/// quest replaces Quests' text before the popup shows.
	/// </summary>
	readonly List<string> questTexts = new List<string>();
	string questText;
	/// <summary>
	/// The popups the one showing was opened from, the latest last.
	/// </summary>
	readonly List<popupid> openedFrom = new List<popupid>();
	readonly System.Action[] buttonActions = new System.Action[MAXBUTTONS];
	int numButtons = 0;
	/// <summary>
	/// The last quest group whose reward has been given; those beaten before this start count.
	/// </summary>
	int rewardedQuestGroup = -1;
	bool rewardVideoWatched = false;

	static Popup m_component;

	public static Popup comp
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

	void Start()
	{
		rewardedQuestGroup = Quests.comp.findFirstNonCompleteQuestGroup() - 1;
	}

	/// <summary>
	/// now puts the popup at the head of the queue, otherwise it waits at the tail.
	/// </summary>
	public void QueueAPopup(popupid id, bool now)
	{
		string text = id == popupid.QUEST_BEATEN ? Quests.comp.GetQuestInfoString() : null;
		if (now)
		{
			popupQueue.Insert(0, id);
			questTexts.Insert(0, text);
		}
		else
		{
			popupQueue.Add(id);
			questTexts.Add(text);
		}
	}

	void Update()
	{
		if (!doingPopup && popupQueue.Count > 0)
		{
			popupID = popupQueue[0];
			questText = questTexts[0];
			popupQueue.RemoveAt(0);
			questTexts.RemoveAt(0);
			doingPopup = true;
			popupStatus = popupstatus.START;
		}

		switch (popupStatus)
		{
		case popupstatus.START:
			FillPopup(popupID);
			popupContainer.hiddenRecursive = false;
			backButton.hiddenRecursive = openedFrom.Count == 0;
			styleContainer.hiddenRecursive = popupID != popupid.MAIN_GAME_PAUSE;
			for (int i = numButtons; i < MAXBUTTONS; i++)
			{
				actionButtons[i].hiddenRecursive = true;
			}
			Example.comp.updateTimeFlag = false;
			popupStatus = popupstatus.WAITING_FOR_INPUT;
			break;

		case popupstatus.DISMISS_POPUP:
			popupContainer.hiddenRecursive = true;
			rewardVideoWatched = false;
			includehelpbutton = false;
			openedFrom.Clear();
			Example.comp.updateTimeFlag = restartTimerFlag;
			doingPopup = false;
			popupStatus = popupstatus.OFF;
			break;
		}
	}

	/// <summary>
	/// Sets the frame's title, text and buttons for the popup.
	/// </summary>
	void FillPopup(popupid id)
	{
		titleText.text = Supersonic.TextHandler.GetString("popup" + id + "Mess");
		bodyText.text = string.Empty;
		numButtons = 0;

		switch (id)
		{
		case popupid.NOT_ENOUGH_COINS:
			bodyText.text = Text("notenoughcoinsMess");
			AddButton(Text("getcoinsMess"), () => OpenFromThisPopup(popupid.STORE_COINS));
			break;
		case popupid.NOT_ENOUGH_TOKENS:
			bodyText.text = Text("notenoughtokensMess");
			AddButton(Text("gettokensMess"), () => OpenFromThisPopup(popupid.STORE_TOKENS));
			if (PlayerProgress.GetNumFreeTokensFromWatchingAd() > 0 && VideoAdCascade.instance.IsVideoAvailable())
			{
				AddButton(Text("watchvideoMess"), () =>
				{
					processXButtonPress();
					VideoAdCascade.instance.ShowVideo();
				});
			}
			break;
		case popupid.STORE_COINS:
		case popupid.STORE_TOKENS:
			bool coins = id == popupid.STORE_COINS;
			int extra = Exchange.comp.ExtraPercentage(coins);
			if (extra > 0)
			{
				bodyText.text = string.Format(Text("extrapercentMess"), extra);
			}
			for (int pack = 1; pack <= Exchange.NUMPACKS; pack++)
			{
				string productId = Exchange.comp.PackProductId(coins, pack);
				AddButton(Exchange.comp.PackAmount(coins, pack) + " " + Text(coins ? "coinsMess" : "tokensMess"), () => Exchange.comp.Buy(productId));
			}
			break;
		case popupid.MAIN_GAME_PAUSE:
			AddButton(Text("resumeMess"), processXButtonPress);
			AddButton(Text("mainmenuMess"), () =>
			{
				menuFromPopup = true;
				processXButtonPress();
				Example.newGameStatus = 0;
				FrontEnd.comp.fadeDir = 1f;
				FrontEnd.comp.fadeVal = 0f;
				FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = true;
			});
			AddButton(Text("hintsMess") + " " + Text(PlayerProgress.Gethintson() ? "onMess" : "offMess"), () =>
			{
				PlayerProgress.Sethintson(PlayerProgress.Gethintson() ? 0 : 1);
				ShowNext(popupid.MAIN_GAME_PAUSE);
			});
			AddButton(Text("musicMess") + " " + Text(Example.comp.musicVolume > 0f ? "onMess" : "offMess"), () =>
			{
				Example.comp.musicVolume = Example.comp.musicVolume > 0f ? 0f : 0.5f;
				Music.instance.SetVolume();
				PlayerProgress.SetMusicAndSfxVolume();
				ShowNext(popupid.MAIN_GAME_PAUSE);
			});
			AddButton(Text("soundMess") + " " + Text(Example.comp.sfxVolume > 0f ? "onMess" : "offMess"), () =>
			{
				Example.comp.sfxVolume = Example.comp.sfxVolume > 0f ? 0f : 0.5f;
				PlayerProgress.SetMusicAndSfxVolume();
				ShowNext(popupid.MAIN_GAME_PAUSE);
			});
			if (includehelpbutton)
			{
				AddButton(Text("helpMess"), () => OpenFromThisPopup(popupid.HELP));
			}
			break;
		case popupid.HELP:
			bodyText.text = Text("helptextMess");
			break;
		case popupid.PROFILE_MENU:
			Achievements.comp.getAchievementPerCent();
			int won = 0;
			foreach (int percent in Achievements.achievementPerCent)
			{
				won += percent == 100 ? 1 : 0;
			}
			bodyText.text = string.Format(Text("profilesectionsMess"), PlayerProgress.GetNumberOfSectionsCompleted()) + "\n" +
				string.Format(Text("profiletimeMess"), PlayerProgress.getTimeString()) + "\n" +
				string.Format(Text("profiletrophiesMess"), PlayerProgress.GetNumberOfTrophiesOwned()) + "\n" +
				string.Format(Text("profileachievementsMess"), won, Achievements.achievementPerCent.Length);
			for (int slot = 0; slot < 3; slot++)
			{
				bodyText.text += "\n" + Quests.comp.findNameofValidQuestforSlotNum(slot, false, false);
			}
			break;
		case popupid.PLACE_A_PIECE:
			bodyText.text = string.Format(Text("placeapieceMess"), PlayerProgress.getcostperreveal());
			AddButton(Text("okMess"), () =>
			{
				PlayerProgress.setShowHintPopup();
				processXButtonPress();
			});
			break;
		case popupid.SPECIALS_ADVERT:
			bodyText.text = Text("specialsMess");
			if (PlayerProgress.GetCoinDoubler() == 0)
			{
				AddButton(Text("coindoublerMess"), () => Exchange.comp.Buy(Exchange.COINDOUBLER));
			}
			if (PlayerProgress.GetNoAdverts() == 0)
			{
				AddButton(Text("removeadsMess"), () => Exchange.comp.Buy(Exchange.REMOVEADS));
			}
			break;
		case popupid.THEMED_SECTION_BEATEN:
			string section = TextDataCreator.comp.getDifficultyString(Grid.comp.validGrids[0]);
			bodyText.text = section;
			AddButton(Text("tweetMess"), () =>
			{
				facebookposttype = 0;
				Twitter.comp.PostTweet(string.Format(Text("tweetsectionMess"), section), 0);
			});
			AddButton(Text("continueMess"), () => ShowNext(popupid.SHOW_SECTION_REWARD));
			break;
		case popupid.SHOW_SECTION_REWARD:
			int reward = TextDataCreator.comp.getSectionReward(Grid.comp.validGrids[0]);
			int videoReward = PlayerProgress.GetVungleRewardScreenRewardTokens();
			bodyText.text = string.Format(Text("sectionrewardMess"), reward);
			AddButton(Text("collectMess"), () =>
			{
				PlayerProgress.GiveTokens(reward);
				for (int i = 0; i < reward && i < 10; i++)
				{
					Tutorials.comp.GenerateACoin(0f, 180f, 1);
				}
				processXButtonPress();
				Grid.comp.SetMapMode();
			});
			if (!rewardVideoWatched && VideoAdCascade.instance.IsVideoAvailable())
			{
				AddButton(string.Format(Text("rewardvideoMess"), videoReward), () =>
				{
					Main.rewardscreenrewardedad = true;
					Main.rewardscreenrewardedadTokensToGive = videoReward;
					VideoAdCascade.instance.ShowVideo();
					rewardVideoWatched = true;
					ShowNext(popupid.SHOW_SECTION_REWARD);
				});
			}
			break;
		case popupid.QUEST_BEATEN:
			string quest = questText ?? Quests.comp.GetQuestInfoString();
			bodyText.text = quest;
			// Quest groups are beaten in order; a group of three just completed gives its reward.
			int beatenGroup = Quests.comp.findFirstNonCompleteQuestGroup() - 1;
			if (beatenGroup > rewardedQuestGroup)
			{
				int tokens = TextDataCreator.comp.getQuestReward(beatenGroup);
				PlayerProgress.GiveTokens(tokens);
				rewardedQuestGroup = beatenGroup;
				bodyText.text += " " + string.Format(Text("questrewardMess"), tokens);
			}
			AddButton(Text("tweetMess"), () =>
			{
				facebookposttype = 1;
				Twitter.comp.PostTweet(string.Format(Text("tweetquestMess"), quest), 1);
			});
			break;
		case popupid.TROPHY_WORD_FOUND:
			int trophy = PlayerProgress.GetLastTrophyFound();
			bodyText.text = TextDataCreator.comp.getTrophyWordNoSpaces(trophy) + " - " + TextDataCreator.comp.GetTrophyCollectionName(trophy);
			break;
		case popupid.ACHIEVEMENT_X_SECTIONS_FOUND:
		case popupid.ACHIEVEMENT_X_PIECES_SOLVED:
		case popupid.ACHIEVEMENT_SPECIFICPUZZLE:
		case popupid.ACHIEVEMENT_ROTATED:
			Achievements.achievementData achievement = Achievements.comp.achievements[Achievements.comp.whichAchievement];
			titleText.text = Text(achievement.title);
			bodyText.text = Text(achievement.task1) + " " + Text(achievement.task2);
			break;
		}
	}

	/// <summary>
	/// Shows the next popup of a sequence in the frame.
	/// </summary>
	void ShowNext(popupid id)
	{
		popupID = id;
		popupStatus = popupstatus.START;
	}

	static string Text(string key)
	{
		return Supersonic.TextHandler.GetString(key);
	}

	void AddButton(string label, System.Action action)
	{
		actionLabels[numButtons].text = label;
		actionButtons[numButtons].hiddenRecursive = false;
		buttonActions[numButtons] = action;
		numButtons++;
	}

	/// <summary>
	/// Shows another popup in the frame; its back button returns to this one.
	/// </summary>
	void OpenFromThisPopup(popupid id)
	{
		openedFrom.Add(popupID);
		popupID = id;
		popupStatus = popupstatus.START;
	}

	public void processXButtonPress()
	{
		restartTimerFlag = Grid.comp.viewModeAim != 1f;
		popupStatus = popupstatus.DISMISS_POPUP;
	}

	/// <summary>
	/// Returns to the popup this one was opened from.
	/// </summary>
	public void processBackButtonPress()
	{
		if (openedFrom.Count == 0)
		{
			return;
		}
		popupID = openedFrom[openedFrom.Count - 1];
		openedFrom.RemoveAt(openedFrom.Count - 1);
		popupStatus = popupstatus.START;
	}

	/// <summary>
	/// English text keeps its place; other languages, whose words run longer, get their own
	/// place, line spacing and a smaller scale.
	/// </summary>
	public void AdjustForeignLanguages(NuiFlowingText text, float scale, float width, float englishX, float englishY, float foreignLineSpacing, float foreignScaleReduction, float foreignX, float foreignY)
	{
		text.width = width;
		if (Example.GetLanguageEnum() == Example.lang.ENGLISH)
		{
			text.size = scale;
			text.localPosition = new Vector2(englishX, englishY);
		}
		else
		{
			text.size = scale - foreignScaleReduction;
			text.lineSpacingScale = foreignLineSpacing;
			text.localPosition = new Vector2(foreignX, foreignY);
		}
	}

	/// <summary>
	/// Builds the frame, hidden: a full-screen touch area that keeps touches from everything
	/// behind it, the background, title, text, X and back buttons, the action buttons, the style
	/// row, and apart from the frame the quest progress banner.
	/// </summary>
	public void CreatePopup(NuiRoot root)
	{
		NuiControlRenderer blend = Example.comp.popupBlendRenderer;
		NuiControlRenderer font = Example.comp.popupFontRenderer;
		Color textcol = Color.black;

		popupContainer = NuiContainer.Create("popupContainer", new Vector2(0f, 0f));
		popupContainer.parent = root;

		popupBlocker = NuiTouchArea.Create("popupBlocker", blend, new Vector2(0f, 0f), new Vector2(1200f, 1200f));
		popupBlocker.depth = -10f;
		popupBlocker.parent = popupContainer;

		popupBackground = NuiPicture.Create("popupBackground", blend, new Vector2(0f, 0f), "PlayPuzzleBox.png", -11f);
		popupBackground.scale = new Vector2(1.2f, 2f);
		popupBackground.parent = popupContainer;

		titleText = NuiText.Create("popupTitle", font, new Vector2(0f, 270f), string.Empty, 0.6f, textcol, -12f);
		titleText.parent = popupContainer;

		bodyText = NuiFlowingText.Create("popupBody", font, new Vector2(0f, 200f), 500f, string.Empty, 0.45f, textcol, -12f);
		bodyText.parent = popupContainer;

		xButton = NuiButton.Create("popupXButton", blend, new Vector2(250f, 280f), "Button_X.png", "Button_X.png", -12f);
		xButton.downColour = Color.grey;
		xButton.parent = popupContainer;
		xButton.onTouchEnded += (NuiButton button, CustomTouch touch) =>
		{
			processXButtonPress();
			Sfx.instance.Play("xbutton");
		};

		backButton = NuiButton.Create("popupBackButton", blend, new Vector2(-250f, 280f), "PlayPuzzle_ButtonA_Down.png", "PlayPuzzle_ButtonA_Down.png", -12f);
		backButton.downColour = Color.grey;
		backButton.parent = popupContainer;
		backButton.onTouchEnded += (NuiButton button, CustomTouch touch) =>
		{
			processBackButtonPress();
			Sfx.instance.Play("selectletter");
		};

		// Six buttons of 240 x 60 (Button_A at 0.8 by 0.6), 70 apart.
		for (int i = 0; i < MAXBUTTONS; i++)
		{
			int n = i;
			actionButtons[i] = NuiButton.Create("popupButton" + i, blend, new Vector2(0f, 160f - i * 70f), "Button_A.png", "Button_A.png", -12f);
			actionButtons[i].scale = new Vector2(0.8f, 0.6f);
			actionButtons[i].downColour = Color.grey;
			actionButtons[i].parent = popupContainer;
			actionButtons[i].onTouchEnded += (NuiButton button, CustomTouch touch) =>
			{
				Sfx.instance.Play("selectletter");
				buttonActions[n]();
			};
			actionLabels[i] = NuiText.Create("popupButtonLabel" + i, font, new Vector2(0f, 0f), string.Empty, 0.45f, textcol, -13f);
			actionLabels[i].parent = actionButtons[i];
		}

		// The visual styles 0 to 4, 115 apart, as Setvisualstyle places the tick.
		styleContainer = NuiContainer.Create("styleContainer", new Vector2(0f, -270f));
		styleContainer.parent = popupContainer;
		string[] styles = { "Background_Aaf.png", "Background_Baf.png", "Background_Caf.png", "Background_Daf.png", "Background_Eaf.png" };
		for (int i = 0; i < styles.Length; i++)
		{
			int n = i;
			NuiButton style = NuiButton.Create("styleButton" + i, blend, new Vector2(-230f + i * 115f, 0f), styles[i], styles[i], -12f);
			style.scale = new Vector2(0.25f, 0.15f);
			style.parent = styleContainer;
			style.onTouchEnded += (NuiButton button, CustomTouch touch) =>
			{
				Sfx.instance.Play("selectletter");
				PlayerProgress.Setvisualstyle(n);
			};
		}
		styleTick = NuiPicture.Create("styleTick", blend, new Vector2(-230f, 0f), "Button_Tick.png", -13f);
		styleTick.parent = styleContainer;

		popupContainer.hiddenRecursive = true;

		questprogressbackground = NuiPicture.Create("questprogressbackground", blend, new Vector2(0f, 330f), "TutorialBox.png", -5f);
		questprogressbackground.scale = new Vector2(1.2f, 0.4f);
		questprogressbackground.parent = root;
		questprogresstext = NuiFlowingText.Create("questprogresstext", font, new Vector2(0f, 330f), 560f, string.Empty, 0.4f, textcol, -6f);
		questprogresstext.parent = root;
		questprogressbackground.hiddenRecursive = true;
		questprogresstext.hiddenRecursive = true;
	}
}

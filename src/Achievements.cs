using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using Supersonic;

public class Achievements : MonoBehaviour
{
	//-----------------------------------------------------------------------------------------------
	// Overall supporting structures
	//-----------------------------------------------------------------------------------------------

	//The enum for types of achievements
	public enum achievementType
	{
		INVALIDTYPE = 0,
		COMPLETEXSECTIONS,
		SOLVEXSQUARES,
		SPECIFICPUZZLE,
		ROTATEDPUZZLE,
	};

	//A structure for each achievement
	public struct achievementData
	{
		public achievementType type;
		public string title;
		public string task1;
		public string task2;
		public string word;
		public int num;
	};

	private string questinfostring;

	//The achievements
	public achievementData[] achievements = new achievementData[20];

	//The percentage complete for each achievement
	public static int[] achievementPerCent = new int[10];

	//The index of the last achievement won
	public int whichAchievement;

	// store a ref to this script is global and lives between screens
	private static Achievements m_component = null;
	
	public static Achievements comp
    {
		get { return m_component; }
	}

	//We'll also need a dictionary for the FX
	static Dictionary<string, int> fx;

	//-----------------------------------------------------------------------------------------------
	// functions
	//-----------------------------------------------------------------------------------------------

	//------------------
	// Monobehaviour
	//------------------
	void Awake()
	{
		m_component = this;
	}
	
	//Use this for initialization
	void Start()
	{
	}
	
	//Update is called once per frame
	void Update()
	{
		// nothing to do right now
	}

	/// <summary>
	/// Reads one achievement per tab-separated row into consecutive slots, so the file may hold at
	/// most 20 rows before the array index overflows. Each row needs at least seven fields, since
	/// index 6 is read.
	/// </summary>
	public void setupAchievements()
	{
		bool	error;
		int i = 0;

		error = false;


		string filename = "WBJS_Achievements";
		string filetext = Data.instance.GetText(filename);

		TextUtils.LineFilter filter = new TextUtils.LineFilter();
		filter.m_StartsWith.m_Require = new string[] { "#" };
		string[] lines = TextUtils.Lines(filetext, filter);

		foreach (string l in lines)
		{
			// Empty fields are dropped by RemoveEmptyEntries, so a blank cell shifts every later
			// column left.
			string[] values = l.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
			achievementType getenum = achievementType.INVALIDTYPE;

			// Field 0 is never read. An unknown type name leaves the slot as INVALIDTYPE, which
			// the scanning loops skip.
			switch (values[1])
			{
				case "COMPLETEXSECTIONS":
					getenum = achievementType.COMPLETEXSECTIONS;
					break;

				case "SOLVEXSQUARES":
					getenum = achievementType.SOLVEXSQUARES;
					break;

				case "SPECIFICPUZZLE":
					getenum = achievementType.SPECIFICPUZZLE;
					break;

				case "ROTATEDPUZZLE":
					getenum = achievementType.ROTATEDPUZZLE;
					break;
			}
			
			achievements[i].type = getenum;
			achievements[i].title = values[2];
			achievements[i].task1 = values[3];
			achievements[i].task2 = values[4];
			achievements[i].word = values[5];

			// A failed parse leaves num at 0 without stopping the load.
			error = int.TryParse(values[6], out achievements[i].num);

			i++;
		}
	}

	//Update the percentage complete for each achievement
	public void getAchievementPerCent()
	{
		//Loop through the list of achievements
		int achievement = 0;

		for (int i = 0; i < 10; i++)
		{
			//Start by zeroing the percentage complete
			achievementPerCent[i] = 0;

			switch (achievements[achievement].type)
			{
				case (achievementType.COMPLETEXSECTIONS):

					int completedsections = PlayerProgress.GetNumberOfSectionsCompleted();
					int numberofsectionsrequired = achievements[achievement].num;
					// Integer percentage, for example 3 of 8 sections gives 300 / 8 = 37. A num of
					// 0 throws a divide-by-zero here.
					achievementPerCent[i] = (completedsections * 100) / numberofsectionsrequired;

					achievement++;
					break;

				case (achievementType.SOLVEXSQUARES):

					if (PlayerProgress.GetAchievementWon(achievement) != 0)
					{
						achievementPerCent[i] = 100;
					}
					achievement++;
					break;

				case (achievementType.SPECIFICPUZZLE):

					if (PlayerProgress.GetAchievementWon(achievement) != 0)
					{
						achievementPerCent[i] = 100;
					}
					achievement++;
					break;

				case (achievementType.ROTATEDPUZZLE):

					if (PlayerProgress.GetAchievementWon(achievement) != 0)
					{
						achievementPerCent[i] = 100;
					}
					achievement++;
					break;


				default:
					achievement++;
					break;
			}

			//Just to make sure we don't get out of bounds now
			if (achievementPerCent[i] > 100) {
				achievementPerCent[i] = 100;
				}
		}
	}



	//A function to see if an achievement has been achieved
	public void seeIfAchievement()
	{
		//Loop through the list of achievements
		int achievement = 0;
		whichAchievement = 0;

		for (int i = 0; i < 10; i++)
		{
			switch (achievements[achievement].type)
			{
				case (achievementType.COMPLETEXSECTIONS):

					if ((PlayerProgress.GetAchievementWon(achievement) == 0) && (PlayerProgress.GetNumberOfSectionsCompleted() >= achievements[achievement].num))
					{
						//Award the achievement
						PlayerProgress.SetAchievementWon(achievement);
						whichAchievement = achievement;

						//Here is where we use the new pop-up queue
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_X_SECTIONS_FOUND, false);
					}
					achievement++;
					break;

				case (achievementType.SOLVEXSQUARES):

					if (PlayerProgress.GetAchievementWon(achievement) == 0)
					{
						int numberofpieces = Grid.comp.jigsawsize;
						// The jigsaw is square, so a size of 4 means 16 pieces, and num must equal
						// that count exactly.
						numberofpieces = numberofpieces * numberofpieces;
						if (numberofpieces == achievements[achievement].num)
						{
							//Award the achievement
							PlayerProgress.SetAchievementWon(achievement);
							whichAchievement = achievement;

							//Here is where we use the new pop-up queue
							Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_X_PIECES_SOLVED, false);
						}
					}
					achievement++;
					break;

				case (achievementType.SPECIFICPUZZLE):

					if ((PlayerProgress.GetAchievementWon(achievement) == 0) && (Grid.comp.validGrids[0] == achievements[achievement].num))
					{
						//Award the achievement
						PlayerProgress.SetAchievementWon(achievement);
						whichAchievement = achievement;

						//Here is where we use the new pop-up queue
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_SPECIFICPUZZLE, false);
					}
					achievement++;
					break;

				case (achievementType.ROTATEDPUZZLE):

					if ((PlayerProgress.GetAchievementWon(achievement) == 0) && (Grid.comp.rotationonoff))
					{
						//Award the achievement
						PlayerProgress.SetAchievementWon(achievement);
						whichAchievement = achievement;

						//Here is where we use the new pop-up queue
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_ROTATED, false);
					}
					achievement++;
					break;

					

				default:
					achievement++;
					break;
			}
		}
	}
}

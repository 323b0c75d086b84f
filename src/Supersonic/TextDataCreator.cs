/*
 * Loads a 20 by 20 grid of jigsaw puzzle settings and 45 trophies from one tab-separated text
 * block, answers per-puzzle queries from it, and provides a seeded random number generator.
 * setupJigsawPuzzles must run before any getter, because it is the only code that fills the
 * arrays; puzzle indices are row*20+column throughout. TextHandler resolves the text keys used for
 * trophy names and difficulty labels. TextUtils does the line splitting and prefix filtering that
 * both of them use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Supersonic;

public class TextDataCreator : MonoBehaviour {


	/// <summary>
	/// State of a multiply-with-carry generator; both halves are zero until Start seeds them, and
	/// under GetUint a zero half stays zero.
	/// </summary>
	private static uint m_w = 0;
	private static uint m_z = 0;
	private static TextDataCreator m_component;

	public struct trophyData
	{
		public int collectionnum;
		public string collectionname;
		public int trophynum;
		public int puzzlenum;
		public int rownum;
		public string word;
	}

	public static TextDataCreator comp
	{ get { return m_component; } }

	/// <summary>
	/// Trophies 3n to 3n+2 form set n in checkValidQuest.
	/// </summary>
	private trophyData[] trophydata=new trophyData[45];

	/// <summary>
	/// A value above 100 means rotation is allowed and the piece count is the value minus 100.
	/// </summary>
	private int[] DifficultyPerPuzzle=new int[20*20];
	private int[] TokenCostPerPuzzle=new int[20*20];
	private int[] sectionRewards=new int[20*20];
	private int[] questRewards=new int[20];
	
	private bool[] isItABird=new bool[20*20];
	private bool[] isItACat=new bool[20*20];
	private bool[] isItADog=new bool[20*20];
	private bool[] isItAHorse=new bool[20*20];
	private bool[] isItACity=new bool[20*20];


	void Awake()
	{
		m_component = this;
	}


	void Start () 
	{
		// These seeds are fixed, so the sequence repeats on every run; a SetSeed call made before
		// this Start is overwritten here.
		m_w = 521288629;
		m_z = 362436069;
	}
	
	void Update () 
	{
	
	}

	public void setupJigsawPuzzles()
	{
		bool dummy=false;
		
		string tok="WBJS_Puzzle";
		string gametext=Data.instance.GetText(tok); 
		
		TextUtils.LineFilter filter = new TextUtils.LineFilter();
		
		int j=0;
		// Each PUZZLETYPE line gives 20 values after its label, and j carries on across lines, so
		// the second line fills puzzles 20 to 39. RemoveEmptyEntries shifts later cells left past
		// an empty one, and an unparsable cell stores 0.
		filter.m_StartsWith.m_Require = new string[] { "PUZZLETYPE" }; 
		string[] extoks = TextUtils.Lines(gametext, filter);
		foreach (string ext in extoks)
		{
			string[] subtoks=ext.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);	
			for (int i = 0; i < 20; i++)
			{
				dummy=int.TryParse(subtoks[i+1],out DifficultyPerPuzzle[j]);
				j++;
			}
		}
		
		int k=0;
		filter.m_StartsWith.m_Require = new string[] { "TROPHYDATA" }; 
		extoks = TextUtils.Lines(gametext, filter);
		foreach (string ext in extoks)
		{
			string[] subtoks=ext.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);	
			// Cells 1 to 5 hold the collection number, collection name key, puzzle index, row and
			// word key; trophynum is the line's position among TROPHYDATA lines.
			dummy=int.TryParse(subtoks[1],out trophydata[k].collectionnum);
			trophydata[k].collectionname=subtoks[2];
			trophydata[k].trophynum=k;
			dummy=int.TryParse(subtoks[3],out trophydata[k].puzzlenum);
			dummy=int.TryParse(subtoks[4],out trophydata[k].rownum);
			trophydata[k].word=subtoks[5];
			k++;
		}
		
		
		j=0;
		filter.m_StartsWith.m_Require = new string[] { "TOKENCOST" }; 
		extoks = TextUtils.Lines(gametext, filter);
		foreach (string ext in extoks)
		{
			string[] subtoks=ext.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);	
			for (int i = 0; i < 20; i++)
			{
				dummy=int.TryParse(subtoks[i+1],out TokenCostPerPuzzle[j]);
				j++;
			}
		}
		
		
		j=0;
		filter.m_StartsWith.m_Require = new string[] { "SECTIONREWARDS" }; 
		extoks = TextUtils.Lines(gametext, filter);
		foreach (string ext in extoks)
		{
			string[] subtoks=ext.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);	
			for (int i = 0; i < 20; i++)
			{
				dummy=int.TryParse(subtoks[i+1],out sectionRewards[j]);
				j++;
			}
		}
		
		
		// Every QUESTREWARDS line rewrites indices 0 to 19, so the last such line wins.
		filter.m_StartsWith.m_Require = new string[] { "QUESTREWARDS" }; 
		extoks = TextUtils.Lines(gametext, filter);
		foreach (string ext in extoks)
		{
			string[] subtoks=ext.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);	
			for (int i = 0; i < 20; i++)
			{
				dummy=int.TryParse(subtoks[i+1],out questRewards[i]);
			}
		}

		j=0;
		int dtemp;
		
		filter.m_StartsWith.m_Require = new string[] { "PUZZLETAGS" }; 
		extoks = TextUtils.Lines(gametext, filter);
		foreach (string ext in extoks)
		{
			string[] subtoks=ext.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);	

			isItABird[j]=false;
			isItACat[j]=false;
			isItADog[j]=false;
			isItAHorse[j]=false;
			isItACity[j]=false;	
			
			// Cells 3 to 7 are the bird, cat, dog, horse and city flags; only an exact 1 sets a
			// flag, and an unparsable cell reads as 0.
			dummy=int.TryParse(subtoks[3],out dtemp);
			if (dtemp==1)
				isItABird[j]=true;
			dummy=int.TryParse(subtoks[4],out dtemp);
			if (dtemp==1)
				isItACat[j]=true;
			dummy=int.TryParse(subtoks[5],out dtemp);
			if (dtemp==1)
				isItADog[j]=true;						
			dummy=int.TryParse(subtoks[6],out dtemp);
			if (dtemp==1)
				isItAHorse[j]=true;									
			dummy=int.TryParse(subtoks[7],out dtemp);
			if (dtemp==1)
				isItACity[j]=true;	
			
			j=j+20;
			if (j>=20*20)
			{
				j=j-(20*20);
				j++;
			}
		}
	}

	public bool getIsItACat(int puzzle)
	{
		return isItACat[puzzle];
	}
	public bool getIsItADog(int puzzle)
	{
		return isItADog[puzzle];
	}
	public bool getIsItABird(int puzzle)
	{
		return isItABird[puzzle];
	}
	public bool getIsItAHorse(int puzzle)
	{
		return isItAHorse[puzzle];
	}
	public bool getIsItACity(int puzzle)
	{
		return isItACity[puzzle];
	}

	public string getName(int puzzle)
	{
		return "hello";
	}
	
	public string getTrophyWord(int wordNum)
	{
		// Trophy fields hold text keys, so a key missing from TextHandler yields its "@@@@"
		// placeholder rather than null.
		return TextHandler.GetString(trophydata[wordNum].word);
	}

	public string getTrophyWordNoSpaces(int wordNum)
	{
		// Drops every '^' character, so a resolved word "AB^CD" comes back as "ABCD".
		string x0=getTrophyWord(wordNum);
		string x1=string.Empty;
		for (int i=0;i<x0.Length;i++)
		{
			string x2=x0.Substring(i,1);
			if (x2!="^")
				x1=x1+x2;
		}
		return x1;
	}

	public int IsSquareaTrophySquare(int place)
	{
		// Returns the first trophy whose puzzle index equals place, or -1 when none matches.
		for (int i=0;i<15*3;i++)
		{
			if (trophydata[i].puzzlenum==place)
				return i;
		}
		return -1;
	}	

	public string GetTrophyCollectionName(int tNum)
	{
		return TextHandler.GetString(trophydata[tNum].collectionname);
	}

	
	
	public int getDefaultNumPieces(int puzzle)
	{
		// For example, 148 gives 48 pieces with rotation and 48 gives 48 pieces without; exactly
		// 100 counts as no rotation.
		int dif=DifficultyPerPuzzle[puzzle];
		if (dif>100)
			dif=dif-100;
		return dif;
	}
	
	public bool getDefaultRotationAllowed(int puzzle)
	{
		int dif=DifficultyPerPuzzle[puzzle];
		if (dif<=100)
			return false;
		return true;
	}

	public string getDifficultyHighlightedString(int puzzle)
	{		
		// The key combines a column letter with a 1-based row: puzzle 47 is column 7, row 2, so
		// the key is "JSH3Mess", which GetString lowercases before lookup.
		int x=puzzle%20;
		int y=puzzle/20;	

		string itemx=(char)(65+x)+(y+1).ToString();	

		string sx="JS"+itemx+"Mess";
		return TextHandler.GetString(sx);
	}

	
	public string getDifficultyString(int puzzle)
	{
		int x=puzzle%20;
		int y=puzzle/20;	
		string itemx=(char)(65+x)+(y+1).ToString();	
		string sx="JS"+itemx+"Mess";
		return TextHandler.GetString(sx);
	}
	
	public int getTokenCost(int puzzle)
	{
		// A puzzle whose status is 2 costs the timed-challenge price instead of its table cost.
		if (PlayerProgress.GetStatusOfThisPuzzle(puzzle)==2)
		{
			return PlayerProgress.getcostpertimedchallenge();
		}		
		return TokenCostPerPuzzle[puzzle];
	}
	

	
	public int getSectionReward(int puzzle)
	{
		// When the popup's oldpuzzlestate is 2 or more, the replay reward is returned regardless
		// of puzzle.
		if (Popup.comp.oldpuzzlestate>=2)
		{
			return Titles.comp.getReplayReward();
		}			
		return sectionRewards[puzzle];
	}
	
	public int getQuestReward(int questGroup)
	{
		return questRewards[questGroup];
	}
	

	
	/// <summary>
	/// Returns false only when too few targets remain for the required count, so the first group of
	/// types, and any type not listed, always pass.
	/// </summary>
	public bool checkValidQuest(Quests.questType qt,int required,string subtype)
	{
		int numleft;
		switch (qt)
		{
		case Quests.questType.PLACEPIECES:
		case Quests.questType.PLACEEDGES:
		case Quests.questType.REPLAYMORE:
		case Quests.questType.REPLAYROTATE:	
		case Quests.questType.USEAHINT:
		case Quests.questType.PLAYFORXMOREMINUTES:
		case Quests.questType.EARNXCOINS:
			break;
		case Quests.questType.FINDACAT:
		case Quests.questType.FINDADOG:
		case Quests.questType.FINDAHORSE:
		case Quests.questType.FINDABIRD:
		case Quests.questType.FINDACITY:
		case Quests.questType.FINDACATORDOG:
		case Quests.questType.COMPLETETHEMEDSECTION:
		case Quests.questType.COMPLETEEASYSECTION:
		case Quests.questType.COMPLETEMEDIUMSECTION:
		case Quests.questType.COMPLETEHARDSECTION:
		case Quests.questType.COMPLETESUPERHARDSECTION:
			// Sections remaining are 400 minus those completed: with 390 done, a quest needing 11
			// fails.
			numleft=20*20-PlayerProgress.GetNumberOfSectionsCompleted();
			if (numleft<required)
				return false;
			break;
		case Quests.questType.FINDATROPHY:
			numleft=trophydata.Length-PlayerProgress.GetNumberOfTrophiesOwned();
			if (numleft<required)
				return false;
			break;
		case Quests.questType.COMPLETEATROPHYSET:
			// A set counts as open when any of its three trophies is unowned; the break stops at
			// the first one, so each set adds at most 1.
			numleft=0;
			for (int i=0;i<15;i++)
			{
				for (int j=0;j<3;j++)
				{
					if (PlayerProgress.GetDoesPlayerOwnTrophy(i*3+j)!=1)
					{
						numleft++;
						break;
					}
				}
			}
			if (numleft<required)
				return false;
			break;	
		case Quests.questType.COMPLETETOPROW:
			numleft=0;
		
			// Row and column quests fail only when all 20 squares have status 2 or more: the top
			// row is 0-19, the bottom row is 380-399, the left column is i*20 and the right column
			// is i*20+19 (i = 2 gives 59).
			for (int i=0;i<20;i++)
			{
				if (PlayerProgress.GetStatusOfThisPuzzle(i)>=2)
					numleft++;	
			}
			if (numleft==20)
				return false;
			break;
		case Quests.questType.COMPLETEBOTTOMROW:
			numleft=0;
			
			for (int i=380;i<400;i++)
			{
				if (PlayerProgress.GetStatusOfThisPuzzle(i)>=2)
					numleft++;	
			}
			if (numleft==20)
				return false;
			break;
		case Quests.questType.COMPLETELEFTCOLUMN:
			numleft=0;
			
			for (int i=0;i<20;i++)
			{
				if (PlayerProgress.GetStatusOfThisPuzzle(i*20)>=2)
					numleft++;	
			}
			if (numleft==20)
				return false;
			break;
		case Quests.questType.COMPLETERIGHTCOLUMN:
			numleft=0;
			
			for (int i=0;i<20;i++)
			{
				if (PlayerProgress.GetStatusOfThisPuzzle(i*20+19)>=2)
					numleft++;	
			}
			if (numleft==20)
				return false;
			break;					
		}
		return true;
	}
	
	/// <summary>
	/// A zero argument leaves that half unchanged, because a zero half would stay zero.
	/// </summary>
	public static void SetSeed(uint u, uint v)
	{
		if (u != 0) m_w = u;
		if (v != 0) m_z = v;
	}
	
	public static void SetSeed(uint u)
	{
		m_w = u;
	}

public static double GetUniform()
{
	uint u = GetUint ();
	// The +1 and the scale keep the result strictly between 0 and 1: u = 0 gives about 2.3e-10,
	// and u = 4294967295 gives just under 1.
	return (u + 1.0) * 2.328306435454494e-10;
}

public static int GetIntRandomRange(int start, int end) 
{
	float t= (float) GetUniform ();
	// The cast truncates toward zero: start 0, end 10 and t = 0.37 give 3.
	return (int)(start + (end - start) * t);
}




private static uint GetUint()
{
	// Each half multiplies its low 16 bits and adds its high 16 bits as the carry; the result adds
	// m_w to m_z shifted up 16 bits, wrapping as unchecked uint arithmetic.
	m_z = 36969 * (m_z & 65535) + (m_z >> 16);
	m_w = 18000 * (m_w & 65535) + (m_w >> 16);
	return (m_z << 16) + m_w;  /// 32-bit result
}
}


namespace Supersonic
{
	
public static class TextHandler
{
	private static Dictionary<string,string> m_Dictionary = null;
	/// <summary>
	/// Tokens live in a list of dictionaries of up to 256 entries each, and m_LastDictionary is the
	/// block being filled; m_Dictionary is used only by isReady.
	/// </summary>
	private static List<Dictionary<string,string>> m_DictionaryList = null;
	private static Dictionary<string,string> m_LastDictionary = null;
	public static int NumberOfLanguages = 0;
	public static string[] languagenames = new string [20];	
		
	public static bool isReady
	{
		get { return m_Dictionary != null; }
	}
		
	public static void SetUpTextFile(TextAsset file, string language)
	{
		// Column 1 is used when the language is not among the headings, and for rows read before
		// the heading row.
		int languageposition=1;
		m_Dictionary = new Dictionary<string, string>();
		m_DictionaryList = new List<Dictionary<string, string>>(1);
		m_LastDictionary = null;
		
		if (file == null) 
		{ 
			string fname = "TGtext";
			file = (TextAsset)Resources.Load(fname, typeof (TextAsset)); 
		}
		string[] text = TextUtils.Lines(file.text);
		
		int languagemode=0;
		foreach (string t in text)
		{
			if (t.StartsWith("//")) continue;
			string[] s = t.Split(new char[] { '\t' }, System.StringSplitOptions.None);
			int sl = s.Length;
			if (sl > 1)
			{
				// The names run until the first cell that parses as an integer, so the row must
				// contain one; a name at index i selects column i+1. Once lowercased, this row's
				// key ends in mess, so the row itself is also stored.
				if (languagemode==0 && s[0]=="langageheadingsMess")
				{
					NumberOfLanguages=0;
					bool notFound=true;
					while (notFound)
					{
						string result = s[NumberOfLanguages+1];
						int jj=0;
						bool b = int.TryParse(result, out jj);
						if(!b) 
						{
							languagenames[NumberOfLanguages]=result;
							NumberOfLanguages++;

						}
						else notFound=false;
					}


					for (int i=0;i<NumberOfLanguages;i++)
					{
						if (languagenames[i]==language)
							languageposition=i+1;
					}

					languagemode=1;
				} // language headings
				// Only keys ending in mess are kept; a row with fewer cells than the chosen column
				// throws.
				string key = s[0].ToLower();
				if (key.EndsWith("mess"))
				{
					AddToken(key, s[languageposition]);
				}
			}
		}
	}
	
	public static void SetUpTextFile(string filetext, string language)
	{
		int languageposition=1;
		m_Dictionary = new Dictionary<string, string>();
		m_DictionaryList = new List<Dictionary<string, string>>(1);
		m_LastDictionary = null;
		
		string[] text = TextUtils.Lines(filetext);
		
		int languagemode=0;
		foreach (string t in text)
		{
			if (t.StartsWith("//")) continue;
			string[] s = t.Split(new char[] { '\t' }, System.StringSplitOptions.None);
			int sl = s.Length;
			if (sl > 1)
			{
				// This heading key does not end in mess, so this overload does not store the
				// heading row.
				if (languagemode==0 && s[0]=="languagefilenames")
				{
					NumberOfLanguages=0;
					bool notFound=true;
					while (notFound)
					{
						string result = s[NumberOfLanguages+1];
						int jj=0;
						bool b = int.TryParse(result, out jj);
						if(!b) 
						{
							languagenames[NumberOfLanguages]=result;
							NumberOfLanguages++;
							
						}
						else notFound=false;
					}
					
					
					for (int i=0;i<NumberOfLanguages;i++)
					{
						if (languagenames[i]==language)
							languageposition=i+1;
					}

					languagemode=1;
				} // language headings
				string key = s[0].ToLower();
				if (key.EndsWith("mess"))
				{
					AddToken(key, s[languageposition]);
				}
			}
		}
	}
	
	public static string GetString(string label)
	{
		string toescape = label.ToLower();
		
		// Lookups ignore case because keys were stored lowercased.
		string s = GetToken(toescape);
		if (s == null)
		{
			s = "@@@@";
		}
		return s;
	}
	
	public static IEnumerator WaitUntilReady()
	{
		// Both SetUpTextFile overloads run synchronously, so this returns the frame after either
		// one is called.
		while(!isReady)
		{
			yield return null;
		}
	}
	
	private static void AddToken(string key, string token)
	{
		// We need to split our dictionaries into blocks for faster searching because
		// it was killing performance to try and look up tokens in a big dictionary.
		// By splitting it into blocks of a reasonable size that you've set, we get the
		// performance hit that we need.
		
		if ((m_LastDictionary == null) || (m_LastDictionary.Count == 256))
		{
			m_LastDictionary = new Dictionary<string, string>();
			m_DictionaryList.Add(m_LastDictionary);
		}

		// A duplicate key is dropped, so the first value stored for a key wins.
		if (GetToken (key) != null)	return;



		m_LastDictionary.Add(key, token);
	}
	
	private static string GetToken(string key)
	{
		// We need to move through all blocks of the dictionary to find our lost treasure.
		foreach(Dictionary<string, string> d in m_DictionaryList)
		{
			if( d.ContainsKey(key) == true)
			{
				return d[key];
			}
		}
		
		return null;
		
	}


}
}



namespace Supersonic
{
public static class TextUtils
{
	public class LineFilter
	{
		public StartsWith m_StartsWith = new StartsWith();
		
		public class StartsWith
		{
			public string[] m_Ignore;
			public string[] m_Require;
		}
	}
	
	public static string[] Lines(string text)
	{
		// A null filter keeps every line.
		LineFilter filter = null;
		return Lines(text, filter);
	}
	
	public static string[] Lines(string text, LineFilter filter)
	{
		System.Collections.ArrayList lineContainer = new System.Collections.ArrayList();
		System.IO.StringReader stringReader = new System.IO.StringReader(text);
		
		// A trailing newline adds no extra empty line, because Peek returns -1 once the last line
		// is read.
		while(stringReader.Peek() != -1)
		{
			bool valid = true;
			string thisLine = stringReader.ReadLine();
			
			if (filter != null)
			{
				if (filter.m_StartsWith.m_Ignore != null)
				{
					foreach (string ignoreStart in filter.m_StartsWith.m_Ignore)
					{
						if (thisLine.StartsWith(ignoreStart))
						{
							valid = false;
							break;
						}
					}
				}
				
				// This check runs after m_Ignore and resets valid, so when both lists are set a
				// line with a required prefix is kept even if it also starts with an ignored
				// prefix.
				if (filter.m_StartsWith.m_Require != null)
				{
					valid = false;
					foreach (string requireStart in filter.m_StartsWith.m_Require)
					{
						if (thisLine.StartsWith(requireStart))
						{
							valid = true;
							break;
						}
					}
				}
			}
			
			if (valid)
			{
				lineContainer.Add(thisLine);
			}
		}
		
		return lineContainer.ToArray(typeof(string)) as string[];
	}
}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the game's data files into Data, then sets up the config and the texts in the device's
/// language. The files ship with the game in Resources, so no data server is asked.
/// </summary>
public class DataDownload : MonoBehaviour
{
	public static readonly string[] dataFiles = { "config", "TGtext", "WBJS_Puzzle", "WBJS_Achievements", "WBJS_Quests" };

	static DataDownload _instance;

	public static DataDownload instance
	{
		get { return _instance; }
	}

	bool completed = false;

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}

	public void BeginDownload(bool isLive)
	{
		Debug.Log("data: loading " + dataFiles.Length + " files" + (isLive ? " (live)" : ""));
		foreach (string filename in dataFiles)
		{
			Data.instance.SetText(filename, Resources.Load<TextAsset>(filename).text);
		}
		Supersonic.ConfigHandler.Init(Data.instance.GetText("config"));
		Supersonic.TextHandler.SetUpTextFile(Data.instance.GetText("TGtext"), Application.systemLanguage.ToString());
		completed = true;
	}

	public IEnumerator WaitUntilCompleted()
	{
		while (!completed)
			yield return null;
	}
}

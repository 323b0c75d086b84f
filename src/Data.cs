using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data texts by file name, kept through scene loads. DataDownload fills it.
/// </summary>
public class Data : MonoBehaviour
{
	static Data _instance;

	public static Data instance
	{
		get { return _instance; }
	}

	readonly Dictionary<string, string> texts = new Dictionary<string, string>();

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		_instance = null;
	}

	public void SetText(string filename, string text)
	{
		texts[filename] = text;
	}

	/// <summary>
	/// The text of the data file, or null when it was not loaded.
	/// </summary>
	public string GetText(string filename)
	{
		string text;
		return texts.TryGetValue(filename, out text) ? text : null;
	}
}

/*
 * A splash object that survives scene loads, shows one of three layouts chosen by screen aspect
 * ratio, and is removed through the static Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Splash : MonoBehaviour
{
	private static Splash _instance;

	public static Splash instance
	{
		get { return _instance; }
	}

	public GameObject _2_3;
	public GameObject _3_4;
	public GameObject _9_16;

	void Awake()
	{
		_instance = this;

		DontDestroyOnLoad(this.gameObject);
	}

	void OnDestroy()
	{
		_instance = null;
	}

	IEnumerator Start()
	{
		_2_3.SetActive(false);
		_3_4.SetActive(false);
		_9_16.SetActive(false);

		float w = Screen.width;
		float h = Screen.height;
		float aspect = w/h;

		// Aspect is width over height: 768x1024 gives 0.75 and picks _3_4, 640x960 gives about
		// 0.667 and picks _2_3, and 1080x1920 gives 0.5625 and falls through to _9_16.
		if (aspect > 0.7f)
		{
			_3_4.SetActive(true);
		}
		else if (aspect > 0.6f)
		{
			_2_3.SetActive(true);
		}
		else
		{
			_9_16.SetActive(true);
		}

		yield return null;

	}

	public static void Destroy()
	{
		if (instance != null)
		{
			instance.gameObject.SetActive(false);
			Destroy(instance.gameObject);
		}
	}
}

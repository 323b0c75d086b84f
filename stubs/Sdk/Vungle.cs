// Stand-in for the Vungle video ads plug-in: VGLManager is a MonoBehaviour the host places in the
// Main scene.
using System;
using UnityEngine;

public class VGL
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
}

public class VGLManager : MonoBehaviour
{
	public static VGLManager system { get; private set; }

	void Awake()
	{
		system = this;
	}

	public bool IsAdAvailable()
	{
		return true;
	}

	public void PlayAd(Action onComplete)
	{
		Debug.Log("vungle video played");
		onComplete();
	}

	public void Init(string userId, VGL.Gender gender)
	{
		Debug.Log("vungle init: " + gender);
	}

	public void Init(string userId, VGL.Gender gender, int age)
	{
		Debug.Log("vungle init: " + gender + ", age " + age);
	}
}

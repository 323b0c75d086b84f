using System;
using UnityEngine;

/// <summary>
/// Receives string messages from native code by GameObject method name and passes them on to
/// onMessage subscribers.
/// </summary>
public class NativeMessageHandler : MonoBehaviour 
{
	// create the static event handler in the class
	public static event Action<string> onMessage = delegate{};

	private static NativeMessageHandler m_Instance = null;
	public static NativeMessageHandler instance
	{
		get { return m_Instance; }
	}

	// Use this for initialization
	void Awake ()
	{
		m_Instance = this;
	}

	void Start () 
	{
	}

	void HandleMessage (string message) 
	{
		onMessage(message);
	}
}

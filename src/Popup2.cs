using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows quest progress on the popup's quest banner for 3 seconds each; a banner queued while
/// another shows waits its turn. Popup.doingQuestPopup is set while one shows.
/// </summary>
public class Popup2 : MonoBehaviour
{
	public const float SHOWTIME = 3f;

	readonly Queue<string> progressQueue = new Queue<string>();
	float showTimer = 0f;

	static Popup2 m_component;

	public static Popup2 comp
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

	/// <summary>
	/// Queues the quest progress text as it is now.
	/// </summary>
	public void QueueAQuestProgress()
	{
		progressQueue.Enqueue(Quests.comp.GetQuestProgressInfoString());
	}

	void Update()
	{
		if (Popup.comp.doingQuestPopup)
		{
			showTimer -= Time.deltaTime;
			if (showTimer > 0f)
			{
				return;
			}
			Popup.comp.questprogressbackground.hiddenRecursive = true;
			Popup.comp.questprogresstext.hiddenRecursive = true;
			Popup.comp.doingQuestPopup = false;
		}
		if (progressQueue.Count > 0)
		{
			Popup.comp.questprogresstext.text = progressQueue.Dequeue();
			Popup.comp.questprogressbackground.hiddenRecursive = false;
			Popup.comp.questprogresstext.hiddenRecursive = false;
			Popup.comp.doingQuestPopup = true;
			showTimer = SHOWTIME;
		}
	}
}

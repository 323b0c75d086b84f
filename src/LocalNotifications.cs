using UnityEngine;

public class LocalNotifications : MonoBehaviour
{
	private static LocalNotifications m_Instance = null;
	public static LocalNotifications instance
	{
		get { return m_Instance; }
	}
	
	static int notificationID;
	
	// Use this for initialization
	void Awake ()
	{
		m_Instance = this;
		// The id is kept in the prefs, so a restart can still cancel the last session's notification.
		notificationID = PlayerPrefs.GetInt("notificationID", 0);
	}
	
	void Start ()
	{
	}
	
	//========== IOS ==========//
	
	public void RegisterForNotifications()
	{
		
	}
	
	//========== ANDROID ==========//

	//CALL this from the game to create the next notification
	public void CreateNew(int secondsFromNow, string alertText)
	{
		
		//cancel all existing potential notification
		CancelAll();
	
		// Keeps the returned id so CancelAll can remove this notification later.
		notificationID = Prime31.EtceteraAndroid.scheduleNotification(secondsFromNow, "WBPC", alertText, alertText, "extradata", -1);
		PlayerPrefs.SetInt("notificationID", notificationID);
	}
	
	//Cancels any scheduled notification
	public void CancelAll()
	{
		// Zero means nothing scheduled, so the cancel call is skipped.
		if( notificationID != 0)
		{
			Prime31.EtceteraAndroid.cancelNotification(notificationID);
			notificationID = 0;
			PlayerPrefs.SetInt("notificationID", 0);
		}
	}
	
}

/*
 * Shows an Android review prompt through the Prime31 Etcetera plugin and reports the outcome
 * through the static onRateNowOk and onRateNowCancel events. Start waits for ConfigHandler, then
 * subscribes to native messages and to the plugin's will-open-market event and loads the prompt
 * title and message. RateNow passes whatever was loaded, which is null before Start finishes.
 * OnDestroy removes both subscriptions.
 */
using System;
using System.Collections;
using UnityEngine;
using Supersonic;

public class RateThisApp : MonoBehaviour
{
    /// <summary>
    /// Initialised with empty delegates, so raising them with no subscribers does not throw.
    /// </summary>
    public static event Action onRateNowOk = delegate { };
    public static event Action onRateNowCancel = delegate { };

    string m_Url;
    string m_Title;
    string m_Message;
    int m_LaunchCount;
    int m_HoursBetweenPrompts;

    static RateThisApp m_Instance;
    public static RateThisApp instance { get { return m_Instance; } }

    void Awake()
    {
        m_Instance = this;
    }

    IEnumerator Start ()
    {
        yield return StartCoroutine(ConfigHandler.WaitUntilReady());

        NativeMessageHandler.onMessage += HandleNativeMessage;

        string key = "iTunesReviewURL.Free";
        m_Url = ConfigHandler.GetString(key);
        m_Title = TextHandler.GetString("ratethisappMess");
        m_Message = TextHandler.GetString("JSratethisappdescMess");

        Prime31.EtceteraAndroidManager.askForReviewWillOpenMarketEvent += HandleWillOpenMarket;
    }

    void OnDestroy()
    {
        NativeMessageHandler.onMessage -= HandleNativeMessage;
        Prime31.EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= HandleWillOpenMarket;
    }

    void HandleWillOpenMarket()
    {
        onRateNowOk();
    }

    public void RateNow()
    {
        // The branches differ only in the last argument, true on Amazon builds.
        if(AndroidUtils.isAmazonBuild)
        {
            Prime31.EtceteraAndroid.askForReviewNow(m_Title, m_Message, true);
        }
        else
        {
            Prime31.EtceteraAndroid.askForReviewNow(m_Title, m_Message, false);
        }
    }

    /// <summary>
    /// Calls to AutoRate are compiled only when the AUTO_RATE symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("AUTO_RATE")]
    void AutoRate()
    {
        if (AndroidUtils.isAmazonBuild)
        {
            m_LaunchCount = ConfigHandler.GetInt("iOSRateThisApp", 0);
            m_HoursBetweenPrompts = ConfigHandler.GetInt("iOSRateThisApp", 1);
            Prime31.EtceteraAndroid.askForReview(m_LaunchCount, 0, m_HoursBetweenPrompts, m_Title, m_Message, true);
        }
    }

    /// <summary>
    /// Maps the two native reply strings to the matching events; any other message is ignored.
    /// </summary>
    void HandleNativeMessage(string message)
    {
        if (message == "IOS_RATENOW_CANCEL")
        {
            onRateNowCancel();
        }
        else if (message == "IOS_RATENOW_OK")
        {
            onRateNowOk();
        }
    }
}

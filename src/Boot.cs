using UnityEngine;
using System.Collections;
using Prime31;

public class Boot : MonoBehaviour {
	public bool devSkipDownload = false;
	public static Boot instance { get { return _instance; } }
	private static Boot _instance;

	void Awake(){
		_instance = this;
	}

	void OnDestroy(){
		_instance = null;
	}

	/// <summary>
	/// The toast is shown before the download starts, and the Main scene loads only once the
	/// download has finished or is skipped.
	/// </summary>
	IEnumerator Start() {
		ShowWelcomeToast();

		if(!devSkipDownload){
			
			bool isLive = false;
			
			string bundleId = AndroidUtils.bundleid;
			// A bundle id containing "com.valterix" is passed to the download as live.
			isLive = bundleId.Contains("com.valterix");
			
			DataDownload.instance.BeginDownload(isLive); //This was previously created in awake
			yield return StartCoroutine(DataDownload.instance.WaitUntilCompleted());
			
			yield return null;
		}
		Application.LoadLevel("Main");
	}

	private void ShowWelcomeToast(){
		// NOTE: we have to do this here because the data dowloader needs to go over the languages file to
		// work out which ones are available. If the intent was passed to the Data class it would know
		// which language was requested.
		string welcomeMessage = "Welcome";
		// Languages not listed here fall back to English.
		switch(Example.GetLanguageEnum())
		{
		case Example.lang.FRENCH:
			welcomeMessage = "Bienvenue";
			break;
			
		case Example.lang.GERMAN:
			welcomeMessage = "Willkommen";
			break;
			
		case Example.lang.ITALIAN:
			welcomeMessage = "Benvenuto";
			break;
			
		case Example.lang.PORTUGUESE:
			welcomeMessage = "Bem vindo";
			break;
			
		case Example.lang.RUSSIAN:
			welcomeMessage = "Добро пожаловать";
			break;
			
		case Example.lang.SPANISH:
			welcomeMessage = "Bienvenido";
			break;
		}
		EtceteraAndroid.showToast(welcomeMessage, false);
	}
}

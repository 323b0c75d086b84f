/*
 * Shows a top banner from Facebook or Amazon, as enabled by config flags. Start runs a coroutine
 * that, every 30 seconds, clears the current banner and then loads one network, once the first
 * puzzle is beaten and banners aren't suppressed. The callbacks AmazonAdLoaded and FBAdLoaded set
 * toggle for the next cycle and may fall back to the other network once, guarded by retries.
 * Update removes banners while the no-ads or suppress flag is set.
 */
using UnityEngine;
using System.Collections;

public class BannerAds : MonoBehaviour
{
	// bundle id:placement id
	[System.Serializable]
	public class Settings
	{
		public string FB_placement_id;
	}

	 public Settings iOS;
	 public Settings android;
	 public Settings amazon;


	// binding
	// access singleton via static method
	private static BannerAds m_component = null;
	public static BannerAds comp { get { return m_component; } }

	// Structure to store the current setttings
	public Settings settings { get; private set; }
	/// <summary>
	/// Set to 0 at the start of each cycle, and to 1 after a first failure or a removal. This way a
	/// failed load hands over to the other network at most once per cycle.
	/// </summary>
	private int retries = 0;
	/// <summary>
	/// 1 makes the next cycle prefer Amazon, 0 makes it prefer Facebook. It is flipped after each
	/// load attempt and overwritten by the success callbacks.
	/// </summary>
	private int toggle = 1;
	private void Awake() //Was Start() need to do this to avoid a run time error
	{
		m_component = this;
		settings = null;
		settings = android;	// defaults to android
	}

	// Use this for initialization
	void Start()
	{
		StartCoroutine(LoadAndDisplayBanners());
	}
	
	// Update is called once per frame
	void Update()
	{
		// Both checks run every frame, so banners are cleared again on each frame while either
		// flag is 1.
		if (PlayerProgress.GetNoAdverts() == 1) {
			
			RemoveBanners ();
		}
		
		if (PlayerProgress.GetSuppressBanners() == 1) {
			RemoveBanners ();
		}
	}
	
	public void RemoveBanners ()
	{
		int ama;
		int fb;
		
		ama = Supersonic.ConfigHandler.GetInt("AmazonBannersOn");
		fb = Supersonic.ConfigHandler.GetInt("FacebookBannersOn");

		// Marking retries as used stops a failure callback that arrives after the removal from
		// starting the other network.
		retries = 1;
		if (fb==1) {
		 	Common.FBAN.Instance.RemoveBanner (settings.FB_placement_id);
		}
		
		if (ama == 1 && AMAManager.system.isShowingBanner)
		{
			AMAManager.system.RemoveBanner ();
		}
	}

	//Coroutine that periodically reloads and shows the banners
	IEnumerator LoadAndDisplayBanners()
	{
		
		while (true)
		{
			// The wait comes first, so the first banner appears no sooner than 30 seconds after
			// Start.
			yield return new WaitForSeconds(30);

			// Breaking ends the coroutine for good, and nothing in this class starts it again.
			if (PlayerProgress.GetNoAdverts() == 1) {
				break;	// exit from coroutine
			}
			
			retries = 0;
       
        	int amaOn;
        	int facebookOn;
        	amaOn = Supersonic.ConfigHandler.GetInt("AmazonBannersOn");
        	facebookOn =  Supersonic.ConfigHandler.GetInt("FacebookBannersOn");
        	
        	
        	if (facebookOn == 1)
			{
		 		Common.FBAN.Instance.RemoveBanner(settings.FB_placement_id);
			}

			if (amaOn == 1 && AMAManager.system.isShowingBanner)
			{
				AMAManager.system.RemoveBanner();
			}

			if (PlayerProgress.HasPlayerBeatenFirstPuzzle())
			{
				if (PlayerProgress.GetSuppressBanners() == 0) 
				{
					//Toggle is to alternate between fb / kindle
					if (toggle == 1)
					{
							if (amaOn == 1)
							{
								if (!AMAManager.system.isLoadingBanner)
								{
									AMAManager.system.LoadAndShowBanner (AMA.BannerPosition.Top, AmazonAdLoaded);
								}
							}
							else
							{
								if (facebookOn == 1 && !Common.FBAN.Instance.isLoadingBanner && !Common.FBAN.Instance.IsBannerLoaded (settings.FB_placement_id))
								{
									Common.FBAN.Instance.LoadBanner (settings.FB_placement_id, Common.FBAN.BannerHeight.BH50, Common.FBAN.BannerPosition.Top, FBAdLoaded);
								}
							}
					}
					else
					{
							if (facebookOn == 1) 
							{
								if (!Common.FBAN.Instance.isLoadingBanner && !Common.FBAN.Instance.IsBannerLoaded (settings.FB_placement_id)) 
								{
									Common.FBAN.Instance.LoadBanner (settings.FB_placement_id, Common.FBAN.BannerHeight.BH50, Common.FBAN.BannerPosition.Top, FBAdLoaded);
								}
							}
							else
							{
								if (amaOn == 1)
								{
									if (!AMAManager.system.isLoadingBanner)
									{
										AMAManager.system.LoadAndShowBanner (AMA.BannerPosition.Top, AmazonAdLoaded);
									}
								}
							}
					
					}

					// Example: with toggle 1, Amazon is loaded and toggle flips to 0. If
					// AmazonAdLoaded(true) then arrives, it also sets 0, so the next cycle tries
					// Facebook first.
					toggle = toggle ^ 1; //Swap mode 0->1 or 1->0 
				}
			}
		}
	}

	private void AmazonAdLoaded(bool success)
	{
		int facebookOn = Supersonic.ConfigHandler.GetInt("FacebookBannersOn");
		
		if (success) {
			toggle = 0;
		} else {
			//Retry side
			if (facebookOn == 1 && retries == 0 && !Common.FBAN.Instance.isLoadingBanner && !Common.FBAN.Instance.IsBannerLoaded (settings.FB_placement_id) && !Common.FBAN.Instance.isShowingBanner) {
				// After an Amazon failure with retries still 0, Facebook is tried once if it is
				// enabled and idle. Setting retries to 1 stops a later Facebook failure from
				// falling back to Amazon again.
				Common.FBAN.Instance.LoadBanner (settings.FB_placement_id, Common.FBAN.BannerHeight.BH50, Common.FBAN.BannerPosition.Top, FBAdLoaded);
			}
			retries = 1;
		}
	}

	
	private void FBAdLoaded(bool success)
	{
		int amaOn = Supersonic.ConfigHandler.GetInt("AmazonBannersOn");
		
		if (success)
		{
			if (!Common.FBAN.Instance.isShowingBanner) {
				Common.FBAN.Instance.ShowBanner (settings.FB_placement_id);
			}
			toggle=1;
		}
		else 
		{

			// This mirrors the Amazon fallback. For example, with toggle 0, Facebook fails with
			// retries 0, so Amazon is loaded once. If that fails too, retries is already 1 and no
			// further attempt is made this cycle.
			if (amaOn == 1 && retries == 0 && !AMAManager.system.isLoadingBanner && !AMAManager.system.isShowingBanner)
			{
				AMAManager.system.LoadAndShowBanner(AMA.BannerPosition.Top, AmazonAdLoaded);
			}
			retries = 1;
		}
	}
}

// The host's part of the engine: the Boot and Main scenes, built in code with the fields the
// scenes would set in the editor. Each object is made inactive, given its fields, then activated,
// so Awake sees them, as with a loaded scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Registers both scenes and loads Boot, which loads Main once the data is in.
	/// </summary>
	public static void Start()
	{
		// Both builders are registered under their names before anything is loaded, so Boot can
		// later load Main by name.
		Player.RegisterScene("Boot", BuildBoot);
		Player.RegisterScene("Main", BuildMain);
		Player.LoadScene("Boot");
	}

	/// <summary>
	/// The parent is set, and the set callback runs, while the object is still inactive. A callback
	/// can therefore add more components to the same object, and those components also wake with
	/// their fields already set. With no parent given, the object stays at the root.
	/// </summary>
	static T Add<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = parent;
		T component = go.AddComponent<T>();
		if (set != null)
		{
			set(component);
		}
		go.SetActive(true);
		return component;
	}

	public static void BuildBoot()
	{
		// The Boot object is built without Add, so its three components go onto an object that is
		// already active, in this order.
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<Boot>();
		boot.AddComponent<DataDownload>();
		boot.AddComponent<Data>();

		// The three layouts are made inside the callback, so they are children of Splash before it
		// wakes.
		Add<Splash>("Splash", splash =>
		{
			splash._2_3 = Layout("2_3", splash.transform);
			splash._3_4 = Layout("3_4", splash.transform);
			splash._9_16 = Layout("9_16", splash.transform);
		});
	}

	/// <summary>
	/// This is a plain child object with no component, used only as a layout Splash can reference.
	/// </summary>
	static GameObject Layout(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	public static void BuildMain()
	{
		// Example is added first, as its own summary requires.
		Add<Example>("Example");

		// Game components, one object each, as placed in the scene.
		Add<PlayerProgress>("PlayerProgress");
		Add<TextDataCreator>("TextDataCreator");
		Add<Achievements>("Achievements");
		Add<Quests>("Quests");
		Add<Popup>("Popup");
		Add<Popup2>("Popup2");
		Add<Exchange>("Exchange");
		Add<VideoAdCascade>("VideoAdCascade");
		Add<Touch_gestures>("Touch_gestures");
		Add<FacebookWBCW>("FacebookWBCW");
		Add<FrontEnd>("FrontEnd");
		Add<Grid>("Grid");
		Add<Info>("Info");
		Add<Titles>("Titles", titles =>
		{
			// The atlas asset and its material are set before Titles wakes, so both fields are
			// filled in by then.
			titles.meltalorMosaicTextureAtlasAsset = new TextureAtlasAsset();
			titles.meltalorMosaicTextureAtlasAsset.material = new Material();
		});
		Add<Tutorials>("Tutorials");
		Add<AndroidQuit>("AndroidQuit");
		Add<Main>("Main");
		Add<SliceManager>("SliceManager");
		Add<PieceFactory>("PieceFactory", factory => factory.material = new Material());
		// The Sprites object is a plain holder for the four templates and has no component of its
		// own.
		Transform sprites = new GameObject("Sprites").transform;
		Add<SpriteExample>("SpriteExample", example =>
		{
			example.fontSheetAsset = new P31Supersonic.FontSheetAsset();
			// The templates are built inside the callback, so all four exist and are active before
			// SpriteExample wakes.
			example.spriteToClone = Template("SpriteToClone", sprites);
			example.MainAtlasSpriteToClone = Template("MainAtlasSpriteToClone", sprites);
			example.FullPictureSpriteToClone = Template("FullPictureSpriteToClone", sprites);
			example.TitleSpriteToClone = Template("TitleSpriteToClone", sprites);
		});
		// Music is added to the AudioSource's own object inside the callback, so it is in place,
		// with its two track paths, before activation.
		Add<AudioSource>("Music", source => source.gameObject.AddComponent<Music>().resources = new[] { "Audio/Music/Track1", "Audio/Music/Track2" });
		Add<AudioSource>("Sfx", source => source.gameObject.AddComponent<Sfx>());
		Add<Twitter>("Twitter", twitter =>
		{
			twitter.twitterConfig = new Twitter.Config();
			twitter.twitterConfig.key = "consumer-key";
			twitter.twitterConfig.secret = "consumer-secret";
		});
		Add<BannerAds>("BannerAds", banners =>
		{
			banners.android = new BannerAds.Settings();
			banners.android.FB_placement_id = "android-banner";
			banners.amazon = new BannerAds.Settings();
			banners.amazon.FB_placement_id = "amazon-banner";
			banners.iOS = new BannerAds.Settings();
			banners.iOS.FB_placement_id = "ios-banner";
		});
		Add<InterstitialCascade>("InterstitialCascade");
		Add<ChartBoostAssistant>("ChartBoostAssistant");
		Add<TapjoyAssistant>("TapjoyAssistant", tapjoy =>
		{
			tapjoy.placements = new List<TapjoyAssistant.Placement>();
			// Two placements are made, each allowed at most three requests.
			foreach (string name in new[] { "AppLaunch", "RewardedVideo" })
			{
				TapjoyAssistant.Placement placement = new TapjoyAssistant.Placement();
				placement.name = name;
				placement.maxRequests = 3;
				tapjoy.placements.Add(placement);
			}
		});
		Add<LocalNotifications>("LocalNotifications");
		Add<RateThisApp>("RateThisApp");
		Add<NativeMessageHandler>("NativeMessageHandler");
		Add<GoogleIAPHelper>("GoogleIAPHelper");
		Add<AddGoogleItems>("AddGoogleItems");
		Add<AddAmazonItems>("AddAmazonItems");
		Add<AmazonAdsPlayer>("AmazonAdsPlayer");
		Add<AmazonIAPHelper>("AmazonIAPHelper");

		// The SDK stand-ins' managers.
		Add<SocialGamingManager>("SocialGamingManager");
		Add<TJManager>("TJManager");
		Add<VGLManager>("VGLManager");
		Add<Common.UAdsManager>("UAdsManager");
		Add<Common.FBAN>("FBAN");
		Add<Common.AF>("AF");
		Add<AMAManager>("AMAManager");
		Add<CBManager>("CBManager");
		Add<FAAManager>("FAAManager");
	}

	/// <summary>
	/// The sprite's mesh filter and renderer are looked up on its own object, and the renderer gets
	/// a fresh material, all before the sprite wakes under the given parent.
	/// </summary>
	static SuSprite Template(string name, Transform parent)
	{
		return Add<SuSprite>(name, sprite =>
		{
			sprite.meshFilter = sprite.GetComponent<MeshFilter>();
			sprite.meshRenderer = sprite.GetComponent<MeshRenderer>();
			sprite.meshRenderer.sharedMaterial = new Material();
		}, parent);
	}
}

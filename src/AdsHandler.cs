/*
 * Runs the game's ads. Awake initializes Unity Ads and subscribes to level events only when
 * showAds is set. Start then builds a hidden bottom banner and preloads an interstitial through
 * Google Mobile Ads. Each finished level shows the banner and counts toward an interstitial, and
 * quitting the end-level menu hides and reloads the banner. ShowVideo plays a Unity Ads video and
 * runs its callback only on a full view, and closing an interstitial starts loading the next one.
 */
using UnityEngine;



public class AdsHandler : Singleton<AdsHandler> {

	public bool debug;
	public bool showAds;

	GoogleMobileAds.Api.BannerView banner;
	GoogleMobileAds.Api.InterstitialAd inter;

	int levelCounter = 0;
	/// <summary>
	/// With the pre-increment in OnLevelFinished, a value of 3 shows an interstitial on every third
	/// finished level.
	/// </summary>
	int levelsBeforeInter = 3;

	#region Initialization
	void Awake () {

		// A component disabled in Awake never gets Start, so banner and inter are only created,
		// and the level events only listened to, when showAds is true.
		if(!showAds)
		{
			enabled = false;
		}
		else
		{
			if(UnityEngine.Advertisements.Advertisement.isSupported)
			{
				UnityEngine.Advertisements.Advertisement.allowPrecache = true;
				UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", debug);
			}
			else
			{
				QUATATRA.Log("Problem with ads");
			}

			
			GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnLevelFinished, OnLevelFinished);
			GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnEndLevelMenuQuit, OnEndLevelMenuQuit);
		}
		
		
	
	}
	
	void Start () {

		banner = new GoogleMobileAds.Api.BannerView("YOUR_ADMOB_BANNER_UNIT_ID", GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
		GoogleMobileAds.Api.AdRequest req = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		banner.LoadAd(req);
		banner.Hide();
		inter = new GoogleMobileAds.Api.InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

		inter.AdClosed += OnAdClosed;

		GoogleMobileAds.Api.AdRequest req2 = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		inter.LoadAd(req2);
	}

	void OnDisable () {
		banner.Destroy();
	}

	#endregion


	#region Video

	public void ShowVideo (Callback c) {

		// When ads are off or no video is ready, nothing plays and the callback is not run.
		if(showAds && UnityEngine.Advertisements.Advertisement.isReady ())
		{

			UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions ();
			options.pause = true;
			options.resultCallback = (UnityEngine.Advertisements.ShowResult result) => {
				
				// Only a Finished result runs the callback; a skipped or failed video shows a
				// localized popup for 4 seconds instead.
				if(result == UnityEngine.Advertisements.ShowResult.Finished)
				{
					c();
				}
				else
				{
					Singleton<PopupHandler>.Instance.ShowPopup (Localization.Get ("videoUncomplete"), 4f);
				}
			};
			UnityEngine.Advertisements.Advertisement.Show(null, options);
		}
	}

	#endregion

	#region Banner

	public void ShowBanner () {

		banner.Show();

	}

	public void HideBanner () {

		// A new ad is requested before hiding so the next ShowBanner displays fresh content.
		GoogleMobileAds.Api.AdRequest req = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		banner.LoadAd(req);
		banner.Hide();
	}


	#endregion

	#region Inter

	public void ShowInterstitial () {

		if (inter.IsLoaded()) {
			inter.Show();
		}
		else
		{
			GoogleMobileAds.Api.AdRequest req = new GoogleMobileAds.Api.AdRequest.Builder().Build();
			inter.LoadAd(req);
			
			// Showing is put off until the load completes, and OnInterLoaded then removes itself.
			inter.AdLoaded += OnInterLoaded;
		}


	}

	public void OnInterLoaded (object o, System.EventArgs a)
	{
		if(inter.IsLoaded())
		{
			inter.Show ();
		}

		// Unsubscribing keeps the reload started by OnAdClosed from showing an interstitial on its
		// own.
		inter.AdLoaded -= OnInterLoaded;
	}

	public void OnAdClosed (object o, System.EventArgs a)
	{
		GoogleMobileAds.Api.AdRequest req = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		inter.LoadAd(req);
	}
#endregion

	#region Events

	void OnLevelFinished () {

		ShowBanner ();
		// Trace with levelsBeforeInter at 3: the counter goes 1, then 2, then 3 reaches the limit,
		// resets to 0 and shows the interstitial.
		if (++levelCounter >= levelsBeforeInter) {
			levelCounter = 0;
			ShowInterstitial ();
		}
	}

	void OnEndLevelMenuQuit () {
		HideBanner ();
	}

	#endregion

}

// Stand-in for the Google Mobile Ads plug-in: no ad is fetched or shown; each call prints what it would do.
using System;
using UnityEngine;
namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}
	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}
	public enum AdPosition { Top, Bottom }
	public class BannerView {
		AdPosition position;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }
		public void LoadAd(AdRequest request) { Debug.Log("Banner loaded"); }
		public void Show() { Debug.Log("Banner shown at " + position); }
		public void Hide() { Debug.Log("Banner hidden"); }
		public void Destroy() { Debug.Log("Banner destroyed"); }
	}
	public class InterstitialAd {
		bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdClosed;
		public InterstitialAd(string adUnitId) { }
		/// <summary>
		/// Loads at once and raises AdLoaded inside the call, where the real plug-in loads
		/// asynchronously.
		/// </summary>
		public void LoadAd(AdRequest request) {
			loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}
		public bool IsLoaded() { return loaded; }
		public void Show() {
			if (!loaded) return;
			Debug.Log("Interstitial shown");
			loaded = false;
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}
	}
}

// Stand-in for the Google Mobile Ads SDK: shows no ads, logs one line per call; a banner or an interstitial "loads" at once.
using System;

namespace GoogleMobileAds
{
	// Only `using GoogleMobileAds;` refers to this namespace.
	internal static class NamespaceMarker
	{
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("Ad banner loaded");
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}
		public void Show() { Console.WriteLine("Ad banner shown"); }
		public void Hide() { Console.WriteLine("Ad banner hidden"); }
		public void Destroy() { Console.WriteLine("Ad banner destroyed"); }
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		/// <summary>
		/// OnAdLoaded fires inside this call, before LoadAd returns; the real SDK loads over the
		/// network and raises it later.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("Ad interstitial loaded");
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }
		public void Show() { Console.WriteLine("Ad interstitial shown"); }
		public void Destroy() { Console.WriteLine("Ad interstitial destroyed"); loaded = false; }
	}
}

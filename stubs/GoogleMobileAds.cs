// Stand-in for the AdMob SDK (GoogleMobileAds.Api): no ad service is reached. An ad fills when its
// unit id is not empty; a shown interstitial prints a line and counts as closed by the player.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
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

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Top
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = !string.IsNullOrEmpty(adUnitId);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Engine.Print("AdMob interstitial " + adUnitId + " shown");
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class BannerView
	{
		readonly string adUnitId;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		/// <summary>
		/// The load's result reaches the game on the next frame.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Engine.Later(null, () =>
			{
				if (string.IsNullOrEmpty(adUnitId))
				{
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
				}
				else
				{
					OnAdLoaded?.Invoke(this, EventArgs.Empty);
				}
			});
		}

		public void Show()
		{
			Engine.Print("AdMob banner " + adUnitId + " shown");
		}

		public void Hide()
		{
			Engine.Print("AdMob banner " + adUnitId + " hidden");
		}
	}
}

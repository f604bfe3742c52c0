// Stand-in for the Facebook Audience Network SDK: no ad service is reached. An interstitial fills
// when its placement id is not empty; its callbacks reach the game on a later frame through the
// GameObject given to Register, and a disposed ad's callbacks are dropped.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd : IDisposable
	{
		readonly string placementId;
		GameObject owner;
		bool disposed;

		public Action interstitialAdDidLoad;
		public Action<string> interstitialAdDidFailWithError;
		public Action interstitialAdDidClose;

		public InterstitialAd(string placementId)
		{
			this.placementId = placementId;
		}

		public void Register(GameObject gameObject)
		{
			owner = gameObject;
		}

		public void LoadAd()
		{
			if (string.IsNullOrEmpty(placementId))
			{
				Later(() => interstitialAdDidFailWithError?.Invoke("No placement id"));
			}
			else
			{
				Later(() => interstitialAdDidLoad?.Invoke());
			}
		}

		public void Show()
		{
			Engine.Print("Facebook interstitial " + placementId + " shown");
			Later(() => interstitialAdDidClose?.Invoke());
		}

		public void Dispose()
		{
			disposed = true;
		}

		void Later(Action callback)
		{
			Engine.Later(owner, () =>
			{
				if (!disposed)
				{
					callback();
				}
			});
		}
	}
}

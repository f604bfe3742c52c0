// Stand-in for the ironSource SDK: no ad service is reached. An interstitial loads when init was
// given an app key and fails to load without one; a show raises opened, show-succeeded and closed.
using System;
using UnityEngine;

public class IronSource
{
	public static IronSource Agent { get; private set; } = new IronSource();

	readonly string advertiserId = Guid.NewGuid().ToString();
	string appKey;
	bool ready;

	/// <summary>
	/// A new agent and no subscribers, as at the app's start.
	/// </summary>
	public static void Reset()
	{
		Agent = new IronSource();
		IronSourceEvents.onInterstitialAdLoadFailedEvent = null;
		IronSourceEvents.onInterstitialAdShowSucceededEvent = null;
		IronSourceEvents.onInterstitialAdShowFailedEvent = null;
		IronSourceEvents.onInterstitialAdClickedEvent = null;
		IronSourceEvents.onInterstitialAdOpenedEvent = null;
		IronSourceEvents.onInterstitialAdClosedEvent = null;
	}

	public void reportAppStarted()
	{
	}

	public string getAdvertiserId()
	{
		return advertiserId;
	}

	public void validateIntegration()
	{
	}

	public void setUserId(string userId)
	{
		Engine.Print("ironSource user id " + userId);
	}

	public void init(string appKey)
	{
		this.appKey = appKey;
		Engine.Print("ironSource init with app key " + appKey);
	}

	public void loadInterstitial()
	{
		ready = !string.IsNullOrEmpty(appKey);
		if (!ready)
		{
			IronSourceEvents.onInterstitialAdLoadFailedEvent?.Invoke(new IronSourceError(510, "No app key"));
		}
	}

	public bool isInterstitialReady()
	{
		return ready;
	}

	public void showInterstitial()
	{
		if (!ready)
		{
			IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ad ready"));
			return;
		}
		ready = false;
		Engine.Print("ironSource interstitial " + appKey + " shown");
		IronSourceEvents.onInterstitialAdOpenedEvent?.Invoke();
		IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke();
		IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
	}
}

public class IronSourceConfig
{
	public static readonly IronSourceConfig Instance = new IronSourceConfig();

	public void setClientSideCallbacks(bool value)
	{
	}
}

public class IronSourceError
{
	readonly int code;
	readonly string description;

	public IronSourceError(int code, string description)
	{
		this.code = code;
		this.description = description;
	}

	public int getCode()
	{
		return code;
	}

	public string getDescription()
	{
		return description;
	}
}

/// <summary>
/// The SDK's callbacks; the agent calls them in the game's thread.
/// </summary>
public static class IronSourceEvents
{
	public static Action<IronSourceError> onInterstitialAdLoadFailedEvent;
	public static Action onInterstitialAdShowSucceededEvent;
	public static Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static Action onInterstitialAdClickedEvent;
	public static Action onInterstitialAdOpenedEvent;
	public static Action onInterstitialAdClosedEvent;
}

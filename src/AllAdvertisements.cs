/*
 * Loads and shows ads from AdMob, Facebook Audience Network, IronSource and AppLovin from one
 * object that survives scene changes. Start stores the static instance and requests every ad at
 * once. The two public show methods try the networks in a fixed order and stop at the first that
 * shows; a network that isn't ready starts a new load, so a later call may succeed. An AdMob top
 * banner follows the active state of a "MainPanel" object, which is looked up after each scene
 * load other than "Splash" and checked every LateUpdate.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using AudienceNetwork;
using UnityEngine.SceneManagement;

public class AllAdvertisements : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it is null until then; if several of these objects run Start, the last
    /// one wins.
    /// </summary>
    public static AllAdvertisements instance;

    GoogleMobileAds.Api.InterstitialAd adMob_Insterstitial_1;
    AudienceNetwork.InterstitialAd facebook_Interstitial_1;
    AudienceNetwork.InterstitialAd facebook_Interstitial_2;
    BannerView adMob_Banner;

    [Header("Banner ID")]
    public string AdMobBannerID;

    [Header("AdMob")]
    public string AdMobInterstitialID_1;

    [Header("Facebook")]
    public string FacebookInterstitialID_1;
    public string FacebookInterstitialID_2;

    [Header("IronSource")]
    public string IronSourceAppKey;

    /// <summary>
    /// Set true by the Facebook load callbacks and cleared when the ad is shown; the show methods
    /// read these flags instead of asking the SDK.
    /// </summary>
    bool isFacebookInterstitial_1_Loaded = false;
    bool isFacebookInterstitial_2_Loaded = false;

    /// <summary>
    /// Starts true to match the Hide() issued right after the banner request, so the first
    /// ShowAdMobBanner really calls Show.
    /// </summary>
    private bool isAdMobBannerHidden = true;

    /// <summary>
    /// Null until a non-"Splash" scene loads; it keeps its old value when "Splash" loads.
    /// </summary>
    GameObject mainPanel;

	void Start ()
    {
        // Keeps the ads and the static instance alive across the LoadLevel calls made by the other
        // scripts.
        DontDestroyOnLoad(gameObject);

        instance = this;

        InitializeIronSource();
        RequestAdMobBanner();
        RequestAdmobInterstitial_1();
        RequestFacebookInterstitial_1();
        RequestFacebookInterstitial_2();
        InitializeAppLovin();
	}

    /// <summary>
    /// Runs after all Update calls each frame, so the banner follows the panel state set earlier in
    /// the same frame.
    /// </summary>
    void LateUpdate()
    {
        try
        {
            // A destroyed Unity object compares equal to null, so the banner stops toggling once
            // the found panel goes with its scene.
            if (mainPanel != null)
            {
                if (mainPanel.activeSelf)
                {
                    // Show and Hide only call the SDK on a state change, so calling them every
                    // frame is cheap.
                    ShowAdMobBanner();
                }
                else
                {
                    HideAdMobBanner();
                }
            }
        }
        catch (Exception)
        {
            
        }
    }

    #region AdMob Interstitial 1 Controls
    void RequestAdmobInterstitial_1()
    {

        // A new ad object is made on every request; callers destroy the old one first.
        adMob_Insterstitial_1 = new GoogleMobileAds.Api.InterstitialAd(AdMobInterstitialID_1);
        AdRequest request_AdMob_Interstitial_1 = new AdRequest.Builder().Build();
        adMob_Insterstitial_1.LoadAd(request_AdMob_Interstitial_1);

        // Called when the ad is closed.
        adMob_Insterstitial_1.OnAdClosed += AdMob_Insterstitial_1_OnAdClosed;
    }
    bool ShowAdmobInterstitial_1()
    {
        // When not loaded, the ad is destroyed and requested again, and false lets the caller fall
        // through to the next network.
        if (adMob_Insterstitial_1.IsLoaded())
        {
            adMob_Insterstitial_1.Show();
            return true;
        }
        else
        {
            DestroyAdmobInterstitial_1();
            RequestAdmobInterstitial_1();
            return false;
        }
    }
    void DestroyAdmobInterstitial_1()
    {
        if (adMob_Insterstitial_1 != null)
        {
            adMob_Insterstitial_1.Destroy();
        }
    }
    void AdMob_Insterstitial_1_OnAdClosed(object sender, EventArgs e)
    {
        // Reloads after each close so an ad can be ready for the next show call.
        DestroyAdmobInterstitial_1();
        RequestAdmobInterstitial_1();
    }
    #endregion

    #region AdMob Banner Control
    void RequestAdMobBanner()
    {
        adMob_Banner = new BannerView(AdMobBannerID, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Banner.LoadAd(request);

        adMob_Banner.OnAdLoaded += AdMob_Banner_OnAdLoaded;
        adMob_Banner.OnAdFailedToLoad += AdMob_Banner_OnAdFailedToLoad;

        // Hidden at once, so the banner only appears when LateUpdate sees an active MainPanel.
        adMob_Banner.Hide();
    }
    private void AdMob_Banner_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
    }
    private void AdMob_Banner_OnAdLoaded(object sender, EventArgs e)
    {
    }
    public void ShowAdMobBanner()
    {
        // The flag check makes repeated calls no-ops until HideAdMobBanner runs.
        if (isAdMobBannerHidden && adMob_Banner != null)
        {
            adMob_Banner.Show();
            isAdMobBannerHidden = false;
        }
    }
    public void HideAdMobBanner()
    {
        if (!isAdMobBannerHidden && adMob_Banner != null)
        {
            adMob_Banner.Hide();
            isAdMobBannerHidden = true;
        }
    }
    #endregion
    #region Facebook Interstitial 1 Controls
    void RequestFacebookInterstitial_1()
    {
        facebook_Interstitial_1 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_1);

        // Register OnLoad handlers
        facebook_Interstitial_1.Register(gameObject);

        // Set delegates for callbacks
        facebook_Interstitial_1.interstitialAdDidLoad = () =>
        {
            // This flag is the only thing ShowFacebookInterstitial_1 checks before showing.
            isFacebookInterstitial_1_Loaded = true;
        };

        facebook_Interstitial_1.interstitialAdDidFailWithError = (string error) =>
        {
        };

        // After a close, the shown ad is disposed and a fresh one is requested, which sets the
        // flag again once it loads.
        facebook_Interstitial_1.interstitialAdDidClose = () =>
        {
            DestroyFacebookInterstitial_1();
            RequestFacebookInterstitial_1();
        };

        // Initiate the request to load the ad.
        facebook_Interstitial_1.LoadAd();
    }
    bool ShowFacebookInterstitial_1()
    {
        if (isFacebookInterstitial_1_Loaded)
        {
            facebook_Interstitial_1.Show();
            // Cleared at once so the same ad is not shown twice before the reload.
            isFacebookInterstitial_1_Loaded = false;
            return true;
        }
        else
        {
            // Any load still in progress is disposed and a new request starts.
            DestroyFacebookInterstitial_1();
            RequestFacebookInterstitial_1();
            return false;
        }
        
    }
    void DestroyFacebookInterstitial_1()
    {
        if (facebook_Interstitial_1 != null)
        {
            // The field still refers to the disposed object until the next request replaces it.
            facebook_Interstitial_1.Dispose();
        }
    }
    #endregion
    #region Facebook Interstitial 2 Controls
    void RequestFacebookInterstitial_2()
    {
        facebook_Interstitial_2 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_2);

        // Register OnLoad handler
        facebook_Interstitial_2.Register(gameObject);

        // Set delegates for callbacks
        facebook_Interstitial_2.interstitialAdDidLoad = () =>
        {
            isFacebookInterstitial_2_Loaded = true;
        };

        facebook_Interstitial_2.interstitialAdDidClose = () =>
        {
            DestroyFacebookInterstitial_2();
            RequestFacebookInterstitial_2();
        };

        // Initiate the request to load the ad.
        facebook_Interstitial_2.LoadAd();
    }
    bool ShowFacebookInterstitial_2()
    {
        if (isFacebookInterstitial_2_Loaded)
        {
            facebook_Interstitial_2.Show();
            isFacebookInterstitial_2_Loaded = false;
            return true;
        }
        else
        {
            DestroyFacebookInterstitial_2();
            RequestFacebookInterstitial_2();
            return false;
        }
        
    }
    void DestroyFacebookInterstitial_2()
    {
        if (facebook_Interstitial_2 != null)
        {
            facebook_Interstitial_2.Dispose();
        }
    }

    #endregion
    #region IronSource Controls
    void InitializeIronSource()
    {
        IronSource.Agent.reportAppStarted();

        // to execute callback on main thread
        IronSourceConfig.Instance.setClientSideCallbacks(true);

        // The advertiser ID read here is used as the IronSource user ID before init runs.
        string advertisingId = IronSource.Agent.getAdvertiserId();

        // validate the integration
        IronSource.Agent.validateIntegration();

        // meta data 
        IronSource.Agent.setUserId(advertisingId);

        // Init IronSource
        IronSource.Agent.init(IronSourceAppKey);

        // IronSource Interstitial Delegates
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        // Events are subscribed after init; load failures are only logged, and the next
        // ShowIronSourceInterstitial call retries the load.
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        // load ad for first time
        IronSource.Agent.loadInterstitial();
    }

    #region Ads Callback
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("Iron Source I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
    }

    void InterstitialAdShowSucceededEvent()
    {
        Debug.Log("Iron Source I got InterstitialAdShowSucceededEvent");
    }
    void InterstitialAdShowFailEvent(IronSourceError error)
    {
        Debug.Log("Iron Source I got InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }
    void InterstitialAdClickedEvent()
    {
        Debug.Log("Iron Source I got InterstitialAdClickedEvent");
    }
    void InterstitialAdOpenedEvent()
    {
        Debug.Log("Iron Source I got InterstitialAdOpenedEvent");
        
    }
    void InterstitialAdClosedEvent()
    {
        // Reloads after each close so the next show call can find an ad ready.
        IronSource.Agent.loadInterstitial();
     
    }
    #endregion
    bool ShowIronSourceInterstitial()
    {
        // When not ready, a load starts and false is returned.
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
            return true;
        }
        else
        {
            IronSource.Agent.loadInterstitial();
            return false;
        }
    }
    #endregion
    #region AppLovin Controls
    void InitializeAppLovin()
    {
        AppLovin.InitializeSdk();
    }

    /// <summary>
    /// The string is passed to ShowInterstitial as given: "1" for entrance ads and "2" for reload
    /// ads.
    /// </summary>
    bool ShowAppLovinInterstitial(string numberOfInterstitial)
    {
        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial(numberOfInterstitial);
            return true;
        }
        else
        {
            AppLovin.PreloadInterstitial();
            return false;
        }
        
    }
    #endregion
    /// <summary>
    /// Shows at most one interstitial: Facebook 1, then AdMob, then AppLovin "1", then IronSource.
    /// For example, if Facebook isn't loaded but AdMob is, Facebook is re-requested, AdMob shows,
    /// and AppLovin and IronSource are not touched.
    /// </summary>
    public void ShowEntranceAds()
    {
        if (ShowFacebookInterstitial_1())
        {
        }
        else
        {
            if (ShowAdmobInterstitial_1())
            {
            }
            else if (ShowAppLovinInterstitial("1"))
            {
            }
             else if(ShowIronSourceInterstitial())
            {
            }
        }
       
    }

    /// <summary>
    /// Same chain as ShowEntranceAds, but it uses the second Facebook ad and passes "2" to
    /// AppLovin.
    /// </summary>
    public void ShowReloadInterstitial()
    {
        if (ShowFacebookInterstitial_2())
        {
        }

        else
        {
            if (ShowAdmobInterstitial_1())
            {
            }
            else if (ShowAppLovinInterstitial("2"))
            {
            }
             else if(ShowIronSourceInterstitial())
            {
            }
        }
    }
    

    private void OnEnable()
    {
        // Paired with OnDisable, so the scene callback is removed when the object is disabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "Splash")
        {
            // GameObject.Find returns only active objects, so a MainPanel that is inactive at load
            // leaves this null.
            mainPanel = GameObject.Find("MainPanel");
        }
    }
}

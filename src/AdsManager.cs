/*
 * Keeps one ad controller that lasts across scenes. It loads a top banner, an interstitial and a
 * rewarded video through the Google Mobile Ads API, each only when its active flag is set. Start
 * initializes the SDK and makes the first requests. Ad IDs are chosen per platform: the iOS IDs
 * are also used in the macOS editor, and the ID is empty on any other platform. ShowInterstitial
 * and ShowRewardedVideo store a one-shot callback from the caller. The close, failure and reward
 * handlers then request the next ad, run that callback and clear it.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to start; ChoiceManager checks it for null to decide whether a
    /// video can be offered at all.
    /// </summary>
    public static AdsManager instance = null;

    public string androidAppId;
    public string iosAppId;

    public string androidBannerId;
    public string iosBannerId;

    public string androidInterstitialId;
    public string iosInterstitialId;

    public string androidVideoId;
    public string iosVideoId;

    /// <summary>
    /// Each flag controls loading, showing and teardown for its ad type; with a flag off, those
    /// steps do nothing and the matching show method returns false.
    /// </summary>
    public bool bannerActive;
    public bool interstitialActive;
    public bool videoActive;

    /// <summary>
    /// Each holds the caller's callback only from a successful Show until the next close or reward
    /// event.
    /// </summary>
    private Action interstitialCallback;
    private Action<Reward> rewardBasedVideoCallback;

    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardBasedVideo;

    private void Start()
    {
        // Only the first instance initializes; any later copy destroys itself, so the SDK is not
        // initialized again and ads are not requested twice.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitAdMob();
            RequestBanner();
            RequestInterstitial();
            // SetupVideo must run before RequestVideo, because it fetches the shared
            // rewarded-video object that RequestVideo loads into.
            SetupVideo();
            RequestVideo();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void InitAdMob()
    {
        // The macOS editor is grouped with iPhone, so the iOS app ID is used when running in that
        // editor.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            MobileAds.Initialize(iosAppId);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            MobileAds.Initialize(androidAppId);
        }
        else
        {
            MobileAds.Initialize(string.Empty);
        }
    }

    private void RequestBanner()
    {
        if (bannerActive)
        {
            // The ID stays empty on any platform other than Android, iPhone and the macOS editor,
            // and the banner is still created with it.
            string id = string.Empty;

            if (Application.platform == RuntimePlatform.Android)
            {
                id = androidBannerId;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                id = iosBannerId;
            }

            bannerView = new BannerView(id, AdSize.Banner, AdPosition.Top);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
    }

    public void ShowBanner()
    {
        if (bannerActive && bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void HideBanner()
    {
        if (bannerActive && bannerView != null)
        {
            bannerView.Hide();
        }
    }

    private void RequestInterstitial()
    {
        if (interstitialActive)
        {
            string id = string.Empty;

            if (Application.platform == RuntimePlatform.Android)
            {
                id = androidInterstitialId;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                id = iosInterstitialId;
            }

            // A new InterstitialAd is built for each request, because CloseInterstitial destroys
            // the previous one before requesting again.
            interstitialAd = new InterstitialAd(id);
            AdRequest request = new AdRequest.Builder().Build();
            interstitialAd.LoadAd(request);
            // Load failure and close share one handler, so a failed load immediately destroys the
            // ad and requests a new one.
            interstitialAd.OnAdFailedToLoad += CloseInterstitial;
            interstitialAd.OnAdClosed += CloseInterstitial;
        }
    }

    public bool ShowInterstitial(Action callback = null)
    {
        // The old callback is cleared first, so it can never fire for this call; when false is
        // returned the new callback is not stored, and the caller must handle that case itself.
        interstitialCallback = null;
        if (interstitialActive && interstitialAd != null && interstitialAd.IsLoaded())
        {
            interstitialCallback = callback;
            interstitialAd.Show();
            return true;
        }
        return false;
    }

    private void CloseInterstitial(object sender, EventArgs args)
    {
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }

        // The next interstitial starts loading before the caller's callback runs.
        RequestInterstitial();

        if (interstitialCallback != null)
            interstitialCallback();

        interstitialCallback = null;
    }

    private void SetupVideo()
    {
        if (videoActive)
        {
            // RewardBasedVideoAd.Instance is a single shared object, so its handlers are attached
            // once here rather than on every request.
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdFailedToLoad += OnAdFailedToLoad;
            rewardBasedVideo.OnAdRewarded += OnAdRewarded;
            rewardBasedVideo.OnAdClosed += OnAdClosed;
        }
    }

    private void RequestVideo()
    {
        if (videoActive)
        {
            string id = string.Empty;

            if (Application.platform == RuntimePlatform.Android)
            {
                id = androidVideoId;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                id = iosVideoId;
            }

            AdRequest request = new AdRequest.Builder().Build();

            rewardBasedVideo.LoadAd(request, id);
        }
    }

    public bool ShowRewardedVideo(Action<Reward> callback = null)
    {
        rewardBasedVideoCallback = null;

        if (videoActive && rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideoCallback = callback;
            rewardBasedVideo.Show();
            return true;
        }
        return false;
    }

    /// <summary>
    /// A failed load immediately requests the video again with the same platform ID.
    /// </summary>
    public void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestVideo();
    }

    public void OnAdClosed(object sender, EventArgs args)
    {
        RequestVideo();
    }

    /// <summary>
    /// The callback runs only when the reward is granted; closing the video without a reward just
    /// reloads, and the callback stays stored until the next ShowRewardedVideo clears it.
    /// </summary>
    public void OnAdRewarded(object sender, Reward args)
    {
        RequestVideo();

        if (rewardBasedVideoCallback != null)
            rewardBasedVideoCallback(args);

        rewardBasedVideoCallback = null;
    }

    /// <summary>
    /// Destroys the native banner and interstitial objects when the app quits; for the video, only
    /// the reference is dropped.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (bannerActive)
        {
            bannerView.Destroy();
        }

        if (interstitialActive)
        {
            interstitialAd.Destroy();
        }

        if (videoActive)
        {
            rewardBasedVideo = null;
        }
    }
}

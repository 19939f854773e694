// Stand-in for the Google Mobile Ads plug-in (the ad service): every request loads at once, a shown
// ad prints a line and is not loaded again until LoadAd runs, and the events are raised as the
// player would close the ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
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

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Show();
        }

        public void Show()
        {
            Console.WriteLine("Banner ad shown");
        }

        public void Hide()
        {
            Console.WriteLine("Banner ad hidden");
        }

        public void Destroy()
        {
            Console.WriteLine("Banner ad destroyed");
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Interstitial ad shown");
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("Interstitial ad destroyed");
        }
    }

    /// <summary>
    /// One shared instance for the app's lifetime; a new one after the app quits.
    /// </summary>
    public class RewardBasedVideoAd
    {
        bool loaded;

        static RewardBasedVideoAd()
        {
            Application.quitting += () => Instance = new RewardBasedVideoAd();
        }

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// The video is watched to the end: rewarded, then closed.
        /// </summary>
        public void Show()
        {
            loaded = false;
            Console.WriteLine("Rewarded video shown");
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward { Type = "unlock", Amount = 1 });
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}

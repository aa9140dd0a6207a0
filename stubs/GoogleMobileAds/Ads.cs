// Stand-in for Google Mobile Ads' InterstitialAd, RewardBasedVideoAd and BannerView
// (GoogleMobileAds.Api): every request loads, raising OnAdLoaded at the next EngineLoop.Updated after
// LoadAd returns (as the real SDK answers later, on the main thread), and IsLoaded is then true.
// Show plays the ad at once, before it returns: OnAdOpening, for the video OnAdStarted and
// OnAdRewarded (one "reward"), then OnAdClosed, as a watched ad does; IsLoaded is false from then
// until the next load. Nothing fails to load and nobody taps an ad. A handler's exception is logged.
// EngineLoop.Reset drops pending loads and RewardBasedVideoAd.Instance.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        public event EventHandler<EventArgs> OnAdOpening;

        public event EventHandler<EventArgs> OnAdClosed;

        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public void LoadAd(AdRequest request)
        {
            AdLoads.Add(() =>
            {
                loaded = true;
                AdLoads.Raise(OnAdLoaded, this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdLoads.Raise(OnAdOpening, this, EventArgs.Empty);
            AdLoads.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        static RewardBasedVideoAd()
        {
            EngineLoop.Resetting += () => instance = null;
        }

        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null) instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        public event EventHandler<EventArgs> OnAdOpening;

        public event EventHandler<EventArgs> OnAdStarted;

        public event EventHandler<Reward> OnAdRewarded;

        public event EventHandler<EventArgs> OnAdClosed;

        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdLoads.Add(() =>
            {
                loaded = true;
                AdLoads.Raise(OnAdLoaded, this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdLoads.Raise(OnAdOpening, this, EventArgs.Empty);
            AdLoads.Raise(OnAdStarted, this, EventArgs.Empty);
            AdLoads.Raise(OnAdRewarded, this, new Reward("reward", 1));
            AdLoads.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }

    /// A banner loads and shows; nothing is drawn.
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { }

        public void Show() { }
    }

    /// The loads waiting for the next EngineLoop.Updated.
    internal static class AdLoads
    {
        static readonly List<System.Action> pending = new List<System.Action>();

        static AdLoads()
        {
            EngineLoop.Updated += Run;
            EngineLoop.Resetting += pending.Clear;
        }

        internal static void Add(System.Action load) { pending.Add(load); }

        internal static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            if (handler == null) return;
            try
            {
                handler(sender, args);
            }
            catch (Exception e)
            {
                EngineLoop.LogException(e);
            }
        }

        static void Run()
        {
            System.Action[] due = pending.ToArray();
            pending.Clear();
            foreach (System.Action load in due) load();
        }
    }
}

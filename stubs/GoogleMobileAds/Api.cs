// Ad-service stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): no network, no ads shown; banners keep a shown/hidden state (printed when it changes) and rewarded videos load at once and pay a fixed reward.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class Reward
    {
    }

    /// <summary>A banner: loading always succeeds; it is shown once loaded unless hidden.</summary>
    public class BannerView
    {
        private bool loaded;
        private bool visible = true;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        /// <summary>True while a loaded banner would be on screen.</summary>
        public bool IsShown { get { return loaded && visible; } }

        public void LoadAd(AdRequest request) { bool was = IsShown; loaded = true; Report(was); }
        public void Show() { bool was = IsShown; visible = true; Report(was); }
        public void Hide() { bool was = IsShown; visible = false; Report(was); }

        // Prints one line when the banner comes on screen or leaves it.
        void Report(bool was) { if (IsShown != was) Console.WriteLine(IsShown ? "Banner: shown" : "Banner: hidden"); }
    }

    /// <summary>
    /// Rewarded video of the RewardBasedVideoAd era. LoadAd succeeds at the start of the next frame;
    /// Show plays nothing and at once raises OnAdRewarded (the game decides what a reward pays) and
    /// OnAdClosed. After Show nothing is loaded until the next LoadAd.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;
        private int loadGeneration;

        private RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null) instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            int generation = ++loadGeneration;
            EngineHost.Post(() =>
            {
                if (instance == this && generation == loadGeneration) loaded = true; // else reset, or a newer load
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Raise(OnAdRewarded, new Reward());
            Raise(OnAdClosed, EventArgs.Empty);
        }

        // Each handler runs on its own; what one throws is reported by the host.
        private void Raise<T>(EventHandler<T> handlers, T args)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { ((EventHandler<T>)d)(this, args); }
                catch (Exception e) { EngineHost.ReportException(e); }
            }
        }

        internal static void ResetState()
        {
            instance = null;
        }
    }
}

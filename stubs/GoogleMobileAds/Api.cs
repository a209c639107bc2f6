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
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height) { Width = width; Height = height; }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public enum AdPosition
    {
        Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>A banner: loading always succeeds; it is shown once loaded unless hidden.</summary>
    public class BannerView
    {
        private bool visible = true;
        private bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public string AdUnitId { get; private set; }
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }
        public bool IsLoaded { get; private set; }

        /// <summary>True while a loaded banner would be on screen.</summary>
        public bool IsShown { get { return IsLoaded && visible && !destroyed; } }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            bool was = IsShown;
            IsLoaded = true;
            Report(was);
            AdCallbacks.Raise(OnAdLoaded, this, EventArgs.Empty);
        }

        public void Show() { bool was = IsShown; visible = true; Report(was); }
        public void Hide() { bool was = IsShown; visible = false; Report(was); }

        // Prints one line when the banner comes on screen or leaves it.
        void Report(bool was) { if (IsShown != was) Console.WriteLine(IsShown ? "Banner: shown" : "Banner: hidden"); }

        public void Destroy()
        {
            destroyed = true;
            IsLoaded = false;
        }
    }

    /// <summary>
    /// Rewarded video of the RewardBasedVideoAd era. LoadAd succeeds at once (OnAdLoaded comes at the
    /// start of the next frame); Show plays nothing and at once raises OnAdOpening, OnAdStarted,
    /// OnAdRewarded (1 "coins", the ad unit's reward; the game decides what it pays), OnAdCompleted
    /// and OnAdClosed. After Show nothing is loaded until the next LoadAd.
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

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdCompleted;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            int generation = ++loadGeneration;
            EngineHost.Post(() =>
            {
                if (instance != this || generation != loadGeneration) return; // reset, or a newer load
                loaded = true;
                AdCallbacks.Raise(OnAdLoaded, this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdCallbacks.Raise(OnAdOpening, this, EventArgs.Empty);
            AdCallbacks.Raise(OnAdStarted, this, EventArgs.Empty);
            AdCallbacks.Raise(OnAdRewarded, this, new Reward { Type = "coins", Amount = 1 });
            AdCallbacks.Raise(OnAdCompleted, this, EventArgs.Empty);
            AdCallbacks.Raise(OnAdClosed, this, EventArgs.Empty);
        }

        internal static void ResetState()
        {
            instance = null;
        }
    }

    internal static class AdCallbacks
    {
        // Each handler runs on its own; what one throws is reported by the host.
        public static void Raise<T>(EventHandler<T> handlers, object sender, T args)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { ((EventHandler<T>)d)(sender, args); }
                catch (Exception e) { EngineHost.ReportException(e); }
            }
        }
    }
}

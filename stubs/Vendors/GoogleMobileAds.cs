// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): an ad loads at once and
// raises its loaded event; a rewarded ad shown plays for two seconds of real time, then raises the
// reward and closed; an interstitial shown raises closed and is counted for the host to show. A
// test's own calls make loads fail (FailLoads) or close the playing rewarded ad before its reward
// (CloseRewardedAd). Not the vendor's code.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Stand-in switch for tests: while true every load fails.</summary>
        public static bool FailLoads { get; set; }

        /// <summary>Interstitials shown so far, for the host to show.</summary>
        public static int InterstitialsShown { get; internal set; }

        internal static void Reset()
        {
            FailLoads = false;
            InterstitialsShown = 0;
            RewardedAd.Playing = null;
        }

        /// <summary>Stand-in switch for tests: the user closes the playing rewarded ad early.</summary>
        public static void CloseRewardedAd() => RewardedAd.Playing?.Close();

        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs { }

    public class AdErrorEventArgs : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class InterstitialAd
    {
        private bool _loaded;

        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public bool IsLoaded() => _loaded;

        public void LoadAd(AdRequest request)
        {
            _loaded = !MobileAds.FailLoads;
            if (_loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
        }

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            MobileAds.InterstitialsShown++;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => _loaded = false;
    }

    public class RewardedAd
    {
        private bool _loaded;

        public RewardedAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        internal static RewardedAd Playing;

        public bool IsLoaded() => _loaded;

        public void LoadAd(AdRequest request)
        {
            _loaded = !MobileAds.FailLoads;
            if (_loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdErrorEventArgs());
        }

        public void Show()
        {
            if (!_loaded)
            {
                OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs());
                return;
            }
            _loaded = false;
            Playing = this;
            UnityEngine.Host.After(2f, () =>
            {
                if (Playing != this) return;
                OnUserEarnedReward?.Invoke(this, new Reward());
                Close();
            });
        }

        internal void Close()
        {
            Playing = null;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    public interface IUnityAdsClient { }
}

namespace GoogleMobileAds.Base.Mediation.UnityAds
{
    /// <summary>The no-op client the factory returns off-device.</summary>
    public class UnityAdsClient : Common.Mediation.UnityAds.IUnityAdsClient
    {
        public static UnityAdsClient Instance { get; } = new UnityAdsClient();
    }
}

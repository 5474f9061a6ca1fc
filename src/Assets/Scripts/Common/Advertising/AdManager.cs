/*
 * Wraps Google Mobile Ads for one interstitial and one rewarded ad, each replaced by a fresh load
 * after it is shown, closed or fails. OnAwake initialises the SDK and Start creates and loads both
 * ads. Failed loads are retried on a timer through Invoke. ShowAd shows the interstitial only
 * every few calls. ShowRewardedAd stores success and error callbacks that the rewarded ad's event
 * handlers invoke later. The static RewardedVideoReady event tells listeners to re-read
 * RewardedVideoLoaded after a load or a failure.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Common.Advertising
{
    public class AdManager : Singleton<AdManager>
    {
        [SerializeField]
        private bool _testMode;

        [SerializeField]
        private string _gameId;

        [SerializeField]
        private string _advertisementId;
        private int _callCount;

        [SerializeField]
        private int _callsToShowAd = 3;

        [SerializeField]
        private float _reloadTimeInSeconds = 5f;

        [SerializeField]
        private string _rewardedVideoId;

        public static event Action RewardedVideoReady;

        /// <summary>
        /// Callbacks from the latest ShowRewardedAd call; OnReward and OnRewardedFailedToShow run
        /// them later.
        /// </summary>
        private Action _success;
        private Action _error;

        /// <summary>
        /// Counts consecutive failed loads; a successful load resets it to zero.
        /// </summary>
        private int _rewardedLoadRetry;
        private int _interstitialLoadRetry;
        private InterstitialAd _interstitialAd;

        private RewardedAd _rewardedAd;

        public bool RewardedVideoLoaded => _rewardedAd != null && _rewardedAd.IsLoaded();

        protected override void OnAwake()
        {
            MobileAds.Initialize(_gameId);

            // Test mode swaps the configured ad unit ids for fixed ones before Start creates any
            // ad.
            if (_testMode)
            {
                _advertisementId = "ca-app-pub-3940256099942544/1033173712";
                _rewardedVideoId = "ca-app-pub-3940256099942544/5224354917";
            }
        }

        private void Start()
        {
            LoadRewardedVideo();
            LoadInterstitialAd();
        }

        public void ShowAd()
        {
            // The counter resets only when an ad is actually shown. With the default of 3, calls 1
            // and 2 show nothing and call 3 shows a loaded ad. If that ad was not loaded, call 4
            // tries again.
            if (++_callCount >= _callsToShowAd)
            {
                if (_interstitialAd.IsLoaded())
                {
                    _interstitialAd.Show();
                    _callCount = 0;
                }
            }
        }

        public void ShowRewardedAd(Action success, Action error = null)
        {
            // When no rewarded ad is ready, the error callback runs at once and the stored
            // callbacks stay as they were.
            if (RewardedVideoLoaded)
            {
                _success = success;
                _error = error;

                _rewardedAd.Show();
            }
            else
            {
                error?.Invoke();
            }
        }

        public void EnsureInterstitialAd()
        {
            // Replaces the interstitial only when one exists and has not loaded; a loaded ad is
            // kept.
            if (_interstitialAd != null && !_interstitialAd.IsLoaded())
            {
                _interstitialAd.Destroy();
                _interstitialAd.OnAdLoaded -= OnInterstitialLoaded;
                _interstitialAd.OnAdFailedToLoad -= OnInterstitialFailedLoad;
                _interstitialAd.OnAdClosed -= OnInterstitialClosed;
                LoadInterstitialAd();
            }
        }

        private void LoadInterstitialAd()
        {
            _interstitialAd = new InterstitialAd(_advertisementId);
            _interstitialAd.OnAdLoaded += OnInterstitialLoaded;
            _interstitialAd.OnAdFailedToLoad += OnInterstitialFailedLoad;
            _interstitialAd.OnAdClosed += OnInterstitialClosed;

            var request = new AdRequest.Builder()
                                            .TagForChildDirectedTreatment(true)
                                            .Build();

            _interstitialAd.LoadAd(request);
        }

        public void LoadRewardedVideo()
        {
            var request = new AdRequest.Builder()
                                        .TagForChildDirectedTreatment(true);

            if (_testMode)
            {
                // Test mode also registers the simulator and this device as test devices for the
                // rewarded request.
                request.AddTestDevice("SIMULATOR")
                       .AddTestDevice(SystemInfo.deviceUniqueIdentifier);
            }

            _rewardedAd = new RewardedAd(_rewardedVideoId);

            _rewardedAd.OnAdLoaded += OnRewardedLoaded;
            _rewardedAd.OnUserEarnedReward += OnReward;
            _rewardedAd.OnAdFailedToLoad += OnRewardedFailedLoad;
            _rewardedAd.OnAdFailedToShow += OnRewardedFailedToShow;
            _rewardedAd.OnAdClosed += OnRewardedClosed;

            _rewardedAd.LoadAd(request.Build());
        }

        /// <summary>
        /// Only unhooks the handlers, so the old ad stops reporting into this manager;
        /// LoadRewardedVideo then replaces the field.
        /// </summary>
        private void DestroyRewardedAd()
        {
            _rewardedAd.OnAdLoaded -= OnRewardedLoaded;
            _rewardedAd.OnUserEarnedReward -= OnReward;
            _rewardedAd.OnAdFailedToLoad -= OnRewardedFailedLoad;
            _rewardedAd.OnAdFailedToShow -= OnRewardedFailedToShow;
            _rewardedAd.OnAdClosed -= OnRewardedClosed;
        }

        private void OnRewardedLoaded(object sender, EventArgs args)
        {
            _rewardedLoadRetry = 0;
            RewardedVideoReady?.Invoke();
        }

        private void OnReward(object sender, Reward args)
        {
            // The rewarded ad is replaced right after the reward, so RewardedVideoLoaded stays
            // false until the next one loads.
            _success();
            DestroyRewardedAd();
            LoadRewardedVideo();
        }

        /// <summary>
        /// Closed before the reward, an ad is replaced as after a reward; after a reward its
        /// handlers are already removed.
        /// </summary>
        private void OnRewardedClosed(object sender, EventArgs args)
        {
            DestroyRewardedAd();
            LoadRewardedVideo();
        }

        private void OnRewardedFailedLoad(object sender, AdErrorEventArgs args)
        {
            // The event is raised on failure too, so listeners re-read RewardedVideoLoaded and can
            // hide their targets.
            RewardedVideoReady?.Invoke();

            // The delay grows with the retry count: 5, 10, 15 and 20 seconds with the default
            // reload time. After that, this handler schedules no further retry.
            if (_rewardedLoadRetry <= 3)
            {
                ++_rewardedLoadRetry;
                Invoke(nameof(LoadRewardedVideo), _reloadTimeInSeconds * _rewardedLoadRetry);
            }
        }

        private void OnRewardedFailedToShow(object sender, AdErrorEventArgs args)
        {
            // A failed show is reported through the error callback, then a fresh load starts with
            // the retry count cleared.
            _error?.Invoke();

            _rewardedLoadRetry = 0;
            RewardedVideoReady?.Invoke();
            DestroyRewardedAd();
            LoadRewardedVideo();
        }

        private void OnInterstitialLoaded(object sender, EventArgs args)
        {
            _interstitialLoadRetry = 0;
        }

        private void OnInterstitialFailedLoad(object sender, AdFailedToLoadEventArgs args)
        {
            // Allows up to four retries, each after a fixed delay of _reloadTimeInSeconds; the
            // failed ad is destroyed and unhooked before the new one loads.
            if (_interstitialLoadRetry <= 3)
            {
                ++_interstitialLoadRetry;
                Invoke(nameof(EnsureInterstitialAd), _reloadTimeInSeconds);
            }
        }

        private void OnInterstitialClosed(object sender, EventArgs args)
        {
            // Each closed interstitial is destroyed, unhooked and replaced by a freshly loaded one
            // for the next ShowAd.
            _interstitialAd.Destroy();
            _interstitialAd.OnAdLoaded -= OnInterstitialLoaded;
            _interstitialAd.OnAdFailedToLoad -= OnInterstitialFailedLoad;
            _interstitialAd.OnAdClosed -= OnInterstitialClosed;
            LoadInterstitialAd();
        }
    }
}

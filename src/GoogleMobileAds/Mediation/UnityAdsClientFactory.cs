using UnityEngine;

using GoogleMobileAds.Common.Mediation.UnityAds;

namespace GoogleMobileAds.Mediation
{
    // The factory to create Unity Ads instances of the current platform.
    public class UnityAdsClientFactory
    {
        // Creates a UnityAdClient instance by platform.
        public static IUnityAdsClient UnityAdsInstance()
        {
            #if (!UNITY_EDITOR && UNITY_ANDROID)
                return Android.Mediation.UnityAds.UnityAdsClient.Instance;
            #elif (!UNITY_EDITOR && (UNITY_IOS || UNITY_IPHONE))
                return iOS.Mediation.UnityAds.UnityAdsClient.Instance;
            #else
                // No-op Client
                return Base.Mediation.UnityAds.UnityAdsClient.Instance;
            #endif
        }
    }
}

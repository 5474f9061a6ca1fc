/*
 * Shows a target object only while a rewarded video is loaded. It re-checks when enabled and
 * whenever AdManager raises RewardedVideoReady.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Utils;

namespace Assets.Scripts.Common.Advertising
{
    public class DisplayOnAdsReady : MonoBehaviour
    {
        [SerializeField]
        private GameObject _target;

        private void OnEnable()
        {
            _target.SetActive(AdManager.Instance.RewardedVideoLoaded);
            AdManager.RewardedVideoReady += EnableTarget;
        }

        private void OnDisable()
        {
            // Unsubscribing from the static event stops calls into a disabled component.
            AdManager.RewardedVideoReady -= EnableTarget;
        }

        private void EnableTarget()
        {
            _target.SetActive(AdManager.Instance.RewardedVideoLoaded);
        }
    }
}

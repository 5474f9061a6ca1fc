/*
 * Runs the rewarded-video gift screen. Play hides the instructions, shows a loader and asks the ad
 * manager for a rewarded ad. On success the gift is shown while the close button is hidden, and on
 * failure an error message appears. GiveReward opens the gift, picks one reward by weighted chance
 * and applies it, and Restart returns the screen to its initial layout.
 */
using Assets.Scripts.Common.Advertising;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Home.States
{
    public class UnicornVideoRewardController : MonoBehaviour
    {
        [SerializeField] private UnicornReward[] _rewards;
        [SerializeField] private UnicornStatus _unicorn;
        [SerializeField] private GameObject _instructions;
        [SerializeField] private Animator _gift;
        [SerializeField] private GameObject _closeButton;
        [SerializeField] private ParticleSystem[] _confetti;
        [SerializeField] private Image _rewardImage;
        [SerializeField] private TextMeshProUGUI _rewardQuantity;
        /// <summary>
        /// Guards GiveReward so that a gift is opened only once. The ad success callback resets it
        /// to false.
        /// </summary>
        private bool _open;
        private AdManager _adManager;
        [SerializeField] private GameObject _loader;
        [SerializeField] private GameObject _errorMessage;

        // Use this for initialization
        void Start()
        {
            _adManager = Singleton<AdManager>.Instance;
            _instructions.SetActive(true);
            _closeButton.SetActive(true);
            _gift.gameObject.SetActive(false);
            _errorMessage.SetActive(false);
        }

        public void Restart()
        {
            _loader.SetActive(false);
            _instructions.SetActive(true);
            _closeButton.SetActive(true);
            _gift.gameObject.SetActive(false);
            _errorMessage.SetActive(false);
            _gift.SetTrigger("Restart");
        }

        public void Play()
        {
            _instructions.SetActive(false);
            _loader.SetActive(true);
            _adManager.ShowRewardedAd(() =>
            {
                // Success re-arms the gift and keeps the close button hidden until the gift is
                // opened.
                _open = false;
                _instructions.SetActive(false);
                _closeButton.SetActive(false);
                _gift.gameObject.SetActive(true);
                _loader.SetActive(false);
            }, () =>
            {
                _loader.SetActive(false);
                _errorMessage.SetActive(true);
            });

        }

        public void GiveReward()
        {
            if (!_open)
            {
                _open = true;
                foreach (var confetti in _confetti)
                {
                    confetti.Play();
                }
                _gift.SetTrigger("Open");
                // Weighted pick: the int overload of Range excludes its upper bound, so the roll
                // lies in [0, sum), and the first reward whose running total exceeds the roll
                // wins. With chances 5, 3 and 2 the sum is 10, and a roll of 6 passes the total of
                // 5 and then falls under 8 at the second reward, which is chosen. A reward with
                // chance 0 never wins, because the running total does not grow at that reward.
                int rewardsChanceSum = 0;
                foreach (var reward in _rewards)
                {
                    rewardsChanceSum += reward.Chance;
                }
                int resultRoll = UnityEngine.Random.Range(0, rewardsChanceSum);
                int currentRoll = 0;
                for (int i = 0; i < _rewards.Length; ++i)
                {
                    currentRoll += _rewards[i].Chance;
                    if (resultRoll < currentRoll)
                    {
                        _rewardImage.sprite = _rewards[i].Image;
                        _rewardQuantity.text = string.Format("x{0}", _rewards[i].Quantity);
                        _rewards[i].Apply(_unicorn);

                        break;
                    }
                }
                // The close button comes back only after the gift has been opened.
                _closeButton.SetActive(true);
            }
        }
    }
}

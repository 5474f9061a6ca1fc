/*
 * Shows the results panel when the end event is raised. It lights one to three stars by the score
 * tier, prints score and coins, credits the coins to the unicorn status and starts the panel's
 * show animation. The panel is the first child of this object and is hidden in Start. Each lit
 * star's glow spins in a coroutine until the component is disabled.
 */
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils.Events;
using Assets.Scripts.Utils.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common
{
    [RequireComponent(typeof(Canvas))]
    public class MinigameEndComponent : MonoBehaviour, IGameEventListener
    {
        /// <summary>
        /// Per-tier title, star object and glow object that rotates while the star is shown.
        /// </summary>
        [Serializable]
        public class ScoreTier
        {
            public LocalizedString Title;
            public GameObject Star;
            public GameObject StarGlow;
        }

        [SerializeField] private float _glowRotationSpeed = 5f;

        private Animator _animator;
        private bool _open = true;
        [SerializeField] private string _showAnimationName;

        [SerializeField] private GameEvent _endEvent;
        [SerializeField] private MinigameScore _score;
        [SerializeField] private UnicornStatus _unicornStatus;

        private GameObject _content;
        [SerializeField] private LocalizedTextMesh _title;
        [SerializeField] private TextMeshProUGUI _scoreText;
        [SerializeField] private TextMeshProUGUI _coinsText;
        [SerializeField] private ScoreTier _tierOne;
        [SerializeField] private ScoreTier _tierTwo;
        [SerializeField] private ScoreTier _tierThree;

        private void OnEnable()
        {
            _open = true;
            _endEvent.Register(this);
        }
        private void OnDisable()
        {
            _open = false;
            _endEvent.DeRegister(this);
        }

        private void Start()
        {
            // Setuping
            _content = transform.GetChild(0).gameObject;
            _content.SetActive(false); // Hide

            _animator = _content.GetComponent<Animator>();
        }
        protected IEnumerator StarGlow(GameObject glow)
        {
            // Yielding WaitForFixedUpdate rotates once per physics step, so the glow turns
            // _glowRotationSpeed degrees per fixed step and stops while time scale is 0.
            var waitNextFrame = new WaitForFixedUpdate();
            while (_open)
            {
                glow.transform.Rotate(0, 0, _glowRotationSpeed);
                yield return waitNextFrame;
            }
        }

        #region IEventListener implementation
        public void OnEventRaised(GameEvent passedEvent)
        {
            _content.gameObject.SetActive(true);

            // Tiers are checked from lowest to highest, so the title ends as that of the highest
            // tier reached. Tier 2 shows stars one and two, hides star three and uses the second
            // title. Below 1 all stars are hidden and the title is not changed.
            var tier = _score.GetTier();
            if (tier >= 1)
            {
                _title.SetString(_tierOne.Title);
                _tierOne.Star.SetActive(true);
                StartCoroutine(StarGlow(_tierOne.StarGlow));
            }
            else _tierOne.Star.SetActive(false);

            if (tier >= 2)
            {
                _title.SetString(_tierTwo.Title);
                _tierTwo.Star.SetActive(true);
                StartCoroutine(StarGlow(_tierTwo.StarGlow));
            }
            else _tierTwo.Star.SetActive(false);

            if (tier >= 3)
            {
                _title.SetString(_tierThree.Title);
                _tierThree.Star.gameObject.SetActive(true);
                StartCoroutine(StarGlow(_tierThree.StarGlow));
            }
            else _tierThree.Star.gameObject.SetActive(false);

            _scoreText.text = _score.Score.ToString();
            _coinsText.text = _score.Coins.ToString();

            // Coins are added on every raise of the end event, so raising it twice credits them
            // twice.
            _unicornStatus.Coins.Add(_score.Coins);
            _unicornStatus.ApplyDifferentialPerMinigame();

            if (_animator != null)
                _animator.SetBool(_showAnimationName, true);
        }
        #endregion
    }
}

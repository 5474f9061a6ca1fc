/*
 * Runs the fruit catcher round. After a 3-2-1 countdown it raises the controller's start event and
 * ticks the shared timer down once per second. It raises the end event once the timer's Time is no
 * longer above 0. OnFruitCatched and OnBombCatched change the shared score and show a coloured
 * floating text.
 */
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Minigames.Common.Timer;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Minigames.FruitCatcher
{
    [RequireComponent(typeof(MinigameController))]
    public class GameManager : MonoBehaviour
    {
        [SerializeField] private int _fruitCatchedScore = 1;
        [SerializeField] private int _bombCatchedScorePenalty = 5;
        [SerializeField] private MinigameScore _score;
        [SerializeField] private MinigameTimer _timer;
        [SerializeField] private FloatingTextSpawner _floatingTextSpawner;
        [SerializeField] private TextMeshProUGUI _counter;
        
        private MinigameController _controller;

        private string _fruitCatchedText;
        private string _bombCatchedText;

        private WaitForSeconds WaitOneSecond = new WaitForSeconds(1);

        /// <summary>
        /// Timer and score are reset in Awake, so their values are fresh before this object's Start
        /// begins the countdown.
        /// </summary>
        private void Awake()
        {
            _timer.Reset();
            _score.Reset();
        }

        private void Start()
        {
            _fruitCatchedText = string.Format("+{0}", _fruitCatchedScore);
            _bombCatchedText = string.Format("-{0}", _bombCatchedScorePenalty);

            _controller = GetComponent<MinigameController>();
            StartCoroutine(StartCoroutine());
        }

        /// <summary>
        /// The Fail and Success strings must match a Type entry in the floating text spawner for
        /// the text to get that entry's colours.
        /// </summary>
        public void OnBombCatched()
        {
            _score.Add(-_bombCatchedScorePenalty);
            _floatingTextSpawner.Spawn(_bombCatchedText, "Fail");
        }

        public void OnFruitCatched()
        {
            _score.Add(_fruitCatchedScore);
            _floatingTextSpawner.Spawn(_fruitCatchedText, "Success");
        }

        private IEnumerator StartCoroutine()
        {
            _counter.text = "3";
            yield return new WaitForSeconds(1);
            _counter.text = "2";
            yield return new WaitForSeconds(1);
            _counter.text = "1";
            yield return new WaitForSeconds(1);
            _counter.gameObject.SetActive(false);

            _controller.StartEvent.Raise();
            // WaitForSeconds counts scaled time, so a pause stretches the round. With the timer at
            // 30, the end event comes after 30 unpaused seconds.
            while (_timer.Time > 0)
            {
                yield return WaitOneSecond;
                _timer.ReduceOneSecond();
            }

            _controller.EndEvent.Raise();
        }
    }
}

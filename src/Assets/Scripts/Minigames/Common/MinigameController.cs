/*
 * Turns four GameEvent assets into changes of Time.timeScale and calls to the matching
 * MinigameSignals method, which spawners subscribe to. It registers with all four events while
 * enabled and unregisters when disabled.
 */
using Assets.Scripts.Utils.Events;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common
{
    public class MinigameController : MonoBehaviour, IGameEventListener
    {
        [SerializeField] protected GameEvent _startEvent;
        [SerializeField] protected GameEvent _endEvent;
        [SerializeField] protected GameEvent _pauseEvent;
        [SerializeField] protected GameEvent _resumeEvent;

        public GameEvent StartEvent => _startEvent;
        public GameEvent EndEvent => _endEvent;
        public GameEvent PauseEvent => _pauseEvent;
        public GameEvent ResumeEvent => _resumeEvent;

        /// <summary>
        /// Each check is independent, so an asset set in more than one field triggers every
        /// matching branch, in start, end, pause, resume order.
        /// </summary>
        public void OnEventRaised(GameEvent passedEvent)
        {
            if (_startEvent == passedEvent)
            {
                Time.timeScale = 1;
                MinigameSignals.Start();
            }

            if (_endEvent == passedEvent)
            {
                Time.timeScale = 1;
                MinigameSignals.End();
            }

        #region Pause/Resume
            if (_pauseEvent == passedEvent)
            {
                // A time scale of 0 stops scaled deltaTime and FixedUpdate, freezing spawn timers
                // and physics until a resume sets it back to 1.
                Time.timeScale = 0;
                MinigameSignals.Pause();
            }

            if (_resumeEvent == passedEvent)
            {
                Time.timeScale = 1;
                MinigameSignals.Resume();
            }
        #endregion
        }

        public void OnEnable()
        {
            _startEvent.Register(this);
            _endEvent.Register(this);
            _pauseEvent.Register(this);
            _resumeEvent.Register(this);
        }

        public void OnDisable()
        {
            _startEvent.DeRegister(this);
            _endEvent.DeRegister(this);
            _pauseEvent.DeRegister(this);
            _resumeEvent.DeRegister(this);
        }
    }
}

/*
 * Shows and hides the canvas's first child panel in response to two GameEvents. Start hides the
 * panel, caches its Animator if it has one, and applies the configured render mode and sorting
 * order. While the component is enabled it is registered with both triggers, and OnEventRaised
 * sends each trigger to Open or Close. Open activates the panel and then sets the open animation
 * bool. Close sets the close bool and then deactivates the panel.
 */
using Assets.Scripts.Utils.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Utils.Modal
{
    [RequireComponent(typeof(Canvas))]
    public class ModalCanvas : MonoBehaviour, IGameEventListener
    {
        [SerializeField]
        private RenderMode _ingameRenderMode;
        [SerializeField]
        private int _sortingOrder;
        /// <summary>
        /// Pairs a trigger event with the name of an Animator bool parameter.
        /// </summary>
        [System.Serializable]
        public class ModalEvent
        {
            public GameEvent Trigger;
            public string AnimationName;
        }

        [SerializeField]
        private ModalEvent _open;

        [SerializeField]
        private ModalEvent _close;

        private GameObject _panel;
        private Animator _animator;

        private void Start()
        {
            // The canvas needs at least one child, because GetChild(0) throws otherwise.
            _panel = transform.GetChild(0).gameObject;
            _panel.SetActive(false);
            _animator = _panel.GetComponent<Animator>();
            
            Canvas canvas = GetComponent<Canvas>();
            canvas.renderMode = _ingameRenderMode;
            canvas.sortingOrder = _sortingOrder;
        }

        private void OnEnable()
        {
            // Unity's bool conversion skips triggers that were left unassigned in the inspector.
            if (_open.Trigger)
            {
                _open.Trigger.Register(this);
            }

            if (_close.Trigger)
            {
                _close.Trigger.Register(this);
            }
        }
        private void OnDisable()
        {
            if (_open.Trigger)
            {
                _open.Trigger.DeRegister(this);
            }

            if (_close.Trigger)
            {
                _close.Trigger.DeRegister(this);
            }
        }

        public void OnEventRaised(GameEvent passedEvent)
        {
            // If the same event is set as both triggers, only Open runs, because it is checked
            // first.
            if(passedEvent == _open.Trigger)
            {
                Open();
            }
            else if(passedEvent == _close.Trigger)
            {
                Close();
            }
        }

        public void Open()
        {
            _panel.SetActive(true);
            if (_animator != null)
            {
                _animator.SetBool(_open.AnimationName, true);
            }   
        }

        public void Close()
        {
            if(_animator != null)
            {
                _animator.SetBool(_close.AnimationName, true);
            }  
            _panel.SetActive(false);
        }
    }
}

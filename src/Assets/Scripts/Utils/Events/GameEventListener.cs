/*
 * Links GameEvent assets to inspector-set UnityEvent responses. While enabled, it registers with
 * the event of every pair. When an event is raised, it invokes the response of each pair whose
 * event matches, last pair first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Utils.Events
{
    public class GameEventListener : MonoBehaviour, IGameEventListener
    {
        public List<EventAndResponse> eventAndResponses = new List<EventAndResponse>();

        private void OnEnable()
        {
            if (eventAndResponses.Count >= 1)
            {
                foreach (var broadcaster in eventAndResponses)
                {
                    // When several pairs share one event, GameEvent keeps only a single
                    // registration, and OnEventRaised still runs every matching pair.
                    broadcaster.gameEvent.Register(this);
                }
            }
        }
        private void OnDisable()
        {
            if (eventAndResponses.Count >= 1)
            {
                foreach (var broadcaster in eventAndResponses)
                {
                    broadcaster.gameEvent.DeRegister(this);
                }
            }
        }

        [ContextMenu("Raise Events")]
        public void OnEventRaised(GameEvent passedEvent)
        {
            for (var i = eventAndResponses.Count - 1; i >= 0; i--)
            {
                // Events are compared by reference, so only the exact asset that was raised
                // matches.
                if (passedEvent == eventAndResponses[i].gameEvent)
                    eventAndResponses[i].EventRaised();
            }
        }
    }

    [System.Serializable]
    public class EventAndResponse
    {
        public GameEvent gameEvent;
        public UnityEvent response;

        public void EventRaised()
        {
            // GetPersistentEventCount counts only inspector-set listeners, so a response with only
            // runtime-added listeners is not invoked.
            if (response.GetPersistentEventCount() >= 1)
                response.Invoke();
        }
    }
}

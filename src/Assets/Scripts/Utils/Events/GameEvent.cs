/*
 * A ScriptableObject event channel. Listeners register at most once, because duplicates are
 * ignored, and Raise calls each registered listener.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils.Events 
{
    [CreateAssetMenu(menuName ="Game Event")]
    public class GameEvent : ScriptableObject, IGameEvent
    {
        private List<IGameEventListener> eventListeners = new List<IGameEventListener>();

        public virtual void Raise()
        {

            // Looping from the last listener to the first lets a listener deregister itself during
            // its callback without the next one being skipped, as OneTimeGameEventListener does.
            for (int i = eventListeners.Count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(this);
            }
        }

        public void Register(IGameEventListener passedEvent)
        {
            if (!eventListeners.Contains(passedEvent))
                eventListeners.Add(passedEvent);
        }

        public void DeRegister(IGameEventListener passedEvent)
        {
            if (eventListeners.Contains(passedEvent))
                eventListeners.Remove(passedEvent);
        }
    }
}

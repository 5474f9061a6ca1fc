/*
 * A plain-class listener that registers with a GameEvent when it is constructed. On the first
 * raise it runs the callback once, then deregisters and clears both references.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Utils.Events
{
    public class OneTimeGameEventListener : IGameEventListener
    {
        private GameEvent _event;
        private Action _callback;

        public OneTimeGameEventListener(GameEvent evt, Action callback) 
        {
            _event = evt;
            _callback = callback;

            _event.Register(this);
        }

        public void OnEventRaised(GameEvent passedEvent)
        {
            _callback.Invoke();
            _event.DeRegister(this);
            _event = null;
            _callback = null;
        }
    }
}

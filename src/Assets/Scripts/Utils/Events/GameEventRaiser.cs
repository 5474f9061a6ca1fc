using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils.Events
{
    /// <summary>
    /// Holds the GameEvents an object raises, so code can raise them without a reference to each
    /// asset. Events are found by their asset name.
    /// </summary>
    public class GameEventRaiser : MonoBehaviour
    {
        [SerializeField] private List<GameEvent> _events = new List<GameEvent>();

        public void RaiseEvent()
        {
            foreach (var gameEvent in _events)
            {
                gameEvent.Raise();
            }
        }

        /// <summary>
        /// Raises the event whose asset is named name; a name it does not hold raises nothing.
        /// </summary>
        public void RaiseEvent(string name)
        {
            var gameEvent = _events.Find(it => it.name == name);
            if (gameEvent != null)
            {
                gameEvent.Raise();
            }
        }
    }
}

/*
 * Raises the light-on event when the unicorn is asleep and the light-off event otherwise. It only
 * raises events and does not change the sleep state itself.
 */
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Home
{
    public class NightLampComponent : MonoBehaviour
    {
        [SerializeField] private UnicornStatus _unicorn;
        [SerializeField] private GameEvent _lightOffEvent;
        [SerializeField] private GameEvent _lightOnEvent;

        public void ToggleSleep()
        {
            if (_unicorn.IsAsleep)
            {
                _lightOnEvent.Raise();
            }
            else
            {
                _lightOffEvent.Raise();
            }
        }
    }
}

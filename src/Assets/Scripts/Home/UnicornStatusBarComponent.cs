/*
 * Sets the food, energy and happiness sliders to their stat fractions at start, on every enable
 * and whenever UpdateStatus is called, so the values refresh each time the bar is shown again.
 */
using Assets.Scripts.Unicorn;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Home
{
    public class UnicornStatusBarComponent : MonoBehaviour
    {
        [SerializeField] private UnicornStatus _unicornStatus;
        [SerializeField] private Slider _foodGauge;
        [SerializeField] private Slider _energyGauge;
        [SerializeField] private Slider _hapinessGauge;



        // Use this for initialization
        void Start()
        {
            UpdateStatus();
        }

        private void OnEnable()
        {
            UpdateStatus();
        }

        public void UpdateStatus()
        {
            _foodGauge.value = _unicornStatus.Stats.Food.Fraction();
            _energyGauge.value = _unicornStatus.Stats.Energy.Fraction();
            _hapinessGauge.value = _unicornStatus.Stats.Happiness.Fraction();
        }
    }
}

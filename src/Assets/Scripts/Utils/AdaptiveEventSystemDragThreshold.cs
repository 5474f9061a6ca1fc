/*
 * Scales an EventSystem's pixel drag threshold to the screen DPI on Awake. When the component is
 * reset, it takes the EventSystem from the same GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Utils {
  public class AdaptiveEventSystemDragThreshold : MonoBehaviour {
    [SerializeField] private int _referenceDPI = 100;
    [SerializeField] private float _referencePixelDrag = 8;
    [SerializeField] private bool _runOnAwake = true;
    [SerializeField] private EventSystem _eventSystem;

    private void Awake() {
      if (_runOnAwake && _eventSystem != null) {
        // Example: a 400 DPI screen with reference 100 and drag 8 gives 400 / 100 * 8 = 32 pixels.
        _eventSystem.pixelDragThreshold = Mathf.RoundToInt((Screen.dpi / _referenceDPI) * _referencePixelDrag);
      }
    }

    private void Reset() {
      if (_eventSystem == null) {
        _eventSystem = GetComponent<EventSystem>();
      }
    }
  }
}

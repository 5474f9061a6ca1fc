/*
 * Pulses an object by easing its x and y scale between the original minus and plus an amount,
 * flipping direction every interval. It can optionally freeze at the original size while the
 * pointer is over it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Utils {
  public class PulseScale : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField] private float _scaleAmount = 0.5f;
    [SerializeField] private float _timeInSeconds = 0.3f;
    [SerializeField] private bool _stopOnMouseOver;

    private bool _stop;
    private float _timer;
    private float _originalScale;
    private float _targetScale;
    private float _minScale;
    private float _maxScale;

    private void Start() {
      _timer = _timeInSeconds;

      // Only the x scale is read; y is set to match and z to 1. Example: x 1 with amount 0.5 gives
      // a range of 0.5 to 1.5.
      _originalScale = transform.localScale.x;
      _minScale = _originalScale - _scaleAmount;
      _maxScale = _originalScale + _scaleAmount;

      transform.localScale = new Vector3(_minScale, _minScale, 1f);

      _targetScale = _maxScale;
    }

    private void Update() {
      if (!_stop) {
        _timer -= Time.deltaTime;

        // With deltaTime as the lerp factor, each frame closes a small share of the remaining gap,
        // so the scale may not reach the target before the next flip.
        var ammount = Mathf.Lerp(transform.localScale.x, _targetScale, Time.deltaTime);
        transform.localScale = new Vector3(ammount, ammount, 1);

        if (_timer <= 0) {
          _timer = _timeInSeconds;

          _targetScale = _targetScale > _originalScale ? _minScale : _maxScale;
        }
      }
    }

    public void OnPointerEnter(PointerEventData eventData) {
      if (_stopOnMouseOver) {
        _stop = true;
        transform.localScale = new Vector3(_originalScale, _originalScale, 1f);
      }
    }

    public void OnPointerExit(PointerEventData eventData) {
      if (_stopOnMouseOver) {
        // The timer is not reset here, so the first flip can come before a full interval.
        _stop = false;
        _targetScale = _maxScale;
      }
    }
  }
}

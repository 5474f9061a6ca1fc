/*
 * Turns the transform about z by _speed degrees on every physics step.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
  [RequireComponent(typeof(RectTransform))]
  public class Rotate : MonoBehaviour {
    [SerializeField] private float _speed = 5;

    private void FixedUpdate() {
      transform.Rotate(0, 0, _speed);
    }
  }
}

/*
 * Records the object's starting horizontal position and exposes direction, speed and
 * reset-distance settings in the Inspector.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
  public class ParallaxCamera : MonoBehaviour {
    private float oldPosition;

    [SerializeField] private bool _isVertical;
    [SerializeField] private float _speed;
    [SerializeField] private float _resetDistance;

    private void Start() {
      oldPosition = transform.position.x;
    }

    private void Update() {

    }
  }
}

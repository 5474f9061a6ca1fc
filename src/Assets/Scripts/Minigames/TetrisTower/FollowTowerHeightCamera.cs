/*
 * Each LateUpdate sets the target height to the camera's starting Y plus GameManager.MaxHeight and
 * moves the camera part of the way toward it, keeping its starting X and Z.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.TetrisTower
{
    [RequireComponent(typeof(Camera))]
    public class FollowTowerHeightCamera : MonoBehaviour
    {
        [SerializeField]
        private GameManager _gameManager;

        private Vector3 _targetPosition;
        private float _startOffset;

        [SerializeField]
        private float _speed;

        private void Start()
        {
            _targetPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            _startOffset = transform.position.y;
        }

        // Late update to smooth camera follow
        private void LateUpdate()
        {
            _targetPosition.y = _startOffset + _gameManager.MaxHeight;
            // _speed is the fraction of the remaining gap covered per frame, so 0.1 closes a tenth
            // of it each frame. Lerp clamps this value to the range 0 to 1.
            transform.position = Vector3.Lerp(transform.position, _targetPosition, _speed);
        }
    }
}

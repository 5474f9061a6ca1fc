/*
 * Shifts every child of this object down by Speed each time the object has moved more than
 * parallaxThreshold from the last shift point, so the children drift in steps while it moves.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.InfiniteClimber
{
    public class Parallaxing : MonoBehaviour
    {
        private Vector3 _lastPosition;
        public float Speed;
        public float parallaxThreshold;

        // Start is called before the first frame update
        public void Start()
        {
            _lastPosition = transform.position;
        }

        // LateUpdate is called after Update methods
        public void LateUpdate()
        {
            // At most one step per frame, however far the object moved since the last one.
            if (Vector2.Distance(_lastPosition, transform.position) > parallaxThreshold)
            {
                for (var i = 0; i < transform.childCount; i++)
                {
                    var transform = this.transform.GetChild(i);
                    transform.Translate(Vector2.down * Speed);
                }

                _lastPosition = this.transform.position;
            }
        }
    }
}

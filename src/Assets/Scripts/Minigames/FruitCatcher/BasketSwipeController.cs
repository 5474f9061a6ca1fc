/*
 * Moves a physics basket sideways to follow the first touch, keeping it at its starting height.
 * Update turns touch input into a target position clamped to the camera's visible width.
 * FixedUpdate then moves the Rigidbody2D there, so the basket travels through physics instead of
 * having its transform set directly.
 */
using Assets.Scripts.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Minigames.FruitCatcher
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BasketSwipeController : MonoBehaviour
    {
        private Rigidbody2D _rigidbody;
        private Vector3 _initialPosition;

        private Vector2 _position;
        private Vector2 _touchOrigin;
        /// <summary>
        /// World X of the left and right viewport edges, read once in Start, so later camera moves
        /// or screen size changes are not reflected.
        /// </summary>
        private float _minX, _maxX;

        private void Start()
        {
            // The spawn position is the reference point: Y stays fixed at its height.
            _initialPosition = transform.position;
            _position = (Vector2)transform.position;

            _rigidbody = GetComponent<Rigidbody2D>();

            // ScreenToWorld boundaries
            _minX = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
            _maxX = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
        }

        private void Update()
        {
            if (!EventSystem.current.IsPointerOverUIObject())
                HandleTouch(Utils.TouchUtil.TouchProxy.GetTouches());
        }

        private void FixedUpdate() => _rigidbody.MovePosition(_position);

        #region Touch management
        protected void HandleTouch(List<Touch> touches)
        {
            if (touches.Count > 0)
            {
                var touch = touches[0];

                // A new touch only records its origin. The basket moves on later frames when the
                // finger has moved, or when it is lifted.
                if (touch.phase == TouchPhase.Began)
                    _touchOrigin = touch.position;

                // A touch lifted over UI is dropped, so lifting a finger on a button does not also
                // move the basket.
                if (touch.phase == TouchPhase.Ended && EventSystem.current.IsPointerOverUIObject())
                    return;

                // Mobile vs Desktop differences
                // Pressing on the screen and not moving/stoping movement
                if (_touchOrigin != touch.position || touch.phase == TouchPhase.Ended)
                {
                    var touchPosition = touch.position;
                    _touchOrigin = touch.position;

                    // The touch X is clamped to the visible screen width.
                    var x2 = Camera.main.ScreenToWorldPoint(touchPosition).x;
                    x2 = Mathf.Clamp(x2, _minX, _maxX);

                    _position = new Vector2(x2, _initialPosition.y);
                }
            }
        }
        #endregion
    }
}

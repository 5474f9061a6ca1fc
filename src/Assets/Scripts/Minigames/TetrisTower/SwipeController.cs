/*
 * Reads the first touch each Update and turns it into a command for the current TetrisPiece. A
 * short tap rotates the piece. A mostly horizontal drag queues a one-step move, which FixedUpdate
 * applies. A mostly vertical drag speeds up the fall. Lifting or cancelling the touch restores
 * normal speed. _isMoving lasts for the rest of a touch once a sideways move happened, and it
 * blocks both rotation and fast fall until the finger lifts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Minigames.TetrisTower
{
    public class SwipeController : MonoBehaviour
    {
        /// <summary>
        /// None is 1, so the field's default of 0 matches no case in FixedUpdate and acts like None
        /// until a swipe sets a direction.
        /// </summary>
        private enum Move
        {
            None = 1,
            Left,
            Right
        }

        private TetrisPiece _tetrisPiece;
        private Move _movement;
        public float MoveSensitivity;

        private Vector2 _touchOrigin;
        private bool _isMoving;

        private static TouchCreator lastFakeTouch;

        public void SetTetrisPiece(TetrisPiece tetrisPiece)
        {
            _tetrisPiece = tetrisPiece;
        }

        /// <summary>
        /// TetrisPiece moves through Rigidbody2D.MovePosition, so queued moves are applied in the
        /// physics step. Resetting to None makes each queued swipe move the piece exactly once.
        /// </summary>
        private void FixedUpdate()
        {
            if (_tetrisPiece != null)
            {
                switch (_movement)
                {
                    case Move.Left:
                        _tetrisPiece.MoveLeft();
                        _movement = Move.None;
                        break;
                    case Move.Right:
                        _tetrisPiece.MoveRight();
                        _movement = Move.None;
                        break;
                }
            }
        }

        // Update is called once per frame
        void Update() 
        {
            HandleTouch(GetTouches());    
        }

        /// <summary>
        /// Only the first touch is used; any other fingers are ignored.
        /// </summary>
        protected void HandleTouch(List<Touch> touches)
        {
            if (touches.Count > 0 && _tetrisPiece != null)
            {
                Touch myTouch = touches[0];
                // A new touch records its start point, and later phases of the same touch are
                // measured from it.
                if (myTouch.phase == TouchPhase.Began) {
                    _touchOrigin = myTouch.position;
                } 
                else if (_touchOrigin != myTouch.position || myTouch.phase == TouchPhase.Ended || myTouch.phase == TouchPhase.Canceled) // Touch is ending or is in a different position than origin
                {
                    Vector2 touchEnd = myTouch.position;

                    float deltaX = touchEnd.x - _touchOrigin.x;
                    float deltaY = touchEnd.y - _touchOrigin.y;

                    
                    // The touch counts as a tap only when it ends within MoveSensitivity on both
                    // axes and no sideways move happened during it.
                    if (myTouch.phase == TouchPhase.Ended && Mathf.Abs(deltaX) < MoveSensitivity && Mathf.Abs(deltaY) < MoveSensitivity) // Finger did not time to make a move
                    {
                        if(!_isMoving) { 
                            _tetrisPiece.Rotate();
                        }
                    }
                    else if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
                    {
                        // For example, with MoveSensitivity 50 and the origin at x 100, a touch at
                        // x 170 gives a delta of 70 and queues Right. The origin then moves to
                        // 170, so another 50 pixels of drag are needed for the next step.
                        if(Mathf.Abs(deltaX) > MoveSensitivity)
                        {
                            _isMoving = true;
                            _movement = deltaX < 0 ? Move.Left : Move.Right;
                            _touchOrigin = myTouch.position;
                        }
                    } else // Falling
                    {
                        // Any drag that is mainly vertical lands here, whether up or down, and so
                        // does a tie between the axes, because the sign of deltaY is not checked.
                        if (!_isMoving) {
                            _tetrisPiece.IncreaseFallSpeed();
                        }
                    }

                    // Lifting the finger, or the system cancelling the touch, clears the move lock
                    // and restores normal fall speed.
                    if (myTouch.phase == TouchPhase.Ended || myTouch.phase == TouchPhase.Canceled)
                    {
                        _isMoving = false;
                        _tetrisPiece.SetNormalFallSpeed();
                    }
                }
            }
        }

        /// <summary>
        /// Copies Input.touches into a new list on every call.
        /// </summary>
        public static List<Touch> GetTouches()
        {
            List<Touch> result = new List<Touch>();
            result.AddRange(Input.touches);

            return result;
        }
    }
}

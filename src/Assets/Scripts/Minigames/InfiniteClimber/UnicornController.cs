/*
 * Moves the unicorn between two columns with coroutine jumps along a fixed parabola and reports
 * where it landed. JumpLeft and JumpRight cross sides, and JumpUp rises on the same side; each
 * ends by raising OnMoveLeft or OnMoveRight. IsMoving blocks a new jump while one runs. Fall drops
 * the unicorn for a set time, then raises OnFallEnd.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Minigames.InfiniteClimber
{
    public class UnicornController : MonoBehaviour
    {
        #region Constants
        private const float JumpDistance = 4f;
        /// <summary>
        /// Coefficients of y = A x² + B x + C above the jump's start height. At x = 2 this gives 0
        /// and at x = -2 it gives 2, so a sweep from 2 to -2 ends 2 units higher.
        /// </summary>
        private const float A = -(1f / 3);
        private const float B = -(1f / 2);
        private const float C = 7f / 3;
        #endregion

        #region Fields
        private float _speed;
        private int _frames;
        private float _startY;

        [SerializeField]
        private float _animationDuration;
        [SerializeField]
        private float _fallTimeInSeconds = 1f;
        [SerializeField]
        private float _fallSpeed = 0.5f;

        private WaitForFixedUpdate waitForUpdate = new WaitForFixedUpdate();
        private static WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();
        #endregion

        #region Properties
        public bool IsMoving { get; set; }

        public event System.Action OnMoveLeft;

        public event System.Action OnMoveRight;

        public event System.Action OnFallEnd;
        private Animator _animator;
        #endregion

        void Start()
        {
            _startY = transform.position.y;

            // Jumps last a whole number of fixed steps. Example: _animationDuration 0.5 and
            // fixedDeltaTime 0.02 give 25 frames, so _speed is 4 / 25 = 0.16 per step across
            // JumpDistance.
            _frames = (int) (_animationDuration / Time.fixedDeltaTime);

            _speed = JumpDistance / _frames;

            _animator = GetComponent<Animator>();
        }

        protected float CalculateY(float x, float startY)
        {
            return (A * x * x) + (B * x) + C + startY;
        }

        /// <summary>
        /// When already left of x 0 the unicorn jumps straight up, otherwise across; nothing
        /// happens while a jump is in progress.
        /// </summary>
        public IEnumerator JumpLeftOrUp()
        {
            if (!IsMoving)
            {
                if (transform.position.x < 0)
                {
                    yield return JumpUp(Movement.Left);
                }
                else
                {
                    yield return JumpLeft();
                }
            }
        }

        public IEnumerator JumpRightOrUp()
        {
            if (!IsMoving)
            {
                if (transform.position.x > 0)
                {
                    yield return JumpUp(Movement.Right);
                }
                else
                {
                    yield return JumpRight();
                }
            }
        }

        /// <summary>
        /// x moves left by _speed per step from the current x, and y is read from the curve there,
        /// so a start at x 2 traces the curve down to about -2.
        /// </summary>
        public IEnumerator JumpLeft()
        {
            IsMoving = true;

            _animator.SetBool("Jump", true);

            Vector2 movement = new Vector2(0, 0);
            var startY = transform.position.y;

            for (var i = 0; i < _frames; i++)
            {
                var x = transform.position.x - _speed;
                movement.x = x;
                movement.y = CalculateY(x, startY);
                transform.position = movement;
                yield return WaitForFixedUpdate;
            }

            IsMoving = false;

            _animator.SetBool("Jump", false);
            // Crossing sides turns the sprite to face the other way; the event fires last so the
            // manager sees the final position.
            transform.Rotate(0f, 180f, 0f);
            OnMoveLeft();
        }

        public IEnumerator JumpRight()
        {
            IsMoving = true;

            _animator.SetBool("Jump", true);

            Vector2 movement = new Vector2(0, 0);
            var startY = transform.position.y;

            for (var i = 0; i < _frames; i++)
            {
                movement.x = transform.position.x + _speed;
                // The curve is read at the mirrored x, so a crossing from -2 to 2 rises the same
                // way as a leftward one.
                var x = -movement.x;
                movement.y = CalculateY(x, startY);
                transform.position = movement;
                yield return WaitForFixedUpdate;
            }

            IsMoving = false;
            _animator.SetBool("Jump", false);
            transform.Rotate(0f, 180f, 0f);
            OnMoveRight();
        }

        public IEnumerator JumpUp(Movement direction)
        {
            IsMoving = true;

            _animator.SetBool("Jump", true);

            var startY = transform.position.y;

            Vector2 movement = new Vector2(transform.position.x, 0);
            // The height follows the same curve from x 2 toward -2 while the horizontal position
            // stays put. MoveTowards caps each step at _speed, so where the curve climbs faster
            // than that, the unicorn trails behind it.
            var x = JumpDistance / 2;

            for (var i = 0; i < _frames; i++)
            {
                x -= _speed;
                movement.y = CalculateY(x, startY);
                transform.position = Vector2.MoveTowards(transform.position, movement, _speed);
                yield return WaitForFixedUpdate;
            }

            IsMoving = false;

            _animator.SetBool("Jump", false);

            // No rotation here, since the unicorn stays on its side.
            if (direction == Movement.Left)
            {
                OnMoveLeft();
            }
            else
            {
                OnMoveRight();
            }
        }

        public void Fall()
        {
            StartCoroutine(FallCoroutine());
        }

        /// <summary>
        /// After a short pause, moves down _fallSpeed per fixed step until _fallTimeInSeconds of
        /// frame time has been counted, then raises OnFallEnd.
        /// </summary>
        IEnumerator FallCoroutine()
        {
            yield return new WaitForSeconds(0.05f);
            var time = _fallTimeInSeconds;

            while (time >= 0)
            {
                transform.Translate(0f, -_fallSpeed, 0f);
                time -= Time.deltaTime;
                yield return waitForUpdate;
            }
            OnFallEnd();
        }
    }
}

/*
 * Moves a piece as a Rigidbody2D with gravity turned off, so it falls at a set velocity taken from
 * TetrisPieceSettings. Sideways moves are fixed-distance MovePosition steps, and rotation turns
 * the transform 90 degrees. On its first collision the piece stops, gravity takes over with a very
 * large mass, and the piece raises "Landed" through its GameEventRaiser. If it drops below
 * DestroyPositionY, it raises "Lost" once and destroys itself half a second later. Landed and Lost
 * are read by GameManager, and the fall-speed methods are driven by SwipeController.
 */
using UnityEngine;
namespace Assets.Scripts.Minigames.TetrisTower
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Assets.Scripts.Utils.Events.GameEventRaiser))]
    public class TetrisPiece : MonoBehaviour
    {
        public bool Landed { get; protected set; } = false;
        public bool Lost { get; protected set; } = false;
        /// <summary>
        /// Before Start caches the collider, or when the object has no Collider2D, this returns an
        /// empty Bounds centred at the origin.
        /// </summary>
        public Bounds Bounds { get => _collider ? _collider.bounds : new Bounds(); }

        private Rigidbody2D _rigidbody;
        private Collider2D _collider;
        private Assets.Scripts.Utils.Events.GameEventRaiser _eventRaiser;

        public TetrisPieceSettings TetrisPieceSettings;

        private bool _isMoving = false;
        private bool _fallSpeedIncreased = false;
        private int _currentRotation = 0;

        void Start()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
            _eventRaiser = GetComponent<Assets.Scripts.Utils.Events.GameEventRaiser>();
            _collider = GetComponent<Collider2D>();
            // With gravity off, the velocity set below is not accelerated by gravity while
            // falling.
            _rigidbody.gravityScale = 0;
            SetNormalFallSpeed();
        }

        private void FixedUpdate()
        {
            // The Lost check makes the event fire and the Destroy get scheduled only once, even
            // though FixedUpdate keeps running during the half-second delay.
            if (_rigidbody.position.y < TetrisPieceSettings.DestroyPositionY && !Lost)
            {
                Lost = true;
                _eventRaiser.RaiseEvent("Lost");
                Destroy(gameObject, .5f);
            }
        }

        public void Rotate()
        {
            // Rotates the transform in 90-degree steps about Z rather than going through the
            // Rigidbody2D.
            transform.Rotate(0, 0, 90);
        }

        public void MoveLeft()
        {
            _rigidbody.MovePosition(_rigidbody.position + new Vector2(-TetrisPieceSettings.MovementDistance, 0));
        }

        public void MoveRight()
        {
            _rigidbody.MovePosition(_rigidbody.position + new Vector2(TetrisPieceSettings.MovementDistance, 0));
        }

        public void IncreaseFallSpeed()
        {
            // Because SwipeController calls this on every frame of a vertical drag, the flag makes
            // the velocity be set only once until SetNormalFallSpeed clears it.
            if (!_fallSpeedIncreased)
            {
                _fallSpeedIncreased = true;
                // This replaces the whole velocity vector, so any horizontal drift comes only from
                // the settings values.
                _rigidbody.velocity = TetrisPieceSettings.FastFallSpeed;
            }
        }

        public void SetNormalFallSpeed()
        {
            _fallSpeedIncreased = false;
            _rigidbody.velocity = TetrisPieceSettings.NormalFallSpeed;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Only the first contact counts. Later collisions, such as resting on the tower, do
            // not raise "Landed" again.
            if (!Landed)
            {
                _isMoving = false;
                Landed = true;
                _rigidbody.velocity = Vector2.zero;
                _rigidbody.gravityScale = 1;
                _rigidbody.mass = 100000;
                _rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                _eventRaiser.RaiseEvent("Landed");
            }
        }
    }
}

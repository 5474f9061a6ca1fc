/*
 * Falling fruit that takes its start speed and gravity scale from shared FloatValue assets. It is
 * removed below _minY, and raises its GameEventRaiser event when it hits a collider tagged
 * BasketBottom.
 */
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.Events;
using UnityEngine;

namespace Assets.Scripts.Minigames.FruitCatcher
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(GameEventRaiser))]
    public class FallingFruit : Spawned
    {
        [SerializeField] private float _minY = -5;
        [SerializeField] private FloatValue _gravity;
        [SerializeField] private FloatValue _fallingSpeed;
        private GameEventRaiser _event;

        private void Start()
        {
            var rigidbody = GetComponent<Rigidbody2D>();
            rigidbody.velocity = new Vector2(0f, -_fallingSpeed.Value);
            rigidbody.gravityScale = _gravity.Value;

            _event = GetComponent<GameEventRaiser>();
        }

        private void Update()
        {
            if (transform.position.y < _minY)
                Dispose();
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag("BasketBottom"))
            {
                Dispose();
                _event.RaiseEvent();
            }
            else
                Physics2D.IgnoreCollision(collision.collider, collision.otherCollider);
        }
    }
}

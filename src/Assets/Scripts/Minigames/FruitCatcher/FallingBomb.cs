/*
 * Removes a falling bomb once it drops below _minY. When it hits a collider tagged BasketBottom it
 * is disposed and then the event on its GameEventRaiser is raised.
 */
using Assets.Scripts.Utils.Events;
using UnityEngine;

namespace Assets.Scripts.Minigames.FruitCatcher
{
    [RequireComponent(typeof(GameEventRaiser))]
    public class FallingBomb : Spawned
    {
        [SerializeField] private float _minY = -5;

        private GameEventRaiser _event;
        
        private void Start() => _event = GetComponent<GameEventRaiser>();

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
        }
    }
}

/*
 * Emits a fixed-size burst of coin particles: Emit sends _emision particles at once through the
 * assigned particle system.
 */
using Assets.Scripts.Unicorn;
using UnityEngine;

namespace Assets.Scripts.Home
{
    public class CoinsParticles : MonoBehaviour
    {
        [SerializeField] private UnicornStatus _unicornStatus;
        [SerializeField] private ParticleSystem _particleSystem;
        [SerializeField] private int _emision;

        // Use this for initialization
        void Start()
        {
        }

        void OnDestroy()
        {
        }

        void Emit()
        {
            _particleSystem.Emit(_emision);
        }
    }
}

/*
 * Drops fruit at random intervals from random points on a horizontal line of width _width centred
 * on this object. Minigame start and resume turn spawning on and pause turns it off. End turns it
 * off and calls the base Clear. Each object passed to OnObjectCreated is placed on the line and
 * tilted at random.
 */
using Assets.Scripts.Minigames.Common;
using System;
using UnityEngine;

namespace Assets.Scripts.Minigames.FruitCatcher
{
    public class FruitSpawner : Spawner
    {
        [Serializable]
        public class Range
        {
            public float _min;
            public float _max;
        }

        private bool _spawning;
        private float _timer;
        private float _nextSpawnTime;
        [SerializeField] private float _width;
        [SerializeField] private Range _spawnTimeRange;

        private void OnEnable()
        {
            MinigameSignals.OnStart += StartSpawning;
            MinigameSignals.OnResume += StartSpawning;
            MinigameSignals.OnEnd += StopSpawning;
            MinigameSignals.OnPause += PauseSpawning;
        }

        private void OnDisable()
        {
            MinigameSignals.OnStart -= StartSpawning;
            MinigameSignals.OnResume -= StartSpawning;
            MinigameSignals.OnEnd -= StopSpawning;
            MinigameSignals.OnPause -= PauseSpawning;
        }

        /// <summary>
        /// Only the first delay is drawn here. The timer is not reset when spawning pauses or
        /// stops, so after a resume it continues from where it was.
        /// </summary>
        private void Start()
        {
            _timer = 0;
            _nextSpawnTime = GetRandomSpawnTime();
        }

        public void StartSpawning() => _spawning = true;
        public void PauseSpawning() => _spawning = false;
        public void StopSpawning()
        {
            _spawning = false;
            Clear();
        }

        private void Update()
        {
            if (_spawning)
            {
                _timer += Time.deltaTime;
                // Because Time.deltaTime is 0 while time scale is 0, the timer also holds still
                // during a pause.
                if (_timer > _nextSpawnTime)
                {
                    Spawn();

                    _nextSpawnTime = GetRandomSpawnTime();
                    _timer = 0;
                }
            }
        }

        protected override void OnObjectCreated(GameObject obj)
        {
            // For X 2 and _width 4 the spawn X falls between 0 and 4, at this object's Y.
            obj.transform.position = new Vector2(UnityEngine.Random.Range(transform.position.x - _width / 2, transform.position.x + _width / 2), transform.position.y);
            obj.transform.Rotate(0f, 0f, UnityEngine.Random.Range(0f, 180f));
        }

        private float GetRandomSpawnTime() => UnityEngine.Random.Range(_spawnTimeRange._min, _spawnTimeRange._max);

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(new Vector2(transform.position.x - _width / 2, transform.position.y), new Vector2(transform.position.x + _width / 2, transform.position.y));
        }
    }
}

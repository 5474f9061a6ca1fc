/*
 * Spawns bombs at random intervals from random points along a horizontal line of width _width
 * centred on this object, driven by the minigame signals. Start and resume switch spawning on and
 * pause switches it off. End switches it off and clears the spawned objects through the base
 * Spawner. Each object passed to OnObjectCreated gets its position, a random tilt and a random
 * sprite from _bombSprites, which must not be empty.
 */
using Assets.Scripts.Minigames.Common;
using System;
using UnityEngine;

namespace Assets.Scripts.Minigames.FruitCatcher
{
    public class BombSpawner : Spawner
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
        [SerializeField] private Sprite[] _bombSprites;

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
                // On the first frame the scaled timer passes the drawn delay, one bomb spawns and
                // the timer restarts at 0, so any excess is dropped. With a 1 to 3 range and a
                // draw of 2.2, the next bomb comes about 2.2 s later.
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
            // With this object at X 0 and _width 6, X is drawn from -3 to 3. The rotation adds 0
            // to 180 degrees around Z.
            obj.transform.position = new Vector2(UnityEngine.Random.Range(transform.position.x - _width / 2, transform.position.x + _width / 2), transform.position.y);
            obj.transform.Rotate(0f, 0f, UnityEngine.Random.Range(0f, 180f));
            obj.GetComponent<SpriteRenderer>().sprite = _bombSprites[UnityEngine.Random.Range(0, _bombSprites.Length)];
        }

        private float GetRandomSpawnTime() => UnityEngine.Random.Range(_spawnTimeRange._min, _spawnTimeRange._max);
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(new Vector2(transform.position.x - _width / 2, transform.position.y), new Vector2(transform.position.x + _width / 2, transform.position.y));
        }
    }
}

/*
 * Pools platform GameObjects: Get reactivates a queued object or instantiates the prefab, Dispose
 * deactivates and queues one, and DisposeAll reclaims every instance created.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Minigames.InfiniteClimber
{
    [System.Serializable]
    public class PlatformPool
    {
        public GameObject _prefab;

        private Queue<GameObject> _pool { get; set; }

        /// <summary>
        /// Every object this pool has instantiated, so DisposeAll can reclaim ones still in use.
        /// </summary>
        private List<GameObject> _instances;

        public PlatformPool()
        {
            _pool = new Queue<GameObject>();
            _instances = new List<GameObject>(20);
        }

        public GameObject Get(Transform parent)
        {
            // A reused object keeps the parent it was created under; the parent argument only
            // applies to new instances.
            if (_pool.Any())
            {
                var platform = _pool.Dequeue();
                platform.SetActive(true);
                return platform;
            }

            var instance = GameObject.Instantiate(_prefab, parent);
            _instances.Add(instance);
            return instance;
        }

        public void Dispose(GameObject platform)
        {
            _pool.Enqueue(platform);
            platform.SetActive(false);
        }

        public void DisposeAll()
        {
            // Clearing first stops objects that are already queued from being queued twice.
            _pool.Clear();
            _instances.ForEach(it =>
            {
                it.SetActive(false);
                _pool.Enqueue(it);
            });
        }
    }
}

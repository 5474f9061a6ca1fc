/*
 * Pools prefab instances. Spawn reuses an inactive pooled object or instantiates a new hidden
 * child, activates it, and links its Spawned component back to this spawner. Spawned.Dispose
 * deactivates the object and returns it to the pool. Clear destroys every instance ever created
 * and empties both lists.
 */
using System.Collections.Generic;

using UnityEngine;

using Debug = System.Diagnostics.Debug;

public class Spawned : MonoBehaviour
{
    public Spawner Spawner { get; set; }

    public void Dispose()
    {
        Spawner.Dispose(gameObject);
    }
}

public class Spawner : MonoBehaviour
{
    [SerializeField]
    GameObject _prefab;

    List<GameObject> _pool = new List<GameObject>();
    /// <summary>
    /// Every instance this spawner instantiated, whether active or pooled; Clear destroys from this
    /// list.
    /// </summary>
    List<GameObject> _spawned = new List<GameObject>();

    public GameObject Spawn()
    {
        GameObject result;
        if (_pool.Count > 0)
        {
            result = _pool[0];
            _pool.RemoveAt(0);
        }
        else
        {
            result = Instantiate(_prefab, transform);
            _spawned.Add(result);
            result.hideFlags = HideFlags.HideInHierarchy;
        }

        result.SetActive(true);

        Spawned s = result.GetComponent<Spawned>();
        if (!s)
        {
            // Thrown after the object was already activated and, if new, recorded in _spawned.
            throw new System.Exception("Spawned MonoBehaviour missing in prefab.");
        }

        s.Spawner = this;

        // The subclass hook runs for reused objects as well as new ones.
        OnObjectCreated(result);

        return result;
    }

    // Pass-through for Unity events, which cannot use the returned object.
    public void SpawnUnhandled()
    {
        Spawn();
    }

    protected virtual void OnObjectCreated(GameObject obj)
    {
    }

    public void Dispose(GameObject obj)
    {
        obj.SetActive(false);
        _pool.Add(obj);
    }

    public void Clear()
    {
        foreach (GameObject obj in _spawned)
        {
            Destroy(obj);
        }

        _pool.Clear();
        _spawned.Clear();
    }
}

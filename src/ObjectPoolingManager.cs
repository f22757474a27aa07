/*
 * Pools of inactive GameObjects keyed by a pool name (the Player and NPC parents, and one pool per
 * character body type, filled as characters are returned). CreatePool makes copies of a prefab up
 * front; GetObject hands out a pooled object, preferring one last used under the asked name, or a
 * new copy while the pool is below its maximum, and null when neither is possible (the caller then
 * instantiates on its own); PushToObjectPool deactivates an object and keeps it under this manager,
 * which outlives scene loads. ClearObjectPoolCommand destroys every pooled object; the pools'
 * prefabs and sizes stay, so they fill again on demand.
 */
using System;
using System.Collections.Generic;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Welravia;

public class ObjectPoolingManager : AutoSingletonManager<ObjectPoolingManager>
{
    private class ObjectPool
    {
        public GameObject prefab;
        public int initialCount;
        public int maxCount;
        public bool shouldShrink;
        public int createdCount;
        public readonly List<GameObject> available = new List<GameObject>();
    }

    private readonly Dictionary<string, ObjectPool> _pools = new Dictionary<string, ObjectPool>();
    private IDisposable _clearSubscription;

    public override void InitManager()
    {
        base.InitManager();

        _clearSubscription = uFrameKernel.EventAggregator.GetEvent<ClearObjectPoolCommand>().Subscribe(_ => Clear());
    }

    private void OnDestroy()
    {
        if (_clearSubscription != null)
            _clearSubscription.Dispose();
    }

    /// <summary>
    /// Makes the pool with initialCount copies of prefab; at most maxCount copies are ever made for
    /// it. With shouldShrink, objects returned beyond initialCount are destroyed instead of kept.
    /// Returns false when the pool exists already or prefab is null.
    /// </summary>
    public bool CreatePool(string poolName, GameObject prefab, int initialCount, int maxCount, bool shouldShrink)
    {
        if (prefab == null || _pools.ContainsKey(poolName))
            return false;

        var pool = new ObjectPool
        {
            prefab = prefab,
            initialCount = initialCount,
            maxCount = Mathf.Max(initialCount, maxCount),
            shouldShrink = shouldShrink
        };
        _pools.Add(poolName, pool);

        for (int i = 0; i < initialCount; i++)
            Keep(pool, CreateCopy(pool), prefab.name);

        return true;
    }

    /// <summary>
    /// Takes an object out of the pool, named objName and unparented; still inactive.
    /// </summary>
    public GameObject GetObject(string poolName, string objName)
    {
        ObjectPool pool;
        if (!_pools.TryGetValue(poolName, out pool))
            return null;

        pool.available.RemoveAll(go => go == null);

        GameObject result = pool.available.Find(go => go.name == objName);
        if (result == null && pool.available.Count > 0)
            result = pool.available[0];

        if (result != null)
            pool.available.Remove(result);
        else if (pool.prefab != null && pool.createdCount < pool.maxCount)
            result = CreateCopy(pool);
        else
            return null;

        result.name = objName;
        result.transform.SetParent(null, false);
        return result;
    }

    /// <summary>
    /// Returns an object to the pool under objName; a pool not made yet is made empty, without a
    /// prefab. An object beyond the pool's size is destroyed.
    /// </summary>
    public void PushToObjectPool(string poolName, GameObject obj, string objName)
    {
        if (obj == null)
            return;

        ObjectPool pool;
        if (!_pools.TryGetValue(poolName, out pool))
        {
            pool = new ObjectPool { initialCount = 0, maxCount = int.MaxValue };
            _pools.Add(poolName, pool);
        }

        if (pool.available.Contains(obj))
            return;

        int keepLimit = pool.shouldShrink ? pool.initialCount : pool.maxCount;
        if (pool.available.Count >= keepLimit)
        {
            Destroy(obj);
            return;
        }

        Keep(pool, obj, objName);
    }

    /// <summary>
    /// Destroys every pooled object; objects handed out stay with their users.
    /// </summary>
    public void Clear()
    {
        foreach (var pool in _pools.Values)
        {
            for (int i = 0; i < pool.available.Count; i++)
            {
                if (pool.available[i] != null)
                    Destroy(pool.available[i]);
            }
            pool.available.Clear();
            pool.createdCount = 0;
        }
    }

    private GameObject CreateCopy(ObjectPool pool)
    {
        pool.createdCount++;
        var copy = Instantiate(pool.prefab);
        copy.name = pool.prefab.name;
        return copy;
    }

    private void Keep(ObjectPool pool, GameObject obj, string objName)
    {
        obj.SetActive(false);
        obj.name = objName;
        obj.transform.SetParent(transform, false);
        pool.available.Add(obj);
    }
}

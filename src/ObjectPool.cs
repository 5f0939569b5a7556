/*
 * Keeps one pool of copies of a PoolableObject prefab and moves each copy between an active list
 * and an inactive list. InitPool fills the inactive list ahead of use. Spawn reuses an inactive
 * copy or creates a new one, then places it, activates it and calls OnSpawn. Despawn calls
 * OnDespawn and returns the copy to the inactive list. A third list records which copies have had
 * their first OnSpawn, so each copy gets the first-time flag once, until DestroyPool clears the
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of the prefab of OM_PoolData (or of random entries of its list), kept inactive while
/// despawned and reused by Spawn. With OM_bLimitInstances, at most OM_iSpawnLimit copies are out
/// at once.
/// </summary>
[System.Serializable]
public class ObjectPool
{
    public ObjectPoolData OM_PoolData;
    public bool OM_bShowDebugInfo;

    public string OM_strPoolId
    {
        get
        {
            return OM_PoolData.OM_strPoolId;
        }
    }

    /// <summary>
    /// Copies handed out by Spawn. Only these can be despawned, and their count is what the
    /// instance limit compares against.
    /// </summary>
    private List<PoolableObject> OM_listActive = new List<PoolableObject>();
    /// <summary>
    /// Despawned and preloaded copies, which Spawn takes back last-in, first-out.
    /// </summary>
    private List<PoolableObject> OM_listInactive = new List<PoolableObject>();
    //Copias que ya recibieron su primer OnSpawn
    private List<PoolableObject> OM_listSpawnedOnce = new List<PoolableObject>();

    public ObjectPool(string poolId, PoolableObject prefab, int preLoadedInstances, bool limitInstances, int limitCounter, bool isRandomlist, List<PoolableObject> MyRandomList)
    {
        OM_PoolData = new ObjectPoolData(poolId, prefab, preLoadedInstances, limitInstances, limitCounter, isRandomlist, MyRandomList);
    }

    public void InitPool()
    {
        for (int i = 0; i < OM_PoolData.OM_iNumberOfPreloadedObjects; i++)
        {
            PoolableObject newObject = OM_CreateInstance();
            newObject.cachedGameObject.SetActive(false);
            if (newObject.OM_bCallOnSpawnWhenPreloadedByPool)
            {
                // Such copies get their first-time OnSpawn here while still inactive, so their
                // first real Spawn passes false.
                newObject.OnSpawn(true);
                OM_listSpawnedOnce.Add(newObject);
            }
            OM_listInactive.Add(newObject);
        }
    }

    PoolableObject OM_CreateInstance()
    {
        PoolableObject prefab = OM_PoolData.OM_GameOSpawnable;
        List<PoolableObject> randomList = OM_PoolData.OM_RandomGameOSpawnable;
        // With a random list, each new copy picks one entry at random and keeps that prefab
        // through every reuse. A null or empty list falls back to the main prefab.
        if (OM_PoolData.OM_UseRandomList && randomList != null && randomList.Count > 0)
        {
            prefab = randomList[Random.Range(0, randomList.Count)];
        }
        PoolableObject newObject = Object.Instantiate(prefab);
        newObject.OriginObjectPool = OM_strPoolId;
        return newObject;
    }

    public PoolableObject Spawn(Vector3 position, Quaternion rotation, Transform parent)
    {
        // Copies destroyed with their scene are forgotten.
        OM_listActive.RemoveAll(o => o == null);
        OM_listInactive.RemoveAll(o => o == null);

        PoolableObject spawned;
        if (OM_listInactive.Count > 0)
        {
            // Taking the last entry brings back the most recently despawned copy first, and
            // RemoveAt then shifts nothing.
            spawned = OM_listInactive[OM_listInactive.Count - 1];
            OM_listInactive.RemoveAt(OM_listInactive.Count - 1);
        }
        else
        {
            // The limit is checked only when a new copy must be created, and reusing an inactive
            // copy skips it. With a limit of 3, three copies out and none inactive, Spawn returns
            // null.
            if (OM_PoolData.OM_bLimitInstances && OM_listActive.Count >= OM_PoolData.OM_iSpawnLimit)
            {
                if (OM_bShowDebugInfo)
                {
                    Debug.LogWarning("Pool [" + OM_strPoolId + "] reached its limit of " + OM_PoolData.OM_iSpawnLimit);
                }
                return null;
            }
            spawned = OM_CreateInstance();
        }

        spawned.OriginObjectPool = OM_strPoolId;
        // Position and rotation are world values set after the parent, so the new parent does not
        // shift the copy.
        spawned.cachedTransform.parent = parent;
        spawned.cachedTransform.position = position;
        spawned.cachedTransform.rotation = rotation;
        spawned.cachedGameObject.SetActive(true);
        OM_listActive.Add(spawned);

        bool isFirstTime = !OM_listSpawnedOnce.Contains(spawned);
        if (isFirstTime)
        {
            OM_listSpawnedOnce.Add(spawned);
        }
        // OnSpawn runs only after the copy is placed, active and listed as active.
        spawned.OnSpawn(isFirstTime);
        return spawned;
    }

    public void Despawn(PoolableObject objectToDespawn)
    {
        // A copy not in OM_listActive, such as one despawned twice, is ignored, so OnDespawn runs
        // once per spawn.
        if (!OM_listActive.Remove(objectToDespawn))
        {
            return;
        }
        objectToDespawn.OnDespawn();
        objectToDespawn.cachedGameObject.SetActive(false);
        OM_listInactive.Add(objectToDespawn);
    }

    public void DespawnAll()
    {
        // Iterates over a copy of the list because Despawn removes entries from OM_listActive.
        // Copies already destroyed are skipped.
        foreach (PoolableObject activeObject in new List<PoolableObject>(OM_listActive))
        {
            if (activeObject != null)
            {
                Despawn(activeObject);
            }
        }
    }

    public void DestroyPool()
    {
        // Destroys the GameObjects of both lists without calling OnDespawn. After the clear,
        // copies made later get the first-time flag again.
        foreach (PoolableObject poolObject in OM_listActive)
        {
            if (poolObject != null) Object.Destroy(poolObject.cachedGameObject);
        }
        foreach (PoolableObject poolObject in OM_listInactive)
        {
            if (poolObject != null) Object.Destroy(poolObject.cachedGameObject);
        }
        OM_listActive.Clear();
        OM_listInactive.Clear();
        OM_listSpawnedOnce.Clear();
    }
}

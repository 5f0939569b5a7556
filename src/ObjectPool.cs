using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one PoolableObject prefab (or of random entries of a list), kept inactive while
/// despawned and reused by Spawn. With OM_bLimitInstances, at most OM_iSpawnLimit copies are out
/// at once.
/// </summary>
[System.Serializable]
public class ObjectPool
{
    public string OM_strPoolId;
    public PoolableObject OM_GameOSpawnable;
    public bool OM_UseRandomList;
    public List<PoolableObject> OM_RandomGameOSpawnable;
    public int OM_iNumberOfPreloadedObjects;
    public bool OM_bLimitInstances;
    public int OM_iSpawnLimit;
    public bool OM_bShowDebugInfo;

    private List<PoolableObject> OM_listActive = new List<PoolableObject>();
    private List<PoolableObject> OM_listInactive = new List<PoolableObject>();
    //Copias que ya recibieron su primer OnSpawn
    private List<PoolableObject> OM_listSpawnedOnce = new List<PoolableObject>();

    public ObjectPool(string poolId, PoolableObject prefab, int preLoadedInstances, bool limitInstances, int limitCounter, bool isRandomlist, List<PoolableObject> MyRandomList)
    {
        OM_strPoolId = poolId;
        OM_GameOSpawnable = prefab;
        OM_iNumberOfPreloadedObjects = preLoadedInstances;
        OM_bLimitInstances = limitInstances;
        OM_iSpawnLimit = limitCounter;
        OM_UseRandomList = isRandomlist;
        OM_RandomGameOSpawnable = MyRandomList;
    }

    public void InitPool()
    {
        for (int i = 0; i < OM_iNumberOfPreloadedObjects; i++)
        {
            PoolableObject newObject = OM_CreateInstance();
            newObject.cachedGameObject.SetActive(false);
            if (newObject.OM_bCallOnSpawnWhenPreloadedByPool)
            {
                newObject.OnSpawn(true);
                OM_listSpawnedOnce.Add(newObject);
            }
            OM_listInactive.Add(newObject);
        }
    }

    PoolableObject OM_CreateInstance()
    {
        PoolableObject prefab = OM_GameOSpawnable;
        if (OM_UseRandomList && OM_RandomGameOSpawnable != null && OM_RandomGameOSpawnable.Count > 0)
        {
            prefab = OM_RandomGameOSpawnable[Random.Range(0, OM_RandomGameOSpawnable.Count)];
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
            spawned = OM_listInactive[OM_listInactive.Count - 1];
            OM_listInactive.RemoveAt(OM_listInactive.Count - 1);
        }
        else
        {
            if (OM_bLimitInstances && OM_listActive.Count >= OM_iSpawnLimit)
            {
                if (OM_bShowDebugInfo)
                {
                    Debug.LogWarning("Pool [" + OM_strPoolId + "] reached its limit of " + OM_iSpawnLimit);
                }
                return null;
            }
            spawned = OM_CreateInstance();
        }

        spawned.OriginObjectPool = OM_strPoolId;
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
        spawned.OnSpawn(isFirstTime);
        return spawned;
    }

    public void Despawn(PoolableObject objectToDespawn)
    {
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

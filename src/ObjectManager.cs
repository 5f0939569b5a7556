/*
 * Keeps one registry of object pools keyed by string id and offers static calls to create, find,
 * destroy, spawn from and despawn into them. Pools listed in OM_listPools are set up once by
 * InitPools, which Awake calls when auto-initialization is on. Every static method reaches the
 * shared dictionary and list through Singleton<ObjectManager>.Instance. Spawn returns null and
 * Despawn does nothing until OM_bPoolManagerInitialized is set at the end of InitPools.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable bundle of the arguments of the long CreatePool overload, so a pool can be described
/// as one value; its fields are passed unchanged to the new ObjectPool.
/// </summary>
[System.Serializable]
public struct ObjectPoolData
{
    public string OM_strPoolId;
    public PoolableObject OM_GameOSpawnable;
    public bool OM_UseRandomList;
    public List<PoolableObject> OM_RandomGameOSpawnable;
    public int OM_iNumberOfPreloadedObjects;
    public bool OM_bLimitInstances;
    public int OM_iSpawnLimit;
    public ObjectPoolData(string poolId,PoolableObject prefab,int preLoadedInstances, bool limitInstances, int limitCounter, bool isRandomlist, List<PoolableObject> MyRandomList)
    {
        OM_strPoolId = poolId;
        OM_GameOSpawnable = prefab;
        OM_bLimitInstances = limitInstances;
        OM_iNumberOfPreloadedObjects = preLoadedInstances;
        OM_iSpawnLimit = limitCounter;
        OM_UseRandomList = isRandomlist;
        OM_RandomGameOSpawnable = MyRandomList;
    }
}


public class ObjectManager : Singleton<ObjectManager> 
{

    /// <summary>
    /// Lookup table read by every id-based call; an id maps to at most one pool, and a second pool
    /// with the same id is refused.
    /// </summary>
    private Dictionary<string, ObjectPool> OM_dictionaryPools = new Dictionary<string, ObjectPool>();

    public bool OM_bAutoInitialization = true;
    public bool OM_bPersistSceneLoading = true;
    public bool OM_bShowDebugInfo;

    /// <summary>
    /// Set once by InitPools; it also decides whether AddPool appends a pool to OM_listPools.
    /// </summary>
    public bool OM_bPoolManagerInitialized;

    //Lista para apuntar desde la lista de placas las que va a controlar la pool
    public List<ObjectPool> OM_listPools;

    /// <summary>
    /// Awake runs before any Start, so objects in the scene can spawn from listed pools in their
    /// own Start.
    /// </summary>
    void Awake()
    {
        if (OM_bPersistSceneLoading)
        {
            DontDestroyOnLoad(cachedGameObject);
        }

        if (OM_bAutoInitialization)
        {
            InitPools();
        }
    }

    //Obtenida de lista de pools creada
    public ObjectPool this[string poolId]
    {
        get
        {
            ObjectPool result;

            // A missing id yields null rather than an exception, and every static caller tests for
            // that null; a null id would make the dictionary throw.
            if (OM_dictionaryPools.TryGetValue(poolId, out result))
            {
                return result;
            }

            if (OM_bShowDebugInfo)
            {
                Debug.LogWarning("A pool with the id [" + poolId + "] doesn't exist!");
            }

            return null;
        }
    }

    //Buscar pool
    public static ObjectPool GetPool(string poolId)
    {
        ObjectPool foundPool = Singleton<ObjectManager>.Instance[poolId];
        return foundPool;
    }

    /// <summary>
    /// Before initialization it touches only the dictionary, because InitPools is iterating
    /// OM_listPools and the pool is already in it; afterwards it also appends to the list so both
    /// collections stay in step.
    /// </summary>
    void AddPool(ObjectPool objectPool)
    {
        if(objectPool !=null)
        {
            if(!Singleton<ObjectManager>.Instance.OM_dictionaryPools.ContainsKey(objectPool.OM_strPoolId))
            {
                Singleton<ObjectManager>.Instance.OM_dictionaryPools.Add(objectPool.OM_strPoolId, objectPool);

                if(Singleton<ObjectManager>.Instance.OM_bPoolManagerInitialized)
                {
                    if(OM_bShowDebugInfo)
                    {
                        Debug.Log("Registering ObjectPool[" + objectPool.OM_strPoolId + "]");
                    }

                    Singleton<ObjectManager>.Instance.OM_listPools.Add(objectPool);
                }
            }
            else if(Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                Debug.LogWarning("A pool with the name [" + objectPool.OM_strPoolId + "] already exist!");
            }
        }
    }

    //Crea pool con el id del objeto
    public static bool CreatePool(string poolId, PoolableObject spawnable, int preLoadedInstances = 0, bool limitInstances = false, int limitCounter = 0, bool isRandomlist = false, List<PoolableObject> MyRandomList = null)
    {
        // A null result means the id is free; an existing pool is left untouched. Example: calling
        // CreatePool("enemy", p) twice returns true, then false.
        ObjectPool currentPool = GetPool(poolId);

        if(currentPool == null)
        {
            if(Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                Debug.Log("As this pool doesnt exist we will create it.");
            }

            currentPool = new ObjectPool(poolId, spawnable, preLoadedInstances,limitInstances, limitCounter, isRandomlist, MyRandomList);

            if(Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                currentPool.OM_bShowDebugInfo = true;
            }

            // The pool is initialized before registration, so once GetPool can find it, its setup
            // has already run.
            currentPool.InitPool();

            //Con el objeto de pool creado lo asignaremos a la lista de pools
            Singleton<ObjectManager>.Instance.AddPool(currentPool);
            return true;
        }
        else
        {
            if(Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                Debug.LogWarning("A pool with the name [" + poolId + "] already exist!");
            }
            return false;
        }
    }

    //Crea pool con el struct para poder tener los fallos en caso de que haya
    public static bool CreatePool(ObjectPoolData poolData)
    {
        // Same steps as the parameter overload, with every argument read from poolData.
        ObjectPool currentPool = GetPool(poolData.OM_strPoolId);

        if (currentPool == null)
        {
            if (Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                Debug.Log("As this pool doesnt exist we will create it.");
            }

            currentPool = new ObjectPool(poolData.OM_strPoolId, poolData.OM_GameOSpawnable, poolData.OM_iNumberOfPreloadedObjects, poolData.OM_bLimitInstances, poolData.OM_iSpawnLimit, poolData.OM_UseRandomList, poolData.OM_RandomGameOSpawnable);

            if (Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                currentPool.OM_bShowDebugInfo = true;
            }

            currentPool.InitPool();

            //Con el objeto de pool creado lo asignaremos a la lista de pools
            Singleton<ObjectManager>.Instance.AddPool(currentPool);
            return true;
        }
        else
        {
            if (Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                Debug.LogWarning("A pool with the name [" + poolData.OM_strPoolId + "] already exist!");
            }
            return false;
        }
    }

    public static void DestroyPool(string poolId)
    {
        ObjectPool currentPool = GetPool(poolId);

        if(currentPool != null)
        {
            // The pool tears itself down first; then it is dropped from both the list and the
            // dictionary, so a later CreatePool can reuse the id.
            currentPool.DestroyPool();
            //Asignamos en la lista de pools
            Singleton<ObjectManager>.Instance.OM_listPools.Remove(currentPool);
            Singleton<ObjectManager>.Instance.OM_dictionaryPools.Remove(poolId);
        }
        else if (Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
        {
            Debug.LogWarning("A pool with the name [" + poolId + "] doesnt exist!");
        }
    }

    public static PoolableObject Spawn(string poolId, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), Transform newParent = null)
    {
        // Spawning is refused until InitPools has run, even for pools already made by CreatePool.
        if (!Singleton<ObjectManager>.Instance.OM_bPoolManagerInitialized)
        {
            if (Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                Debug.LogWarning("The Object Manager Is not initialized yet!");
            }
            return null;
        }

        ObjectPool currentPool = GetPool(poolId);

        if (currentPool != null)
        {
            // With the default arguments the rotation passed on is a zero quaternion, not
            // Quaternion.identity.
            return currentPool.Spawn(position, rotation, newParent);
        }

        if (Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
        {
            Debug.LogWarning("A pool with the name [" + poolId + "] doesn't exist!. Can't spawn from there.");
        }
        return null;


    }

    public static void Despawn(PoolableObject objectToDespawn)
    {
        // Before initialization the call returns silently, with no warning.
        if (!Singleton<ObjectManager>.Instance.OM_bPoolManagerInitialized)
        {
            return;
        }

        if (objectToDespawn != null)
        {
            //obtenemos en que pool esta
            ObjectPool currentPool = GetPool(objectToDespawn.OriginObjectPool);
            // The pool is found through the id stored on the object, so an object whose
            // OriginObjectPool names no registered pool is left as it is.
            if(currentPool != null)
            {
                currentPool.Despawn(objectToDespawn);
            }
            else if (Singleton<ObjectManager>.Instance.OM_bShowDebugInfo)
            {
                Debug.LogWarning("A pool with the name [" + objectToDespawn.OriginObjectPool + "] doesn't exist!. Can't despawn from there.");
            }
        }
    }

    public static void DespawnAllObjectsFromPool(string poolId)
    {
        ObjectPool currentPool = GetPool(poolId);

        // A missing id is ignored without any log message.
        if(currentPool != null)
        {
            currentPool.DespawnAll();
        }
    }

    /// <summary>
    /// Later calls do nothing because of the flag. Each listed pool gets InitPool and is then
    /// registered; a listed pool whose id is already taken is initialized but not registered again.
    /// </summary>
    public void InitPools()
    {
        if (!OM_bPoolManagerInitialized)
        {
            if (OM_bShowDebugInfo)
            {
                Debug.Log("Initializing pools");
            }

            for (int i = 0; i < OM_listPools.Count; i++)
            {
                OM_listPools[i].InitPool();
                AddPool(OM_listPools[i]);
            }

            // Set only after the loop, so AddPool does not append listed pools back onto the list
            // being iterated.
            OM_bPoolManagerInitialized = true;
        }
    }   
    

}

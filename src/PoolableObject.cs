/*
 * Base for pooled components: holds the id of its pool, which ObjectManager.Despawn uses to find
 * it, and requires spawn and despawn callbacks.
 */
using UnityEngine;

public abstract class PoolableObject : CachedMonoBehaviour 
{
    public bool OM_bCallOnSpawnWhenPreloadedByPool = false;

    string OM_strOriginPoolName = string.Empty;
    public string OriginObjectPool
    {
        get
        {
            return OM_strOriginPoolName;
        }
        set
        {
            OM_strOriginPoolName = value;
        }
    }

    public abstract void OnSpawn(bool isFirstTime);
    public abstract void OnDespawn();

}

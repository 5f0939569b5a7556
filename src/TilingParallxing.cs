/*
 * Spawns pooled background objects in layers that ParallaxLogic scrolls, and picks the matching
 * sky through ChangeSky. Start turns the inspector lists into ID dictionaries and creates the
 * pools, so it must run before any view call. InitFirstView despawns everything and fills the span
 * between the two spawn points. ContinueView switches stacks and seeds one object per layer beyond
 * the forward point. StartCreating then keeps each layer extended ahead. All of these share
 * CurrentID, the rightmost tracked object per pool ID and one parent per Z depth, so a view call
 * must come before the repeating check.
 */
using UnityEngine;
using System.Collections.Generic;

public class TilingParallxing : Singleton<TilingParallxing>
{
    public ChangeSky SkyManager;

    public string CurrentID;

    public List<ParalaxSpecificPool> AllPoolsForParalax = new List<ParalaxSpecificPool>();
    public List<ParalaxWorld> AllParalaxStacks = new List<ParalaxWorld>();

    public Dictionary<string, ParalaxSpecificPool> DicPoolsForParalax = new Dictionary<string, ParalaxSpecificPool>();
    public Dictionary<string, ParalaxWorld> DicParalaxStacks = new Dictionary<string, ParalaxWorld>();


    /// <summary>
    /// Holds, per pool ID, the object furthest along x in its layer; the repeating check spawns the
    /// next object from it. Layers that share a pool ID share this entry.
    /// </summary>
    private Dictionary<string, ParallaxPoolObject> CurrentParallaxCheck = new Dictionary<string, ParallaxPoolObject>();
    /// <summary>
    /// Parents are keyed by "ParallaxParent_" plus the layer's Z, so Z 5 gives "ParallaxParent_5".
    /// Layers with equal Z share one parent, and each parent is registered with ParallaxLogic.
    /// </summary>
    private Dictionary<string, GameObject> CurrentParentsInZ = new Dictionary<string, GameObject>();

    public Transform RefCam;
    public float XPOffset = 20;
    public float XNOffset = 20;

    /// <summary>
    /// The forward spawn point is the reference position with x moved right by XPOffset: camera x 3
    /// and offset 20 give 23. Without RefCam, this object's own transform is the reference.
    /// </summary>
    public Vector3 VectorPRefForSpawn
    {
        get
        {
            if (RefCam != null)
            {
                Vector3 NewGeneratePos = RefCam.transform.position;
                NewGeneratePos.x = (NewGeneratePos.x + XPOffset);
                return NewGeneratePos;
            }
            else
            {
                Vector3 NewGeneratePos = transform.position;
                NewGeneratePos.x = (NewGeneratePos.x + XPOffset);

                return NewGeneratePos;
            }

        }
    }

    /// <summary>
    /// The rear point mirrors the forward one with XNOffset: camera x 3 and offset 20 give -17.
    /// </summary>
    public Vector3 VectorNRefForSpawn
    {
        get
        {
            if (RefCam != null)
            {
                Vector3 NewGeneratePos = RefCam.transform.position;
                NewGeneratePos.x = (NewGeneratePos.x - XNOffset);
                return NewGeneratePos;
            }
            else
            {
                Vector3 NewGeneratePos = transform.position;
                NewGeneratePos.x = (NewGeneratePos.x - XNOffset);

                return NewGeneratePos;
            }

        }
    }


    /// <summary>
    /// Blue marks the forward spawn point and red the rear one, drawn only when RefCam is set.
    /// </summary>
    void OnDrawGizmos()
    {
        if (RefCam != null)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(VectorPRefForSpawn, 0.5f);

            Gizmos.color = Color.red;
            Gizmos.DrawSphere(VectorNRefForSpawn, 0.5f);
        }
    }


    /// <summary>
    /// When two entries share an ID, the first one stays in the dictionary, but CreatePool still
    /// runs for every pool entry.
    /// </summary>
    void Start()
    {
        foreach (ParalaxWorld World in AllParalaxStacks)
        {
            if (!DicParalaxStacks.ContainsKey(World.ID))
            {
                DicParalaxStacks.Add(World.ID, World);
            }
        }


        foreach (ParalaxSpecificPool Pool in AllPoolsForParalax)
        {
            if (!DicPoolsForParalax.ContainsKey(Pool.ID))
            {
                DicPoolsForParalax.Add(Pool.ID, Pool);
            }

            ObjectManager.CreatePool(Pool.ParalaxPool);
        }
    }

    /// <summary>
    /// Despawns every configured pool, not just the current stack's.
    /// </summary>
    void DespawnAll()
    {
        foreach (ParalaxSpecificPool Pool in AllPoolsForParalax)
        {
            ObjectManager.DespawnAllObjectsFromPool(Pool.ParalaxPool.OM_strPoolId);
        }
    }

    /// <summary>
    /// CancelInvoke first keeps repeated calls from stacking repeats, and passing false just stops
    /// the checks. The first check runs at once, then every 0.2 seconds.
    /// </summary>
    public void StartCreating(bool doit)
    {
        CancelInvoke("InvokeCheck");
        if (doit)
        {
            InvokeRepeating("InvokeCheck", 0.0f, 0.2f);
        }
    }

    /// <summary>
    /// Adds at most one object per layer per tick. For example, with the tracked transform at x 10,
    /// its point at 12 and the forward point at 23, 12 is below 23, so a new object goes to 10 plus
    /// a skip drawn from MinXPos to MaxXPos and becomes the tracked one.
    /// </summary>
    void InvokeCheck()
    {
        if (DicParalaxStacks.ContainsKey(CurrentID))
        {
            foreach (ParalaxStack Paralax in DicParalaxStacks[CurrentID].ParalaxPool)
            {
                if (CurrentParallaxCheck[Paralax.ParalaxPoolID].PointForParallax.transform.position.x < VectorPRefForSpawn.x)
                {
                    ObjectPoolData Data = DicPoolsForParalax[Paralax.ParalaxPoolID].ParalaxPool;

                    float RandomY = Random.Range(Paralax.MinYPos, Paralax.MaxYPos);
                    float RandomSkip = Random.Range(Paralax.MinXPos, Paralax.MaxXPos);
                    Vector3 NewGeneratePos = new Vector3(CurrentParallaxCheck[Paralax.ParalaxPoolID].transform.position.x + RandomSkip, RandomY, Paralax.ZPos);

                    PoolableObject Obj = ObjectManager.Spawn(Data.OM_strPoolId, NewGeneratePos, Quaternion.identity, transform);

                    string ParentName = "ParallaxParent_" + Paralax.ZPos.ToString();

                    Obj.transform.parent = CurrentParentsInZ[ParentName].transform;
                    // Zeroing local z puts the object on its parent's Z plane.
                    Obj.transform.localPosition = new Vector3(Obj.transform.localPosition.x, Obj.transform.localPosition.y, 0);

                    ParallaxPoolObject ParalaxObject = Obj.GetComponent<ParallaxPoolObject>();
                    ParalaxObject.Init();
                    CurrentParallaxCheck[Paralax.ParalaxPoolID] = ParalaxObject;
                }
            }
        }
    }


    /// <summary>
    /// Rebuilds from scratch: it resets the ParallaxLogic list, the tracking and the Z parents,
    /// then walks each layer from StartPos.x to StartEnd.x in random steps. From -17 to 23 with an
    /// average skip of 5, that gives about 8 objects. MinXPos must be above zero for the walk to
    /// end.
    /// </summary>
    void InstantForAll(string ID, Vector3 StartPos, Vector3 StartEnd)
    {



        ParallaxLogic.Instance.backgrounds = new List<Transform>();

        CurrentParallaxCheck = new Dictionary<string, ParallaxPoolObject>();

        foreach (KeyValuePair<string, GameObject> ParentEntry in CurrentParentsInZ)
        {
            Destroy(ParentEntry.Value);
        }
        CurrentParentsInZ = new Dictionary<string, GameObject>();

        foreach (ParalaxStack Paralax in DicParalaxStacks[ID].ParalaxPool)
        {
            Vector3 CurrentPos = StartPos;

            while (CurrentPos.x < StartEnd.x)
            {
                string ParentName = "ParallaxParent_" + Paralax.ZPos.ToString();

                if (!CurrentParentsInZ.ContainsKey(ParentName))
                {
                    GameObject ParallaxParent = new GameObject();
                    ParallaxParent.transform.position = new Vector3(0f, 0f, Paralax.ZPos);

                    ParallaxParent.name = ParentName;
                    CurrentParentsInZ.Add(ParentName, ParallaxParent);

                    ParallaxLogic.Instance.AddNewParalax(ParallaxParent.transform);
                }


                ObjectPoolData Data = DicPoolsForParalax[Paralax.ParalaxPoolID].ParalaxPool;

                float RandomY = Random.Range(Paralax.MinYPos, Paralax.MaxYPos);

                Vector3 NewGeneratePos = new Vector3(CurrentPos.x, RandomY, Paralax.ZPos);
                float RandomSkip = Random.Range(Paralax.MinXPos, Paralax.MaxXPos);

                PoolableObject Obj = ObjectManager.Spawn(Data.OM_strPoolId, NewGeneratePos, Quaternion.identity, transform);

                ParallaxPoolObject ParalaxObject = Obj.GetComponent<ParallaxPoolObject>();
                ParalaxObject.Init();

                if (!CurrentParallaxCheck.ContainsKey(Paralax.ParalaxPoolID))
                {
                    CurrentParallaxCheck.Add(Paralax.ParalaxPoolID, ParalaxObject);
                }

                // Keeps the object with the largest transform x; since positions rise as the walk
                // goes on, each new spawn takes over.
                if (CurrentParallaxCheck[Paralax.ParalaxPoolID].transform.position.x < NewGeneratePos.x)
                {
                    CurrentParallaxCheck[Paralax.ParalaxPoolID] = ParalaxObject;                    
                }
                CurrentPos.x = CurrentPos.x + RandomSkip;

                Obj.transform.parent = CurrentParentsInZ[ParentName].transform;
            }
        }

        // Runs after all parents are registered, so ParallaxLogic sees the full set.
        ParallaxLogic.Instance.SetParallaxing();
    }

    /// <summary>
    /// Keeps the existing objects and parents and resets only the tracking; new parents are made
    /// only for Z depths not seen before. Each layer gets one object past the forward spawn point,
    /// and an empty nextID reuses the current stack's sky.
    /// </summary>
    public void ContinueView(string ID, string nextID)
    {
        CurrentID = ID;

        if (nextID == string.Empty)
        {
            nextID = ID;
        }

        SkyManager.InitCurrentSky(DicParalaxStacks[CurrentID].SkyToSet, DicParalaxStacks[nextID].SkyToSet);

        CurrentParallaxCheck = new Dictionary<string, ParallaxPoolObject>();

        foreach (ParalaxStack Paralax in DicParalaxStacks[CurrentID].ParalaxPool)
        {
            string ParentName = "ParallaxParent_" + Paralax.ZPos.ToString();

            if (!CurrentParentsInZ.ContainsKey(ParentName))
            {
                GameObject ParallaxParent = new GameObject();
                ParallaxParent.transform.position = new Vector3(0f, 0f, Paralax.ZPos);

                ParallaxParent.name = ParentName;
                CurrentParentsInZ.Add(ParentName, ParallaxParent);

                ParallaxLogic.Instance.AddNewParalax(ParallaxParent.transform);
            }


            ObjectPoolData Data = DicPoolsForParalax[Paralax.ParalaxPoolID].ParalaxPool;

            float RandomY = Random.Range(Paralax.MinYPos, Paralax.MaxYPos);
            float RandomSkip = Random.Range(Paralax.MinXPos, Paralax.MaxXPos);

            Vector3 NewGeneratePos = new Vector3(VectorPRefForSpawn.x + RandomSkip, RandomY, Paralax.ZPos);


            PoolableObject Obj = ObjectManager.Spawn(Data.OM_strPoolId, NewGeneratePos, Quaternion.identity, transform);




            ParallaxPoolObject ParalaxObject = Obj.GetComponent<ParallaxPoolObject>();
            ParalaxObject.Init();

            if (!CurrentParallaxCheck.ContainsKey(Paralax.ParalaxPoolID))
            {
                CurrentParallaxCheck.Add(Paralax.ParalaxPoolID, ParalaxObject);
            }

            // The tracking was just reset, so this comparison matters only when layers share a
            // pool ID; the object further right by its point wins.
            if (CurrentParallaxCheck[Paralax.ParalaxPoolID].PointForParallax.transform.position.x < ParalaxObject.PointForParallax.transform.position.x)
            {
                CurrentParallaxCheck[Paralax.ParalaxPoolID] = ParalaxObject;
            }

            Obj.transform.parent = CurrentParentsInZ[ParentName].transform;
        }
    }

    /// <summary>
    /// An empty ID keeps the previous CurrentID for the first sky, and an empty nextID reuses that
    /// stage's sky.
    /// </summary>
    public void InitSkyAt(string ID, string nextID, float currentBlend)
    {
        if (ID != string.Empty)
        {
            CurrentID = ID;
        }

        if (nextID == string.Empty)
        {
            nextID = CurrentID;
        }


        // Both IDs must be keys of DicParalaxStacks; with an empty ID, this relies on a CurrentID
        // set by an earlier call.
        SkyManager.InitSkyAt(DicParalaxStacks[CurrentID].SkyToSet, DicParalaxStacks[nextID].SkyToSet, currentBlend);

    }

    /// <summary>
    /// Objects are despawned before the fill so the pools can reuse them, and the fill runs from
    /// the rear spawn point to the forward one. An empty ID keeps the previous CurrentID.
    /// </summary>
    public void InitFirstView(string ID, string nextID)
    {
        if (ID != string.Empty)
        {
            CurrentID = ID;
        }

        DespawnAll();

        InstantForAll(CurrentID, VectorNRefForSpawn, VectorPRefForSpawn);

        if (nextID == string.Empty)
        {
            nextID = CurrentID;
        }

        SkyManager.InitCurrentSky(DicParalaxStacks[CurrentID].SkyToSet, DicParalaxStacks[nextID].SkyToSet);
    }

}

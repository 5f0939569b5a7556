using UnityEngine;

public class ParallaxPoolObject : PoolableObject
{
    public Transform PointForParallax;

    public bool CheckPos;

    public override void OnSpawn(bool isFirstTime)
    {
        CheckPos = true;
    }

    public override void OnDespawn()
    {
        CheckPos = false;
    }

    void Start ()
    {
        Init();

    }

    /// <summary>
    /// An inspector-assigned point is kept; otherwise the rightmost child is found, since it leaves
    /// the screen last.
    /// </summary>
    public void Init()
    {
        if (transform.childCount == 0) return;
        if (PointForParallax != null) return;
        PointForParallax = transform.GetChild(0);

        foreach (Transform child in transform)
        {
            // CON ESTO GUARDAMOS EL PUNTO MAS A LA DERECHA, QUE SERA EL QUE TENGAMOS QUE CHECKEAR PARA SABER SI ESTA FUERA DE LOS LIMITES. 
            if (PointForParallax.position.x < child.position.x)
            {
                PointForParallax = child;
            }
        }


    }

    private void Update()
    {
        // Only checks between OnSpawn and OnDespawn, so Despawn fires once per spawn.
        if (CheckPos == false) return;
        if (PointForParallax != null)
        {
            // Despawns once even the rightmost child lies left of the spawn reference x.
            if (Singleton<TilingParallxing>.Instance.VectorNRefForSpawn.x > PointForParallax.position.x)
            {
                ObjectManager.Despawn(this);
            }
        }


    }


}

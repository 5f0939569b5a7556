using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ParalaxSpecificPool
{
    public string ID;
    public ObjectPoolData ParalaxPool;
}

/// <summary>
/// One layer entry: depth, spawn X/Y ranges and the pool id it is spawned from.
/// </summary>
[System.Serializable]
public class ParalaxStack
{
    public float ZPos;
    //CADA ITEM AQUI CONTENDRA LOS DATOS DE LA POSICION Y POOL DE DONDE VENDRA
    public float MinYPos;
    public float MaxYPos;
    public float MinXPos;
    public float MaxXPos;
    public string ParalaxPoolID;
}

[System.Serializable]
public class ParalaxWorld
{
    public string ID;
    public Sprite SkyToSet;
    public List<ParalaxStack> ParalaxPool;


}

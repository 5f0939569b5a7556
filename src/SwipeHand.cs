/*
 * Spawns a copy of a prefab at a marker as a child of this object and can later destroy it; only
 * the latest copy is tracked.
 */
using UnityEngine;
public class SwipeHand : MonoBehaviour
{
    public GameObject thing;
    public Transform thingPlace;
    private GameObject thingInstance;

    public void CreateThing()
    {
        thingInstance = (GameObject)Instantiate(thing, thingPlace.position, Quaternion.identity);
        thingInstance.transform.parent = transform;
    }

    public void DestroyThing()
    {
        Destroy(thingInstance);
    }
}

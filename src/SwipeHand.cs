using UnityEngine;
public class SwipeHand : MonoBehaviour
{
    public GameObject thing;
    public Transform thingPlace;
    private GameObject thise;

    public void CreateThing()
    {
        // Only the latest instance is tracked, so DestroyThing removes just that one.
        thise = (GameObject)Instantiate(thing, thingPlace.position, Quaternion.identity);
        thise.transform.parent = transform;
    }

    public void DestroyThing()
    {
        Destroy(thise);
    }
}

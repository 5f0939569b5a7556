/*
 * Removes an object once it falls a set distance behind the main camera along x, returning it to
 * its pool if it has one and destroying it otherwise.
 */
using UnityEngine;

public class RCGRemoveAfterDistance : MonoBehaviour
{
    public PoolObjectSimple MyPoolObj;
    public float distance = 20;
    internal Transform thisTransform;
    internal Transform cameraObject;

    void Start()
    {
        MyPoolObj = GetComponent<PoolObjectSimple>();
        thisTransform = transform;
        cameraObject = GameObject.FindGameObjectWithTag("MainCamera").transform;
    }

    void Update()
    {
        // Example: with the camera at x 30 and distance 20, the object is removed once its x drops
        // below 10.
        if (thisTransform.position.x < (cameraObject.position.x - distance))
        {
            if (MyPoolObj != null)
            {
                ObjectManager.Despawn(MyPoolObj);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}

/*
 * Counts removeAfter down by frame time and, once it reaches zero, despawns the object to its pool
 * or destroys it when it has none.
 */
using UnityEngine;

namespace RoadCrossing
{
    public class RCGRemoveAfter : MonoBehaviour
    {
        public PoolObjectSimple MyPoolObj;
        public float removeAfter = 1;

        // Use this for initialization
        void Start()
        {
            MyPoolObj = GetComponent<PoolObjectSimple>();
        }

        // Update is called once per frame
        void Update()
        {
            // Example: with 1 second at 60 frames per second, removal happens on roughly the
            // sixtieth frame.
            removeAfter -= Time.deltaTime;
            if (removeAfter <= 0)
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
}

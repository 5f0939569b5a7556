/*
 * Scales the object's box collider, 3D or 2D, by Multiplier once in Awake.
 */
using UnityEngine;

public class ResizeColl : MonoBehaviour
{
		public float Multiplier = 1.2f;

		// Use this for initialization
		void Awake ()
		{
				BoxCollider resize = GetComponent<BoxCollider> ();
				if (resize != null) {
						// Example: a size of (1, 2, 1) with 1.2 becomes (1.2, 2.4, 1.2).
						Vector3 newSize = resize.size * Multiplier;
						resize.size = newSize;
				}
				BoxCollider2D resize2d = GetComponent<BoxCollider2D> ();
				if (resize2d != null) {
						Vector3 newSize = resize2d.size * Multiplier;
						resize2d.size = newSize;
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}

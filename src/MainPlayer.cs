using UnityEngine;

/// <summary>
/// Has no behaviour; it only gives the player object a component of this type.
/// </summary>
public class MainPlayer : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}

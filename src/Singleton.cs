using UnityEngine;

/// <summary>
/// One scene object of type T, reached through Instance. The instance is looked up in the scene on
/// first use and again once the cached one is destroyed, for example after a level load.
/// </summary>
public class Singleton<T> : CachedMonoBehaviour where T : MonoBehaviour
{
	private static T SI_Instance;
	public static T Instance
	{
		get
		{
			if(SI_Instance == null)
			{
				SI_Instance = (T)FindObjectOfType(typeof(T));
			}
			return SI_Instance;
		}
	}
}

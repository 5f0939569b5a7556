using UnityEngine;
using System;

/// <summary>
/// Clase interna que se comunica con el plugin Vungle
/// </summary>
public class VungleFuncs : MonoBehaviour {

	/// <summary>
	/// Both callbacks default to null, so callers may pass neither.
	/// </summary>
	public void PlayVideo(Action AddViewed = null,Action AddNotViewd = null) {

	}

}

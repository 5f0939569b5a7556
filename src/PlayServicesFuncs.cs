using UnityEngine;

/// <summary>
/// Clase interna que guarda la configuracion de Play Services
/// </summary>
public class PlayServicesFuncs : MonoBehaviour {

	public GPGToastPlacement AchivementsPlace = GPGToastPlacement.BOTTOM_CENTER;
	public int AchivementsOffset;

	/// <summary>
	/// Keeps where achievement toasts appear and how far from the edge.
	/// </summary>
	public void SetAchivementsPlace(GPGToastPlacement placement, int offset) {
		AchivementsPlace = placement;
		AchivementsOffset = offset;
		if(Singleton<GameServicesManager>.Instance.PlayServicesDebug) {
			Debug.Log("Achievements at " + placement + ", offset " + offset);
		}
	}
}

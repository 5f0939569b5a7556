/*
 * Colors for a character thumbnail by availability; a click passes the thumbnail's name to
 * CharSelection.SendAccion.
 */
using UnityEngine;

public class UIScrollSprite : MonoBehaviour
{
		public Color AvailableColor = Color.white;
		public Color NotAvailableColor = Color.grey;

		public void OnClick ()
		{
				Singleton<GUIManager>.Instance.CharSelector.SendAccion (name);
		}
}

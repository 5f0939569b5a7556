/*
 * Inspector data for one character: thumbnail, name key, price and ownership flags.
 */
using UnityEngine;

public class InternalChar : MonoBehaviour
{
		public Sprite Thumb;
		public string NameToSet;
		public int Price = 100;
		public bool IsGift;
		public bool FirstChar, HaveIt;
		public Vector3
				InitPos = Vector3.zero;
		public Vector3 InitSize = Vector3.one;
}

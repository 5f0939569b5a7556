/*
 * Serializable data for a selectable character, with its price and gift flag; isAvailable is true
 * for any nonzero checkAv.
 */
using UnityEngine;

[System.Serializable]
public class CustomChar
{
	public GameObject	RefObject;
	public Sprite 		RefSprite;
	public string		ID;
	public string		Name;
	public int			checkAv;
	public int			Price;
	public bool			isGift;
	public Vector3 		InitSize;

	public CustomChar()
	{
	}

	public bool	isAvailable
	{
		get
		{
			if (checkAv == 0)
				return false;
			else
				return true;
		}
	}
}

/*
 * Maps one button click to a single game action picked by MyType in the inspector. For Mission,
 * the GameObject's own name is the mission index, so the name must parse as an integer or
 * int.Parse throws FormatException. Other values of MyType do nothing.
 */
using UnityEngine;

public class CustomButtons : MonoBehaviour
{
		public TypeOfCustomButton MyType;
		public int IndexForMission;

		public void Click ()
		{
				switch (MyType) {
				case TypeOfCustomButton.RateUs: 
						Singleton<ConstantMessages>.Instance.SetRateUsMessage ();
						break;
				case TypeOfCustomButton.Watch:
						Singleton<ConstantMessages>.Instance.WatchVideo ();
						break;
				case TypeOfCustomButton.Mission:
						Singleton<ConstantMessages>.Instance.DidMission (int.Parse (name));
						break;
				case TypeOfCustomButton.Gift:
						Singleton<ConstantMessages>.Instance.SetGift ();
						break;
				case TypeOfCustomButton.Char:
						Singleton<GameManager>.Instance.InitAllChar ();
						break;
				default:
						break;
				}
		}
}

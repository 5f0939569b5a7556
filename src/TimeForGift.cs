/*
 * Settings for one timed coin gift; GiveCoins draws a random coin count for it.
 */
using UnityEngine;

[System.Serializable]
public class TimeForGift
{
		public string IDOfTimer;

		public float TimeToStart;
		public float TimeToStop;
		public float FirstGiftTime;
		public float MultiplierForTime;
		public int CoinsToMultiplie;
		public int MinCoins;
		public int MaxCoins;

		public int GiveCoins ()
		{
				// The integer Random.Range leaves out MaxCoins. Example: Min 1, Max 5 and
				// multiplier 10 give 10 to 40.
				int coinsgive = Random.Range (MinCoins, MaxCoins);
				coinsgive *= CoinsToMultiplie;
				return coinsgive;
		}
}

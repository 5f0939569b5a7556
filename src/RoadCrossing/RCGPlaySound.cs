/*
 * Plays one clip from audioList through the AudioSource on the object tagged audioSourceTag,
 * either at Start or by index.
 */
using UnityEngine;
namespace RoadCrossing
{
	public class RCGPlaySound : MonoBehaviour {
		public AudioClip[] audioList;
		public string audioSourceTag = "GameController";
		public bool playOnStart = true;
		
		void Start () {
			if (playOnStart) {
				PlaySound();
			}
		}
		
		// play any sound at random from the list
		void PlaySound () {
			// Nothing plays when the tag or list is empty or GetAud is not 1. The int Range picks
			// 0 to Length-1.
			if (audioSourceTag != string.Empty && audioList.Length > 0 && Singleton<ConstantMessages>.Instance.GetAud() == 1) GameObject.FindGameObjectWithTag(audioSourceTag).GetComponent<AudioSource>().PlayOneShot(audioList[Random.Range(0, audioList.Length)]);
		}
		
		
		// play a sound via message
		void PlaySound (int soundIndex) {
			// soundIndex must be below audioList.Length.
			if (audioSourceTag != string.Empty && audioList.Length > 0 && Singleton<ConstantMessages>.Instance.GetAud() == 1) GameObject.FindGameObjectWithTag(audioSourceTag).GetComponent<AudioSource>().PlayOneShot(audioList[soundIndex]);
		}
	}

}

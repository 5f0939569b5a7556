/*
 * Keeps the active localization language in step with a value saved in PlayerPrefs under
 * "CurrentLanguage". Awake restores the saved language, or stores the first known language if none
 * is saved. NextLanguage then steps through the known languages and wraps around, saving each
 * choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeLanguage : MonoBehaviour
{
		string CurrentLanguage;
		List<string> AllKeys = new List<string>();

		void Awake ()
		{
				// The list is copied, so later changes to Localization.knownLanguages are not seen
				// here; with no languages, every method leaves the language untouched.
				AllKeys = new List<string> (Localization.knownLanguages);
				if (AllKeys == null || AllKeys.Count == 0) {
						return;
				}
				if (PlayerPrefs.HasKey ("CurrentLanguage")) {
						CurrentLanguage = PlayerPrefs.GetString ("CurrentLanguage");
				} else {
						CurrentLanguage = AllKeys [0];
						PlayerPrefs.SetString ("CurrentLanguage", CurrentLanguage);
				}
				PlayerPrefs.Save ();
				Localization.language = CurrentLanguage;
		}

		public void NextLanguage ()
		{
				if (AllKeys == null || AllKeys.Count == 0) {
						return;
				}
				// A saved name that is not in the list gives IndexOf -1, so indexNext is 0 and the
				// cycle restarts at the first language.
				int indexOf = AllKeys.IndexOf (CurrentLanguage);
				int indexNext = indexOf + 1;
				// Wrap example: with 3 languages and the last one current, indexNext is 3, so the
				// else branch picks index 0.
				if (indexNext < AllKeys.Count) {
						CurrentLanguage = AllKeys [indexNext];
						PlayerPrefs.SetString ("CurrentLanguage", CurrentLanguage);
						PlayerPrefs.Save ();
				} else {
						CurrentLanguage = AllKeys [0];
						PlayerPrefs.SetString ("CurrentLanguage", CurrentLanguage);
						PlayerPrefs.Save ();
				}
				Localization.language = CurrentLanguage;
		}

		public void RefreshLanguage ()
		{
				Localization.LoadAndSelect (CurrentLanguage);
		}

}

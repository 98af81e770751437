/*
 * Opens the cat selection window and, while the HOME_PARTY_2 tutorial is enabled, marks it as
 * shown and displays it over the window.
 */
using UnityEngine;

public class ButtonCat : ButtonBase
{
		public GameObject catSelectPrefab;
		
		public GameObject tutorialPrefab;

		protected override void exec ()
		{
				UtilSound.playVolumeSE (SEConst.SE_OPEN_WINDOW);
				Instantiate (catSelectPrefab);

				if (Tutorial.getEnable (TutorialState.HOME_PARTY_2)) {
						//該当のステートのチュートリアルを２度出さないようにする
						PlayerPrefs.SetInt (Tutorial.getPlayerPrefsString (TutorialState.HOME_PARTY_2), 1);
						// The mark is saved before the tutorial appears, so it persists even if
						// the app stops partway through it.
						PlayerPrefs.Save ();
			
						Tutorial.Instantiate (tutorialPrefab, TutorialState.HOME_PARTY_2,
								 delegate() {
							},
								TutorialCtrlState.TUTORIAL_SHOT, null);
				}
		}
}

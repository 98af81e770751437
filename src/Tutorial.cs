/*
 * One-shot tutorial overlay. Instantiate shows the prefab as "Tutorial" until the player taps it
 * (or swipes, for TUTORIAL_SWIPE), then stores the step's done flag (1) in PlayerPrefs, destroys the
 * overlay and calls onEnd. TUTORIAL_SHOT_NO_OTHER keeps Util's hit tests off for everything else
 * while it shows; onStart, when given, runs as the overlay appears.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	private const string PLAYER_PREFS_KEY = "tutorial_";

	public static bool viewingFlg = false;
	public static TutorialState tutorialSts = TutorialState.NONE;

	private TutorialState state;
	private TutorialCtrlState ctrlState;
	private VoidCallback endCallback;
	private int startFrame;
	private bool touched = false;

	public static GameObject Instantiate(GameObject prefab, TutorialState st, VoidCallback onEnd, TutorialCtrlState ctrl = TutorialCtrlState.TUTORIAL_SHOT, VoidCallback onStart = null){
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.name = "Tutorial";
		Tutorial self = obj.GetComponent<Tutorial>();
		if (self == null) {
			self = obj.AddComponent<Tutorial>();
		}
		self.state = st;
		self.ctrlState = ctrl;
		self.endCallback = onEnd;
		self.startFrame = Time.frameCount;

		viewingFlg = true;
		tutorialSts = st;
		if (ctrl == TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER) {
			Util.setHitEnable(false);
		}
		if (onStart != null) {
			onStart();
		}
		return obj;
	}

	// PlayerPrefs key of the step's done flag.
	public static string getPlayerPrefsString(TutorialState st){
		return PLAYER_PREFS_KEY + st;
	}

	public static string getOpeningBattlePlayerPrefs(){
		return PLAYER_PREFS_KEY + "OPENING_BATTLE";
	}

	// Done already.
	public static bool getState(TutorialState st){
		return PlayerPrefs.GetInt(getPlayerPrefsString(st), 0) == (int)TutorialState.DONE_TUTORIAL;
	}

	// Still to be shown.
	public static bool getEnable(TutorialState st){
		return !getState(st);
	}

	private void Update(){
		if (Time.frameCount == startFrame) {
			return;
		}
		// Only a touch that begins while the overlay shows counts.
		if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began) {
			touched = true;
		}

		bool noOther = ctrlState == TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER;
		bool status = !noOther && Util.hitEnable;
		Util.setHitEnable(true);
		bool hit = touched && (ctrlState == TutorialCtrlState.TUTORIAL_SWIPE ? Util.swipeTest() : Util.shotTest());
		Util.setHitEnable(status);

		if (hit) {
			PlayerPrefs.SetInt(getPlayerPrefsString(state), (int)TutorialState.DONE_TUTORIAL);
			PlayerPrefs.Save();
			viewingFlg = false;
			tutorialSts = TutorialState.NONE;
			Destroy(gameObject);
			if (endCallback != null) {
				endCallback();
			}
		}
	}

	private void OnDestroy(){
		// Input comes back once the overlay is gone (after the frame of its closing tap).
		if (ctrlState == TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER) {
			Util.setHitEnable(true);
		}
		// Gone without a tap (scene change).
		if (tutorialSts == state) {
			viewingFlg = false;
			tutorialSts = TutorialState.NONE;
		}
	}
}

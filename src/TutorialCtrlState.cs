/*
 * Which touches a tutorial overlay lets through.
 */
public enum TutorialCtrlState
{
	TUTORIAL_SHOT,
	TUTORIAL_SHOT_NO_OTHER,
	TUTORIAL_SWIPE,
}

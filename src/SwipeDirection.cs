/*
 * Result of Util.swipeDirectionalTest; values above SWIPE_NULL are swipes.
 */
public enum SwipeDirection
{
	SWIPE_NONE,
	SWIPE_NULL,
	SWIPE_OTHER,
	SWIPE_LEFT,
	SWIPE_RIGHT,
	SWIPE_UP,
	SWIPE_DOWN,
}

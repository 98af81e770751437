/*
 * Results of Util.tapTest: a touch held on the collider, and a release.
 */
public class TouchConst
{
	public const int TOUCH_DOWN = 1;
	public const int TOUCH_UP = 2;
}

/*
 * Home button that calls homeInit on the HomeData instance when tapped, growing to 1.1 while
 * pressed and shrinking back to 1 when released; storyButton's Update runs the timing.
 */
using UnityEngine;


public class homeButton : storyButton
{
	protected override void Start()
	{
		base.Start();
		CB_ACTION = (GameObject obj) =>
		{
			LoadDataBase<HomeData>.Instance.homeInit();

		};

		CB_STAT_CHANGE_ON = (GameObject gameObject) =>
		{
			iTween.ScaleTo(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
		};

		CB_STAT_CHANGE_OFF = (GameObject gameObject) =>
		{
			iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), 0.2f);
		};
	}
}

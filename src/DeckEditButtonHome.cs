/*
 * Grows to 1.1 scale over 0.2 seconds while hit and shrinks back afterwards. Its action runs
 * HomeData's homeInit, and Start forces it shown and touchable.
 */
using UnityEngine;

public class DeckEditButtonHome : DeckEditButton
{
	protected override void Start()
	{
		base.Start();
		this.CB_STAT_CHANGE_ON = delegate(GameObject obj)
		{
			iTween.ScaleTo(obj, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
		};
		this.CB_STAT_CHANGE_OFF = delegate(GameObject obj)
		{
			iTween.ScaleTo(obj, Vector3.one, 0.2f);
		};
		this.CB_ACTION = delegate(GameObject obj)
		{
			LoadDataBase<HomeData>.Instance.homeInit();
		};
		this.SHOW = true;
		this.TOUCH_ENABLE = true;
	}
}

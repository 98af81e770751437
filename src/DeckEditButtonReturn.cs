/*
 * Same hover scaling and forced visibility as the home button, but CB_ACTION stays unset for its
 * owner to assign.
 */
using UnityEngine;

public class DeckEditButtonReturn : DeckEditButton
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
		this.SHOW = true;
		this.TOUCH_ENABLE = true;
	}
}

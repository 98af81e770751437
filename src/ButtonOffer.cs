/*
 * Shows this button only when NoahManager reports the offer flag, and opens the offer with a click
 * sound on press.
 */
using UnityEngine;

public class ButtonOffer : ButtonBase
{
	public bool IsShow
	{
		// Visibility changes only while the offer flag is set; otherwise the value is ignored.
		set
		{
			if(NoahManager.Instance.GetOfferFlag()){
				this.gameObject.SetActive (value);
			}
		}
	}
	protected override void Awake()
	{
		base.Awake ();
		this.gameObject.SetActive(NoahManager.Instance.GetOfferFlag());
	}

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		Debug.Log("nyanko_noah : NoahManager.Instance.OpenOffer()");
		NoahManager.Instance.OpenOffer ();
	}
}

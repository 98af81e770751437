/*
 * Separates short taps from long presses. A press held for HOLD_TIME seconds fires CB_HOLD_ACTION;
 * otherwise CB_ACTION runs as in the base class.
 */
using System;
using UnityEngine;

public class DeckEditCatPosButton : DeckEditButton
{
	private const float HOLD_TIME = 1f;

	public int order;

	private float holdTime;

	public Action<GameObject> CB_HOLD_ACTION
	{
		get;
		set;
	}

	protected override void Update()
	{
		bool flag = Util.shotTest(Camera.main, base.gameObject.collider, 0);
		bool flag2 = flag;
		if (flag2)
		{
			if (!this._touch && this.CB_STAT_CHANGE_ON != null)
			{
				this.CB_STAT_CHANGE_ON(base.gameObject);
			}
		}
		else if (this._touch && this.CB_STAT_CHANGE_OFF != null)
		{
			this.CB_STAT_CHANGE_OFF(base.gameObject);
		}
		int num = Util.tapTest(Camera.main, base.gameObject.collider, false, 0, false);
		if (num == 1)
		{
			// Held time grows only while tapTest returns 1 and drops to 0 otherwise. At 60 frames
			// per second, about 60 frames reach 1 second.
			this.holdTime += Time.deltaTime;
		}
		else
		{
			this.holdTime = 0f;
		}
		bool flag3 = Util.shotTest(Camera.main, base.gameObject.collider, 0);
		if (flag3 && !LoadAssetBundle.lockFlg && this.holdTime < 1f)
		{
			this.holdTime = 0f;
			if (this.CB_ACTION != null)
			{
				Debug.Log(this.SE_NAME);
				UtilSound.playVolumeSE(this.SE_NAME);
				this.CB_ACTION(base.gameObject);
			}
		}
		else if (this.holdTime >= 1f)
		{
			// Resetting here means a press kept down fires the hold action again after each
			// further second.
			this.holdTime = 0f;
			if (this.CB_HOLD_ACTION != null)
			{
				Debug.Log(this.SE_NAME);
				UtilSound.playVolumeSE(this.SE_NAME);
				this.CB_HOLD_ACTION(base.gameObject);
			}
		}
		this._touch = flag2;
	}
}

/*
 * Home button that grows to 1.1 while touched, shrinks back on release, and returns home on press
 * unless a tutorial is being viewed.
 */
using UnityEngine;

public class ShopButtonHome : ShopButton
{
	public ShopButtonHome() : base()
	{
	}
	
	protected override void Start()
	{
		base.Start();

		this.CB_STAT_CHANGE_ON = (obj) =>
		{
			iTween.ScaleTo(obj, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
		};
		
		this.CB_STAT_CHANGE_OFF = (obj) =>
		{
			iTween.ScaleTo(obj, Vector3.one, 0.2f);
		};
		
		this.CB_ACTION = (obj) =>
		{
			if(!Tutorial.viewingFlg){
				LoadDataBase<HomeData>.Instance.homeInit();
			}
		};
		
		this.SHOW = true;
		this.TOUCH_ENABLE = true;
	}
}

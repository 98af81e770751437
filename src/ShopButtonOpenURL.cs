/*
 * Button that opens a link chosen by mode, and scales up while touched.
 */
using UnityEngine;

public class ShopButtonOpenURL : ShopButton
{
	public int mode = 0;
	private string url;

	protected override void Start()
	{
		base.Start();

		// モードによってURLを決定
		switch( this.mode ){

		// サポーターズクラブ
		case 1:
			url = Environment.SCTL_URL;
			break;

		// 使用上の注意
		case 2:
			url = Environment.USAGENOTES_URL;

			break;
		}

		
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
			Application.OpenURL(url);
		};
		
		this.SHOW = true;
		this.TOUCH_ENABLE = true;
	}
}

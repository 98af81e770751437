/*
 * Opens one ShopItemDetailWindow for the stored shop item, and reacts only to touches that land
 * inside the enclosing scroll window.
 */
using UnityEngine;

public class ButtonShopItemDetailWindowOpen : ButtonBase
{
	public GameObject openPrefab;

	private ShopDB.DATA_SHOP itemData;
	private bool isWindow;
	private ScrollGameObjectWindow compoWindow = null;

	protected override void exec()
	{
		// isWindow blocks a second window until the open one's onDestroy callback clears it.
		if (! isWindow) {
			isWindow = true;
			UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
			GameObject obj = Instantiate (openPrefab) as GameObject;
			ShopItemDetailWindow script = obj.GetComponent<ShopItemDetailWindow> ();
			script.SetDetailInfo (itemData);
			script.onDestroy = () => {
				isWindow = false;
			};
		}
	}

	protected override void Update()
	{
		// The ScrollGameObjectWindow is looked up once on the grandparent, so the button must sit
		// two levels below it.
		if(compoWindow==null)
		{
			GameObject parent1 = gameObject.transform.parent.gameObject;
			GameObject parent2 = parent1.transform.parent.gameObject;
			compoWindow = parent2.GetComponent<ScrollGameObjectWindow>();
		}
		
		Vector3 hitPos = Util.hitPos * 360f;
		if(compoWindow.IsInsideWindow(hitPos))
		{
			base.Update ();
		}
	}

	public void SetDetailInfo(ShopDB.DATA_SHOP itemData)
	{
		this.itemData = itemData;
	}
}

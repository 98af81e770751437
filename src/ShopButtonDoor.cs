/*
 * Door button that shows the sprite of the mode not currently active. init must run after Awake,
 * because Awake resets SE_NAME and init sets the room-move sound.
 */
using UnityEngine;

public class ShopButtonDoor : ShopButton
{
	public ShopButtonDoor() : base()
	{
	}
	
	public void init()
	{
		GameObject objShop = this.transform.FindChild("SpriteShop").gameObject;
		GameObject objExchange = this.transform.FindChild("SpriteExchange").gameObject;

		objShop.SetActive(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Exchange);
		objExchange.SetActive(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop);

		SE_NAME = SEConst.SE_ROOM_MOVE;
	}
}

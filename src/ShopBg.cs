/*
 * Shows the shop or exchange background to match the stored shop scene mode; any other mode hides
 * both.
 */
using UnityEngine;

public class ShopBg : MonoBehaviour
{
	public void init()
	{
		ShopMain.Mode mode = LoadDataBase<ShopData>.Instance.shopSceneMode;

		this.transform.FindChild("SpriteShopBg").gameObject.SetActive(mode == ShopMain.Mode.Shop);
		this.transform.FindChild("SpriteExchangeBg").gameObject.SetActive(mode == ShopMain.Mode.Exchange);
	}
}

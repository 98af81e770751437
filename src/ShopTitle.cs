/*
 * Activates the ShopMode or ExchangeMode title child to match ShopData's current mode.
 */
using UnityEngine;

/// <summary>
/// 画面上部のタイトル表示
/// </summary>
public class ShopTitle : MonoBehaviour
{
	public void init()
	{
		GameObject objShopMode		= transform.FindChild("ShopMode").gameObject;
		GameObject objExchangeMode	= transform.FindChild("ExchangeMode").gameObject;

		objShopMode.SetActive(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop);
		objExchangeMode.SetActive(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Exchange);
	}
}

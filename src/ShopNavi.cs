/*
 * Activates the SpriteShopNavi child in Shop mode and SpriteExchangeNavi in Exchange mode, reading
 * the mode from ShopData on each init call.
 */
using UnityEngine;

public class ShopNavi : MonoBehaviour
{
	/// <summary>
	/// 初期化
	/// </summary>
	public void init()
	{
		ShopMain.Mode mode			= LoadDataBase<ShopData>.Instance.shopSceneMode;
		GameObject	objShopWindow	= transform.FindChild("SpriteShopNavi").gameObject;
		objShopWindow.SetActive(mode == ShopMain.Mode.Shop);
		
		GameObject	objExchangeWindow	= transform.FindChild("SpriteExchangeNavi").gameObject;
		objExchangeWindow.SetActive(mode == ShopMain.Mode.Exchange);
	}
}

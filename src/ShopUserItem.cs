/*
 * Shows the player's currency and item counts for the current shop mode. Awake moves the window
 * under Panel, keeping its local scale and position. init, which ShopMain calls at setup, after a
 * mode toggle and after a purchase or exchange, activates the ShopMode or ExchangeMode child and
 * writes counts read from ShopData into its labels.
 */
using UnityEngine;

/// <summary>
/// 所持アイテムのネコの鈴の表示等を行うウィンドウ
/// </summary>
public class ShopUserItem : MonoBehaviour
{
	void Awake()
	{
		Vector3	selfScale			= gameObject.transform.localScale;
		Vector3	selfPosition		= gameObject.transform.localPosition;
		gameObject.transform.parent	= GameObject.Find("Panel").gameObject.transform;
		gameObject.transform.localScale		= selfScale;
		gameObject.transform.localPosition	= selfPosition;
	}
	
	/// <summary>
	/// 表示初期化
	/// </summary>
	public void init()
	{
		GameObject objShopMode				= transform.FindChild("ShopMode").gameObject;
		GameObject	objExchangeMode			= transform.FindChild("ExchangeMode").gameObject;
		
		objShopMode.SetActive(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Shop);
		objExchangeMode.SetActive(LoadDataBase<ShopData>.Instance.shopSceneMode == ShopMain.Mode.Exchange);
		
		// The fish count appears in both panels, while bells and gold bells exist only in the
		// Exchange panel.
		UILabel	compoFishShopMode		= objShopMode.transform.FindChild("fish").gameObject.GetComponent<UILabel>();
		UILabel	compoFishExchangeMode	= objExchangeMode.transform.FindChild("fish").gameObject.GetComponent<UILabel>();
		UILabel	compoBell				= objExchangeMode.transform.FindChild("bell").gameObject.GetComponent<UILabel>();
		UILabel	compoGoldBell			= objExchangeMode.transform.FindChild("goldbell").gameObject.GetComponent<UILabel>();

		// Both fish labels are written whichever panel is active, so every label already holds the
		// current count when the other panel is shown.
		compoFishShopMode.text			= LoadDataBase<ShopData>.Instance.dbUserDataFish.ToString();
		compoFishExchangeMode.text		= LoadDataBase<ShopData>.Instance.dbUserDataFish.ToString();
		compoBell.text					= LoadDataBase<ShopData>.Instance.dbUserDataBell.ToString();
		compoGoldBell.text				= LoadDataBase<ShopData>.Instance.dbUserDataBellGold.ToString();
		
		// The counts named katuobusi, koukyuKatuobushi and saiKoukyuKatuobushi are shown only in
		// the Exchange panel.
		UILabel	compKatuobusi			= objExchangeMode.transform.FindChild("katuobusi").gameObject.GetComponent<UILabel>();
		UILabel	compKoukyuKatuobushi	= objExchangeMode.transform.FindChild("koukyuKatuobushi").gameObject.GetComponent<UILabel>();
		UILabel	compSaiKoukyuKatuobushi	= objExchangeMode.transform.FindChild("saiKoukyuKatuobushi").gameObject.GetComponent<UILabel>();

		compKatuobusi.text				= LoadDataBase<ShopData>.Instance.dbUserItemKatuobushi.ToString();
		compKoukyuKatuobushi.text		= LoadDataBase<ShopData>.Instance.dbUserItemKoukyuKatuobushi.ToString();
		compSaiKoukyuKatuobushi.text	= LoadDataBase<ShopData>.Instance.dbUserItemSaiKoukyuKatuobushi.ToString();
	}
}

/*
 * Builds one shop list row from a DATA_SHOP record: the static Instantiate clones a prefab, takes
 * its ShopItem component and calls InitItem, which stores the record in DataShopItem and fills the
 * labels, sprite, currency icons and buttons it finds by path under the row. The payment type
 * decides most of the layout: cash (Money) rows show the price caption and the ShopMode button,
 * while the other types show the ExchangeMode button and the bell, gold bell or fish icon.
 * GetPriceText adds a unit suffix chosen by the same payment type.
 */
using UnityEngine;

using ShopDB;

public class ShopItem : scrollButton
{	
	public GameObject otokuIcon;

	public ShopDB.DATA_SHOP DataShopItem
	{
		get;
		set;
	}
	
	/// <summary>
	/// The prefab must carry a ShopItem component and every child path InitItem looks up, otherwise
	/// GetComponent or FindChild yields null and InitItem throws.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, ShopDB.DATA_SHOP itemData)
	{
		GameObject item = Instantiate(prefab) as GameObject;
		ShopItem shopItem = item.GetComponent<ShopItem>();
		
		shopItem.InitItem(itemData);
		
		return item;
	}
	
	private void InitItem(ShopDB.DATA_SHOP itemData)
	{		
		DataShopItem = itemData;
		
		bool cash = itemData.payment_type == (int)ShopMain.PaymentType.Money;
		bool exchange = !cash;

		UILabel		objLabelItem = transform.FindChild("LabelItem").gameObject.GetComponent<UILabel>();
		GameObject	objLabelPrice = transform.FindChild("LabelPrice").gameObject;
		UILabel		compLabelPrice = objLabelPrice.GetComponent<UILabel>();
		GameObject	objLabelKakaku = transform.FindChild("LabelKakaku").gameObject;
		UI2DSprite	compSpriteItem = transform.FindChild("SpriteItem").gameObject.GetComponent<UI2DSprite>();
		ButtonShopItemDetailWindowOpen compButtonShopItemDetailWindowOpen = transform.FindChild("SpriteItem").gameObject.GetComponent<ButtonShopItemDetailWindowOpen>();

		GameObject 	objSpriteBell = transform.FindChild("sprBell").gameObject;
		GameObject 	objSpriteBellGold = transform.FindChild("sprBellGold").gameObject;
		GameObject 	objSpriteFish = transform.FindChild("sprFish").gameObject;
		GameObject 	objBuyButton = transform.FindChild("Button/ExchangeMode").gameObject;
		GameObject 	objChangeButton = transform.FindChild("Button/ShopMode").gameObject;
	

		// payment_type 1 is Money, so cash prices sit at x = -120 and all other types at -140; y
		// and z are kept from the prefab.
		int offset = itemData.payment_type == 1 ? -120 : -140;
		Vector3 pos = objLabelPrice.transform.localPosition;
		pos = new Vector3(offset, pos.y, pos.z);
		objLabelPrice.transform.localPosition = pos;

		objLabelItem.text = itemData.item_name;
		compLabelPrice.text = GetPriceText(itemData);
		
		objLabelKakaku.SetActive(cash);
		// The sprite is assigned inside the callback given to Util.getRewardSprite, not from a
		// return value.
		Util.getRewardSprite((sp) => {
			compSpriteItem.sprite2D = sp;
		}, itemData.item_type, itemData.item_id, "m");
		
		compButtonShopItemDetailWindowOpen.SetDetailInfo(itemData);
				
		objSpriteBell.SetActive(itemData.payment_type == (int)ShopMain.PaymentType.Bell);
		objSpriteBellGold.SetActive(itemData.payment_type == (int)ShopMain.PaymentType.BellGold);
		objSpriteFish.SetActive(itemData.payment_type == (int)ShopMain.PaymentType.Fish);
				
		objBuyButton.SetActive(exchange);
		objChangeButton.SetActive(cash);

		// The icon is only ever switched on here; for any other value it keeps whatever state the
		// prefab gave it.
		if (itemData.otoku_view == 1)
		{
			otokuIcon.SetActive(true);
		}
	}
	
	private string GetPriceText(ShopDB.DATA_SHOP itemData)
	{
		string priceText = itemData.item_price.ToString();
		
		// Example: price 300 gives "300円" for Money and "300匹" for Fish; Bell, BellGold and any
		// unlisted value fall to the default "個".
		switch((ShopMain.PaymentType)itemData.payment_type)
		{
			case ShopMain.PaymentType.Money:
				priceText += "円";
				break;
			case ShopMain.PaymentType.Fish:
				priceText += "匹";
				break;
			default:
				priceText += "個";
				break;
		}
		
		return priceText;
	}
}

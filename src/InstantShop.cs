/*
 * Opens a shop window whose entries come from the server. It first asks ShopData to load the shop
 * data, then copies each returned entry into a DATA_SHOP and builds the window inside that load's
 * callback. Selecting an entry whose payment_type is 1 runs SceneBase's ItemPurchase coroutine,
 * and its json and signature go to ShopData.BuyItem. When the purchase succeeds, the window closes
 * and the buy callback runs. Both callbacks are kept in fields so that the nested delegates can
 * reach them after OpenShopWindow has returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstantShop : MonoBehaviour {
	ShopDB.DATA_SHOP targetDataShop;

	VoidCallback cancelCallback;
	VoidCallback buyCallback;

	public void OpenShopWindow(GameObject ItemShopWindowPrefab, VoidCallback cancelCallback_, VoidCallback buyCallback_, int priority = 10)
	{
		cancelCallback = cancelCallback_;
		buyCallback = buyCallback_;

		// The list is filled inside the load callback. If the server sent no DataShop, it stays
		// empty and the window is built with no entries.
		List<ShopDB.DATA_SHOP> dbDataShop = new List<ShopDB.DATA_SHOP>();

		GameObject objItemShopWindow = Instantiate(ItemShopWindowPrefab) as GameObject;
		ShopItemWindow compoItemShopWindow = objItemShopWindow.GetComponent<ShopItemWindow>();
		// The window stays inactive until Init and the layout calls have run in the load callback,
		// and it is activated at the end of that callback.
		objItemShopWindow.SetActive(false);
		ShopData.Instance.shopInit(ShopMain.Mode.Shop, delegate() {
			if (ShopData.Instance.dbDataShop != null)
			{
				foreach (var item in ShopData.Instance.dbDataShop) {
					dbDataShop.Add(new ShopDB.DATA_SHOP(item));
				}
			}


			compoItemShopWindow.Init(dbDataShop, ShopData.Instance.shopSceneMode, delegate(GameObject obj) {

				// The buttons stay disabled during the purchase so that a second selection cannot
				// start another one. They are enabled again on success or when the coroutine's
				// failure delegate runs.
				compoItemShopWindow.SetBunttonEnable(false);
				// The clicked object is a child of the scroll entry, and that parent holds the
				// ShopItem with the entry's data.
				GameObject scrollItemObject = obj.transform.parent.gameObject;
				ShopItem scrollItem = scrollItemObject.GetComponent<ShopItem>();

				// The entry is stored in a field so that the later BuyItem and completion
				// delegates use the entry that was clicked.
				targetDataShop = scrollItem.DataShopItem;

				if (targetDataShop.payment_type == 1){	// 課金

					SceneBase objBase = FindObjectOfType<SceneBase>();
					objBase.registShop();
					StartCoroutine(objBase.ItemPurchase(targetDataShop, delegate(string json_data, string signature) {

						// 購入処理
						ShopData.Instance.BuyItem(targetDataShop, json_data, signature, delegate() {

							// 購入完了
							string resultMes = targetDataShop.item_name + "を購入しました";
							Debug.Log("おみせ\n"+resultMes);
							compoItemShopWindow.SetBunttonEnable(true);
							compoItemShopWindow.close();
							buyCallback();
						});

					}, delegate() {
						compoItemShopWindow.SetBunttonEnable(true);
					}));
				}
			});

			// UIの深度設定
			compoItemShopWindow.SetSpriteDepth(priority);

			compoItemShopWindow.SetCloseButton(true, cancelCallback);
			compoItemShopWindow.OfsetPosition = new Vector3(-375f, 0, 0);

			objItemShopWindow.SetActive(true);
			// Hides the loading indicator that shopInit showed.
			NowLoading.setVisible (false, false);
		});
	}
}

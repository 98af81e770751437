/*
 * Finishes, once per run, purchases that were paid but not consumed (the app stopped between the
 * store and the server): each is sent to the server (Shop/BuyItemForAndroid) and then consumed.
 * The payment id comes from the shop list, so a pending purchase waits until that is loaded.
 */
using UnityEngine;
using System.Collections;

public class PurchaseRecovery : MonoBehaviour
{
    public static bool IsRecoveryComplete { get; private set; }

    // The one instance at work (scenes each add one).
    private static PurchaseRecovery runner;

    private IEnumerator Start()
    {
        if (IsRecoveryComplete || runner != null)
        {
            yield break;
        }
        runner = this;

        PurchaseBase purchase = GetComponent<SceneBase>().GetPurchase();
        string productID;
        while ((productID = purchase.RestorePurchase()) != null)
        {
            while (LoadDataBase<ShopData>.Instance.dbDataShop == null)
            {
                yield return 0;
            }
            ShopDB.DATA_SHOP dsc = findShopData(productID);
            if (dsc == null)
            {
                Debug.Log("PurchaseRecovery: no shop item for " + productID);
                break;
            }

            bool sent = false;
            LoadDataBase<ShopData>.Instance.BuyItem(dsc, purchase.Receipt, purchase.TransactionID, () => sent = true);
            while (!sent)
            {
                yield return 0;
            }

            purchase.ConsumeProduct(productID);
            while (purchase.ConsumeState == PurchaseBase.State.None)
            {
                yield return 0;
            }
            if (purchase.ConsumeState != PurchaseBase.State.Success)
            {
                break;
            }
        }
        IsRecoveryComplete = true;
    }

    private ShopDB.DATA_SHOP findShopData(string productID)
    {
        foreach (object item in LoadDataBase<ShopData>.Instance.dbDataShop)
        {
            ShopDB.DATA_SHOP dsc = new ShopDB.DATA_SHOP(item);
            if (dsc.payment_type == 1 && PurchaseBase.getShopIDName(dsc.item_id) == productID)
            {
                return dsc;
            }
        }
        return null;
    }
}

/*
 * Google Play billing: purchases, consumption and unconsumed purchases through the billing plug-in.
 */
using UnityEngine;

public class AndroidPurchase : PurchaseBase
{
    /// <summary>
    /// Both states start at None, so a caller polling them sees no outcome until a request has run.
    /// </summary>
    public override void Initialize()
    {
        PurchaseState = State.None;
        ConsumeState = State.None;
    }

    public override void RequestProductData(string[] productIds)
    {
        Debug.Log("AndroidPurchase products: " + string.Join(",", productIds));
    }

    public override void PurchaseProduct(string productId, string payload)
    {
        // Cleared before the store call so a poller never reads the previous request's outcome;
        // the switch then sets the new one before this method returns.
        PurchaseState = State.None;
        GooglePlayPurchase purchase;
        switch (GooglePlayBilling.Store.Purchase(productId, payload, out purchase))
        {
            case GooglePlayBilling.Response.OK:
                Receipt = purchase.originalJson;
                TransactionID = purchase.signature;
                PurchaseState = State.Success;
                break;
            // On cancel or error, Receipt and TransactionID keep whatever they held before.
            case GooglePlayBilling.Response.UserCanceled:
                PurchaseState = State.Cancel;
                break;
            default:
                PurchaseState = State.Error;
                break;
        }
    }

    public override void ConsumeProduct(string productId)
    {
        // Any response other than OK, user cancel included, counts as Error.
        ConsumeState = GooglePlayBilling.Store.Consume(productId) == GooglePlayBilling.Response.OK ? State.Success : State.Error;
    }

    public override string RestorePurchase()
    {
        GooglePlayPurchase[] owned = GooglePlayBilling.Store.GetOwnedPurchases();
        if (owned.Length == 0)
        {
            return null;
        }
        // Only the first owned purchase is loaded; any others are not reported by this call.
        Receipt = owned[0].originalJson;
        TransactionID = owned[0].signature;
        return owned[0].productId;
    }

    public override void Release()
    {
        // Nothing is held open.
    }
}

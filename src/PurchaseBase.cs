/*
 * In-app purchase of one store. Each request sets its state to None and later to the outcome,
 * which the callers poll from coroutines.
 */
public abstract class PurchaseBase
{
    public enum State
    {
        None,
        Success,
        Cancel,
        Error,
    }

    // Store product id of a shop item: this prefix + the item id.
    private const string SHOP_ID_PREFIX = "item_";

    public State PurchaseState { get; protected set; }
    public State ConsumeState { get; protected set; }

    // The last paid purchase: the store's receipt and its proof (Google Play: the signature).
    public string Receipt { get; protected set; }
    public string TransactionID { get; protected set; }

    public static string getShopIDName(int itemId)
    {
        return SHOP_ID_PREFIX + itemId;
    }

    public abstract void Initialize();

    public abstract void RequestProductData(string[] productIds);

    public abstract void PurchaseProduct(string productId, string payload);

    public abstract void ConsumeProduct(string productId);

    // Loads a purchase that was paid but not consumed into Receipt/TransactionID and returns its
    // product id; null when there is none.
    public abstract string RestorePurchase();

    public abstract void Release();
}

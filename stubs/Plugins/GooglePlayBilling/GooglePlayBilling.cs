// Stands in for the Google Play billing plug-in. There is no Play store on this device: the store's
// answers come from GooglePlayBilling.Store, whose default is a store where nothing was paid (every
// purchase ends cancelled by the user, nothing is owned, there is nothing to consume).
using UnityEngine;

// A paid purchase: its product, the payload given when buying, the store's receipt (JSON) and its
// signature.
public class GooglePlayPurchase
{
	public string productId;
	public string developerPayload;
	public string originalJson;
	public string signature;
}

// What the store answers.
public interface IGooglePlayStore
{
	// purchase is set when the answer is OK.
	GooglePlayBilling.Response Purchase(string productId, string developerPayload, out GooglePlayPurchase purchase);
	// Paid purchases not consumed yet.
	GooglePlayPurchase[] GetOwnedPurchases();
	GooglePlayBilling.Response Consume(string productId);
}

public static class GooglePlayBilling
{
	public enum Response { OK, UserCanceled, Error, ItemNotOwned }

	// The store; replaceable.
	public static IGooglePlayStore Store { get; set; }

	static GooglePlayBilling()
	{
		Store = new NotPaidStore();
	}

	class NotPaidStore : IGooglePlayStore
	{
		public Response Purchase(string productId, string developerPayload, out GooglePlayPurchase purchase)
		{
			Debug.Log("Google Play billing (no store on this device): purchase of " + productId + " not paid");
			purchase = null;
			return Response.UserCanceled;
		}

		public GooglePlayPurchase[] GetOwnedPurchases()
		{
			return new GooglePlayPurchase[0];
		}

		public Response Consume(string productId)
		{
			Debug.Log("Google Play billing (no store on this device): " + productId + " is not owned");
			return Response.ItemNotOwned;
		}
	}
}

// Stands in for the Noah ad/offer-wall SDK's callback interface; each argument is a JSON object
// with at least "result" (a Noah.ResultState number).
namespace NoahUnity
{
	public interface NoahHandlerInterface
	{
		void OnCommit(string arg);
		void OnConnect(string arg);
		void OnDelete(string arg);
		void OnGetPoint(string arg);
		void OnGUID(string arg);
		void OnPurchased(string arg);
		void OnUsedPoint(string arg);
		void OnBannerView(string arg);
		void OnReview(string arg);
		void OnRewardView(string arg);
		void OnOffer(string arg);
		void OnShop(string arg);
		void NoahBannerWallViewControllerDidFnish(string arg);
		void NoahOfferViewControllerDidDisappear(string arg);
	}
}

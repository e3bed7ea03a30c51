/*
 * Contract for validating SKUs and receiving finished in-app purchase results.
 */
namespace GoogleMobileAds.Api
{
	public interface IInAppPurchaseHandler {

		void OnInAppPurchaseFinished(IInAppPurchaseResult result);

		bool IsValidPurchase(string sku);

		string AndroidPublicKey { get; }
	}
}

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// This is the object passed to OnInAppPurchaseFinished.
	/// </summary>
	public interface IInAppPurchaseResult {
		// Indicates to iOS to complete this transaction. Valid for consumables only.
		void FinishPurchase();

		// The product ID of the purchased item.
		string ProductId { get; }
	}
}

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Implicit values from 0; reordering changes the number each position maps to.
	/// </summary>
	public enum AdPosition {
		// The ad is anchored to the top of the screen.
		Top,
		// The ad is anchored to the bottom of the screen.
		Bottom,
		// The ad is anchored to the top left corner of the screen.
		TopLeft,
		// The ad is anchored to the top right corner of the screen.
		TopRight,
		// The ad is anchored to the bottom left corner of the screen.
		BottomLeft,
		// The ad is anchored to the bottom right corner of the screen.
		BottomRight,
	}
}

namespace ChartboostSDK
{
	/// <summary>
	/// Values start explicitly at 1; keep them fixed when adding members.
	/// </summary>
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}


	/// <summary>
	/// Implicit values from 0 in declared order.
	/// </summary>
	public enum CBClickError
	{
		UriInvalid, // Invalid URI
		UriUnrecognized, // URI scheme unrecognized
		AgeGateFailure, // Age gate failure
		Internal // An unexpected, internal error occurred
	}


	public enum CBStatusBarBehavior
	{
		Ignore = 0, // <return YES> ... Shown over everything
		RespectButtons = 1, // <return NO> ... Shown over content but not buttons *Default*
		Respect = 2 // <return NO> ... Shown over content but not status bar or buttons
	}
}

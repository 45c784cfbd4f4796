// Stand-in for the in-app purchase controller, billing: No Ads answers unpaid; only a test may set it.

public static class IAPController
{
	/// <summary>Billing is not here: No Ads is never bought, and only a test may say otherwise.</summary>
	public static bool NoAdsPurchased { get; internal set; }
}

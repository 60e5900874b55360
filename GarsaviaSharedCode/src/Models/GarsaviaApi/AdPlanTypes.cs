namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// Kinds of subscription plan; None when there is no plan.
	/// </summary>
	public enum AdPlanTypes
	{
		None,
		GarsaviaDelegateForAdEnterpriseNative,
		ENTERPRISE,
		TrialLocked
	}
}

using System.Collections.Generic;

namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// The subscription plan of an account.
	/// </summary>
	public class SubscriptionPlan
	{
		public string PlanName { get; set; }
		public AdPlanTypes PlanType { get; set; }
		public bool EnableLicenseEnforcement { get; set; }

		/// <summary>
		/// -1 means unlimited.
		/// </summary>
		public int AvailableLicenseCount { get; set; }

		public ICollection<AdFeatureTypes> EnabledFeatures { get; set; } = new List<AdFeatureTypes>();
	}
}

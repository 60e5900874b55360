using System.Collections.Generic;

namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// The plan of a subscription.
	/// </summary>
	public class GarsaviaSubscriptionPlan
	{
		public string PlanName { get; set; }

		public AdPlanTypes PlanType { get; set; }

		public bool EnableLicenseEnforcement { get; set; }

		/// <summary>
		/// Licences in the plan; -1 for no limit.
		/// </summary>
		public int AvailableLicenseCount { get; set; }

		public ICollection<AdFeatureTypes> EnabledFeatures { get; set; } = new List<AdFeatureTypes>();
	}
}

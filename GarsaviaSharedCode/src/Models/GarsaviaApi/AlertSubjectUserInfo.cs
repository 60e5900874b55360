using System;

namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// The user an alert is about, with the details of the compromise.
	/// </summary>
	public class AlertSubjectUserInfo : AlertSubjectCompromisedUserData
	{
		public string UserEmail { get; set; }

		public DateTime? DetectionDate { get; set; }

		public DateTime? AccountDeletionDate { get; set; }

		public string EffectivePolicyId { get; set; }

		public string EffectivePolicyName { get; set; }
	}
}

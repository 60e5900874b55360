using System;
using System.Collections.Generic;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Record of a compromised account, kept in the account's container.
	/// </summary>
	public class CompromiseTrackingItem
	{
		public CompromiseAlertType CompromiseType { get; set; }

		public PasswordRejectionType PasswordRejectionType { get; set; }

		public string AccountName { get; set; }

		public string AccountEmail { get; set; }

		public DateTime? CompromiseDetectedAt { get; set; }

		public string EffectivePolicyId { get; set; }

		public string EffectivePolicyName { get; set; }

		/// <summary>
		/// The action the policy applied.
		/// </summary>
		public RemediationActionType ActionTaken { get; set; }

		public int DelayHours { get; set; }

		public bool NotifyAffectedUser { get; set; }

		/// <summary>
		/// The actions taken, the automatic one first (it has no Id).
		/// </summary>
		public IList<CompromiseActionHistoryItem> ActionHistory { get; set; } = new List<CompromiseActionHistoryItem>();
	}
}

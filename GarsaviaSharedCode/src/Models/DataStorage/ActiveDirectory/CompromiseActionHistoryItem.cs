using System;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// An action taken on a compromised account; a manual one carries the Id and requester of its override.
	/// </summary>
	public class CompromiseActionHistoryItem
	{
		public string Id { get; set; }

		public DateTime? OverrideRequestedAt { get; set; }

		public string OverrideRequestedBy { get; set; }

		public RemediationActionType ActionTaken { get; set; }

		public int DelayHours { get; set; }

		public bool NotifyAffectedUser { get; set; }
	}
}

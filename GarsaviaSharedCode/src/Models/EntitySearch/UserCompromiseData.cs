using System.Collections.Generic;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Models.EntitySearch
{
	/// <summary>
	/// The compromise of a user and the actions taken on it.
	/// </summary>
	public class UserCompromiseData
	{
		public CompromiseAlertType CompromiseType { get; set; }

		public PasswordRejectionType PasswordRejectionType { get; set; }

		public IList<CompromiseActionHistoryItem> ActionHistory { get; set; } = new List<CompromiseActionHistoryItem>();

		/// <summary>
		/// Adds an administrator's override to the action history.
		/// </summary>
		public void ApplyOverride(OverrideRemediationAction action)
		{
			ActionHistory.Add(new CompromiseActionHistoryItem
			{
				Id = action.Id,
				OverrideRequestedAt = action.Timestamp,
				OverrideRequestedBy = action.OverrideRequestedBy,
				ActionTaken = action.Action,
				NotifyAffectedUser = action.NotifyAffectedUser,
			});
		}
	}
}

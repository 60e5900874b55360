using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Models.EntitySearch
{
	/// <summary>
	/// The compromise of a user: the tracking record read from the directory, with the actions taken on it.
	/// </summary>
	public class UserCompromiseData : CompromiseTrackingItem
	{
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

using System;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// An action an administrator asked for on a compromised account, kept in its own container.
	/// </summary>
	public class OverrideRemediationAction
	{
		public string Id { get; set; }

		public string OverrideRequestedBy { get; set; }

		public RemediationActionType Action { get; set; }

		public bool NotifyAffectedUser { get; set; }

		public string AccountEmail { get; set; }

		public DateTime Timestamp { get; set; }
	}
}

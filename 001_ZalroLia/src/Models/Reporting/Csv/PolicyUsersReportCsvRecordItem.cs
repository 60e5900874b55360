/*
 * Maps a user from the shared entity-search model onto one row of the policy-users CSV. The row
 * holds the inherited identity columns plus effective policy, password and credential monitoring
 * status with their hint texts, account flags and a CSV status text.
 */
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Models.Reporting.Csv
{
	public class PolicyUsersReportCsvRecordItem : UserReportCsvRecordItem
	{
		public string EffectivePolicy { get; set; }
		public string PasswordMonitoringStatus { get; set; }
		public string PasswordMonitoringDetail { get; set; }
		public string CredentialMonitoringStatus { get; set; }
		public string CredentialMonitoringDetail { get; set; }
		/// <summary>
		/// Inverted from user.IsActive, so an active account is written as false here.
		/// </summary>
		public bool IsAccountDisabled { get; set; }
		public bool IsAccountCompromised { get; set; }
		public bool PasswordCompromised { get; set; }
		public string Status { get; set; }

		/// <summary>
		/// Copies each value straight from the user, except IsAccountDisabled; no column combines
		/// more than one user property.
		/// </summary>
		public static PolicyUsersReportCsvRecordItem CreateFromActiveDirectoryUser(ActiveDirectoryUser user)
		{
			var record = new PolicyUsersReportCsvRecordItem()
			{
				NativeGuid = user.NativeGuid,
				FirstName = user.FirstName,
				LastName = user.LastName,
				Username = user.Username,
				EffectivePolicy = user.EffectivePolicyName,
				PasswordMonitoringStatus = user.PasswordMonitorStatusText,
				PasswordMonitoringDetail = user.PasswordMonitorStatusHintText,
				CredentialMonitoringStatus = user.CredentialMonitorStatusText,
				CredentialMonitoringDetail = user.CredentialMonitorStatusHintText,
				IsAccountDisabled = !user.IsActive,
				IsAccountCompromised = user.IsCompromised,
				PasswordCompromised = user.IsPasswordCompromised,
				Status = user.StatusTextForCsv
			};
			return record;
		}
	}
}

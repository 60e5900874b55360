using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Models.Reporting.Csv
{
	//it would make more sense for this to inherit from BasicUserReport, but we need it to inherit from UserReportCsvRecordItem because of the way that reports are structured
	public class MonitoredUsersReportCsvRecordItem : UserReportCsvRecordItem
	{
		public string EffectivePolicy { get; set; }
		public string PasswordMonitoringStatus { get; set; }
		public string PasswordMonitoringDetail { get; set; }
		public string CredentialMonitoringStatus { get; set; }
		public string CredentialMonitoringDetail { get; set; }
		public bool IsAccountDisabled { get; set; }
		public bool IsAccountCompromised { get; set; }
		public string CompromiseStatus { get; set; }

		#region factory methods

		/// <summary>
		/// Copies one user's displayed values into a CSV row. The hint texts become the detail
		/// columns.
		/// </summary>
		public static MonitoredUsersReportCsvRecordItem CreateFromActiveDirectoryUser(ActiveDirectoryUser user)
		{
			//create a report item
			var record = new MonitoredUsersReportCsvRecordItem();

			record.NativeGuid = user.NativeGuid;
			record.FirstName = user.FirstName;
			record.LastName = user.LastName;
			record.Username = user.Username;

			record.EffectivePolicy = user.EffectivePolicyName;
			record.PasswordMonitoringStatus = user.PasswordMonitorStatusText;
			record.PasswordMonitoringDetail = user.PasswordMonitorStatusHintText;
			record.CredentialMonitoringStatus = user.CredentialMonitorStatusText;
			record.CredentialMonitoringDetail = user.CredentialMonitorStatusHintText;
			// Disabled is exported as the inverse of IsActive.
			record.IsAccountDisabled = !user.IsActive;
			record.IsAccountCompromised = user.IsCompromised;//too complicated to export hasCompromisedCredentials
			// Uses the CSV-specific compromise text, not the CompromisedStatusText shown in the
			// grid.
			record.CompromiseStatus = user.CompromisedStatusTextForCsv;

			return record;
		}

		#endregion
	}
}

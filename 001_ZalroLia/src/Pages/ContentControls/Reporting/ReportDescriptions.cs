using ZalroLia.Models.Reporting;

namespace ZalroLia.Pages.ContentControls.Reporting
{
	/// <summary>
	/// The line shown above each report on the Reporting page.
	/// </summary>
	public static class ReportDescriptions
	{
		/// <summary>
		/// Returns the line shown above the given report. A report type with no case here gets an
		/// empty string, so a new type shows no description until a case is added. The six-month
		/// and 90-day spans are only wording and are not applied by this class.
		/// </summary>
		public static string For(ConsoleReportType reportType)
		{
			switch (reportType)
			{
				case ConsoleReportType.PasswordChange:
					return "Password checks made when users change or reset their passwords, and how many were rejected, over the last six months.";
				case ConsoleReportType.ContinuousMonitoring:
					return "Password checks made by continuous monitoring, and how many found a compromised password, over the last six months.";
				case ConsoleReportType.PolicyUsers:
					return "Users under a monitoring policy, with their monitoring and protection status.";
				case ConsoleReportType.CompromisedUsers:
					return "Users whose password was found compromised or out of policy, with the remediation applied. Select users to override the action.";
				case ConsoleReportType.UsersSharingPasswords:
					return "Groups of accounts that use the same password.";
				case ConsoleReportType.UsersWithPermanentPasswords:
					return "Accounts whose password never expires.";
				case ConsoleReportType.UsersWithoutPassword:
					return "Accounts that have no password.";
				case ConsoleReportType.StaleUserAccounts:
					return "Accounts that have not logged on for 90 days or more.";
				default:
					return string.Empty;
			}
		}
	}
}

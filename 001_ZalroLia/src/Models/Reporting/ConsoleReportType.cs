/*
 * Lists the report types that the reporting views load and describe.
 */
namespace ZalroLia.Models.Reporting
{
	public enum ConsoleReportType
	{
		PasswordChange,
		ContinuousMonitoring,
		PolicyUsers,
		CompromisedUsers,
		UsersSharingPasswords,
		UsersWithPermanentPasswords,
		UsersWithoutPassword,
		StaleUserAccounts
	}
}

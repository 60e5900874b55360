/*
 * Filter choices for the policy users report, each selecting a subset of policy users.
 */
namespace ZalroLia.Models.Reporting
{
	public enum PolicyUsersReportFilterType
	{
		AllPolicyUsers,
		UsersWithoutCachedCredentials,
		UsersWithCompromisedPasswords,
		UsersWithCompromisedCredentials,
		ProtectedUsers,
		UnprotectedUsersDueToInsufficientLicenses
	}
}

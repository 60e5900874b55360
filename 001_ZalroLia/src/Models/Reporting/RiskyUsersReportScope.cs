/*
 * Whether a risky-user report covers policy users or every domain user.
 */
namespace ZalroLia.Models.Reporting
{
	public enum RiskyUsersReportScope
	{
		AllPolicyUsers,
		AllDomainUsers
	}
}

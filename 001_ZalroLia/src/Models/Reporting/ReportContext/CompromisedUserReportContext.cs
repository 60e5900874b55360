/*
 * Settings for the compromised-users report: a username filter and sort settings from the base,
 * plus an applied-policy filter.
 */
namespace ZalroLia.Models.Reporting.ReportContext
{
	public class CompromisedUserReportContext : FilterableAndSortableUserReportContext
	{
		public CompromisedUserReportContext(
			string usernameFilter,
			string appliedPolicyFilter,
			int sortColumn, bool sortAscending)
			: base(usernameFilter, sortColumn, sortAscending)
		{
			AppliedPolicyFilter = appliedPolicyFilter;
		}
		public string AppliedPolicyFilter { get; }
	}
}

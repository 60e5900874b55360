/*
 * Carries a monitored-users report's filter choice alongside the username filter and sort
 * settings, which it passes to the base constructor.
 */
namespace ZalroLia.Models.Reporting.ReportContext
{
	public class MonitoredUserReportContext : FilterableAndSortableUserReportContext
	{
		public MonitoredUserReportContext(MonitoredUsersReportFilterType filter, string usernameFilter, int sortColumn, bool sortAscending) : base (usernameFilter, sortColumn, sortAscending)
		{
			Filter = filter;
		}

		public MonitoredUsersReportFilterType Filter { get; }
	}
}

/*
 * Settings objects that are passed to user reports, each with get-only properties set once in its
 * constructor. Abstract bases supply a username filter, a sort column index with its direction, or
 * both. Each concrete context adds one report-specific value, either a policy-users filter type or
 * a risky-users scope.
 */
namespace ZalroLia.Models.Reporting.ReportContext
{
	public class UserReportContext
	{
		public UserReportContext()
		{
		}
	}

	/// <summary>
	/// Base for contexts that filter by username but carry no sort settings.
	/// </summary>
	public abstract class FilterableUserReportContext : UserReportContext
	{
		protected FilterableUserReportContext(string usernameFilter)
		{
			UsernameFilter = usernameFilter;
		}
		public string UsernameFilter { get; }
	}

	public abstract class SortableUserReportContext : UserReportContext
	{
		protected SortableUserReportContext(
			int sortColumn, bool sortAscending)
		{
			SortColumnIndex = sortColumn;
			SortAscending = sortAscending;
		}
		/// <summary>
		/// The index is stored as given, with no range check.
		/// </summary>
		public int SortColumnIndex { get; }
		public bool SortAscending { get; }
	}

	/// <summary>
	/// Derives directly from UserReportContext and declares its own copies of the filter and sort
	/// properties. It therefore cannot be used where a FilterableUserReportContext or
	/// SortableUserReportContext is expected.
	/// </summary>
	public abstract class FilterableAndSortableUserReportContext : UserReportContext
	{
		protected FilterableAndSortableUserReportContext(
			string usernameFilter,
			int sortColumn, bool sortAscending)
		{
			UsernameFilter = usernameFilter;
			SortColumnIndex = sortColumn;
			SortAscending = sortAscending;
		}
		public string UsernameFilter { get; }
		public int SortColumnIndex { get;  }
		public bool SortAscending { get; }
	}

	public class PolicyUserReportContext : FilterableAndSortableUserReportContext
	{
		public PolicyUserReportContext(
			PolicyUsersReportFilterType filter,
			string usernameFilter, 
			int sortColumn, bool sortAscending)
			: base(usernameFilter, sortColumn, sortAscending)
		{
			Filter = filter;
		}
		public PolicyUsersReportFilterType Filter { get; }
	}

	/// <summary>
	/// Unlike the other contexts here, it carries no sort settings, only a scope and a username
	/// filter.
	/// </summary>
	public class SharedPasswordReportContext : FilterableUserReportContext
	{
		public SharedPasswordReportContext(RiskyUsersReportScope scope, string usernameFilter)
			: base(usernameFilter)
		{
			Scope = scope;
		}
		public RiskyUsersReportScope Scope { get;  }
	}

	public class StaleAccountReportContext : FilterableAndSortableUserReportContext
	{
		public StaleAccountReportContext(RiskyUsersReportScope scope,
			string usernameFilter,
			int sortColumn, bool sortAscending)
			: base(usernameFilter, sortColumn, sortAscending)
		{
			Scope = scope;
		}
		public RiskyUsersReportScope Scope { get; }
	}

	public class UsersWithNoPasswordReportContext : FilterableAndSortableUserReportContext
	{
		public UsersWithNoPasswordReportContext(RiskyUsersReportScope scope,
			string usernameFilter, 
			int sortColumn, bool sortAscending)
			: base(usernameFilter, sortColumn, sortAscending)
		{
			Scope = scope;
		}
		public RiskyUsersReportScope Scope { get; }
	}

	public class UsersWithPermanentPasswordReportContext : FilterableAndSortableUserReportContext
	{
		public UsersWithPermanentPasswordReportContext(RiskyUsersReportScope scope,
			string usernameFilter,
			int sortColumn, bool sortAscending)
			: base(usernameFilter, sortColumn, sortAscending)
		{
			Scope = scope;
		}
		public RiskyUsersReportScope Scope { get; }
	}
}

using System;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
	/// <summary>
	/// The risky-account reports (permanent password, no password, stale account): username, names and
	/// whether the account is an administrator, for the policy users or the whole domain.
	/// </summary>
	public abstract class RiskyUsersReportView : GridUserReportView
	{
		private readonly Action<RiskyUsersReportScope> setScope;

		protected RiskyUsersReportView(IBaseUserReportCacheWithPagingViewController controller, Action<RiskyUsersReportScope> setScope)
			: base(controller, "Scope:", new[] { "All Policy Users", "All Domain Users" }, new[] { "Username", "First Name", "Last Name", "Administrator" })
		{
			this.setScope = setScope;
		}

		/// <summary>
		/// The list order is that of RiskyUsersReportScope.
		/// </summary>
		protected override void FilterChanged(int index) => setScope((RiskyUsersReportScope)index);

		protected override object GetCellValue(ActiveDirectoryUser user, int columnIndex)
		{
			switch (columnIndex)
			{
				case 0: return user.Username;
				case 1: return user.FirstName;
				case 2: return user.LastName;
				default: return user.IsPrivilegedAccount ? "Yes" : "No";
			}
		}
	}
}

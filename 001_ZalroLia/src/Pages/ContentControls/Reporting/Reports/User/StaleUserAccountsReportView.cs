using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
	/// <summary>
	/// The report of stale accounts.
	/// </summary>
	public class StaleUserAccountsReportView : RiskyUsersReportView, IStaleUserAccountsReportView
	{
		/// <summary>
		/// Scope changes from the base view are written straight to this report's controller.
		/// </summary>
		public StaleUserAccountsReportView(IStaleUserAccountsReportPageController controller)
			: base(controller, scope => controller.Scope = scope)
		{
			controller.ViewContext = this;
		}
	}
}

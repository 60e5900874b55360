using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
	/// <summary>
	/// The report of accounts whose password never expires.
	/// </summary>
	public class UsersWithPermanentPasswordsReportView : RiskyUsersReportView, IUsersWithPermanentPasswordsReportView
	{
		/// <summary>
		/// Scope chosen in the base view is assigned to this report's own controller.
		/// </summary>
		public UsersWithPermanentPasswordsReportView(IUsersWithPermanentPasswordsReportPageController controller)
			: base(controller, scope => controller.Scope = scope)
		{
			controller.ViewContext = this;
		}
	}
}

using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
	/// <summary>
	/// The report of accounts without a password.
	/// </summary>
	public class UsersWithoutPasswordReportView : RiskyUsersReportView, IUsersWithoutPasswordReportView
	{
		/// <summary>
		/// Scope changes from the base view are written straight to this report's controller.
		/// </summary>
		public UsersWithoutPasswordReportView(IUsersWithoutPasswordReportPageController controller)
			: base(controller, scope => controller.Scope = scope)
		{
			controller.ViewContext = this;
		}
	}
}

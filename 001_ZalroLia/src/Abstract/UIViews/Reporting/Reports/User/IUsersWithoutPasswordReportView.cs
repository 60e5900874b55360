using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User
{
	/// <summary>
	/// The paged report of users without a password.
	/// </summary>
	public interface IUsersWithoutPasswordReportView : IBaseUserReportCacheWithPagingView
	{
	}
}

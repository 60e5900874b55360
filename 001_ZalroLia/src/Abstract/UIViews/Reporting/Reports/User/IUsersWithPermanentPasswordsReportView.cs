using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User
{
	/// <summary>
	/// The paged report of users whose passwords never expire.
	/// </summary>
	public interface IUsersWithPermanentPasswordsReportView : IBaseUserReportCacheWithPagingView
	{
	}
}

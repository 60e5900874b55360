/*
 * Paged, cached user report view that also exposes a filter drop-down control.
 */
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User
{
    public interface IMonitoredUsersView
        : IBaseUserReportCacheWithPagingView
    {
        IControl FilterDrowDown { get; }
    }
}

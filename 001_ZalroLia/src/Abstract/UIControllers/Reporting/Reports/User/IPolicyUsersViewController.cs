/*
 * Controls the paged policy users report. It has a settable filter type and shows password or
 * credential monitoring tooltips for a given user.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User
{
    public interface IPolicyUsersViewController : IBaseUserReportCacheWithPagingViewController<IPolicyUsersView>
    {
        PolicyUsersReportFilterType FilterType { get; set; }

        void ShowPasswordMonitoringTooltip(ActiveDirectoryUser user);
        void ShowCredentialMonitoringTooltip(ActiveDirectoryUser user);
    }
}

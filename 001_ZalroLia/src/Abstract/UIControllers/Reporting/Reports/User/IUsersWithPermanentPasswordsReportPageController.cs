/*
 * Defines the permanent-password report controller as a paging cached user report bound to
 * IUsersWithPermanentPasswordsReportView. It adds a RiskyUsersReportScope property that callers
 * can both read and set.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User
{
    public interface IUsersWithPermanentPasswordsReportPageController:
        IBaseUserReportCacheWithPagingViewController<IUsersWithPermanentPasswordsReportView>
    {
        // -----------------------------------------------------------------------
        // properties
        // -----------------------------------------------------------------------
        RiskyUsersReportScope Scope { get; set; }
    }
}

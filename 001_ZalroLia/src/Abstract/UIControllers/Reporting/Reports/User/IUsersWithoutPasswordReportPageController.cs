/*
 * Defines the users-without-password report controller as a paging cached user report tied to
 * IUsersWithoutPasswordReportView. It adds one settable RiskyUsersReportScope beside the inherited
 * paging and cache members.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User
{
    public interface IUsersWithoutPasswordReportPageController: 
        IBaseUserReportCacheWithPagingViewController<IUsersWithoutPasswordReportView>
    {
        // -----------------------------------------------------------------------
        // properties
        // -----------------------------------------------------------------------
        RiskyUsersReportScope Scope { get; set; }
    }
}

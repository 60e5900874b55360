/*
 * Defines the password-sharing report controller on the non-paging cached base. Unlike the other
 * three user reports here, it offers no Sort, GetUser or ReInitializePaging; it adds a settable
 * RiskyUsersReportScope.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User
{
    public interface IUsersSharingPasswordsReportPageController:
        IBaseUserReportCacheViewController<IUsersSharingPasswordsReportView>
    {
        // -----------------------------------------------------------------------
        // properties
        // -----------------------------------------------------------------------
        RiskyUsersReportScope Scope { get; set; }

    }
}

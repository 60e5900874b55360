/*
 * Extends the cached user report controller with paging, sorting by an int column index, and
 * lookup of an ActiveDirectoryUser by int index. The generic form adds a ViewContext restricted to
 * the paging view type.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.Base;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base
{
    public interface IBaseUserReportCacheWithPagingViewController:
        IBaseUserReportCacheViewController
    {
        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void ReInitializePaging();

        void Sort(int columnIndex);

        ActiveDirectoryUser GetUser(int index);
    }

    /// <summary>
    /// This derives from the non-generic paging interface, not from
    /// IBaseUserReportCacheViewController&lt;TView&gt;, so it declares its own ViewContext with the
    /// stricter paging view constraint.
    /// </summary>
    public interface IBaseUserReportCacheWithPagingViewController<TView> :
        IBaseUserReportCacheWithPagingViewController
        where TView : class, Abstract.UIViews.Reporting.Reports.User.Base.IBaseUserReportCacheWithPagingView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        TView ViewContext { get; set; }
    }
}

/*
 * Sets out the controller contract for user reports built on a cache. A non-generic interface
 * holds the username filter, the read-only cache state, the page lifecycle, export and tooltip
 * calls. A generic interface adds a ViewContext typed by TView, where TView must be a reference
 * type implementing IBaseUserReportCacheView. Both extend IBaseReportViewController, so each
 * implementer also meets that contract.
 */
using System;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base
{
    public interface IBaseUserReportCacheViewController:
        IBaseReportViewController
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        string UsernameFilter { get; set; }

        UserReportCacheState CacheState { get; }

        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void CompleteInitialization();
        void Reload();
        void PageClosing();
        bool UpdateCache();
        void ExportToCsv();
        void UpdateControlStates();

        /// <summary>
        /// The return type is nullable, so an implementation may give no timestamp, and callers
        /// must handle null before using the value.
        /// </summary>
        DateTime? GetWhenCacheLastUpdated();

        void InitializeTooltips();
        void DeinitializeTooltips();
        void HideLastShownTooltip();

    }

    public interface IBaseUserReportCacheViewController<TView>:
        IBaseUserReportCacheViewController
        where TView : class, Abstract.UIViews.Reporting.Reports.User.Base.IBaseUserReportCacheView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        TView ViewContext { get; set; }
    }
}

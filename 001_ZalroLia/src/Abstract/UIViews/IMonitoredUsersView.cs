/*
 * Declares a contract for the dockable monitored-users page as the controller sees it. It exposes
 * the grid, filter, message and button controls, row counts, cache status and last-update fields,
 * and a stale-data flag. It also offers report loading and sort-header updates.
 */
using System;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IMonitoredUsersView : IBaseDockablePageContent
    {
        bool Visible { get; set; }
        int RowCount { get; set; }
        IControl UserGrid { get; }
        IControl FilterDrowDown { get; }
        IControl LabelMessage { get; }
        IControl ButtonExportToCsv { get; }
        IControl ButtonUpdateData { get; }
        bool CacheUpdating { get; set; }
        bool CacheIsComplete { get; set; }
        DateTime LastCacheUpdate { get; set; }
        bool ShowStaleDataMessage { get; set; }
        int VisibleRowCount { get; }
        void LoadReport();
        void UpdateColumnHeader(int sortColumnIndex, bool sortAscending);
    }
}

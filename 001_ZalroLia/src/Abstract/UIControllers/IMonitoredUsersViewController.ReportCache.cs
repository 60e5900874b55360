/*
 * Declares a contract for the controller behind the monitored-users grid. It holds the view and
 * the filter type, reloads and sorts rows, returns users by row index, and triggers cache updates.
 * It also exports to CSV with a default filename, shows and hides per-user monitoring tooltips,
 * and toggles the out-of-date label.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IMonitoredUsersViewController : IDisposable
    {
        IMonitoredUsersView ViewContext { get; set; }

        MonitoredUsersReportFilterType FilterType { get; set; }

        void Reload();
        void PageClosing();
        void UpdateCache();
        ActiveDirectoryUser GetUser(int index);
        void Sort(int columnIndex);
        void ExportToCsv(string filename);
        string GetDefaultReportFilename();

        void InitializeDataAccess();
        void InitializeTooltips();
        void DeinitializeTooltips();
        void ShowPasswordMonitoringTooltip(ActiveDirectoryUser user);
        void ShowCredentialMonitoringTooltip(ActiveDirectoryUser user);
        void HideLastShownTooltip();

        void UpdateOutOfDateLabelVisibility();
    }
}

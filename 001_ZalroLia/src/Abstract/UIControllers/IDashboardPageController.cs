/*
 * Drives the dashboard view. It reloads data, optionally on auto-refresh, checks for and downloads
 * new versions, and opens sales contact and the web customer console.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IDashboardPageController : IDisposable
    {
        IDashboardPageView ViewContext { get; set; }
        bool AutoRefresh { get; set; }

        void Reload();
        void CheckForUpdates();
        void DownloadNewVersion();
        void OpenContactSales();
        void OpenWebCustomerConsole();
    }
}

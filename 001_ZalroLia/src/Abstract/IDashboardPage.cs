/*
 * Extends a content page with a navigation event, an auto-refresh switch and a reload call.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Models;

namespace ZalroLia.Abstract
{
    public interface IDashboardPage : IContentPage
    {
        event EventHandler<DashboardNavigationEventArgs> Navigate;
        bool AutoRefresh { get; set; }
        void Reload();
    }
}

/*
 * Event data naming a dashboard page; the name is set once at construction.
 */
using System;

namespace ZalroLia.Models
{
    public class DashboardNavigationEventArgs : EventArgs
    {
        public DashboardNavigationEventArgs(string pageName)
        {
            PageName = pageName;
        }

        public string PageName { get; }
    }
}

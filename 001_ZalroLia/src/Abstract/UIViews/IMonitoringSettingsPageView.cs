/*
 * Describes the monitoring settings page: an enable flag, a remediation action given by int index,
 * a delay and its visibility, and a user notification flag. It also holds a delegate server string
 * beside a known-server list that the controller supplies through SetKnownServers, with calls to
 * enable or disable the monitoring controls.
 */
using System.Collections.Generic;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace ZalroLia.Abstract.UIViews
{
    public interface IMonitoringSettingsPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        bool MonitoringEnabled { get; set; }
        int RemediationActionIndex { get; set; }

        int RemediationDelay { get; set; }

        bool RemediationDelayVisible { get; set; }

        bool NotifyAccountUser { get; set; }

        string DelegateServer { get; set; }
        
        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void DisableMonitoringControls();

        void EnableMonitoringControls();

        void SetKnownServers(IEnumerable<GarsaviaAdServer> servers);
    }
}

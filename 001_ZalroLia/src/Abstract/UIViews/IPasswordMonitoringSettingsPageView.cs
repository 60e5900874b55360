/*
 * Defines what a password monitoring settings page exposes: readable and writable monitoring,
 * remediation and notification values, switches that enable or disable the monitoring controls,
 * and a way to supply the known servers.
 */
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using System.Collections.Generic;

namespace ZalroLia.Abstract.UIViews
{
    public interface IPasswordMonitoringSettingsPageView : IBaseDockablePageContent
    {
        bool MonitoringEnabled { get; set; }
        bool MonitoringEnabledReadOnly { get; set; }

        int RemediationActionIndex { get; set; }
        int RemediationDelay { get; set; }
        bool RemediationDelayVisible { get; set; }
        bool NotifyAccountUser { get; set; }
        string DelegateServer { get; set; }

        void DisableMonitoringControls();
        void EnableMonitoringControls();

        /// <summary>
        /// DelegateServer is a plain string, while the known servers come in as GarsaviaAdServer
        /// objects.
        /// </summary>
        void SetKnownServers(IEnumerable<GarsaviaAdServer> servers);


    }
}

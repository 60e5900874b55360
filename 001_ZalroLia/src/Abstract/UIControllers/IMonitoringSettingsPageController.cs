/*
 * Controls the monitoring settings page. It loads and saves settings alone or against composite
 * settings with a wizard direction, and reports validity and unsaved changes. It reacts to the
 * monitoring toggle, page load, setting changes, email customization and test email requests.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IMonitoringSettingsPageController : IDisposable
    {
        IMonitoringSettingsPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        void LoadSettings();
        void SaveSettings();

        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        void MonitoringEnabledChanged();
        void PageLoaded();

        void SettingChanged();
        void CustomizeEmailClicked();
        void SendTestEmailClicked();
    }
}

/*
 * Controls the monitored entities page. It adds users, groups or containers and removes the
 * selected entity. It loads and saves settings alone or against composite settings with a wizard
 * direction, and reports validity and unsaved changes.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IMonitoredEntitiesPageController : IDisposable
    {
        IMonitoredEntitiesPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        void AddUserOrGroup();
        void AddContainer();
        void RemoveEntity();

        void LoadSettings();
        void SaveSettings();

        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        /// <summary>
        /// Adjusts the page for the setup wizard and, unlike IWizardPageContent.ConfigureForWizard,
        /// takes no content type.
        /// </summary>
        void ConfigureForWizard();
        void SelectedEntityChanged();
        void SettingsChanged();
    }
}

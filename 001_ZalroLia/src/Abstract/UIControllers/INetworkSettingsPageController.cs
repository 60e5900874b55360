/*
 * Controls the network settings page. It loads and saves settings alone or against composite
 * settings with a wizard direction, can be set up for the wizard, and can test the API connection
 * or switch to the default endpoint.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface INetworkSettingsPageController : IDisposable
    {
        INetworkSettingsPageView ViewContext { get; set; }

        void LoadSettings();
        void SaveSettings();

        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        void ConfigureForWizard();

        /// <summary>
        /// It has no IsDirty or IsValid property; MarkDirty is its only member dealing with unsaved
        /// changes.
        /// </summary>
        void MarkDirty();

        void TestGarsaviaApiConnection();
        void UseDefaultGarsaviaApiEndpoint();
    }
}

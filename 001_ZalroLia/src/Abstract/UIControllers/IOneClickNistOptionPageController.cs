/*
 * Controls the OneClickNist option page. It loads and saves settings alone or against composite
 * settings with a wizard direction, reports unsaved changes, and reacts to page load and setting
 * changes.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IOneClickNistOptionPageController : IDisposable
    {
        IOneClickNistOptionPageView ViewContext { get; set; }

        bool IsDirty { get; }

        void LoadSettings();
        void SaveSettings();

        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        void PageLoaded();

        void SettingChanged();
    }
}

/*
 * Controls the password change settings page. It loads and saves settings alone or against
 * composite settings with a wizard direction, and reports validity and unsaved changes. It reacts
 * to page load, setting changes and the enforce-on-password-change option.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IPasswordChangeSettingsPageController : IDisposable
    {
        IPasswordChangeSettingsPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        void LoadSettings();
        void SaveSettings();

        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        void PageLoaded();
        void SettingChanged();

        void EnforceOnPasswordChangeChanged();
    }
}

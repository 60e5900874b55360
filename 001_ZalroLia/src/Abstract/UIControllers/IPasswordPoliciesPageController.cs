/*
 * Controls the password policies page. It loads and saves settings alone or against composite
 * settings with a wizard direction, reports validity and unsaved changes, and reacts to page load
 * and setting changes.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IPasswordPoliciesPageController : IDisposable
    {
        IPasswordPoliciesPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        void LoadSettings();
        void SaveSettings();

        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        void PageLoaded();
        void SettingChanged();
    }
}

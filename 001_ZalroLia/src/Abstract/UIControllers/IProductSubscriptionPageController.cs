/*
 * Controls the product subscription page. It loads and saves settings alone or against composite
 * settings with a wizard direction, and can be set up for the wizard. It reports validity and
 * unsaved changes and requests a license sync. API key edits arrive as a text-change call and a
 * separate validation timer expiry call.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IProductSubscriptionPageController : IDisposable
    {
        IProductSubscriptionPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        void LoadSettings();
        void SaveSettings();

        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        void ConfigureForWizard();

        void ApiKeyTextChanged();
        void ApiKeyValidationTimerExpired();

        void RequestLicenseSync();
    }
}

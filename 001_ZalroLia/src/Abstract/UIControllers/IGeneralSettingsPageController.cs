/*
 * Controls the general settings page: it loads and saves, and reports validity and unsaved
 * changes. The view calls a separate handler per changed setting, covering credential providers,
 * the custom dictionary, log verbosity, email server settings and page switches. There are also
 * calls to test the API connection or switch to the default endpoint.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IGeneralSettingsPageController : IDisposable
    {
        IGeneralSettingsPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        void LoadSettings();
        void SaveSettings();

        void PageLoaded();
        void NotificationEmailsTextChanged();
        void ValidationTimerExpired();

        void SettingChanged();
        void DisableGarsaviaPasswordCredProviderChanged();
        void AlternateCredentialProviderGuidChanged();
        void WhitelistedCredentialProviderGuidsChanged();
        void CustomPasswordDictionaryEnabledChanged();
        void LogVerbosityChanged();

        void EmailServerSettingChanged();
        /// <summary>
        /// Receives the email server data to check as an argument instead of reading it from the
        /// view.
        /// </summary>
        void VerifyEmailServerSettings(GarsaviaApiEmailServerSettingsData smtpServerData);

        void CurrentPageChanged();

        void TestGarsaviaApiConnection();
        void UseDefaultGarsaviaApiEndpoint();
    }
}

/*
 * Controls the admin notification settings page through its view. It loads and saves settings,
 * reports validity and unsaved changes, and reacts to page load, email text edits, validation
 * timer expiry and setting changes.
 */
using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IAdminNotificationsSettingsPageController : IDisposable
    {
        IAdminNotificationSettingsPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        void LoadSettings();
        void SaveSettings();

        /// <summary>
        /// These overloads take a composite settings object and a setup wizard direction, which the
        /// parameterless pair above do not.
        /// </summary>
        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);

        void PageLoaded();
        void NotificationEmailsTextChanged();
        void ValidationTimerExpired();
        void SettingChanged();
    }
}

/*
 * Describes the combined general settings page, which gathers notification, custom dictionary,
 * credential provider, SIEM API, network, delegate server, logging and API endpoint settings on
 * one dockable page. The controller reads and writes most settings as plain properties and uses
 * IControl handles for specific fields. Email server settings move as one
 * GarsaviaApiEmailServerSettingsData object in both directions.
 */
using System.Collections.Generic;
using System.Drawing;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.Logging;

namespace ZalroLia.Abstract.UIViews
{
    public interface IGeneralSettingsPageView :
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------

        // buttons
        IControl ButtonSave { get; }
        IControl ButtonRevert { get; }

        // notification settings
        IControl TextBoxNotificationEmailAddresses { get; }

        IControl LabelValidatingNotifications { get; }

        IControl CheckBoxPeriodicSummary { get; }

        IControl ComboBoxPeriodicSummaryPeriod { get; }

        IControl CustomDictionaryEdit { get; }

        bool PeriodicSummaryEmailEnabled { get; set; }

        JobSchedule PeriodicSummaryEmailPeriod { get; set; }

        string AdminTimezone { get; set; }

        /// <summary>
        /// Only a bool is exposed for the validation timer, so the controller starts or stops it
        /// without holding a timer.
        /// </summary>
        bool ValidationTimerEnabled { get; set; }


        // domain level settings
        bool CustomPasswordDictionaryEnabled { get; set; }

        /// <summary>
        /// The dictionary flag, the entry list and the enable and disable calls for its controls
        /// are separate members, so the controller sets each one on its own.
        /// </summary>
        IEnumerable<string> CustomPasswordDictionaryEntries { get; set; }

        bool EnsureNistCompliance { get; set; }


        // credential provider settings
        bool DisableGarsaviaPasswordCredProvider { get; set; }

        /// <summary>
        /// The value is a string, not a Guid, so the text reaches the controller unparsed.
        /// </summary>
        string AlternateCredentialProviderGuid { get; set; }

        /// <summary>
        /// Whitelist and alternate provider fields go with DisableGarsaviaPasswordCredProvider and
        /// are enabled or disabled as a pair.
        /// </summary>
        string[] WhitelistedCredentialProviderGuids { get; set; }

        IControl TextBoxWhitelistedCredentialProviderGuids { get; }

        IControl TextBoxAlternateCredentialProviderGuid { get; }

        IControl LabelValidatingAlternateCredentialProvider { get; }


        // API authentication credential setup
        string CrowdstrikeSiemApiUrl { get; set; }

        string CrowdstrikeSiemApiKey { get; set; }

        bool CrowdstrikeSiemEnabled { get; set; }

        
        // network settings
        IControl NumericUpDownTimeout { get; }

        IControl TextBoxProxyAddress { get; }

        IControl TextBoxProxyPort { get; }

        IControl TextBoxProxyUser { get; }

        IControl TextBoxProxyPassword { get; }

        
        // direct properties

        int TimeoutValue { get; set; }

        string DelegateServer { get; set; }

        LogVerbosity LogVerbosity { get; set; }


        // Garsavia API endpoint settings
        string GarsaviaApiEndpoint { get; set; }

        bool GarsaviaApiEndpointBypassProxy { get; set; }

        IControl LabelTestGarsaviaApiConnectionStatus { get; }

        IControl ButtonTestGarsaviaApiConnection { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void SetKnownServers(IEnumerable<GarsaviaAdServer> servers);

        /// <summary>
        /// ApplyEmailServerSettings and GatherSmtpServerSettings move the same
        /// GarsaviaApiEmailServerSettingsData type in opposite directions, so the settings put into
        /// the page can be read back as one object.
        /// </summary>
        void ApplyEmailServerSettings(GarsaviaApiEmailServerSettingsData data);

        GarsaviaApiEmailServerSettingsData GatherSmtpServerSettings();

        void EnableWhitelistAndAlternateProviderFields();

        void DisableWhitelistAndAlternateProviderFields();

        void EnableCustomDictionaryControls();

        void DisableCustomDictionaryControls();

        /// <summary>
        /// SetValidationToolTipText attaches text to one IControl. ShowValidationToolTip opens a
        /// tooltip at a Point, with the duration given as an int whose unit is set by the
        /// implementation.
        /// </summary>
        void SetValidationToolTipText(IControl control, string text);

        void ShowValidationToolTip(IControl control, Point point, int duration, string text);

        void ClearToolTip();

        void FireValidationExecuted();

        /// <summary>
        /// The call takes a numeric page id rather than a page object, so callers depend on the id
        /// scheme of the navigation.
        /// </summary>
        void NavigateToPage(int id);

        /// <summary>
        /// This is a second way, beside the LogVerbosity setter, to put a verbosity value into the
        /// page.
        /// </summary>
        void UpdateLogVerbositySilent(LogVerbosity logVerbosity);
    }
}

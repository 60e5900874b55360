/*
 * Describes the monitoring policies page. It combines a policy list, an entity tree and settings
 * for character rules, name blocking, length limits, similarity and repeat checks, and password
 * and credential monitoring. Whole GarsaviaForAdSharedSettingsV5.MonitoringPolicy objects go in
 * through SetPolicies and SetSelectedPolicy. Single settings are read and written through typed
 * properties, and IControl handles serve control-level tasks such as tooltips.
 */
using System.Collections.Generic;
using System.Drawing;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using ZalroLia.Models;

namespace ZalroLia.Abstract.UIViews
{
    public interface IMonitoringPoliciesPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl ButtonSave { get; }
        IControl ButtonRevert { get; }

        IControl TreeViewEntities { get; }

        IControl ButtonRemoveSelectedEntity { get; }

        IControl TextBoxPolicyName { get; }

        IControl ListBoxPolicies { get; }

        IControl ButtonAddPolicy { get; }

        IControl ButtonRemoveSelectedPolicy { get; }

        IControl NumericUpDownMinimumPasswordLength { get; }



        bool PolicyEnabled { get; set; }

        bool AllowEnableDisablePolicy { get; set; }

        string PolicyName { get; set; }

        bool DisableRecursion { get; set; }

        bool EntitySelected { get; }

        bool RequireOneLowercaseChar { get; set; }

        bool RequireOneUppercaseChar { get; set; }

        bool RequireOneNumber { get; set; }

        bool RequireOneSymbol { get; set; }

        bool RejectCommonPasswords { get; set; }

        bool FuzzyPasswordMatching { get; set; }

        bool RootPasswordDetection { get; set; }

        bool UserDisplayNameBlocking { get; set; }

        bool UserNameBlocking { get; set; }

        bool UserEmailBlocking { get; set; }

        bool EnforceOnPasswordChange { get; set; }

        bool EnforceOnPasswordReset { get; set; }

        bool EnablePasswordSimilarityBlocking { get; set; }

        int PasswordSimilarityMinimumRequiredDistance { get; set; }

        bool PasswordSimilarityNormalizePasswordFirst { get; set; }

        /// <summary>
        /// Each length limit pairs its own enabled flag with an int value. Because the two are
        /// independent properties, a number can be stored while its limit is switched off.
        /// </summary>
        bool MinimumPasswordLengthEnabled { get; set; }

        int MinimumPasswordLength { get; set; }

        bool MaximumPasswordLengthEnabled { get; set; }

        int MaximumPasswordLength { get; set; }

        bool PasswordMonitoringEnabled { get; set; }

        /// <summary>
        /// Remediation actions pass as an int index, not as a named value, so the caller and the
        /// view must agree on the order of the choices; the credential monitoring index works the
        /// same way.
        /// </summary>
        int PasswordMonitoringRemediationActionIndex { get; set; }

        int PasswordMonitoringRemediationDelay { get; set; }

        /// <summary>
        /// The visibility of the delay field is a property of its own, separate from the delay
        /// value and the action index.
        /// </summary>
        bool PasswordMonitoringRemediationDelayVisible { get; set; }

        bool PasswordMonitoringNotifyAccountUser { get; set; }

        bool CredentialMonitoringEnabled { get; set; }

        int CredentialMonitoringRemediationActionIndex { get; set; }

        int CredentialMonitoringRemediationDelay { get; set; }

        bool CredentialMonitoringRemediationDelayVisible { get; set; }

        bool CredentialMonitoringNotifyAccountUser { get; set; }

        bool RepeatingCharacterBlockingEnabled { get; set; }

        int RepeatingCharacterBlockingMaxAllowed { get; set; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void SetPolicies(IEnumerable<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> policies);

        void SetSelectedPolicy(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy);

        int GetDirectlyMonitoredUserCount();

        void AddNodeToContainerNode(string containerNodeName, string containerNodeText, string newNodeKey, string newNodeText, AdAccountInfo accountInfo = null);

        ActiveDirectoryPath[] TreeNodesToADPathArray(string rootNodeName);

        void LoadTreeViewFromADPathArray(string containerNodeName, string containerNodeText, ActiveDirectoryPath[] paths);

        void RemoveSelectedEntity();

        void ClearEntities();

        void SetToolTipText(IControl control, string text);

        void ShowToolTip(IControl control, Point point, string text, int duration);

        void ClearToolTip();

        void FireValidationExecuted();

        void EnableEnforceOnPasswordChangeControls();

        void DisableEnforceOnPasswordChangeControls();

        /// <summary>
        /// The enable and disable calls come in pairs for each monitoring section and are separate
        /// from the PasswordMonitoringEnabled and CredentialMonitoringEnabled values.
        /// </summary>
        void DisablePasswordMonitoringControls();

        void EnablePasswordMonitoringControls();

        void DisableCredentialMonitoringControls();

        void EnableCredentialMonitoringControls();

        /// <summary>
        /// The section to focus is named by a MonitoringPolicySettingsSections value rather than by
        /// a control handle.
        /// </summary>
        void FocusPolicySettingsSection(MonitoringPolicySettingsSections section);

        /// <summary>
        /// The fireEvent argument lets the caller choose whether setting the value should fire an
        /// event. The matching CredentialMonitoringEnabled and PolicyEnabled properties take no
        /// such flag.
        /// </summary>
        void SetCredentialsMonitoringEnabled(bool value, bool fireEvent);

        void SetPolicyEnabled(bool value, bool fireEvent);
    }
}

/*
 * Controls the monitoring policies page. Policies are selected, renamed and removed by id, or
 * added. Each policy's entities and settings are edited through the view. Password monitoring and
 * credential monitoring each have handlers for enabling, customizing email and sending a test
 * email.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IMonitoringPoliciesPageController : IDisposable
    {
        IMonitoringPoliciesPageView ViewContext { get; set; }

        bool IsValid { get; }
        bool IsDirty { get; }

        /// <summary>
        /// Unlike most page controllers here, it has no overloads that take composite settings and
        /// a wizard direction.
        /// </summary>
        void LoadSettings();
        void SaveSettings();

        void PageLoaded();
        void SelectedPolicyChanged(string policyId);
        /// <summary>
        /// Receives the policy id together with both the old and the new name.
        /// </summary>
        void PolicyNameChanged(string policyId, string oldName, string newName);
        void RemovePolicy(string policyId);
        void AddNewPolicy();
                
        void SettingChanged();
        void SelectedEntityChanged();
        void AddUserOrGroup();
        void AddContainer();
        void RemoveEntity();
        void EnforceOnPasswordChangeChanged();

        void PasswordMonitoringEnabledChanged();
        void PasswordMonitoringCustomizeEmailClicked();
        void PasswordMonitoringSendTestEmailClicked();

        void CredentialMonitoringEnabledChanged();
        void CredentialMonitoringCustomizeEmailClicked();
        void CredentialMonitoringSendTestEmailClicked();

        void PasswordComplexitySettingChanged();
    }
}

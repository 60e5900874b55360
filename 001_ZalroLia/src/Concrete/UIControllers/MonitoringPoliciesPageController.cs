using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;
using static ZalroLia.Concrete.MonitoredEntityPicker;

namespace ZalroLia.Concrete.UIControllers
{
    /// <summary>
    /// Edits the monitoring policies on a working copy. Switching policy keeps the edits of the one left;
    /// saving validates every policy, then reloads the stored settings and puts the page's policies in
    /// them, keeping any policy another console added meanwhile.
    /// </summary>
    public class MonitoringPoliciesPageController : BasePageController<IMonitoringPoliciesPageView>, IMonitoringPoliciesPageController
    {
        private const string Caption = "Garsavia for Active Directory";

        private readonly IPagePolicyContentValidator validator;
        private readonly Func<ICustomizeEmailDialogView> customizeEmailDialogFactory;
        private readonly Func<IEnterEmailAddressDialog> enterAddressDialogFactory;
        private readonly Func<INewPolicyDialogView> newPolicyDialogFactory;
        private readonly IGarsaviaAlertSender alertSender;
        private readonly IEmailAddressSyntaxValidator emailSyntaxValidator;
        private readonly IUniqueIdGenerator idGenerator;
        private readonly MonitoredEntityPicker entityPicker;
        private List<MonitoringPolicy> policies = new List<MonitoringPolicy>();
        private HashSet<string> loadedPolicyIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private MonitoringPolicy selectedPolicy;
        private bool showingPolicy;
        private string lastTestEmailAddress;

        public MonitoringPoliciesPageController(
            ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
            IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService,
            IPagePolicyContentValidator validator, Func<IDirectoryObjectPickerDialog> objectPickerFactory, Func<ISelectAdContainerDialog> containerDialogFactory,
            Func<ICustomizeEmailDialogView> customizeEmailDialogFactory, Func<IEnterEmailAddressDialog> enterAddressDialogFactory,
            Func<INewPolicyDialogView> newPolicyDialogFactory, IGarsaviaAlertSender alertSender, IEmailAddressSyntaxValidator emailSyntaxValidator,
            IAdDataAccessProvider adDataAccessProvider, IUniqueIdGenerator idGenerator)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState,
                  apiClient, licenseManager, loggerService)
        {
            this.validator = validator;
            this.customizeEmailDialogFactory = customizeEmailDialogFactory;
            this.enterAddressDialogFactory = enterAddressDialogFactory;
            this.newPolicyDialogFactory = newPolicyDialogFactory;
            this.alertSender = alertSender;
            this.emailSyntaxValidator = emailSyntaxValidator;
            this.entityPicker = new MonitoredEntityPicker(objectPickerFactory, containerDialogFactory, adDataAccessProvider);
            this.idGenerator = idGenerator;
        }

        public bool IsDirty { get; private set; }

        /// <summary>
        /// True when every policy, the selected one with its unsaved edits, passes validation.
        /// </summary>
        public bool IsValid => FirstInvalidPolicy() == null;

        public void PageLoaded()
        {
            LoadSettings();
        }

        public void LoadSettings()
        {
            // The wait cursor is always cleared on the UI thread, even when loading fails. A
            // failed load leaves the page as it was.
            SetWaitCursor(true);
            TaskFactory.Run(() =>
            {
                var settings = TryLoadSettings();
                // If the view has gone, the result is dropped.
                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    if (settings?.SharedSettings != null)
                    {
                        ApplySettings(settings);
                    }
                });
            });
        }

        /// <summary>
        /// Nothing is saved while a policy is invalid: that policy is shown, with the validator's
        /// messages in a message box and the first one at its field.
        /// </summary>
        public void SaveSettings()
        {
            // selectedPolicy is null only until the first successful load, and then there is
            // nothing to save.
            if (selectedPolicy == null)
            {
                return;
            }

            // The view's edits go into the selected policy before it is validated and copied for
            // saving.
            GatherPolicy(selectedPolicy);
            var invalid = FirstInvalidPolicy();
            if (invalid != null)
            {
                ShowInvalidPolicy(invalid.Item1, invalid.Item2);
                return;
            }

            // The policies are copied on the UI thread so that edits made while the save runs
            // cannot change what is written. The loaded-id set is only ever replaced and never
            // changed in place, so holding the current reference is enough.
            var pagePolicies = policies.Select(Clone).ToList();
            var loadedIds = loadedPolicyIds;
            SetWaitCursor(true);
            TaskFactory.Run(() =>
            {
                // The stored settings are read again at save time, so a policy another console
                // added since this page loaded can be kept by the merge.
                var storedSettings = TryLoadSettings();
                bool saved = false;
                // If the reload fails, nothing is written, saved stays false and the page stays
                // dirty.
                if (storedSettings?.SharedSettings != null)
                {
                    MergePolicies(pagePolicies, loadedIds, storedSettings);
                    saved = TrySaveSettings(storedSettings);
                }

                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    if (saved)
                    {
                        // The policies just saved now count as loaded, so a later save drops from
                        // the store any of them removed here. The set is built from the saved
                        // copies, not from the current list.
                        loadedPolicyIds = new HashSet<string>(pagePolicies.Select(x => x.Id), StringComparer.OrdinalIgnoreCase);
                        IsDirty = false;
                        ValidateSelectedPolicy();
                    }
                });
            });
        }

        public void SelectedPolicyChanged(string policyId)
        {
            var policy = policies.FirstOrDefault(x => x.Id == policyId);
            // Picking the policy already shown does nothing, so its edits are neither gathered nor
            // shown again.
            if (policy != null && policy != selectedPolicy)
            {
                // The edits of the policy being left are written into it before the new one
                // replaces them in the view.
                GatherPolicy(selectedPolicy);
                selectedPolicy = policy;
                ShowPolicy(policy);
                ValidateSelectedPolicy();
            }
        }

        public void PolicyNameChanged(string policyId, string oldName, string newName)
        {
            var policy = policies.FirstOrDefault(x => x.Id == policyId);
            if (policy != null)
            {
                // The name is set directly because the list is re-sorted by name straight after.
                policy.Name = newName;
                RefreshPolicyList();
                SettingChanged();
            }
        }

        /// <summary>
        /// The default policy stays; any other goes after the user confirms.
        /// </summary>
        public void RemovePolicy(string policyId)
        {
            var policy = policies.FirstOrDefault(x => x.Id == policyId);
            if (policy == null)
            {
                return;
            }

            if (policy.IsDefault)
            {
                MessageBoxProvider.Show(ViewContext, "The default policy cannot be removed.", Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only Yes removes the policy.
            if (MessageBoxProvider.Show(ViewContext, $"Remove the policy \"{policy.DisplayName}\"?", Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            policies.Remove(policy);
            // After a removal the default is shown, or the first policy if there is no default.
            selectedPolicy = policies.FirstOrDefault(x => x.IsDefault) ?? policies.FirstOrDefault();
            RefreshPolicyList();
            ShowPolicy(selectedPolicy);
            SettingChanged();
        }

        /// <summary>
        /// The new policy copies the settings of the template the user picks, with a new id and name,
        /// no entities, enabled and not default.
        /// </summary>
        public void AddNewPolicy()
        {
            // The selected policy's shown edits are gathered first, so that choosing it as the
            // template copies them.
            GatherPolicy(selectedPolicy);
            string templateId;
            using (var dialog = newPolicyDialogFactory())
            {
                if (!dialog.ExecuteModal(ViewContext, policies, out templateId))
                {
                    return;
                }
            }

            // If the chosen id is not found, the selected policy is copied, or a fresh default if
            // nothing is selected.
            var template = policies.FirstOrDefault(x => x.Id == templateId) ?? selectedPolicy ?? NewDefaultPolicy();
            var policy = Clone(template);
            policy.Id = idGenerator.NewId();
            policy.Name = UniquePolicyName("New Policy");
            policy.IsDefault = false;
            policy.Disabled = false;
            // The new policy monitors nobody but keeps the template's recursion choice.
            policy.MonitoredUsers = new MonitoredEntities { DisableRecursion = template.MonitoredUsers.DisableRecursion };
            policies.Add(policy);
            selectedPolicy = policy;
            RefreshPolicyList();
            ShowPolicy(policy);
            // Focus goes to the entities because the new policy has none yet.
            ViewContext.FocusPolicySettingsSection(MonitoringPolicySettingsSections.MonitoredEntities);
            SettingChanged();
        }

        public void SettingChanged()
        {
            // ShowPolicy sets controls whose change events come back here. Without this guard,
            // merely showing a policy would mark the page dirty and re-run validation midway
            // through filling the controls.
            if (showingPolicy)
            {
                return;
            }

            IsDirty = true;
            UpdateDependentControls();
            ValidateSelectedPolicy();
        }

        public void SelectedEntityChanged()
        {
            ViewContext.ButtonRemoveSelectedEntity.Enabled = ViewContext.EntitySelected;
        }

        /// <summary>
        /// Users and groups from the object picker. A user past the limit of directly monitored users,
        /// or an object whose GUID cannot be read, is left out and listed to the user.
        /// </summary>
        public void AddUserOrGroup()
        {
            // The current count of directly monitored users is passed so the picker can enforce
            // the limit across this pick.
            if (entityPicker.PickUsersAndGroups(ViewContext, ViewContext.GetDirectlyMonitoredUserCount(), ViewContext.AddNodeToContainerNode, out var skipped, out var notAdded))
            {
                NotifySkippedAdObjects(ViewContext, "Some of the selected objects were not added.", skipped);
                NotifyTooManyUsersToAdd(ViewContext, notAdded);
                SettingChanged();
            }
        }

        public void AddContainer()
        {
            if (entityPicker.PickContainer(ViewContext.AddNodeToContainerNode, out var skipped))
            {
                SettingChanged();
            }
            else if (skipped.Any())
            {
                NotifySkippedAdObjects(ViewContext, "The container was not added.", skipped);
            }
        }

        public void RemoveEntity()
        {
            if (ViewContext.EntitySelected)
            {
                ViewContext.RemoveSelectedEntity();
                SettingChanged();
            }

            // The remove button follows the selection whether or not anything was removed.
            SelectedEntityChanged();
        }

        public void EnforceOnPasswordChangeChanged()
        {
            SettingChanged();
        }

        public void PasswordMonitoringEnabledChanged()
        {
            SettingChanged();
        }

        public void PasswordMonitoringCustomizeEmailClicked()
        {
            CustomizeEmail(EmailCustomizationTarget.PasswordMonitoringEmail);
        }

        public void PasswordMonitoringSendTestEmailClicked()
        {
            SendTestEmail(AlertType.CompromiseAlertPassword);
        }

        /// <summary>
        /// Credential monitoring needs a plan with that feature: without it the box is turned back off
        /// and the user is told why.
        /// </summary>
        public void CredentialMonitoringEnabledChanged()
        {
            // The comparison with true treats a missing plan or feature list as lacking the
            // feature.
            if (ViewContext.CredentialMonitoringEnabled && LicenseManager.Plan?.EnabledFeatures?.Contains(AdFeatureTypes.CredentialMonitoring) != true)
            {
                ViewContext.SetCredentialsMonitoringEnabled(false, false);
                MessageBoxProvider.Show(ViewContext, "Credential monitoring is not included in your subscription plan.", Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // This runs even after the box is turned back off, so the dependent controls follow
            // the unchecked state.
            SettingChanged();
        }

        public void CredentialMonitoringCustomizeEmailClicked()
        {
            CustomizeEmail(EmailCustomizationTarget.CredentialMonitoringEmail);
        }

        public void CredentialMonitoringSendTestEmailClicked()
        {
            SendTestEmail(AlertType.CredentialMonitorAlert);
        }

        public void PasswordComplexitySettingChanged()
        {
            SettingChanged();
        }

        #region Utility

        private void ApplySettings(GarsaviaForAdCompositeSettings settings)
        {
            // The page works on copies, so edits never touch the loaded settings object.
            policies = settings.SharedSettings.MonitoringPolicies.Select(Clone).ToList();
            // The ids are taken before any default is added, so a default created here counts as
            // new rather than loaded. Ids compare without regard to case.
            loadedPolicyIds = new HashSet<string>(policies.Select(x => x.Id), StringComparer.OrdinalIgnoreCase);
            if (!policies.Any())
            {
                // A domain without policies starts with an unsaved default one.
                policies.Add(NewDefaultPolicy());
            }

            entityPicker.Remember(policies.SelectMany(x => x.MonitoredUsers.Users.Concat(x.MonitoredUsers.Groups).Concat(x.MonitoredUsers.ContainersOUs)));

            // After a reload the policy with the same id stays selected. Otherwise the default is
            // chosen, otherwise the first. The list cannot be empty here because of the step
            // above.
            selectedPolicy = policies.FirstOrDefault(x => x.Id == selectedPolicy?.Id) ?? policies.FirstOrDefault(x => x.IsDefault) ?? policies[0];
            RefreshPolicyList();
            ShowPolicy(selectedPolicy);
            IsDirty = false;
            ValidateSelectedPolicy();
        }

        /// <summary>
        /// Puts the page's policies, in the page's order, in place of those stored. A stored policy the
        /// page never loaded was added elsewhere and is kept after them; one the page loaded and no
        /// longer has was removed here and goes.
        /// </summary>
        private static void MergePolicies(List<MonitoringPolicy> pagePolicies, HashSet<string> loadedIds, GarsaviaForAdCompositeSettings storedSettings)
        {
            var stored = storedSettings.SharedSettings.MonitoringPolicies;
            // Example: the page loaded {A, B}, now holds {A, C}, and the store holds {A, B, D}. D
            // was neither loaded nor is on the page, so the result is A, C, D. B was loaded and
            // removed here, so it goes.
            var addedElsewhere = stored.Where(x => !loadedIds.Contains(x.Id) && pagePolicies.All(p => !string.Equals(p.Id, x.Id, StringComparison.OrdinalIgnoreCase))).ToList();
            // The stored list is emptied and refilled in place, so the settings object passed to
            // TrySaveSettings carries the merge.
            stored.Clear();
            stored.AddRange(pagePolicies);
            stored.AddRange(addedElsewhere);
        }

        private MonitoringPolicy NewDefaultPolicy()
        {
            var policy = new MonitoringPolicy { Id = idGenerator.NewId(), Name = "Default", IsDefault = true };
            // The default policy starts out enforcing on both change and reset.
            policy.PasswordPolicy.EnforceOnPasswordChange = policy.PasswordPolicy.EnforceOnPasswordReset = true;
            policy.PasswordPolicy.FuzzyPasswordMatching = true;
            policy.PasswordPolicy.RepeatingCharacterBlockingMaxAllowed = 3;
            policy.PasswordPolicy.PasswordSimilarityMinimumRequiredDistance = 1;
            policy.PasswordPolicy.MinimumPasswordLengthPolicy.MinimumLength = 8;
            policy.PasswordPolicy.MaximumPasswordLengthPolicy.MaximumLength = 64;
            return policy;
        }

        private string UniquePolicyName(string name)
        {
            string candidate = name;
            // Numbering starts at 2, giving "New Policy", then "New Policy (2)", "New Policy (3)".
            // Names compare without regard to case in the current culture.
            for (int i = 2; policies.Any(x => string.Equals(x.Name, candidate, StringComparison.CurrentCultureIgnoreCase)); i++)
            {
                candidate = $"{name} ({i})";
            }

            return candidate;
        }

        /// <summary>
        /// The default policy first, then the others by name.
        /// </summary>
        private void RefreshPolicyList()
        {
            // Descending on a bool puts true, the default, first. The list is replaced by the
            // sorted copy, and the selection is kept by reference.
            policies = policies.OrderByDescending(x => x.IsDefault).ThenBy(x => x.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
            ViewContext.SetPolicies(policies);
            ViewContext.SetSelectedPolicy(selectedPolicy);
        }

        private void ShowPolicy(MonitoringPolicy policy)
        {
            // The flag is cleared in finally so that an exception while filling the controls does
            // not leave every later change ignored.
            showingPolicy = true;
            try
            {
                var view = ViewContext;
                var rules = policy.PasswordPolicy;
                view.PolicyName = policy.Name;
                view.SetPolicyEnabled(!policy.Disabled, false);
                // The default policy cannot be disabled from the page.
                view.AllowEnableDisablePolicy = !policy.IsDefault;
                view.ClearEntities();
                view.LoadTreeViewFromADPathArray(NodeUsers, TextUsers, policy.MonitoredUsers.Users);
                view.LoadTreeViewFromADPathArray(NodeGroups, TextGroups, policy.MonitoredUsers.Groups);
                view.LoadTreeViewFromADPathArray(NodeContainers, TextContainers, policy.MonitoredUsers.ContainersOUs);
                view.DisableRecursion = policy.MonitoredUsers.DisableRecursion;
                view.EnforceOnPasswordChange = rules.EnforceOnPasswordChange;
                view.EnforceOnPasswordReset = rules.EnforceOnPasswordReset;
                // The box means "reject common passwords", which is stored inverted as
                // exposed-only. GatherPolicy inverts it back.
                view.RejectCommonPasswords = !rules.ExposedPasswordsOnly;
                view.FuzzyPasswordMatching = rules.FuzzyPasswordMatching;
                view.RequireOneLowercaseChar = rules.RequireOneLowercaseChar;
                view.RequireOneUppercaseChar = rules.RequireOneUppercaseChar;
                view.RequireOneNumber = rules.RequireOneNumber;
                view.RequireOneSymbol = rules.RequireOneSymbol;
                view.RootPasswordDetection = rules.RootPasswordDetection;
                view.UserDisplayNameBlocking = rules.UserDisplayNameBlocking;
                view.UserNameBlocking = rules.UserNameBlocking;
                view.UserEmailBlocking = rules.UserEmailBlocking;
                view.EnablePasswordSimilarityBlocking = rules.PasswordSimilarityBlockingEnabled;
                view.PasswordSimilarityMinimumRequiredDistance = rules.PasswordSimilarityMinimumRequiredDistance;
                view.PasswordSimilarityNormalizePasswordFirst = rules.PasswordSimilarityNormalizePasswordFirst;
                view.RepeatingCharacterBlockingEnabled = rules.RepeatingCharacterBlockingEnabled;
                // The spinner takes 2 to 100 and throws outside that.
                view.RepeatingCharacterBlockingMaxAllowed = Math.Min(100, Math.Max(2, rules.RepeatingCharacterBlockingMaxAllowed));
                view.MaximumPasswordLength = rules.MaximumPasswordLengthPolicy.MaximumLength;
                view.MinimumPasswordLength = rules.MinimumPasswordLengthPolicy.MinimumLength;
                view.MinimumPasswordLengthEnabled = rules.MinimumPasswordLengthPolicy.Enabled;
                view.MaximumPasswordLengthEnabled = rules.MaximumPasswordLengthPolicy.Enabled;
                view.PasswordMonitoringEnabled = policy.PasswordMonitoring.MonitoringEnabled;
                view.PasswordMonitoringRemediationActionIndex = RemediationActionToIndex(policy.PasswordMonitoring.RemediationAction);
                view.PasswordMonitoringRemediationDelay = policy.PasswordMonitoring.RemediationDelay;
                view.PasswordMonitoringNotifyAccountUser = policy.PasswordMonitoring.NotifyAccountUser;
                view.SetCredentialsMonitoringEnabled(policy.CredentialMonitoring.MonitoringEnabled, false);
                view.CredentialMonitoringRemediationActionIndex = RemediationActionToIndex(policy.CredentialMonitoring.RemediationAction);
                view.CredentialMonitoringRemediationDelay = policy.CredentialMonitoring.RemediationDelay;
                view.CredentialMonitoringNotifyAccountUser = policy.CredentialMonitoring.NotifyAccountUser;
                // The dependent controls must follow the values just set, because the guard above
                // blocks the change events that would update them.
                UpdateDependentControls();
                SelectedEntityChanged();
            }
            finally
            {
                showingPolicy = false;
            }
        }

        private void GatherPolicy(MonitoringPolicy policy)
        {
            if (policy == null)
            {
                return;
            }

            var view = ViewContext;
            var rules = policy.PasswordPolicy;
            policy.Name = view.PolicyName;
            // The view shows Enabled, while the policy stores Disabled.
            policy.Disabled = !view.PolicyEnabled;
            policy.MonitoredUsers.Users = EntitiesOf(NodeUsers);
            policy.MonitoredUsers.Groups = EntitiesOf(NodeGroups);
            policy.MonitoredUsers.ContainersOUs = EntitiesOf(NodeContainers);
            policy.MonitoredUsers.DisableRecursion = view.DisableRecursion;
            rules.EnforceOnPasswordChange = view.EnforceOnPasswordChange;
            rules.EnforceOnPasswordReset = view.EnforceOnPasswordReset;
            rules.ExposedPasswordsOnly = !view.RejectCommonPasswords;
            rules.FuzzyPasswordMatching = view.FuzzyPasswordMatching;
            rules.RequireOneLowercaseChar = view.RequireOneLowercaseChar;
            rules.RequireOneUppercaseChar = view.RequireOneUppercaseChar;
            rules.RequireOneNumber = view.RequireOneNumber;
            rules.RequireOneSymbol = view.RequireOneSymbol;
            rules.RootPasswordDetection = view.RootPasswordDetection;
            rules.UserDisplayNameBlocking = view.UserDisplayNameBlocking;
            rules.UserNameBlocking = view.UserNameBlocking;
            rules.UserEmailBlocking = view.UserEmailBlocking;
            rules.PasswordSimilarityBlockingEnabled = view.EnablePasswordSimilarityBlocking;
            rules.PasswordSimilarityMinimumRequiredDistance = view.PasswordSimilarityMinimumRequiredDistance;
            rules.PasswordSimilarityNormalizePasswordFirst = view.PasswordSimilarityNormalizePasswordFirst;
            rules.RepeatingCharacterBlockingEnabled = view.RepeatingCharacterBlockingEnabled;
            // This reads back the clamped spinner value, so a stored 1 is saved as 2 once the
            // policy has been gathered.
            rules.RepeatingCharacterBlockingMaxAllowed = view.RepeatingCharacterBlockingMaxAllowed;
            rules.MinimumPasswordLengthPolicy.Enabled = view.MinimumPasswordLengthEnabled;
            rules.MinimumPasswordLengthPolicy.MinimumLength = view.MinimumPasswordLength;
            rules.MaximumPasswordLengthPolicy.Enabled = view.MaximumPasswordLengthEnabled;
            rules.MaximumPasswordLengthPolicy.MaximumLength = view.MaximumPasswordLength;
            policy.PasswordMonitoring = new PasswordMonitoringControl
            {
                MonitoringEnabled = view.PasswordMonitoringEnabled,
                RemediationAction = IndexToRemediationAction(view.PasswordMonitoringRemediationActionIndex),
                RemediationDelay = view.PasswordMonitoringRemediationDelay,
                NotifyAccountUser = view.PasswordMonitoringNotifyAccountUser
            };
            policy.CredentialMonitoring = new PasswordMonitoringControl
            {
                MonitoringEnabled = view.CredentialMonitoringEnabled,
                RemediationAction = IndexToRemediationAction(view.CredentialMonitoringRemediationActionIndex),
                RemediationDelay = view.CredentialMonitoringRemediationDelay,
                NotifyAccountUser = view.CredentialMonitoringNotifyAccountUser
            };
        }

        private ActiveDirectoryPathV5[] EntitiesOf(string nodeName) => entityPicker.EntitiesOf(ViewContext.TreeNodesToADPathArray(nodeName));

        /// <summary>
        /// The delay only shows for the delayed actions, and each group of options follows its switch.
        /// </summary>
        private void UpdateDependentControls()
        {
            var view = ViewContext;
            if (view.EnforceOnPasswordChange) view.EnableEnforceOnPasswordChangeControls(); else view.DisableEnforceOnPasswordChangeControls();
            if (view.PasswordMonitoringEnabled) view.EnablePasswordMonitoringControls(); else view.DisablePasswordMonitoringControls();
            if (view.CredentialMonitoringEnabled) view.EnableCredentialMonitoringControls(); else view.DisableCredentialMonitoringControls();
            view.PasswordMonitoringRemediationDelayVisible = IsDelayed(view.PasswordMonitoringRemediationActionIndex);
            view.CredentialMonitoringRemediationDelayVisible = IsDelayed(view.CredentialMonitoringRemediationActionIndex);
        }

        private GarsaviaForAdCompositeSettings PageSettings()
        {
            var settings = new GarsaviaForAdCompositeSettings { SharedSettings = new GarsaviaForAdSharedSettingsV5() };
            // These are the live policy objects, so every policy other than the selected one is
            // seen as it was last gathered.
            settings.SharedSettings.MonitoringPolicies.AddRange(policies);
            return settings;
        }

        /// <summary>
        /// The first policy that fails validation, with its result; the selected policy is checked with
        /// the page's unsaved edits.
        /// </summary>
        private Tuple<MonitoringPolicy, PageValidationResult> FirstInvalidPolicy()
        {
            var settings = PageSettings();
            foreach (var policy in policies)
            {
                // The selected policy is checked on a copy holding the view's values, so
                // validating never writes unsaved edits into the policy itself.
                var checkedPolicy = policy;
                if (policy == selectedPolicy)
                {
                    checkedPolicy = Clone(policy);
                    GatherPolicy(checkedPolicy);
                }

                var result = validator.Validate(checkedPolicy, settings);
                if (!result.IsValid)
                {
                    // The list's policy is returned rather than the copy, so that
                    // ShowInvalidPolicy can compare it with selectedPolicy and select it.
                    return Tuple.Create(policy, result);
                }
            }

            return null;
        }

        /// <summary>
        /// Puts the first message of the selected policy's validation on its field as a tooltip, and
        /// lets the page save or revert only when there is something to.
        /// </summary>
        private void ValidateSelectedPolicy()
        {
            if (selectedPolicy == null)
            {
                return;
            }

            // This is a copy for the same reason as in FirstInvalidPolicy. Validating here must
            // not write the view's values into the selected policy.
            var policy = Clone(selectedPolicy);
            GatherPolicy(policy);
            var result = validator.Validate(policy, PageSettings());
            ViewContext.ClearToolTip();
            var first = result.ValidationErrors.FirstOrDefault();
            if (first != null)
            {
                ViewContext.SetToolTipText(ControlFor(first), first.Message);
            }

            ViewContext.ButtonSave.Enabled = IsDirty;
            ViewContext.ButtonRevert.Enabled = IsDirty;
            ViewContext.ButtonRemoveSelectedPolicy.Enabled = !selectedPolicy.IsDefault;
            ViewContext.FireValidationExecuted();
        }

        private void ShowInvalidPolicy(MonitoringPolicy policy, PageValidationResult result)
        {
            if (policy != selectedPolicy)
            {
                selectedPolicy = policy;
                RefreshPolicyList();
                ShowPolicy(policy);
            }

            // An invalid result is expected to carry at least one error; First throws on an empty
            // list.
            var first = result.ValidationErrors.First();
            MessageBoxProvider.Show(ViewContext, $"The policy \"{policy.DisplayName}\" cannot be saved:{Environment.NewLine}{Environment.NewLine}{result.AllMessageText}",
                Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            if (first.FieldName == "MonitoredUsers")
            {
                ViewContext.FocusPolicySettingsSection(MonitoringPolicySettingsSections.MonitoredEntities);
            }
            else if (first is PasswordPolicyPageValidationError)
            {
                ViewContext.FocusPolicySettingsSection(MonitoringPolicySettingsSections.PasswordPolicies);
            }

            ViewContext.ShowToolTip(ControlFor(first), new Point(0, 0), first.Message, 5000);
        }

        private IControl ControlFor(PageValidationError error)
        {
            switch (error.FieldName)
            {
                case "Name":
                    return ViewContext.TextBoxPolicyName;
                case "MonitoredUsers":
                    return ViewContext.TreeViewEntities;
                case "MinimumPasswordLength":
                    return ViewContext.NumericUpDownMinimumPasswordLength;
                default:
                    return ViewContext.ListBoxPolicies;
            }
        }

        private void CustomizeEmail(EmailCustomizationTarget target)
        {
            GatherPolicy(selectedPolicy);
            using (var dialog = customizeEmailDialogFactory())
            {
                dialog.ShowModal(ViewContext, selectedPolicy, target);
            }
        }

        /// <summary>
        /// Asks for an address (the last one is offered again) and sends a sample alert of the type
        /// about it through the alert queue.
        /// </summary>
        private void SendTestEmail(AlertType alertType)
        {
            // The field starts empty the first time and is remembered only after the dialog is
            // accepted.
            string address = lastTestEmailAddress ?? string.Empty;
            using (var dialog = enterAddressDialogFactory())
            {
                if (!dialog.ExecuteModal(ViewContext, ref address, emailSyntaxValidator.Validate))
                {
                    return;
                }
            }

            lastTestEmailAddress = address;
            SetWaitCursor(true);
            TaskFactory.Run(() =>
            {
                // The success text stands unless sending throws. The exception is caught so the
                // cursor is always cleared and a box is always shown.
                string message = $"A test email has been sent to {address}.";
                var icon = MessageBoxIcon.Information;
                try
                {
                    // The test address goes in as the username of the sample subject.
                    alertSender.SendManualActionTakenAlert(alertType, new[] { new AlertSubjectCompromisedUserData { Username = address } });
                }
                catch (Exception ex)
                {
                    LoggerService.Error(LogEventCategory.Ui, LogEventFunctionalArea.UI_FORM, ex, $"Unable to send the test email: {ex.Message}");
                    message = $"The test email could not be sent: {ex.Message}";
                    icon = MessageBoxIcon.Warning;
                }

                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    MessageBoxProvider.Show(ViewContext, message, Caption, MessageBoxButtons.OK, icon);
                });
            });
        }

        /// <summary>
        /// The action list holds the first five remediation actions in their enum order.
        /// </summary>
        private static RemediationActionType IndexToRemediationAction(int index)
        {
            // Indices 0 through ForceNotificationEmail map to the enum directly. Anything else,
            // such as -1, becomes ForcePasswordChange.
            return index >= 0 && index <= (int)RemediationActionType.ForceNotificationEmail ? (RemediationActionType)index : RemediationActionType.ForcePasswordChange;
        }

        private static int RemediationActionToIndex(RemediationActionType action)
        {
            // An action beyond ForceNotificationEmail shows as the first entry.
            return action <= RemediationActionType.ForceNotificationEmail ? (int)action : 0;
        }

        private static bool IsDelayed(int index)
        {
            // Only the two delayed actions show a delay.
            return index == (int)RemediationActionType.DelayedForcePasswordChange || index == (int)RemediationActionType.DelayedDisableAccount;
        }

        private static MonitoringPolicy Clone(MonitoringPolicy policy)
        {
            // A JSON round trip gives a deep copy that shares no nested objects with the source.
            // Only what Json.NET serializes is carried over.
            return JsonConvert.DeserializeObject<MonitoringPolicy>(JsonConvert.SerializeObject(policy));
        }

        #endregion
    }
}

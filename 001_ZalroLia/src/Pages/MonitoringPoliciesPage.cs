using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using ZalroLia.Pages.ContentControls.Monitoring;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ZalroLia.Pages
{
    public partial class MonitoringPoliciesPage : UserControl, ISaveablePage, IMonitoringPoliciesPageView
    {
        #region Member Variables
        private IMonitoringPoliciesPageController controller;
        private readonly IOpener<WebHelpDocsType> webHelpDocOpener;
        /// <summary>
        /// Set by every TextChanged, including programmatic ones from the PolicyName setter.
        /// Cleared on Leave, which is the only place a rename is sent to the controller.
        /// </summary>
        private bool nameChanged = false;
        /// <summary>
        /// While true, listBoxPolicies_SelectedIndexChanged ignores selection changes. Binding a
        /// new DataSource or setting SelectedItem from code would otherwise be reported back to the
        /// controller as a user selection.
        /// </summary>
        private bool settingPolicies = false;
        #endregion Member Variables

        #region Constructors
        public MonitoringPoliciesPage(IMonitoringPoliciesPageController controller, IOpener<WebHelpDocsType> webHelpDocOpener)
        {
            this.controller = controller;
            this.webHelpDocOpener = webHelpDocOpener;
            // Subscribed before InitializeComponent so that handle creation, whenever it happens,
            // triggers PageLoaded. The handler unsubscribes itself after the first run.
            this.HandleCreated += MonitoringPoliciesPage_HandleCreated;
            this.Disposed += OnDisposed;

            // The control fields used below, and the sub-control events wired in HookEvents, exist
            // only after this call.
            InitializeComponent();

            this.ButtonSave = new ControlAbstraction<Button>(buttonSave);
            this.ButtonRevert = new ControlAbstraction<Button>(buttonRevert);
            this.ListBoxPolicies = new ControlAbstraction<ListBox>(listBoxPolicies);
            this.ButtonAddPolicy = new ControlAbstraction<Button>(buttonAddPolicy);
            this.ButtonRemoveSelectedPolicy = new ControlAbstraction<Button>(buttonRemovePolicy);
            this.TextBoxPolicyName = new ControlAbstraction<TextBox>(textBoxPolicyName);

            // The view is attached only after the IControl wrappers are assigned, so the
            // controller never sees this view with null wrapper properties.
            this.controller.ViewContext = this;
            // Must follow InitializeComponent. The sub-controls are created there, and hooking
            // earlier would dereference null fields.
            this.HookEvents();
        }
        #endregion Constructors

        #region Events
        public event EventHandler ValidationExecuted;
        #endregion Events

        #region Properties
        public UserControl AsUserControl { get { return this; } }

        public IControl ButtonSave { get; }
        public IControl ButtonRevert { get; }

        public IControl TreeViewEntities => this.monitoredEntitiesSettings.TreeViewEntities;

        public IControl ButtonRemoveSelectedEntity => this.monitoredEntitiesSettings.ButtonRemove;

        public IControl TextBoxPolicyName { get; }

        public IControl ListBoxPolicies { get; }
        
        public IControl ButtonAddPolicy { get; }
        
        public IControl ButtonRemoveSelectedPolicy { get; }

        public IControl NumericUpDownMinimumPasswordLength => this.passwordPolicySettings.NumericUpDownMinimumPasswordLength;

        /// <summary>
        /// Both values come from the controller and are not recomputed from the current control
        /// state.
        /// </summary>
        public bool IsValid { get { return this.controller.IsValid; } }
        public bool HasUnsavedChanges { get { return this.controller.IsDirty; } }


        /// <summary>
        /// Gets or sets a value indicating whether [policy enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [policy enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool PolicyEnabled
        {
            get
            {
                return this.checkBoxPolicyEnabled.Checked;
            }
            set
            {
                // Raises CheckedChanged, which reports SettingChanged to the controller. Use
                // SetPolicyEnabled with fireEvent false to change the box silently.
                this.checkBoxPolicyEnabled.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow enable disable policy].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow enable disable policy]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowEnableDisablePolicy
        {
            get
            {
                return this.checkBoxPolicyEnabled.Enabled;
            }
            set
            {
                // Controls only whether the user can toggle the checkbox; the Checked value is
                // left as it is.
                this.checkBoxPolicyEnabled.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the policy.
        /// </summary>
        /// <value>
        /// The name of the policy.
        /// </value>
        public string PolicyName
        {
            get
            {
                // Leading and trailing whitespace is never part of the name, so "  Sales " reads
                // as "Sales".
                return this.textBoxPolicyName.Text.Trim();
            }
            set
            {
                // Null becomes an empty string. Setting the text raises TextChanged, which sets
                // nameChanged and reports SettingChanged. textBoxPolicyName_Leave compares against
                // the policy's Name, so an unchanged value sent this way is not reported as a
                // rename.
                this.textBoxPolicyName.Text = value?.Trim() ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [disable recursion].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [disable recursion]; otherwise, <c>false</c>.
        /// </value>
        public bool DisableRecursion
        {
            get
            {
                return this.monitoredEntitiesSettings.DisableRecursion;
            }
            set
            {
                this.monitoredEntitiesSettings.DisableRecursion = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether an entity is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if an entity is selected; otherwise, <c>false</c>.
        /// </value>
        public bool EntitySelected
        {
            get
            {
                return this.monitoredEntitiesSettings.EntitySelected;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [require one lowercase character].
        /// </summary>
        /// <value>
        /// <c>true</c> if [require one lowercase character]; otherwise, <c>false</c>.
        /// </value>
        public bool RequireOneLowercaseChar
        {
            get
            {
                return this.passwordPolicySettings.RequireOneLowercaseChar;
            }
            set
            {
                this.passwordPolicySettings.RequireOneLowercaseChar = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [require one uppercase character].
        /// </summary>
        /// <value>
        /// <c>true</c> if [require one uppercase character]; otherwise, <c>false</c>.
        /// </value>
        public bool RequireOneUppercaseChar
        {
            get
            {
                return this.passwordPolicySettings.RequireOneUppercaseChar;
            }
            set
            {
                this.passwordPolicySettings.RequireOneUppercaseChar = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [require one number].
        /// </summary>
        /// <value>
        /// <c>true</c> if [require one number]; otherwise, <c>false</c>.
        /// </value>
        public bool RequireOneNumber
        {
            get
            {
                return this.passwordPolicySettings.RequireOneNumber;
            }
            set
            {
                this.passwordPolicySettings.RequireOneNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [require one symbol].
        /// </summary>
        /// <value>
        /// <c>true</c> if [require one symbol]; otherwise, <c>false</c>.
        /// </value>
        public bool RequireOneSymbol
        {
            get
            {
                return this.passwordPolicySettings.RequireOneSymbol;
            }
            set
            {
                this.passwordPolicySettings.RequireOneSymbol = value;
            }
        }

        public bool RejectCommonPasswords
        {
            get
            {
                return this.passwordPolicySettings.RejectCommonPasswords;
            }
            set
            {
                this.passwordPolicySettings.RejectCommonPasswords = value;
            }
        }
        public bool FuzzyPasswordMatching
        {
            get
            {
                return this.passwordPolicySettings.FuzzyPasswordMatching;
            }
            set
            {
                this.passwordPolicySettings.FuzzyPasswordMatching = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [root password detection].
        /// </summary>
        /// <value>
        /// <c>true</c> if [root password detection]; otherwise, <c>false</c>.
        /// </value>
        public bool RootPasswordDetection
        {
            get
            {
                return this.passwordPolicySettings.RootPasswordDetection;
            }
            set
            {
                this.passwordPolicySettings.RootPasswordDetection = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [user display name blocking].
        /// </summary>
        /// <value>
        /// <c>true</c> if [user display name blocking]; otherwise, <c>false</c>.
        /// </value>
        public bool UserDisplayNameBlocking
        {
            get
            {
                return this.passwordPolicySettings.UserDisplayNameBlocking;
            }
            set
            {
                this.passwordPolicySettings.UserDisplayNameBlocking = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [user name blocking].
        /// </summary>
        /// <value>
        /// <c>true</c> if [user name blocking]; otherwise, <c>false</c>.
        /// </value>
        public bool UserNameBlocking
        {
            get
            {
                return this.passwordPolicySettings.UserNameBlocking;
            }
            set
            {
                this.passwordPolicySettings.UserNameBlocking = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [user email blocking].
        /// </summary>
        /// <value>
        /// <c>true</c> if [user email blocking]; otherwise, <c>false</c>.
        /// </value>
        public bool UserEmailBlocking
        {
            get
            {
                return this.passwordPolicySettings.UserEmailBlocking;
            }
            set
            {
                this.passwordPolicySettings.UserEmailBlocking = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enforce on password change].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enforce on password change]; otherwise, <c>false</c>.
        /// </value>
        public bool EnforceOnPasswordChange
        {
            get
            {
                return this.passwordChangeSettings.EnforceOnPasswordChange;
            }
            set
            {
                this.passwordChangeSettings.EnforceOnPasswordChange = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enforce on password reset].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enforce on password reset]; otherwise, <c>false</c>.
        /// </value>
        public bool EnforceOnPasswordReset
        {
            get
            {
                return this.passwordChangeSettings.EnforceOnPasswordReset;
            }
            set
            {
                this.passwordChangeSettings.EnforceOnPasswordReset = value;
            }
        }

        public bool EnablePasswordSimilarityBlocking
        {
            get
            {
                return this.passwordPolicySettings.EnablePasswordSimilarityBlocking;
            }
            set
            {
                this.passwordPolicySettings.EnablePasswordSimilarityBlocking = value;
            }
        }

        public int PasswordSimilarityMinimumRequiredDistance
        {
            get
            {
                return this.passwordPolicySettings.MinimumRequiredDistance;
            }
            set
            {
                this.passwordPolicySettings.MinimumRequiredDistance = value;
            }
        }

        public bool PasswordSimilarityNormalizePasswordFirst
        {
            get
            {
                return this.passwordPolicySettings.NormalizePasswordFirst;
            }
            set
            {
                this.passwordPolicySettings.NormalizePasswordFirst = value;
            }
        }

        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Rebinds the list to a snapshot of the policies. Selection events raised during binding
        /// are suppressed by settingPolicies, so the controller does not get SelectedPolicyChanged
        /// for this.
        /// </summary>
        public void SetPolicies(IEnumerable<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> policies)
        {
            this.settingPolicies = true;
            try
            {
                // Display and value members are set before DataSource so the first bind already
                // shows DisplayName.
                this.listBoxPolicies.DisplayMember = nameof(GarsaviaForAdSharedSettingsV5.MonitoringPolicy.DisplayName);
                this.listBoxPolicies.ValueMember = nameof(GarsaviaForAdSharedSettingsV5.MonitoringPolicy.Id);
                // ToList materialises the sequence into a List. The selection and remove handlers
                // depend on DataSource matching IList of MonitoringPolicy; a lazy enumerable bound
                // directly would not match, and those handlers would do nothing. The list is a
                // snapshot, so later changes to the caller's collection do not show until
                // SetPolicies is called again.
                this.listBoxPolicies.DataSource = policies.ToList();
            }
            finally
            {
                // Reset in finally so a failed bind cannot leave selection events suppressed for
                // good.
                this.settingPolicies = false;
            }
        }
        /// <summary>
        /// Sets the selected policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        public void SetSelectedPolicy(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy)
        {
            // Selecting from code must not echo back as SelectedPolicyChanged, so the same
            // suppression flag is used here.
            this.settingPolicies = true;
            try
            {
                // SelectedItem is matched against the bound items, so the argument must be one of
                // the objects in the current DataSource list.
                this.listBoxPolicies.SelectedItem = policy;
            }
            finally
            {
                this.settingPolicies = false;
            }
        }

        public bool PasswordMonitoringEnabled
        {
            get
            {
                return this.passwordMonitoringSettings.MonitoringEnabled;
            }
            set
            {
                this.passwordMonitoringSettings.MonitoringEnabled = value;
            }
        }

        public int PasswordMonitoringRemediationActionIndex
        {
            get
            {
                return this.passwordMonitoringSettings.RemediationActionIndex;
            }
            set
            {
                this.passwordMonitoringSettings.RemediationActionIndex = value;
            }
        }

        public int PasswordMonitoringRemediationDelay
        {
            get
            {
                return this.passwordMonitoringSettings.RemediationDelay;
            }
            set
            {
                this.passwordMonitoringSettings.RemediationDelay = value;
            }
        }

        public bool PasswordMonitoringRemediationDelayVisible
        {
            get
            {
                return this.passwordMonitoringSettings.RemediationDelayVisible;
            }
            set
            {
                this.passwordMonitoringSettings.RemediationDelayVisible = value;
            }
        }

        public bool PasswordMonitoringNotifyAccountUser
        {
            get
            {
                return this.passwordMonitoringSettings.NotifyAccountUser;
            }
            set
            {
                this.passwordMonitoringSettings.NotifyAccountUser = value;
            }
        }

        public bool CredentialMonitoringEnabled
        {
            get
            {
                return this.credentialMonitoringSettings.MonitoringEnabled;
            }
            set
            {
                this.credentialMonitoringSettings.MonitoringEnabled = value;
            }
        }

        public int CredentialMonitoringRemediationActionIndex
        {
            get
            {
                return this.credentialMonitoringSettings.RemediationActionIndex;
            }
            set
            {
                this.credentialMonitoringSettings.RemediationActionIndex = value;
            }
        }

        public int CredentialMonitoringRemediationDelay
        {
            get
            {
                return this.credentialMonitoringSettings.RemediationDelay;
            }
            set
            {
                this.credentialMonitoringSettings.RemediationDelay = value;
            }
        }

        public bool CredentialMonitoringRemediationDelayVisible
        {
            get
            {
                return this.credentialMonitoringSettings.RemediationDelayVisible;
            }
            set
            {
                this.credentialMonitoringSettings.RemediationDelayVisible = value;
            }
        }

        public bool CredentialMonitoringNotifyAccountUser
        {
            get
            {
                return this.credentialMonitoringSettings.NotifyAccountUser;
            }
            set
            {
                this.credentialMonitoringSettings.NotifyAccountUser = value;
            }
        }

        public bool RepeatingCharacterBlockingEnabled
        {
            get
            {
                return this.passwordPolicySettings.RepeatingCharacterBlockingEnabled;
            }
            set
            {
                this.passwordPolicySettings.RepeatingCharacterBlockingEnabled = value;
            }
        }

        public int RepeatingCharacterBlockingMaxAllowed
        {
            get
            {
                return this.passwordPolicySettings.RepeatingCharacterBlockingMaxAllowed;
            }
            set
            {
                this.passwordPolicySettings.RepeatingCharacterBlockingMaxAllowed = value;
            }
        }

        public bool MinimumPasswordLengthEnabled
        {
            get
            {
                return this.passwordPolicySettings.MinimumPasswordLengthEnabled;
            }
            set
            {
                this.passwordPolicySettings.MinimumPasswordLengthEnabled = value;
            }
        }

        public int MinimumPasswordLength
        {
            get
            {
                return this.passwordPolicySettings.MinimumPasswordLength;
            }
            set
            {
                this.passwordPolicySettings.MinimumPasswordLength = value;
            }
        }

        public bool MaximumPasswordLengthEnabled
        {
            get
            {
                return this.passwordPolicySettings.MaximumPasswordLengthEnabled;
            }
            set
            {
                this.passwordPolicySettings.MaximumPasswordLengthEnabled = value;
            }
        }

        public int MaximumPasswordLength
        {
            get
            {
                return this.passwordPolicySettings.MaximumPasswordLength;
            }
            set
            {
                this.passwordPolicySettings.MaximumPasswordLength = value;
            }
        }

        /// <summary>
        /// Gets the directly monitored user count.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int GetDirectlyMonitoredUserCount()
        {
            // Pass-through to the entities tree.
            return this.monitoredEntitiesSettings.GetDirectlyMonitoredUserCount();
        }

        /// <summary>
        /// Adds the node to container node.
        /// </summary>
        /// <param name="containerNodeName">Name of the container node.</param>
        /// <param name="containerNodeText">The container node text.</param>
        /// <param name="newNodeKey">The new node key.</param>
        /// <param name="newNodeText">The new node text.</param>
        /// <param name="accountInfo">The account information.</param>
        public void AddNodeToContainerNode(string containerNodeName, string containerNodeText, string newNodeKey, string newNodeText, AdAccountInfo accountInfo = null)
        {
            this.monitoredEntitiesSettings.AddNodeToContainerNode(containerNodeName, containerNodeText, newNodeKey, newNodeText, accountInfo);
        }

        /// <summary>
        /// Treeses the nodes to ad path array.
        /// </summary>
        /// <param name="rootNodeName">Name of the root node.</param>
        /// <returns>ActiveDirectoryPath[].</returns>
        public ActiveDirectoryPath[] TreeNodesToADPathArray(string rootNodeName)
        {
            return this.monitoredEntitiesSettings.TreeNodesToADPathArray(rootNodeName);
        }

        /// <summary>
        /// Loads the tree view from ad path array.
        /// </summary>
        /// <param name="containerNodeName">Name of the container node.</param>
        /// <param name="containerNodeText">The container node text.</param>
        /// <param name="paths">The paths.</param>
        public void LoadTreeViewFromADPathArray(string containerNodeName, string containerNodeText, ActiveDirectoryPath[] paths)
        {
            this.monitoredEntitiesSettings.LoadTreeViewFromADPathArray(containerNodeName, containerNodeText, paths);
        }

        /// <summary>
        /// Removes the selected entity.
        /// </summary>
        public void RemoveSelectedEntity()
        {
            this.monitoredEntitiesSettings.RemoveSelectedEntity();
        }

        /// <summary>
        /// Clears the entities.
        /// </summary>
        public void ClearEntities()
        {
            this.monitoredEntitiesSettings.ClearEntities();
        }

        /// <summary>
        /// Sets the tool tip text.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="text">The text.</param>
        public void SetToolTipText(IControl control, string text)
        {
            // The text is attached to the underlying control and shows on hover until ClearToolTip
            // removes all tooltips.
            this.toolTipValidationIssues.SetToolTip(control.AsControl, text);
        }

        /// <summary>
        /// Shows the tool tip.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="point">The point.</param>
        /// <param name="text">The text.</param>
        /// <param name="duration">The duration.</param>
        public void ShowToolTip(IControl control, Point point, string text, int duration)
        {
            // Focus is moved to the offending control first, so the user lands on the field the
            // tooltip describes.
            control.AsControl.Focus();
 
            // also have to convert the client coords of the current control to client coords of the control parent
            Point location = this.PointToClient(control.AsControl.Parent.PointToScreen(control.Location));
            // Places the tooltip just under the control's bottom edge. point is then added as an
            // extra offset. Example: a control at (10,20) in a parent whose client origin sits at
            // (100,50) in the page, with height 20 and point (5,0), gives (110,70), then (110,90),
            // then (115,90).
            location.Y += control.Height;
            this.toolTipValidationIssues.Show(text, this, new Point(location.X + point.X, location.Y + point.Y), duration);
        }

        /// <summary>
        /// Clears the tool tip.
        /// </summary>
        public void ClearToolTip()
        {
            // Removes every tooltip on toolTipValidationIssues, not only those for one control.
            this.toolTipValidationIssues.RemoveAll();
        }

        public void InvokeAsync(Action action)
        {
            this.DoInvokeAsync(action);
        }

        public void Invoke(Action action)
        {
            this.DoInvoke(action);
        }

        #endregion Public Methods

        #region Public Event Handling Methods
        public void FireValidationExecuted()
        {
            // Having no subscribers is allowed; nothing is raised then.
            ValidationExecuted?.Invoke(this, EventArgs.Empty);
        }

        public void EnableEnforceOnPasswordChangeControls()
        {
            this.passwordChangeSettings.EnablePasswordChangeOptions();
        }

        public void DisableEnforceOnPasswordChangeControls()
        {
            this.passwordChangeSettings.DisablePasswordChangeOptions();
        }

        public void DisablePasswordMonitoringControls()
        {
            this.passwordMonitoringSettings.DisableMonitoringControls();
        }

        public void EnablePasswordMonitoringControls()
        {
            this.passwordMonitoringSettings.EnableMonitoringControls();
        }

        public void DisableCredentialMonitoringControls()
        {
            this.credentialMonitoringSettings.DisableMonitoringControls();
        }

        public void EnableCredentialMonitoringControls()
        {
            this.credentialMonitoringSettings.EnableMonitoringControls();
        }

        /// <summary>
        /// Saves the changes.
        /// </summary>
        /// <param name="wait">if set to <c>true</c> [wait].</param>
        /// <returns><c>true</c> if the settings are valid; otherwise, <c>false</c>.</returns>
        public bool SaveChanges(bool wait = false)
        {
            // The return value is the controller's validity after SaveSettings ran. It says
            // whether the settings are valid, not whether anything was written.
            this.controller.SaveSettings();
            return this.controller.IsValid;
        }

        /// <summary>
        /// Reverts the changes.
        /// </summary>
        public void RevertChanges()
        {
            // Reloads the settings through the controller, which discards unsaved edits in the
            // view.
            this.controller.LoadSettings();
        }

        #endregion Public Event Handling Methods

        #region Private Event Handling Methods

        /// <summary>
        /// Called when [disposed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDisposed(object sender, EventArgs e)
        {
            // Unsubscribes itself so the teardown below runs once.
            this.Disposed -= OnDisposed;
            // The controller is disposed while its ViewContext still points at this page, and only
            // then detached. Any handler that fires after this point meets a null controller.
            this.controller.Dispose();
            this.controller.ViewContext = null;
            this.controller = null;
        }

        /// <summary>
        /// Hooks the events of the sub controls.
        /// </summary>
        private void HookEvents()
        {
            // Every SettingChanged from the sub-controls goes to controller.SettingChanged. The
            // more specific events, such as enable toggles, complexity changes, email actions and
            // entity edits, have their own controller calls.
            this.monitoredEntitiesSettings.SettingChanged += MonitoredEntitiesSettings_SettingChanged;
            this.monitoredEntitiesSettings.AddOuOrContainer += MonitoredEntitiesSettings_AddOuOrContainer;
            this.monitoredEntitiesSettings.AddUserOrGroup += MonitoredEntitiesSettings_AddUserOrGroup;
            this.monitoredEntitiesSettings.RemoveSelected += MonitoredEntitiesSettings_RemoveSelected;
            this.monitoredEntitiesSettings.SelectionChanged += MonitoredEntitiesSettings_SelectionChanged;
            this.passwordChangeSettings.SettingChanged += PasswordChangeSettings_SettingChanged;
            this.passwordChangeSettings.EnforceOnPasswordChangeChanged += PasswordChangeSettings_EnforceOnPasswordChangeChanged;
            this.passwordPolicySettings.PasswordComplexitySettingChanged += PasswordPolicySettings_PasswordComplexitySettingChanged;
            this.monitoredEntitiesSettings.OpenWebHelp += OnOpenWebHelpMonitoredEntities;
            this.passwordChangeSettings.OpenWebHelp += OnOpenWebHelpPasswordChange;
            this.passwordMonitoringSettings.OpenWebHelp += OnOpenWebHelpPasswordMonitoring;
            this.credentialMonitoringSettings.OpenWebHelp += OnOpenWebHelpCredentialMonitoring;
            this.passwordPolicySettings.OpenWebHelp += OnOpenWebHelpPasswordPolicy;
            this.passwordMonitoringSettings.SettingChanged += PasswordMonitoringSettings_SettingChanged;
            this.passwordMonitoringSettings.CustomizeEmailClicked += PasswordMonitoringSettings_CustomizeEmailClicked;
            this.passwordMonitoringSettings.SendTestEmailClicked += PasswordMonitoringSettings_SendTestEmailClicked;
            this.passwordMonitoringSettings.MonitoringEnabledChanged += PasswordMonitoringSettings_MonitoringEnabledChanged;
            this.credentialMonitoringSettings.SettingChanged += CredentialMonitoringSettings_SettingChanged;
            this.credentialMonitoringSettings.CustomizeEmailClicked += CredentialMonitoringSettings_CustomizeEmailClicked;
            this.credentialMonitoringSettings.SendTestEmailClicked += CredentialMonitoringSettings_SendTestEmailClicked;
            this.credentialMonitoringSettings.MonitoringEnabledChanged += CredentialMonitoringSettings_MonitoringEnabledChanged;
            this.passwordPolicySettings.SettingChanged += PasswordPolicySettings_SettingChanged;
        }

        #endregion Private Event Handling Methods

        #region SubControl Event Handling

        /// <summary>
        /// Monitoreds the entities settings_ setting changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MonitoredEntitiesSettings_SettingChanged(object sender, EventArgs e)
        {
            this.controller.SettingChanged();
        }

        /// <summary>
        /// Monitoreds the entities settings_ add ou or container.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MonitoredEntitiesSettings_AddOuOrContainer(object sender, EventArgs e)
        {
            this.controller.AddContainer();
        }

        /// <summary>
        /// Monitoreds the entities settings_ add user or group.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MonitoredEntitiesSettings_AddUserOrGroup(object sender, EventArgs e)
        {
            this.controller.AddUserOrGroup();
        }

        /// <summary>
        /// Monitoreds the entities settings_ remove selected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MonitoredEntitiesSettings_RemoveSelected(object sender, EventArgs e)
        {
            this.controller.RemoveEntity();
        }

        /// <summary>
        /// Monitoreds the entities settings_ selection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TreeViewEventArgs"/> instance containing the event data.</param>
        private void MonitoredEntitiesSettings_SelectionChanged(object sender, TreeViewEventArgs e)
        {
            this.controller.SelectedEntityChanged();
        }

        /// <summary>
        /// Passwords the change settings_ setting changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordChangeSettings_SettingChanged(object sender, EventArgs e)
        {
            this.controller.SettingChanged();
        }

        /// <summary>
        /// Passwords the monitoring settings_ setting changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordMonitoringSettings_SettingChanged(object sender, EventArgs e)
        {
            this.controller.SettingChanged();
        }

        /// <summary>
        /// Passwords the change settings_ enforce on password change changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordChangeSettings_EnforceOnPasswordChangeChanged(object sender, EventArgs e)
        {
            this.controller.EnforceOnPasswordChangeChanged();
        }

        /// <summary>
        /// Passwords the monitoring settings_ customize email clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordMonitoringSettings_CustomizeEmailClicked(object sender, EventArgs e)
        {
            this.controller.PasswordMonitoringCustomizeEmailClicked();
        }

        /// <summary>
        /// Passwords the monitoring settings_ send test email clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordMonitoringSettings_SendTestEmailClicked(object sender, EventArgs e)
        {
            this.controller.PasswordMonitoringSendTestEmailClicked();
        }

        /// <summary>
        /// Passwords the monitoring settings_ monitoring enabled changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordMonitoringSettings_MonitoringEnabledChanged(object sender, EventArgs e)
        {
            this.controller.PasswordMonitoringEnabledChanged();
        }

        /// <summary>
        /// Handles the SettingChanged event of the CredentialMonitoringSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CredentialMonitoringSettings_SettingChanged(object sender, EventArgs e)
        {
            this.controller.SettingChanged();
        }

        /// <summary>
        /// Handles the CustomizeEmailClicked event of the CredentialMonitoringSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CredentialMonitoringSettings_CustomizeEmailClicked(object sender, EventArgs e)
        {
            this.controller.CredentialMonitoringCustomizeEmailClicked();
        }

        /// <summary>
        /// Handles the SendTestEmailClicked event of the CredentialMonitoringSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CredentialMonitoringSettings_SendTestEmailClicked(object sender, EventArgs e)
        {
            this.controller.CredentialMonitoringSendTestEmailClicked();
        }

        /// <summary>
        /// Handles the MonitoringEnabledChanged event of the CredentialMonitoringSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CredentialMonitoringSettings_MonitoringEnabledChanged(object sender, EventArgs e)
        {
            this.controller.CredentialMonitoringEnabledChanged();
        }

        /// <summary>
        /// Handles the SettingChanged event of the PasswordPolicySettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordPolicySettings_SettingChanged(object sender, EventArgs e)
        {
            this.controller.SettingChanged();
        }

        /// <summary>
        /// Handles the PasswordComplexitySettingChanged event of the PasswordPolicySettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordPolicySettings_PasswordComplexitySettingChanged(object sender, EventArgs e)
        {
            this.controller.PasswordComplexitySettingChanged();
        }
        #endregion SubControl Event Handling

        #region Local Event Handling

        #region Click
        private void MonitoringPoliciesPage_HandleCreated(object sender, EventArgs e)
        {
            // A WinForms handle can be created more than once, for example on handle recreation.
            // Unsubscribing keeps PageLoaded to the first creation only.
            this.HandleCreated -= MonitoringPoliciesPage_HandleCreated;
            this.controller.PageLoaded();
        }

        /// <summary>
        /// Event for when save settings button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonSaveChanges_Click(object sender, EventArgs e)
        {
            // The validity result is not used on the button path.
            this.SaveChanges();
        }

        /// <summary>
        /// Event for when revert settings button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonRevert_Click(object sender, EventArgs e)
        {
            this.RevertChanges();
        }

        /// <summary>
        /// Lists the box policies_ selected index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void listBoxPolicies_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections caused by SetPolicies or SetSelectedPolicy are ignored, so the controller
            // sees only user-driven changes.
            if (!this.settingPolicies)
            {
                // Nothing is reported while the list holds one item or fewer, or while nothing is
                // selected (index -1). Before the first DataSource bind, the list holds only the
                // designer's "(Default)" string.
                if (this.listBoxPolicies.Items.Count > 1 && this.listBoxPolicies.SelectedIndex >= 0)
                {
                    // Only a bound policy list passes this check. The designer's string item does
                    // not, so the handler does nothing until SetPolicies has run.
                    if (this.listBoxPolicies.DataSource is IList<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> policies)
                    {
                        // SelectedIndex indexes the DataSource directly. This relies on the list
                        // box showing items in DataSource order; it is not set to sort in the
                        // designer.
                        this.controller.SelectedPolicyChanged(policies[this.listBoxPolicies.SelectedIndex].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Texts the box policy name_ text changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void textBoxPolicyName_TextChanged(object sender, EventArgs e)
        {
            // Every keystroke marks the page dirty at once. The rename itself is sent only on
            // Leave, so the controller gets one PolicyNameChanged per edit, not one per character.
            this.nameChanged = true;
            this.controller.SettingChanged();
        }

        /// <summary>
        /// Texts the box policy name_ leave.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void textBoxPolicyName_Leave(object sender, EventArgs e)
        {
            if (this.nameChanged)
            {
                // Cleared before the checks, so a Leave with no policy selected still resets the
                // flag.
                this.nameChanged = false;

                if (this.listBoxPolicies.SelectedItem is GarsaviaForAdSharedSettingsV5.MonitoringPolicy policyItem)
                {
                    // Trimmed the same way as the PolicyName getter. Typing only trailing spaces
                    // therefore yields the same name and is not reported.
                    var updatedName = this.textBoxPolicyName.Text.Trim();
                    // Ordinal, case-sensitive comparison, so "sales" to "Sales" counts as a
                    // rename. A Leave after a programmatic set that did not change the name is
                    // filtered out here.
                    if (!string.Equals(policyItem.Name, updatedName))
                    {
                        // Passes the old and new names together with the Id, so the controller can
                        // tell which entry was renamed and from what.
                        this.controller.PolicyNameChanged(policyItem.Id, policyItem.Name, updatedName);
                    }
                }
            }
        }

        /// <summary>
        /// Buttons the remove policy_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonRemovePolicy_Click(object sender, EventArgs e)
        {
            // Same guard as selection: with one policy or fewer, or with no selection, Remove does
            // nothing. A single remaining policy cannot be removed this way.
            if (this.listBoxPolicies.Items.Count > 1 && this.listBoxPolicies.SelectedIndex >= 0)
            {
                if (this.listBoxPolicies.DataSource is IList<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> policies)
                {
                    // The index maps into the bound list, as in
                    // listBoxPolicies_SelectedIndexChanged.
                    this.controller.RemovePolicy(policies[this.listBoxPolicies.SelectedIndex].Id);
                }
            }
        }

        /// <summary>
        /// Buttons the add policy_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonAddPolicy_Click(object sender, EventArgs e)
        {
            this.controller.AddNewPolicy();
        }

        /// <summary>
        /// Checkboxes the policy enabled_ checked changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void checkBoxPolicyEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.controller.SettingChanged();
        }
        #endregion Click

        #endregion Local Event Handling

        /// <summary>
        /// Focuses the policy settings section.
        /// </summary>
        /// <param name="section">The section.</param>
        public void FocusPolicySettingsSection(MonitoringPolicySettingsSections section)
        {
            // The enum value is used directly as a tab index. Its values must follow the tab order
            // in the designer: Monitored Entities, Password Changes, Password Monitoring,
            // Credentials Monitoring, Password Policies, at indexes 0 to 4. A value out of range
            // throws.
            this.tabControlPolicySettings.SelectTab((int)section);
        }

        public void SetCredentialsMonitoringEnabled(bool value, bool fireEvent)
        {
            // Whether a change event is raised is left to the sub-control, based on fireEvent.
            this.credentialMonitoringSettings.SetMonitoringEnabled(value, fireEvent);
        }

        /// <summary>
        /// With fireEvent false, the box changes without calling controller.SettingChanged, so
        /// loading a policy's state does not mark the page dirty.
        /// </summary>
        public void SetPolicyEnabled(bool value, bool fireEvent)
        {
            if (fireEvent)
            {
                // Raises CheckedChanged as usual, and only if the value actually changes.
                this.checkBoxPolicyEnabled.Checked = value;
            }
            else
            {
                // suspend events here
                this.checkBoxPolicyEnabled.CheckedChanged -= new System.EventHandler(this.checkBoxPolicyEnabled_CheckedChanged);

                // Removing a new delegate instance works because delegates compare by target and
                // method. The handler is added back right after, so exactly one subscription
                // remains.
                this.checkBoxPolicyEnabled.Checked = value;

                // enable events again
                this.checkBoxPolicyEnabled.CheckedChanged += new System.EventHandler(this.checkBoxPolicyEnabled_CheckedChanged);
            }
        }

        private void OnOpenWebHelpMonitoredEntities(object sender, EventArgs e)
        {
            // Each help handler opens the help topic for its own tab's section.
            this.webHelpDocOpener.Open(WebHelpDocsType.MonitoredEntities);
        }

        private void OnOpenWebHelpPasswordChange(object sender, EventArgs e)
        {
            this.webHelpDocOpener.Open(WebHelpDocsType.PasswordChange);
        }

        private void OnOpenWebHelpPasswordMonitoring(object sender, EventArgs e)
        {
            this.webHelpDocOpener.Open(WebHelpDocsType.PasswordMonitoring);
        }

        private void OnOpenWebHelpCredentialMonitoring(object sender, EventArgs e)
        {
            this.webHelpDocOpener.Open(WebHelpDocsType.CredentialMonitoring);
        }

        private void OnOpenWebHelpPasswordPolicy(object sender, EventArgs e)
        {
            this.webHelpDocOpener.Open(WebHelpDocsType.PasswordPolicy);
        }
    }
}

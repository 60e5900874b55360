namespace ZalroLia.Pages
{
    partial class MonitoringPoliciesPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonRevert = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.labelPolicies = new System.Windows.Forms.Label();
            this.buttonRemovePolicy = new System.Windows.Forms.Button();
            this.buttonAddPolicy = new System.Windows.Forms.Button();
            this.listBoxPolicies = new System.Windows.Forms.ListBox();
            this.groupBoxPolicyDetails = new System.Windows.Forms.GroupBox();
            this.labelPolicyPrecedence = new System.Windows.Forms.Label();
            this.checkBoxPolicyEnabled = new System.Windows.Forms.CheckBox();
            this.labelPolicyName = new System.Windows.Forms.Label();
            this.textBoxPolicyName = new System.Windows.Forms.TextBox();
            this.tabControlPolicySettings = new System.Windows.Forms.TabControl();
            this.tabPageMonitoredEntities = new System.Windows.Forms.TabPage();
            this.monitoredEntitiesSettings = new ZalroLia.Pages.ContentControls.Monitoring.MonitoredEntitiesSettings();
            this.tabPagePasswordChanges = new System.Windows.Forms.TabPage();
            this.passwordChangeSettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordChangeSettings();
            this.tabPageContinuousProtection = new System.Windows.Forms.TabPage();
            this.passwordMonitoringSettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordMonitoringSettings();
            this.tabPageCredentialMonitoring = new System.Windows.Forms.TabPage();
            this.credentialMonitoringSettings = new ZalroLia.Pages.ContentControls.Monitoring.CredentialMonitoringSettings();
            this.tabPagePasswordPolicies = new System.Windows.Forms.TabPage();
            this.passwordPolicySettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordPolicySettings();
            this.toolTipValidationIssues = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.groupBoxPolicyDetails.SuspendLayout();
            this.tabControlPolicySettings.SuspendLayout();
            this.tabPageMonitoredEntities.SuspendLayout();
            this.tabPagePasswordChanges.SuspendLayout();
            this.tabPageContinuousProtection.SuspendLayout();
            this.tabPageCredentialMonitoring.SuspendLayout();
            this.tabPagePasswordPolicies.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonRevert
            // 
            this.buttonRevert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRevert.Enabled = false;
            this.buttonRevert.Location = new System.Drawing.Point(706, 520);
            this.buttonRevert.Name = "buttonRevert";
            this.buttonRevert.Size = new System.Drawing.Size(121, 23);
            this.buttonRevert.TabIndex = 15;
            this.buttonRevert.Text = "Revert to Saved";
            this.buttonRevert.UseVisualStyleBackColor = true;
            this.buttonRevert.Click += new System.EventHandler(this.buttonRevert_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point(579, 520);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(121, 23);
            this.buttonSave.TabIndex = 14;
            this.buttonSave.Text = "Update Configuration";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSaveChanges_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(3, 3);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.labelPolicies);
            this.splitContainer.Panel1.Controls.Add(this.buttonRemovePolicy);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddPolicy);
            this.splitContainer.Panel1.Controls.Add(this.listBoxPolicies);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.groupBoxPolicyDetails);
            this.splitContainer.Size = new System.Drawing.Size(831, 511);
            this.splitContainer.SplitterDistance = 198;
            this.splitContainer.SplitterWidth = 2;
            this.splitContainer.TabIndex = 0;
            // 
            // labelPolicies
            // 
            this.labelPolicies.AutoSize = true;
            this.labelPolicies.Location = new System.Drawing.Point(3, 8);
            this.labelPolicies.Name = "labelPolicies";
            this.labelPolicies.Size = new System.Drawing.Size(43, 13);
            this.labelPolicies.TabIndex = 3;
            this.labelPolicies.Text = "Policies";
            // 
            // buttonRemovePolicy
            // 
            this.buttonRemovePolicy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRemovePolicy.Enabled = false;
            this.buttonRemovePolicy.Location = new System.Drawing.Point(84, 485);
            this.buttonRemovePolicy.Name = "buttonRemovePolicy";
            this.buttonRemovePolicy.Size = new System.Drawing.Size(75, 23);
            this.buttonRemovePolicy.TabIndex = 2;
            this.buttonRemovePolicy.Text = "Remove";
            this.buttonRemovePolicy.UseVisualStyleBackColor = true;
            this.buttonRemovePolicy.Click += new System.EventHandler(this.buttonRemovePolicy_Click);
            // 
            // buttonAddPolicy
            // 
            this.buttonAddPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAddPolicy.Location = new System.Drawing.Point(3, 485);
            this.buttonAddPolicy.Name = "buttonAddPolicy";
            this.buttonAddPolicy.Size = new System.Drawing.Size(75, 23);
            this.buttonAddPolicy.TabIndex = 1;
            this.buttonAddPolicy.Text = "Add";
            this.buttonAddPolicy.UseVisualStyleBackColor = true;
            this.buttonAddPolicy.Click += new System.EventHandler(this.buttonAddPolicy_Click);
            // 
            // listBoxPolicies
            // 
            this.listBoxPolicies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxPolicies.FormattingEnabled = true;
            this.listBoxPolicies.Items.AddRange(new object[] {
            "(Default)"});
            this.listBoxPolicies.Location = new System.Drawing.Point(5, 24);
            this.listBoxPolicies.Name = "listBoxPolicies";
            this.listBoxPolicies.Size = new System.Drawing.Size(190, 446);
            this.listBoxPolicies.TabIndex = 0;
            this.listBoxPolicies.SelectedIndexChanged += new System.EventHandler(this.listBoxPolicies_SelectedIndexChanged);
            // 
            // groupBoxPolicyDetails
            // 
            this.groupBoxPolicyDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPolicyDetails.Controls.Add(this.labelPolicyPrecedence);
            this.groupBoxPolicyDetails.Controls.Add(this.checkBoxPolicyEnabled);
            this.groupBoxPolicyDetails.Controls.Add(this.labelPolicyName);
            this.groupBoxPolicyDetails.Controls.Add(this.textBoxPolicyName);
            this.groupBoxPolicyDetails.Controls.Add(this.tabControlPolicySettings);
            this.groupBoxPolicyDetails.Location = new System.Drawing.Point(7, 8);
            this.groupBoxPolicyDetails.Name = "groupBoxPolicyDetails";
            this.groupBoxPolicyDetails.Size = new System.Drawing.Size(621, 500);
            this.groupBoxPolicyDetails.TabIndex = 3;
            this.groupBoxPolicyDetails.TabStop = false;
            this.groupBoxPolicyDetails.Text = "Selected Policy Details";
            // 
            // labelPolicyPrecedence
            // 
            this.labelPolicyPrecedence.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPolicyPrecedence.Location = new System.Drawing.Point(12, 74);
            this.labelPolicyPrecedence.Name = "labelPolicyPrecedence";
            this.labelPolicyPrecedence.Size = new System.Drawing.Size(592, 33);
            this.labelPolicyPrecedence.TabIndex = 7;
            this.labelPolicyPrecedence.Text = "Note: The policy annotated with (Default) will take precedence, after that policies will be evaluated alphabetically.";
            // 
            // checkBoxPolicyEnabled
            // 
            this.checkBoxPolicyEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxPolicyEnabled.AutoSize = true;
            this.checkBoxPolicyEnabled.Location = new System.Drawing.Point(539, 43);
            this.checkBoxPolicyEnabled.Name = "checkBoxPolicyEnabled";
            this.checkBoxPolicyEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxPolicyEnabled.TabIndex = 6;
            this.checkBoxPolicyEnabled.Text = "Enabled";
            this.checkBoxPolicyEnabled.UseVisualStyleBackColor = true;
            this.checkBoxPolicyEnabled.CheckedChanged += new System.EventHandler(this.checkBoxPolicyEnabled_CheckedChanged);
            // 
            // labelPolicyName
            // 
            this.labelPolicyName.AutoSize = true;
            this.labelPolicyName.Location = new System.Drawing.Point(8, 25);
            this.labelPolicyName.Name = "labelPolicyName";
            this.labelPolicyName.Size = new System.Drawing.Size(66, 13);
            this.labelPolicyName.TabIndex = 5;
            this.labelPolicyName.Text = "Policy Name";
            // 
            // textBoxPolicyName
            // 
            this.textBoxPolicyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPolicyName.Location = new System.Drawing.Point(11, 41);
            this.textBoxPolicyName.Name = "textBoxPolicyName";
            this.textBoxPolicyName.Size = new System.Drawing.Size(510, 20);
            this.textBoxPolicyName.TabIndex = 4;
            this.textBoxPolicyName.TextChanged += new System.EventHandler(this.textBoxPolicyName_TextChanged);
            this.textBoxPolicyName.Leave += new System.EventHandler(this.textBoxPolicyName_Leave);
            // 
            // tabControlPolicySettings
            // 
            this.tabControlPolicySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlPolicySettings.Controls.Add(this.tabPageMonitoredEntities);
            this.tabControlPolicySettings.Controls.Add(this.tabPagePasswordChanges);
            this.tabControlPolicySettings.Controls.Add(this.tabPageContinuousProtection);
            this.tabControlPolicySettings.Controls.Add(this.tabPageCredentialMonitoring);
            this.tabControlPolicySettings.Controls.Add(this.tabPagePasswordPolicies);
            this.tabControlPolicySettings.Location = new System.Drawing.Point(11, 110);
            this.tabControlPolicySettings.Name = "tabControlPolicySettings";
            this.tabControlPolicySettings.Padding = new System.Drawing.Point(3, 3);
            this.tabControlPolicySettings.SelectedIndex = 0;
            this.tabControlPolicySettings.Size = new System.Drawing.Size(600, 375);
            this.tabControlPolicySettings.TabIndex = 3;
            // 
            // tabPageMonitoredEntities
            // 
            this.tabPageMonitoredEntities.Controls.Add(this.monitoredEntitiesSettings);
            this.tabPageMonitoredEntities.Location = new System.Drawing.Point(4, 22);
            this.tabPageMonitoredEntities.Name = "tabPageMonitoredEntities";
            this.tabPageMonitoredEntities.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMonitoredEntities.Size = new System.Drawing.Size(592, 349);
            this.tabPageMonitoredEntities.TabIndex = 0;
            this.tabPageMonitoredEntities.Text = "Monitored Entities";
            this.tabPageMonitoredEntities.UseVisualStyleBackColor = true;
            // 
            // monitoredEntitiesSettings
            // 
            this.monitoredEntitiesSettings.DisableRecursion = false;
            this.monitoredEntitiesSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monitoredEntitiesSettings.Location = new System.Drawing.Point(3, 3);
            this.monitoredEntitiesSettings.Name = "monitoredEntitiesSettings";
            this.monitoredEntitiesSettings.Size = new System.Drawing.Size(586, 343);
            this.monitoredEntitiesSettings.TabIndex = 0;
            // 
            // tabPagePasswordChanges
            // 
            this.tabPagePasswordChanges.Controls.Add(this.passwordChangeSettings);
            this.tabPagePasswordChanges.Location = new System.Drawing.Point(4, 22);
            this.tabPagePasswordChanges.Name = "tabPagePasswordChanges";
            this.tabPagePasswordChanges.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePasswordChanges.Size = new System.Drawing.Size(592, 349);
            this.tabPagePasswordChanges.TabIndex = 1;
            this.tabPagePasswordChanges.Text = "Password Changes";
            this.tabPagePasswordChanges.UseVisualStyleBackColor = true;
            // 
            // passwordChangeSettings
            // 
            this.passwordChangeSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.passwordChangeSettings.EnforceOnPasswordChange = true;
            this.passwordChangeSettings.EnforceOnPasswordReset = true;
            this.passwordChangeSettings.Location = new System.Drawing.Point(3, 3);
            this.passwordChangeSettings.Name = "passwordChangeSettings";
            this.passwordChangeSettings.Size = new System.Drawing.Size(586, 343);
            this.passwordChangeSettings.TabIndex = 0;
            // 
            // tabPageContinuousProtection
            // 
            this.tabPageContinuousProtection.Controls.Add(this.passwordMonitoringSettings);
            this.tabPageContinuousProtection.Location = new System.Drawing.Point(4, 22);
            this.tabPageContinuousProtection.Name = "tabPageContinuousProtection";
            this.tabPageContinuousProtection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageContinuousProtection.Size = new System.Drawing.Size(592, 349);
            this.tabPageContinuousProtection.TabIndex = 2;
            this.tabPageContinuousProtection.Text = "Password Monitoring";
            this.tabPageContinuousProtection.UseVisualStyleBackColor = true;
            // 
            // passwordMonitoringSettings
            // 
            this.passwordMonitoringSettings.DelegateServer = null;
            this.passwordMonitoringSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.passwordMonitoringSettings.Location = new System.Drawing.Point(3, 3);
            this.passwordMonitoringSettings.MonitoringEnabled = false;
            this.passwordMonitoringSettings.Name = "passwordMonitoringSettings";
            this.passwordMonitoringSettings.NotifyAccountUser = false;
            this.passwordMonitoringSettings.RemediationActionIndex = -1;
            this.passwordMonitoringSettings.RemediationDelay = 1;
            this.passwordMonitoringSettings.RemediationDelayVisible = false;
            this.passwordMonitoringSettings.Size = new System.Drawing.Size(586, 343);
            this.passwordMonitoringSettings.TabIndex = 0;
            // 
            // tabPageCredentialMonitoring
            // 
            this.tabPageCredentialMonitoring.Controls.Add(this.credentialMonitoringSettings);
            this.tabPageCredentialMonitoring.Location = new System.Drawing.Point(4, 22);
            this.tabPageCredentialMonitoring.Name = "tabPageCredentialMonitoring";
            this.tabPageCredentialMonitoring.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCredentialMonitoring.Size = new System.Drawing.Size(592, 349);
            this.tabPageCredentialMonitoring.TabIndex = 3;
            this.tabPageCredentialMonitoring.Text = "Credentials Monitoring";
            this.tabPageCredentialMonitoring.UseVisualStyleBackColor = true;
            // 
            // credentialMonitoringSettings
            // 
            this.credentialMonitoringSettings.DelegateServer = null;
            this.credentialMonitoringSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.credentialMonitoringSettings.Location = new System.Drawing.Point(3, 3);
            this.credentialMonitoringSettings.MonitoringEnabled = false;
            this.credentialMonitoringSettings.Name = "credentialMonitoringSettings";
            this.credentialMonitoringSettings.NotifyAccountUser = false;
            this.credentialMonitoringSettings.RemediationActionIndex = -1;
            this.credentialMonitoringSettings.RemediationDelay = 1;
            this.credentialMonitoringSettings.RemediationDelayVisible = false;
            this.credentialMonitoringSettings.Size = new System.Drawing.Size(586, 343);
            this.credentialMonitoringSettings.TabIndex = 0;
            // 
            // tabPagePasswordPolicies
            // 
            this.tabPagePasswordPolicies.Controls.Add(this.passwordPolicySettings);
            this.tabPagePasswordPolicies.Location = new System.Drawing.Point(4, 22);
            this.tabPagePasswordPolicies.Name = "tabPagePasswordPolicies";
            this.tabPagePasswordPolicies.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePasswordPolicies.Size = new System.Drawing.Size(592, 349);
            this.tabPagePasswordPolicies.TabIndex = 4;
            this.tabPagePasswordPolicies.Text = "Password Policies";
            this.tabPagePasswordPolicies.UseVisualStyleBackColor = true;
            // 
            // passwordPolicySettings
            // 
            this.passwordPolicySettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.passwordPolicySettings.EnablePasswordSimilarityBlocking = false;
            this.passwordPolicySettings.FuzzyPasswordMatching = false;
            this.passwordPolicySettings.Location = new System.Drawing.Point(3, 3);
            this.passwordPolicySettings.MinimumPasswordLength = 1;
            this.passwordPolicySettings.MinimumPasswordLengthEnabled = false;
            this.passwordPolicySettings.MinimumRequiredDistance = 1;
            this.passwordPolicySettings.Name = "passwordPolicySettings";
            this.passwordPolicySettings.NormalizePasswordFirst = false;
            this.passwordPolicySettings.RejectCommonPasswords = true;
            this.passwordPolicySettings.RepeatingCharacterBlockingEnabled = false;
            this.passwordPolicySettings.RepeatingCharacterBlockingMaxAllowed = 3;
            this.passwordPolicySettings.RootPasswordDetection = false;
            this.passwordPolicySettings.Size = new System.Drawing.Size(586, 343);
            this.passwordPolicySettings.TabIndex = 0;
            this.passwordPolicySettings.UserDisplayNameBlocking = false;
            this.passwordPolicySettings.UserEmailBlocking = false;
            this.passwordPolicySettings.UserNameBlocking = false;
            // 
            // toolTipValidationIssues
            // 
            this.toolTipValidationIssues.ShowAlways = true;
            this.toolTipValidationIssues.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.toolTipValidationIssues.ToolTipTitle = "Invalid Setting";
            // 
            // MonitoringPoliciesPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonRevert);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.splitContainer);
            this.Name = "MonitoringPoliciesPage";
            this.Size = new System.Drawing.Size(837, 557);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.groupBoxPolicyDetails.ResumeLayout(false);
            this.groupBoxPolicyDetails.PerformLayout();
            this.tabControlPolicySettings.ResumeLayout(false);
            this.tabPageMonitoredEntities.ResumeLayout(false);
            this.tabPagePasswordChanges.ResumeLayout(false);
            this.tabPageContinuousProtection.ResumeLayout(false);
            this.tabPageCredentialMonitoring.ResumeLayout(false);
            this.tabPagePasswordPolicies.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label labelPolicies;
        private System.Windows.Forms.Button buttonRemovePolicy;
        private System.Windows.Forms.Button buttonAddPolicy;
        private System.Windows.Forms.ListBox listBoxPolicies;
        private System.Windows.Forms.Button buttonRevert;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.GroupBox groupBoxPolicyDetails;
        private System.Windows.Forms.Label labelPolicyName;
        private System.Windows.Forms.TextBox textBoxPolicyName;
        private System.Windows.Forms.TabControl tabControlPolicySettings;
        private System.Windows.Forms.TabPage tabPageMonitoredEntities;
        private ZalroLia.Pages.ContentControls.Monitoring.MonitoredEntitiesSettings monitoredEntitiesSettings;
        private System.Windows.Forms.TabPage tabPagePasswordChanges;
        private ZalroLia.Pages.ContentControls.Monitoring.PasswordChangeSettings passwordChangeSettings;
        private System.Windows.Forms.TabPage tabPageContinuousProtection;
        private ZalroLia.Pages.ContentControls.Monitoring.PasswordMonitoringSettings passwordMonitoringSettings;
        private System.Windows.Forms.TabPage tabPagePasswordPolicies;
        private ZalroLia.Pages.ContentControls.Monitoring.PasswordPolicySettings passwordPolicySettings;
        private System.Windows.Forms.ToolTip toolTipValidationIssues;
        private System.Windows.Forms.CheckBox checkBoxPolicyEnabled;
        private System.Windows.Forms.Label labelPolicyPrecedence;
        private System.Windows.Forms.TabPage tabPageCredentialMonitoring;
        private ZalroLia.Pages.ContentControls.Monitoring.CredentialMonitoringSettings credentialMonitoringSettings;
    }
}

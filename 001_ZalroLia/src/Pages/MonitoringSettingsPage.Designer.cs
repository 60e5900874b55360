#pragma warning disable IDE0079 // Remove unnecessary suppression
#pragma warning disable S1450, S125, S3218
using ZalroLia.Abstract.UIViews;
using System;

namespace ZalroLia.Pages
{
    partial class MonitoringSettingsPage : IBaseDockablePageContent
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
            this.btnRevert = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabControlMonitoring = new System.Windows.Forms.TabControl();
            this.tabPagePasswordChanges = new System.Windows.Forms.TabPage();
            this.passwordChangeSettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordChangeSettings();
            this.tabPagePasswordMonitoring = new System.Windows.Forms.TabPage();
            this.passwordMonitoringSettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordMonitoringSettings();
            this.tabPageCustomDictionary = new System.Windows.Forms.TabPage();
            this.customPasswordDictionarySettings = new ZalroLia.Pages.ContentControls.Monitoring.CustomPasswordDictionarySettings();
            this.tabPageAdminNotifications = new System.Windows.Forms.TabPage();
            this.adminNotificationSettings = new ZalroLia.Pages.ContentControls.Monitoring.AdminNotificationSettings();
            this.tabPageClientSettings = new System.Windows.Forms.TabPage();
            this.tabPageOtherSettings = new System.Windows.Forms.TabPage();
            this.otherSettings = new ZalroLia.Pages.ContentControls.Monitoring.OtherSettings();
            this.clientSettings = new ZalroLia.Pages.ContentControls.Monitoring.ClientSettings();
            this.tabControlMonitoring.SuspendLayout();
            this.tabPagePasswordChanges.SuspendLayout();
            this.tabPagePasswordMonitoring.SuspendLayout();
            this.tabPageCustomDictionary.SuspendLayout();
            this.tabPageAdminNotifications.SuspendLayout();
            this.tabPageClientSettings.SuspendLayout();
            this.tabPageOtherSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRevert
            // 
            this.btnRevert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRevert.Enabled = false;
            this.btnRevert.Location = new System.Drawing.Point(614, 407);
            this.btnRevert.Name = "btnRevert";
            this.btnRevert.Size = new System.Drawing.Size(121, 23);
            this.btnRevert.TabIndex = 13;
            this.btnRevert.Text = "Revert to Saved";
            this.btnRevert.UseVisualStyleBackColor = true;
            this.btnRevert.Click += new System.EventHandler(this.btnRevert_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(487, 407);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(121, 23);
            this.btnSave.TabIndex = 12;
            this.btnSave.Text = "Update Configuration";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tabControlMonitoring
            // 
            this.tabControlMonitoring.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlMonitoring.Controls.Add(this.tabPagePasswordChanges);
            this.tabControlMonitoring.Controls.Add(this.tabPagePasswordMonitoring);
            this.tabControlMonitoring.Controls.Add(this.tabPageCustomDictionary);
            this.tabControlMonitoring.Controls.Add(this.tabPageAdminNotifications);
            this.tabControlMonitoring.Controls.Add(this.tabPageClientSettings);
            this.tabControlMonitoring.Controls.Add(this.tabPageOtherSettings);
            this.tabControlMonitoring.Location = new System.Drawing.Point(14, 16);
            this.tabControlMonitoring.Name = "tabControlMonitoring";
            this.tabControlMonitoring.SelectedIndex = 0;
            this.tabControlMonitoring.Size = new System.Drawing.Size(721, 372);
            this.tabControlMonitoring.TabIndex = 18;
            this.tabControlMonitoring.SelectedIndexChanged += new System.EventHandler(this.tabControlMonitoring_SelectedIndexChanged);
            // 
            // tabPagePasswordChanges
            // 
            this.tabPagePasswordChanges.Controls.Add(this.passwordChangeSettings);
            this.tabPagePasswordChanges.Location = new System.Drawing.Point(4, 22);
            this.tabPagePasswordChanges.Name = "tabPagePasswordChanges";
            this.tabPagePasswordChanges.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePasswordChanges.Size = new System.Drawing.Size(713, 346);
            this.tabPagePasswordChanges.TabIndex = 0;
            this.tabPagePasswordChanges.Text = "Password Changes";
            this.tabPagePasswordChanges.UseVisualStyleBackColor = true;
            // 
            // passwordChangeSettings
            // 
            this.passwordChangeSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.passwordChangeSettings.EnablePasswordSimilarityBlocking = false;
            this.passwordChangeSettings.EnforceOnPasswordReset = true;
            this.passwordChangeSettings.FuzzyPasswordMatching = false;
            this.passwordChangeSettings.Location = new System.Drawing.Point(3, 3);
            this.passwordChangeSettings.MinimumRequiredDistance = 1;
            this.passwordChangeSettings.Name = "passwordChangeSettings";
            this.passwordChangeSettings.NormalizePasswordFirst = false;
            this.passwordChangeSettings.RejectCommonPasswords = true;
            this.passwordChangeSettings.RootPasswordDetection = false;
            this.passwordChangeSettings.Size = new System.Drawing.Size(707, 340);
            this.passwordChangeSettings.TabIndex = 0;
            this.passwordChangeSettings.UserDisplayNameBlocking = false;
            this.passwordChangeSettings.UserEmailBlocking = false;
            this.passwordChangeSettings.UserNameBlocking = false;
            // 
            // tabPagePasswordMonitoring
            // 
            this.tabPagePasswordMonitoring.Controls.Add(this.passwordMonitoringSettings);
            this.tabPagePasswordMonitoring.Location = new System.Drawing.Point(4, 22);
            this.tabPagePasswordMonitoring.Name = "tabPagePasswordMonitoring";
            this.tabPagePasswordMonitoring.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePasswordMonitoring.Size = new System.Drawing.Size(713, 346);
            this.tabPagePasswordMonitoring.TabIndex = 1;
            this.tabPagePasswordMonitoring.Text = "Continuous Password Protection";
            this.tabPagePasswordMonitoring.UseVisualStyleBackColor = true;
            // 
            // passwordMonitoringSettings
            // 
            this.passwordMonitoringSettings.DelegateServer = "";
            this.passwordMonitoringSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.passwordMonitoringSettings.Location = new System.Drawing.Point(3, 3);
            this.passwordMonitoringSettings.MonitoringEnabled = false;
            this.passwordMonitoringSettings.MonitoringEnabledReadOnly = false;
            this.passwordMonitoringSettings.Name = "passwordMonitoringSettings";
            this.passwordMonitoringSettings.NotifyAccountUser = false;
            this.passwordMonitoringSettings.RemediationActionIndex = -1;
            this.passwordMonitoringSettings.RemediationDelay = 1;
            this.passwordMonitoringSettings.RemediationDelayVisible = false;
            this.passwordMonitoringSettings.Size = new System.Drawing.Size(707, 340);
            this.passwordMonitoringSettings.TabIndex = 0;
            // 
            // tabPageCustomDictionary
            // 
            this.tabPageCustomDictionary.Controls.Add(this.customPasswordDictionarySettings);
            this.tabPageCustomDictionary.Location = new System.Drawing.Point(4, 22);
            this.tabPageCustomDictionary.Name = "tabPageCustomDictionary";
            this.tabPageCustomDictionary.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCustomDictionary.Size = new System.Drawing.Size(713, 346);
            this.tabPageCustomDictionary.TabIndex = 2;
            this.tabPageCustomDictionary.Text = "Custom Password Dictionary";
            this.tabPageCustomDictionary.UseVisualStyleBackColor = true;
            // 
            // customPasswordDictionarySettings
            // 
            this.customPasswordDictionarySettings.CustomPasswordDictionaryEnabled = false;
            this.customPasswordDictionarySettings.CustomPasswordDictionaryEntries = new string[] {};
            this.customPasswordDictionarySettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customPasswordDictionarySettings.Location = new System.Drawing.Point(3, 3);
            this.customPasswordDictionarySettings.Name = "customPasswordDictionarySettings";
            this.customPasswordDictionarySettings.Size = new System.Drawing.Size(707, 340);
            this.customPasswordDictionarySettings.TabIndex = 0;
            // 
            // tabPageAdminNotifications
            // 
            this.tabPageAdminNotifications.Controls.Add(this.adminNotificationSettings);
            this.tabPageAdminNotifications.Location = new System.Drawing.Point(4, 22);
            this.tabPageAdminNotifications.Name = "tabPageAdminNotifications";
            this.tabPageAdminNotifications.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAdminNotifications.Size = new System.Drawing.Size(713, 346);
            this.tabPageAdminNotifications.TabIndex = 3;
            this.tabPageAdminNotifications.Text = "Admin Notifications";
            this.tabPageAdminNotifications.UseVisualStyleBackColor = true;
            // 
            // adminNotificationSettings
            // 
            this.adminNotificationSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adminNotificationSettings.Location = new System.Drawing.Point(3, 3);
            this.adminNotificationSettings.Name = "adminNotificationSettings";
            this.adminNotificationSettings.PeriodicSummaryEmailEnabled = false;
            this.adminNotificationSettings.PeriodicSummaryEmailPeriod = GarsaviaSharedCode.Models.JobSchedule.Weekly;
            this.adminNotificationSettings.Size = new System.Drawing.Size(707, 340);
            this.adminNotificationSettings.TabIndex = 0;
            this.adminNotificationSettings.ValidationTimerEnabled = false;
            // 
            // tabPageClientSettings
            // 
            this.tabPageClientSettings.Controls.Add(this.clientSettings);
            this.tabPageClientSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageClientSettings.Name = "tabPageClientSettings";
            this.tabPageClientSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageClientSettings.Size = new System.Drawing.Size(713, 346);
            this.tabPageClientSettings.TabIndex = 5;
            this.tabPageClientSettings.Text = "Client Settings";
            this.tabPageClientSettings.UseVisualStyleBackColor = true;
            // 
            // tabPageOtherSettings
            // 
            this.tabPageOtherSettings.Controls.Add(this.otherSettings);
            this.tabPageOtherSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageOtherSettings.Name = "tabPageOtherSettings";
            this.tabPageOtherSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOtherSettings.Size = new System.Drawing.Size(713, 346);
            this.tabPageOtherSettings.TabIndex = 4;
            this.tabPageOtherSettings.Text = "Other Settings";
            this.tabPageOtherSettings.UseVisualStyleBackColor = true;
            // 
            // otherSettings
            // 
            this.otherSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.otherSettings.EnsureNistComplianceChecked = false;
            this.otherSettings.Location = new System.Drawing.Point(3, 3);
            this.otherSettings.Name = "otherSettings";
            this.otherSettings.Size = new System.Drawing.Size(707, 340);
            this.otherSettings.TabIndex = 0;
            // 
            // clientSettings
            // 
            this.clientSettings.DisableGarsaviaPasswordCredProviderChecked = false;
            this.clientSettings.DisableSystemPasswordCredProviderChecked = false;
            this.clientSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clientSettings.Location = new System.Drawing.Point(3, 3);
            this.clientSettings.Name = "clientSettings";
            this.clientSettings.Size = new System.Drawing.Size(707, 340);
            this.clientSettings.TabIndex = 0;
            // 
            // MonitoringSettingsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tabControlMonitoring);
            this.Controls.Add(this.btnRevert);
            this.Controls.Add(this.btnSave);
            this.Name = "MonitoringSettingsPage";
            this.Size = new System.Drawing.Size(747, 444);
            this.tabControlMonitoring.ResumeLayout(false);
            this.tabPagePasswordChanges.ResumeLayout(false);
            this.tabPagePasswordMonitoring.ResumeLayout(false);
            this.tabPageCustomDictionary.ResumeLayout(false);
            this.tabPageAdminNotifications.ResumeLayout(false);
            this.tabPageClientSettings.ResumeLayout(false);
            this.tabPageOtherSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnRevert;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TabControl tabControlMonitoring;
        private System.Windows.Forms.TabPage tabPagePasswordChanges;
        private System.Windows.Forms.TabPage tabPagePasswordMonitoring;
        private ContentControls.Monitoring.PasswordChangeSettings passwordChangeSettings;
        private ContentControls.Monitoring.PasswordMonitoringSettings passwordMonitoringSettings;
        private System.Windows.Forms.TabPage tabPageCustomDictionary;
        private ContentControls.Monitoring.CustomPasswordDictionarySettings customPasswordDictionarySettings;
        private System.Windows.Forms.TabPage tabPageAdminNotifications;
        private ContentControls.Monitoring.AdminNotificationSettings adminNotificationSettings;
        private System.Windows.Forms.TabPage tabPageOtherSettings;
        private ContentControls.Monitoring.OtherSettings otherSettings;
        private System.Windows.Forms.TabPage tabPageClientSettings;
        private ContentControls.Monitoring.ClientSettings clientSettings;

        #region IBasePage functions

        bool IBasePageView.UseWaitCursor
        {
            get => UseWaitCursor;
            set => UseWaitCursor = value;
        }
        
        bool IBasePageView.Focus() 
        { 
            return base.Focus(); 
        }
        
        void IBasePageView.Update()
        {
            base.Update();
        }
        #endregion
    }
}
#pragma warning restore

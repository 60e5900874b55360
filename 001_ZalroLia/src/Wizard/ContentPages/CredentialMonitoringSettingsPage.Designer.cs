namespace ZalroLia.Wizard.ContentPages
{
	partial class CredentialMonitoringSettingsPage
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
			this.credentialMonitoringSettings = new ZalroLia.Pages.ContentControls.Monitoring.CredentialMonitoringSettings();
			this.SuspendLayout();
			// 
			// credentialMonitoringSettings
			// 
			this.credentialMonitoringSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.credentialMonitoringSettings.Location = new System.Drawing.Point(3, 3);
			this.credentialMonitoringSettings.MonitoringEnabled = false;
			this.credentialMonitoringSettings.Name = "credentialMonitoringSettings";
			this.credentialMonitoringSettings.NotifyAccountUser = false;
			this.credentialMonitoringSettings.RemediationActionIndex = -1;
			this.credentialMonitoringSettings.RemediationDelay = 1;
			this.credentialMonitoringSettings.RemediationDelayVisible = false;
			this.credentialMonitoringSettings.Size = new System.Drawing.Size(729, 367);
			this.credentialMonitoringSettings.TabIndex = 0;
			// 
			// CredentialMonitoringSettingsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.credentialMonitoringSettings);
			this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.Name = "CredentialMonitoringSettingsPage";
			this.Size = new System.Drawing.Size(747, 444);
			this.ResumeLayout(false);

		}

		#endregion

		private ZalroLia.Pages.ContentControls.Monitoring.CredentialMonitoringSettings credentialMonitoringSettings;
	}
}

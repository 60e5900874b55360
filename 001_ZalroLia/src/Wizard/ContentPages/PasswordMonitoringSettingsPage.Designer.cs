namespace ZalroLia.Wizard.ContentPages
{
	partial class PasswordMonitoringSettingsPage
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
			this.passwordMonitoringSettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordMonitoringSettings();
			this.SuspendLayout();
			// 
			// passwordMonitoringSettings
			// 
			this.passwordMonitoringSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.passwordMonitoringSettings.DelegateServer = "";
			this.passwordMonitoringSettings.Location = new System.Drawing.Point(14, 16);
			this.passwordMonitoringSettings.MonitoringEnabled = false;
			this.passwordMonitoringSettings.Name = "passwordMonitoringSettings";
			this.passwordMonitoringSettings.RemediationActionIndex = -1;
			this.passwordMonitoringSettings.Size = new System.Drawing.Size(721, 372);
			this.passwordMonitoringSettings.TabIndex = 0;
			// 
			// PasswordMonitoringSettingsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.passwordMonitoringSettings);
			this.Name = "PasswordMonitoringSettingsPage";
			this.Size = new System.Drawing.Size(747, 444);
			this.ResumeLayout(false);

		}

		#endregion

		private ZalroLia.Pages.ContentControls.Monitoring.PasswordMonitoringSettings passwordMonitoringSettings;
	}
}

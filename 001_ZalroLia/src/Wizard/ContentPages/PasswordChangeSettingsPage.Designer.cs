namespace ZalroLia.Wizard.ContentPages
{
	partial class PasswordChangeSettingsPage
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
			this.passwordChangeSettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordChangeSettings();
			this.SuspendLayout();
			// 
			// passwordChangeSettings
			// 
			this.passwordChangeSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.passwordChangeSettings.EnforceOnPasswordReset = true;
			this.passwordChangeSettings.Location = new System.Drawing.Point(12, 14);
			this.passwordChangeSettings.Name = "passwordChangeSettings";
			this.passwordChangeSettings.Size = new System.Drawing.Size(721, 439);
			this.passwordChangeSettings.TabIndex = 0;
			// 
			// PasswordChangeSettingsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.passwordChangeSettings);
			this.Name = "PasswordChangeSettingsPage";
			this.Size = new System.Drawing.Size(747, 470);
			this.ResumeLayout(false);

		}

		#endregion

		private ZalroLia.Pages.ContentControls.Monitoring.PasswordChangeSettings passwordChangeSettings;
	}
}

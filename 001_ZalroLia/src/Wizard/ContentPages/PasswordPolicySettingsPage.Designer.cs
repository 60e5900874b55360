namespace ZalroLia.Wizard.ContentPages {
    partial class PasswordPolicySettingsPage {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.passwordPolicySettings = new ZalroLia.Pages.ContentControls.Monitoring.PasswordPolicySettings();
            this.toolTipValidationIssues = new System.Windows.Forms.ToolTip( this.components );
            this.SuspendLayout();
            // 
            // passwordPolicySettings
            // 
            this.passwordPolicySettings.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right;
            this.passwordPolicySettings.AutoScroll = true;
            this.passwordPolicySettings.EnablePasswordSimilarityBlocking = false;
            this.passwordPolicySettings.FuzzyPasswordMatching = false;
            this.passwordPolicySettings.Location = new System.Drawing.Point( 3, 3 );
            this.passwordPolicySettings.Margin = new System.Windows.Forms.Padding( 6 );
            this.passwordPolicySettings.MaximumPasswordLength = 256;
            this.passwordPolicySettings.MaximumPasswordLengthEnabled = false;
            this.passwordPolicySettings.MinimumPasswordLength = 1;
            this.passwordPolicySettings.MinimumPasswordLengthEnabled = false;
            this.passwordPolicySettings.MinimumRequiredDistance = 1;
            this.passwordPolicySettings.Name = "passwordPolicySettings";
            this.passwordPolicySettings.NormalizePasswordFirst = false;
            this.passwordPolicySettings.RejectCommonPasswords = true;
            this.passwordPolicySettings.RepeatingCharacterBlockingEnabled = false;
            this.passwordPolicySettings.RepeatingCharacterBlockingMaxAllowed = 3;
            this.passwordPolicySettings.RequireOneLowercaseChar = false;
            this.passwordPolicySettings.RequireOneNumber = false;
            this.passwordPolicySettings.RequireOneSymbol = false;
            this.passwordPolicySettings.RequireOneUppercaseChar = false;
            this.passwordPolicySettings.RootPasswordDetection = false;
            this.passwordPolicySettings.Size = new System.Drawing.Size( 731, 397 );
            this.passwordPolicySettings.TabIndex = 0;
            this.passwordPolicySettings.UserDisplayNameBlocking = false;
            this.passwordPolicySettings.UserEmailBlocking = false;
            this.passwordPolicySettings.UserNameBlocking = false;
            // 
            // toolTipValidationIssues
            // 
            this.toolTipValidationIssues.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.toolTipValidationIssues.ToolTipTitle = "Invalid Setting";
            // 
            // PasswordPolicySettingsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.passwordPolicySettings );
            this.Name = "PasswordPolicySettingsPage";
            this.Size = new System.Drawing.Size( 788, 444 );
            this.ResumeLayout( false );

        }

        #endregion

        private Pages.ContentControls.Monitoring.PasswordPolicySettings passwordPolicySettings;
        private System.Windows.Forms.ToolTip toolTipValidationIssues;
    }
}

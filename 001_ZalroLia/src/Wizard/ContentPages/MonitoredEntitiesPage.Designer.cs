namespace ZalroLia.Wizard.ContentPages {
    partial class MonitoredEntitiesPage {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.buttonRevert = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.monitoredEntitiesSettings = new ZalroLia.Pages.ContentControls.Monitoring.MonitoredEntitiesSettings();
            this.SuspendLayout();
            // 
            // buttonRevert
            // 
            this.buttonRevert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRevert.Enabled = false;
            this.buttonRevert.Location = new System.Drawing.Point( 614, 407 );
            this.buttonRevert.Name = "buttonRevert";
            this.buttonRevert.Size = new System.Drawing.Size( 121, 23 );
            this.buttonRevert.TabIndex = 13;
            this.buttonRevert.Text = "Revert to Saved";
            this.buttonRevert.UseVisualStyleBackColor = true;
            this.buttonRevert.Click += new System.EventHandler( this.buttonRevert_Click );
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point( 487, 407 );
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size( 121, 23 );
            this.buttonSave.TabIndex = 12;
            this.buttonSave.Text = "Update Configuration";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler( this.buttonSave_Click );
            // 
            // monitoredEntitiesSettings
            // 
            this.monitoredEntitiesSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.monitoredEntitiesSettings.DisableRecursion = false;
            this.monitoredEntitiesSettings.Location = new System.Drawing.Point( 3, 3 );
            this.monitoredEntitiesSettings.Name = "monitoredEntitiesSettings";
            this.monitoredEntitiesSettings.Size = new System.Drawing.Size( 744, 398 );
            this.monitoredEntitiesSettings.TabIndex = 14;
            // 
            // MonitoredEntitiesPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add( this.monitoredEntitiesSettings );
            this.Controls.Add( this.buttonRevert );
            this.Controls.Add( this.buttonSave );
            this.Name = "MonitoredEntitiesPage";
            this.Size = new System.Drawing.Size( 747, 444 );
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.Button buttonRevert;
        private System.Windows.Forms.Button buttonSave;
        private Pages.ContentControls.Monitoring.MonitoredEntitiesSettings monitoredEntitiesSettings;
    }
}

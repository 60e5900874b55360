namespace ZalroLia.Dialogs
{
    partial class FormCompromisedUserDetails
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.buttonNotifyByEmail = new System.Windows.Forms.Button();
            this.buttonDisableAccount = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonForcePasswordChange = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridViewEventLog = new System.Windows.Forms.DataGridView();
            this.columnTimestamp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSeparator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDetails = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxDetectedOn = new System.Windows.Forms.TextBox();
            this.textBoxCompromiseType = new System.Windows.Forms.TextBox();
            this.textBoxCurrentPolicy = new System.Windows.Forms.TextBox();
            this.textBoxAppliedPolicy = new System.Windows.Forms.TextBox();
            this.textBoxActionTaken = new System.Windows.Forms.TextBox();
            this.textBoxRemediationActionStatus = new System.Windows.Forms.TextBox();
            this.labelEventLog = new System.Windows.Forms.Label();
            this.labelRemediationActionStatus = new System.Windows.Forms.Label();
            this.labelActionTaken = new System.Windows.Forms.Label();
            this.labelAppliedPolicy = new System.Windows.Forms.Label();
            this.labelCurrentPolicy = new System.Windows.Forms.Label();
            this.labelCompromiseType = new System.Windows.Forms.Label();
            this.labelCompromisedOn = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.panelFooter.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEventLog)).BeginInit();
            this.SuspendLayout();
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.buttonNotifyByEmail);
            this.panelFooter.Controls.Add(this.buttonDisableAccount);
            this.panelFooter.Controls.Add(this.buttonClose);
            this.panelFooter.Controls.Add(this.buttonForcePasswordChange);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 871);
            this.panelFooter.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(2016, 175);
            this.panelFooter.TabIndex = 10;
            // 
            // buttonNotifyByEmail
            // 
            this.buttonNotifyByEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNotifyByEmail.Location = new System.Drawing.Point(1150, 19);
            this.buttonNotifyByEmail.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonNotifyByEmail.Name = "buttonNotifyByEmail";
            this.buttonNotifyByEmail.Size = new System.Drawing.Size(300, 44);
            this.buttonNotifyByEmail.TabIndex = 3;
            this.buttonNotifyByEmail.Text = "Notify User by Email";
            this.buttonNotifyByEmail.UseVisualStyleBackColor = true;
            this.buttonNotifyByEmail.Click += new System.EventHandler(this.buttonNotifyByEmail_Click);
            // 
            // buttonDisableAccount
            // 
            this.buttonDisableAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDisableAccount.Location = new System.Drawing.Point(838, 19);
            this.buttonDisableAccount.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonDisableAccount.Name = "buttonDisableAccount";
            this.buttonDisableAccount.Size = new System.Drawing.Size(300, 44);
            this.buttonDisableAccount.TabIndex = 2;
            this.buttonDisableAccount.Text = "Disable Account";
            this.buttonDisableAccount.UseVisualStyleBackColor = true;
            this.buttonDisableAccount.Click += new System.EventHandler(this.buttonDisableAccount_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(1842, 106);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(150, 44);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonForcePasswordChange
            // 
            this.buttonForcePasswordChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonForcePasswordChange.Location = new System.Drawing.Point(526, 19);
            this.buttonForcePasswordChange.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonForcePasswordChange.Name = "buttonForcePasswordChange";
            this.buttonForcePasswordChange.Size = new System.Drawing.Size(300, 44);
            this.buttonForcePasswordChange.TabIndex = 1;
            this.buttonForcePasswordChange.Text = "Force Password Change";
            this.buttonForcePasswordChange.UseVisualStyleBackColor = true;
            this.buttonForcePasswordChange.Click += new System.EventHandler(this.buttonForcePasswordChange_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.dataGridViewEventLog);
            this.panel1.Controls.Add(this.textBoxUsername);
            this.panel1.Controls.Add(this.textBoxDetectedOn);
            this.panel1.Controls.Add(this.textBoxCompromiseType);
            this.panel1.Controls.Add(this.textBoxCurrentPolicy);
            this.panel1.Controls.Add(this.textBoxAppliedPolicy);
            this.panel1.Controls.Add(this.textBoxActionTaken);
            this.panel1.Controls.Add(this.textBoxRemediationActionStatus);
            this.panel1.Controls.Add(this.labelEventLog);
            this.panel1.Controls.Add(this.labelRemediationActionStatus);
            this.panel1.Controls.Add(this.labelActionTaken);
            this.panel1.Controls.Add(this.labelAppliedPolicy);
            this.panel1.Controls.Add(this.labelCurrentPolicy);
            this.panel1.Controls.Add(this.labelCompromiseType);
            this.panel1.Controls.Add(this.labelCompromisedOn);
            this.panel1.Controls.Add(this.labelUsername);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(2016, 871);
            this.panel1.TabIndex = 11;
            // 
            // dataGridViewEventLog
            // 
            this.dataGridViewEventLog.AllowUserToAddRows = false;
            this.dataGridViewEventLog.AllowUserToDeleteRows = false;
            this.dataGridViewEventLog.AllowUserToResizeColumns = false;
            this.dataGridViewEventLog.AllowUserToResizeRows = false;
            this.dataGridViewEventLog.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridViewEventLog.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewEventLog.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewEventLog.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridViewEventLog.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridViewEventLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewEventLog.ColumnHeadersVisible = false;
            this.dataGridViewEventLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnTimestamp,
            this.columnSeparator,
            this.columnDetails});
            this.dataGridViewEventLog.EnableHeadersVisualStyles = false;
            this.dataGridViewEventLog.Location = new System.Drawing.Point(428, 448);
            this.dataGridViewEventLog.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.dataGridViewEventLog.MultiSelect = false;
            this.dataGridViewEventLog.Name = "dataGridViewEventLog";
            this.dataGridViewEventLog.ReadOnly = true;
            this.dataGridViewEventLog.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridViewEventLog.RowHeadersVisible = false;
            this.dataGridViewEventLog.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridViewEventLog.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewEventLog.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            this.dataGridViewEventLog.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridViewEventLog.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(0, 2, 0, 3);
            this.dataGridViewEventLog.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
            this.dataGridViewEventLog.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridViewEventLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewEventLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewEventLog.ShowCellErrors = false;
            this.dataGridViewEventLog.ShowCellToolTips = false;
            this.dataGridViewEventLog.ShowEditingIcon = false;
            this.dataGridViewEventLog.ShowRowErrors = false;
            this.dataGridViewEventLog.Size = new System.Drawing.Size(1200, 412);
            this.dataGridViewEventLog.TabIndex = 8;
            // 
            // columnTimestamp
            // 
            this.columnTimestamp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnTimestamp.DataPropertyName = "Timestamp";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.columnTimestamp.DefaultCellStyle = dataGridViewCellStyle2;
            this.columnTimestamp.HeaderText = "Timestamp";
            this.columnTimestamp.Name = "columnTimestamp";
            this.columnTimestamp.ReadOnly = true;
            this.columnTimestamp.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnTimestamp.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.columnTimestamp.Width = 5;
            // 
            // columnSeparator
            // 
            this.columnSeparator.DataPropertyName = "Separator";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.columnSeparator.DefaultCellStyle = dataGridViewCellStyle3;
            this.columnSeparator.HeaderText = "Separator";
            this.columnSeparator.Name = "columnSeparator";
            this.columnSeparator.ReadOnly = true;
            this.columnSeparator.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnSeparator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.columnSeparator.Width = 15;
            // 
            // columnDetails
            // 
            this.columnDetails.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnDetails.DataPropertyName = "Details";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.columnDetails.DefaultCellStyle = dataGridViewCellStyle4;
            this.columnDetails.HeaderText = "Details";
            this.columnDetails.Name = "columnDetails";
            this.columnDetails.ReadOnly = true;
            this.columnDetails.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnDetails.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(428, 48);
            this.textBoxUsername.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.ReadOnly = true;
            this.textBoxUsername.Size = new System.Drawing.Size(1196, 31);
            this.textBoxUsername.TabIndex = 1;
            // 
            // textBoxDetectedOn
            // 
            this.textBoxDetectedOn.Location = new System.Drawing.Point(428, 98);
            this.textBoxDetectedOn.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxDetectedOn.Name = "textBoxDetectedOn";
            this.textBoxDetectedOn.ReadOnly = true;
            this.textBoxDetectedOn.Size = new System.Drawing.Size(1196, 31);
            this.textBoxDetectedOn.TabIndex = 2;
            // 
            // textBoxCompromiseType
            // 
            this.textBoxCompromiseType.Location = new System.Drawing.Point(428, 148);
            this.textBoxCompromiseType.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxCompromiseType.Name = "textBoxCompromiseType";
            this.textBoxCompromiseType.ReadOnly = true;
            this.textBoxCompromiseType.Size = new System.Drawing.Size(1196, 31);
            this.textBoxCompromiseType.TabIndex = 3;
            // 
            // textBoxCurrentPolicy
            // 
            this.textBoxCurrentPolicy.Location = new System.Drawing.Point(428, 202);
            this.textBoxCurrentPolicy.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxCurrentPolicy.Name = "textBoxCurrentPolicy";
            this.textBoxCurrentPolicy.ReadOnly = true;
            this.textBoxCurrentPolicy.Size = new System.Drawing.Size(1196, 31);
            this.textBoxCurrentPolicy.TabIndex = 4;
            // 
            // textBoxAppliedPolicy
            // 
            this.textBoxAppliedPolicy.Location = new System.Drawing.Point(428, 256);
            this.textBoxAppliedPolicy.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxAppliedPolicy.Name = "textBoxAppliedPolicy";
            this.textBoxAppliedPolicy.ReadOnly = true;
            this.textBoxAppliedPolicy.Size = new System.Drawing.Size(1196, 31);
            this.textBoxAppliedPolicy.TabIndex = 5;
            // 
            // textBoxActionTaken
            // 
            this.textBoxActionTaken.Location = new System.Drawing.Point(428, 312);
            this.textBoxActionTaken.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxActionTaken.Name = "textBoxActionTaken";
            this.textBoxActionTaken.ReadOnly = true;
            this.textBoxActionTaken.Size = new System.Drawing.Size(1196, 31);
            this.textBoxActionTaken.TabIndex = 6;
            // 
            // textBoxRemediationActionStatus
            // 
            this.textBoxRemediationActionStatus.Location = new System.Drawing.Point(428, 371);
            this.textBoxRemediationActionStatus.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxRemediationActionStatus.Multiline = true;
            this.textBoxRemediationActionStatus.Name = "textBoxRemediationActionStatus";
            this.textBoxRemediationActionStatus.ReadOnly = true;
            this.textBoxRemediationActionStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxRemediationActionStatus.Size = new System.Drawing.Size(1196, 62);
            this.textBoxRemediationActionStatus.TabIndex = 7;
            // 
            // labelEventLog
            // 
            this.labelEventLog.AutoSize = true;
            this.labelEventLog.Location = new System.Drawing.Point(298, 448);
            this.labelEventLog.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelEventLog.Name = "labelEventLog";
            this.labelEventLog.Size = new System.Drawing.Size(115, 25);
            this.labelEventLog.TabIndex = 7;
            this.labelEventLog.Text = "Event Log:";
            // 
            // labelRemediationActionStatus
            // 
            this.labelRemediationActionStatus.AutoSize = true;
            this.labelRemediationActionStatus.Location = new System.Drawing.Point(152, 377);
            this.labelRemediationActionStatus.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelRemediationActionStatus.Name = "labelRemediationActionStatus";
            this.labelRemediationActionStatus.Size = new System.Drawing.Size(271, 25);
            this.labelRemediationActionStatus.TabIndex = 6;
            this.labelRemediationActionStatus.Text = "Remediation Action Status:";
            // 
            // labelActionTaken
            // 
            this.labelActionTaken.AutoSize = true;
            this.labelActionTaken.Location = new System.Drawing.Point(54, 317);
            this.labelActionTaken.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelActionTaken.Name = "labelActionTaken";
            this.labelActionTaken.Size = new System.Drawing.Size(371, 25);
            this.labelActionTaken.TabIndex = 5;
            this.labelActionTaken.Text = "Action Taken at Time of Compromise:";
            // 
            // labelAppliedPolicy
            // 
            this.labelAppliedPolicy.AutoSize = true;
            this.labelAppliedPolicy.Location = new System.Drawing.Point(67, 262);
            this.labelAppliedPolicy.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelAppliedPolicy.Name = "labelAppliedPolicy";
            this.labelAppliedPolicy.Size = new System.Drawing.Size(358, 25);
            this.labelAppliedPolicy.TabIndex = 4;
            this.labelAppliedPolicy.Text = "Policy in Effect at Time of Detection:";
            // 
            // labelCurrentPolicy
            // 
            this.labelCurrentPolicy.AutoSize = true;
            this.labelCurrentPolicy.Location = new System.Drawing.Point(172, 208);
            this.labelCurrentPolicy.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelCurrentPolicy.Name = "labelCurrentPolicy";
            this.labelCurrentPolicy.Size = new System.Drawing.Size(253, 25);
            this.labelCurrentPolicy.TabIndex = 3;
            this.labelCurrentPolicy.Text = "Policy In Effect Currently:";
            // 
            // labelCompromiseType
            // 
            this.labelCompromiseType.AutoSize = true;
            this.labelCompromiseType.Location = new System.Drawing.Point(356, 154);
            this.labelCompromiseType.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelCompromiseType.Name = "labelCompromiseType";
            this.labelCompromiseType.Size = new System.Drawing.Size(66, 25);
            this.labelCompromiseType.TabIndex = 2;
            this.labelCompromiseType.Text = "Type:";
            // 
            // labelCompromisedOn
            // 
            this.labelCompromisedOn.AutoSize = true;
            this.labelCompromisedOn.Location = new System.Drawing.Point(284, 104);
            this.labelCompromisedOn.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelCompromisedOn.Name = "labelCompromisedOn";
            this.labelCompromisedOn.Size = new System.Drawing.Size(138, 25);
            this.labelCompromisedOn.TabIndex = 1;
            this.labelCompromisedOn.Text = "Detected On:";
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(306, 54);
            this.labelUsername.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(116, 25);
            this.labelUsername.TabIndex = 0;
            this.labelUsername.Text = "Username:";
            // 
            // FormCompromisedUserDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2016, 1046);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelFooter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1740, 1014);
            this.Name = "FormCompromisedUserDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Compromise Details";
            this.panelFooter.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEventLog)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonDisableAccount;
        private System.Windows.Forms.Button buttonForcePasswordChange;
        private System.Windows.Forms.Button buttonNotifyByEmail;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelAppliedPolicy;
        private System.Windows.Forms.Label labelCurrentPolicy;
        private System.Windows.Forms.Label labelCompromiseType;
        private System.Windows.Forms.Label labelCompromisedOn;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Label labelActionTaken;
        private System.Windows.Forms.Label labelRemediationActionStatus;
        private System.Windows.Forms.Label labelEventLog;
        private System.Windows.Forms.TextBox textBoxRemediationActionStatus;
        private System.Windows.Forms.TextBox textBoxActionTaken;
        private System.Windows.Forms.TextBox textBoxAppliedPolicy;
        private System.Windows.Forms.TextBox textBoxCurrentPolicy;
        private System.Windows.Forms.TextBox textBoxCompromiseType;
        private System.Windows.Forms.TextBox textBoxDetectedOn;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.DataGridView dataGridViewEventLog;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTimestamp;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSeparator;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDetails;
    }
}

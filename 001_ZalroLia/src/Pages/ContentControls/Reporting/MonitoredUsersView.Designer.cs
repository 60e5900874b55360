namespace ZalroLia.Pages.ContentControls.Reporting
{
    partial class MonitoredUsersView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoredUsersView));
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelStaleData = new System.Windows.Forms.Label();
            this.buttonUpdateData = new System.Windows.Forms.Button();
            this.buttonExportToCsv = new System.Windows.Forms.Button();
            this.labelFilter = new System.Windows.Forms.Label();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.listViewUsers = new System.Windows.Forms.ListView();
            this.columnHeaderEffectivePolicy = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUsername = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFirstName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLastName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPasswordMonitoring = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCredentialMonitoring = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCompromised = new System.Windows.Forms.ColumnHeader();
            this.imageListSortIcons = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelUserCountValue = new System.Windows.Forms.Label();
            this.labelUserCount = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.timerTooltip = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogExportToCsv = new System.Windows.Forms.SaveFileDialog();
            this.timerUpdateOutOfDateLabel = new System.Windows.Forms.Timer(this.components);
            this.panelHeader.SuspendLayout();
            this.panelGrid.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.labelStaleData);
            this.panelHeader.Controls.Add(this.buttonUpdateData);
            this.panelHeader.Controls.Add(this.buttonExportToCsv);
            this.panelHeader.Controls.Add(this.labelFilter);
            this.panelHeader.Controls.Add(this.comboBoxFilter);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(800, 50);
            this.panelHeader.TabIndex = 1;
            // 
            // labelStaleData
            // 
            this.labelStaleData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStaleData.ForeColor = System.Drawing.Color.Red;
            this.labelStaleData.Location = new System.Drawing.Point(228, 11);
            this.labelStaleData.Name = "labelStaleData";
            this.labelStaleData.Size = new System.Drawing.Size(305, 28);
            this.labelStaleData.TabIndex = 4;
            this.labelStaleData.Text = "This report's content is out of date. Click Update to regenerate the report.";
            this.labelStaleData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStaleData.Visible = false;
            // 
            // buttonUpdateData
            // 
            this.buttonUpdateData.Location = new System.Drawing.Point(122, 11);
            this.buttonUpdateData.Name = "buttonUpdateData";
            this.buttonUpdateData.Size = new System.Drawing.Size(100, 23);
            this.buttonUpdateData.TabIndex = 3;
            this.buttonUpdateData.Text = "Update";
            this.buttonUpdateData.UseVisualStyleBackColor = true;
            this.buttonUpdateData.Click += new System.EventHandler(this.buttonUpdateData_Click);
            // 
            // buttonExportToCsv
            // 
            this.buttonExportToCsv.Location = new System.Drawing.Point(16, 11);
            this.buttonExportToCsv.Name = "buttonExportToCsv";
            this.buttonExportToCsv.Size = new System.Drawing.Size(100, 23);
            this.buttonExportToCsv.TabIndex = 2;
            this.buttonExportToCsv.Text = "Export to CSV";
            this.buttonExportToCsv.UseVisualStyleBackColor = true;
            this.buttonExportToCsv.Click += new System.EventHandler(this.buttonExportToCsv_Click);
            // 
            // labelFilter
            // 
            this.labelFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(539, 16);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(32, 13);
            this.labelFilter.TabIndex = 1;
            this.labelFilter.Text = "Filter:";
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.FormattingEnabled = true;
            this.comboBoxFilter.Items.AddRange(new object[] {
            "All Monitored Users",
            "Users Without Cached Credentials",
            "Users With Compromised Passwords",
            "Users With Compromised Credentials"});
            this.comboBoxFilter.Location = new System.Drawing.Point(577, 13);
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.Size = new System.Drawing.Size(209, 21);
            this.comboBoxFilter.TabIndex = 0;
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFilter_SelectedIndexChanged);
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.listViewUsers);
            this.panelGrid.Controls.Add(this.panel1);
            this.panelGrid.Controls.Add(this.labelMessage);
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Location = new System.Drawing.Point(0, 50);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(800, 350);
            this.panelGrid.TabIndex = 2;
            // 
            // listViewUsers
            // 
            this.listViewUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderEffectivePolicy,
            this.columnHeaderUsername,
            this.columnHeaderFirstName,
            this.columnHeaderLastName,
            this.columnHeaderPasswordMonitoring,
            this.columnHeaderCredentialMonitoring,
            this.columnHeaderCompromised});
            this.listViewUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewUsers.FullRowSelect = true;
            this.listViewUsers.HideSelection = false;
            this.listViewUsers.Location = new System.Drawing.Point(0, 0);
            this.listViewUsers.Name = "listViewUsers";
            this.listViewUsers.OwnerDraw = true;
            this.listViewUsers.Size = new System.Drawing.Size(800, 305);
            this.listViewUsers.SmallImageList = this.imageListSortIcons;
            this.listViewUsers.TabIndex = 1;
            this.listViewUsers.UseCompatibleStateImageBehavior = false;
            this.listViewUsers.View = System.Windows.Forms.View.Details;
            this.listViewUsers.VirtualMode = true;
            this.listViewUsers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewUsers_ColumnClick);
            this.listViewUsers.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listViewUsers_DrawColumnHeader);
            this.listViewUsers.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewUsers_DrawItem);
            this.listViewUsers.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listViewUsers_DrawSubItem);
            this.listViewUsers.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.ListViewUsers_RetrieveVirtualItem);
            this.listViewUsers.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listViewUsers_MouseMove);
            // 
            // columnHeaderEffectivePolicy
            // 
            this.columnHeaderEffectivePolicy.Text = "Policy";
            this.columnHeaderEffectivePolicy.Width = 100;
            // 
            // columnHeaderUsername
            // 
            this.columnHeaderUsername.Text = "Username";
            this.columnHeaderUsername.Width = 100;
            // 
            // columnHeaderFirstName
            // 
            this.columnHeaderFirstName.Text = "First Name";
            this.columnHeaderFirstName.Width = 105;
            // 
            // columnHeaderLastName
            // 
            this.columnHeaderLastName.Text = "Last Name";
            this.columnHeaderLastName.Width = 105;
            // 
            // columnHeaderPasswordMonitoring
            // 
            this.columnHeaderPasswordMonitoring.Text = "Password Mntrg";
            this.columnHeaderPasswordMonitoring.Width = 120;
            // 
            // columnHeaderCredentialMonitoring
            // 
            this.columnHeaderCredentialMonitoring.Text = "Credentials Mntrg";
            this.columnHeaderCredentialMonitoring.Width = 125;
            // 
            // columnHeaderCompromised
            // 
            this.columnHeaderCompromised.Text = "Compromised";
            this.columnHeaderCompromised.Width = 120;
            // 
            // imageListSortIcons
            // 
            this.imageListSortIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSortIcons.ImageStream")));
            this.imageListSortIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSortIcons.Images.SetKeyName(0, "sort-none.png");
            this.imageListSortIcons.Images.SetKeyName(1, "arrow-up.png");
            this.imageListSortIcons.Images.SetKeyName(2, "arrow-down.png");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelUserCountValue);
            this.panel1.Controls.Add(this.labelUserCount);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 305);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 45);
            this.panel1.TabIndex = 7;
            // 
            // labelUserCountValue
            // 
            this.labelUserCountValue.AutoSize = true;
            this.labelUserCountValue.Location = new System.Drawing.Point(82, 15);
            this.labelUserCountValue.Name = "labelUserCountValue";
            this.labelUserCountValue.Size = new System.Drawing.Size(13, 13);
            this.labelUserCountValue.TabIndex = 5;
            this.labelUserCountValue.Text = "0";
            // 
            // labelUserCount
            // 
            this.labelUserCount.AutoSize = true;
            this.labelUserCount.Location = new System.Drawing.Point(13, 15);
            this.labelUserCount.Name = "labelUserCount";
            this.labelUserCount.Size = new System.Drawing.Size(63, 13);
            this.labelUserCount.TabIndex = 4;
            this.labelUserCount.Text = "User Count:";
            // 
            // labelMessage
            // 
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(0, 0);
            this.labelMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(800, 350);
            this.labelMessage.TabIndex = 6;
            this.labelMessage.Text = "Loading data...";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerTooltip
            // 
            this.timerTooltip.Tick += new System.EventHandler(this.timerTooltip_Tick);
            // 
            // saveFileDialogExportToCsv
            // 
            this.saveFileDialogExportToCsv.Filter = "CSV Files (*.csv)|*.csv";
            this.saveFileDialogExportToCsv.Title = "Export User Report";
            // 
            // timerUpdateOutOfDateLabel
            // 
            this.timerUpdateOutOfDateLabel.Interval = 10000;
            this.timerUpdateOutOfDateLabel.Tick += new System.EventHandler(this.timerUpdateOutOfDateLabel_Tick);
            // 
            // MonitoredUsersView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelHeader);
            this.Name = "MonitoredUsersView";
            this.Size = new System.Drawing.Size(800, 400);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelGrid.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.ListView listViewUsers;
        private System.Windows.Forms.ColumnHeader columnHeaderUsername;
        private System.Windows.Forms.ColumnHeader columnHeaderFirstName;
        private System.Windows.Forms.ColumnHeader columnHeaderLastName;
        private System.Windows.Forms.ColumnHeader columnHeaderPasswordMonitoring;
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ColumnHeader columnHeaderCompromised;
        private System.Windows.Forms.Timer timerTooltip;
        private System.Windows.Forms.SaveFileDialog saveFileDialogExportToCsv;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelUserCountValue;
        private System.Windows.Forms.Label labelUserCount;
        private System.Windows.Forms.Button buttonExportToCsv;
        private System.Windows.Forms.ImageList imageListSortIcons;
        private System.Windows.Forms.Button buttonUpdateData;
        private System.Windows.Forms.ColumnHeader columnHeaderEffectivePolicy;
        private System.Windows.Forms.ColumnHeader columnHeaderCredentialMonitoring;
        private System.Windows.Forms.Label labelStaleData;
        private System.Windows.Forms.Timer timerUpdateOutOfDateLabel;
    }
}

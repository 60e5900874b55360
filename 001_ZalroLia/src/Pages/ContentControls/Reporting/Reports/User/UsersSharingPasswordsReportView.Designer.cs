using System.Drawing;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
    partial class UsersSharingPasswordsReportView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersSharingPasswordsReportView));
            this.panelHeader = new System.Windows.Forms.Panel();
            this.buttonUpdateData = new System.Windows.Forms.Button();
            this.buttonExportToCsv = new System.Windows.Forms.Button();
            this.labelFilter = new System.Windows.Forms.Label();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.labelSearchByUsername = new System.Windows.Forms.Label();
            this.textBoxSearchUsername = new System.Windows.Forms.TextBox();
            this.labelStaleData = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelUserCountValue = new System.Windows.Forms.Label();
            this.labelUserCount = new System.Windows.Forms.Label();
            this.imageListSortIcons = new System.Windows.Forms.ImageList(this.components);
            this.listViewUsers = new ZalroLia.Controls.DoubleBufferedListView();
            this.dummyColumn = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUsername = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFirstName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLastName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAdministrator = new System.Windows.Forms.ColumnHeader();
            this.progressBarReport = new System.Windows.Forms.ProgressBar();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelHeader.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.buttonUpdateData);
            this.panelHeader.Controls.Add(this.buttonExportToCsv);
            this.panelHeader.Controls.Add(this.labelFilter);
            this.panelHeader.Controls.Add(this.comboBoxFilter);
            this.panelHeader.Controls.Add(this.labelSearchByUsername);
            this.panelHeader.Controls.Add(this.textBoxSearchUsername);
            this.panelHeader.Controls.Add(this.labelStaleData);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(6);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(1600, 140);
            this.panelHeader.TabIndex = 2;
            // 
            // buttonUpdateData
            // 
            this.buttonUpdateData.Location = new System.Drawing.Point(244, 0);
            this.buttonUpdateData.Margin = new System.Windows.Forms.Padding(6);
            this.buttonUpdateData.Name = "buttonUpdateData";
            this.buttonUpdateData.Size = new System.Drawing.Size(200, 44);
            this.buttonUpdateData.TabIndex = 3;
            this.buttonUpdateData.Text = "Refresh";
            this.buttonUpdateData.UseVisualStyleBackColor = true;
            this.buttonUpdateData.Click += new System.EventHandler(this.buttonUpdateData_Click);
            // 
            // buttonExportToCsv
            // 
            this.buttonExportToCsv.Location = new System.Drawing.Point(32, 0);
            this.buttonExportToCsv.Margin = new System.Windows.Forms.Padding(6);
            this.buttonExportToCsv.Name = "buttonExportToCsv";
            this.buttonExportToCsv.Size = new System.Drawing.Size(200, 44);
            this.buttonExportToCsv.TabIndex = 2;
            this.buttonExportToCsv.Text = "Export to CSV";
            this.buttonExportToCsv.UseVisualStyleBackColor = true;
            this.buttonExportToCsv.Click += new System.EventHandler(this.buttonExportToCsv_Click);
            // 
            // labelFilter
            // 
            this.labelFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(1074, 6);
            this.labelFilter.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(66, 25);
            this.labelFilter.TabIndex = 1;
            this.labelFilter.Text = "Filter:";
            this.labelFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.FormattingEnabled = true;
            this.comboBoxFilter.Items.AddRange(new object[] {
            "All Policy Users",
            "All Domain Users"});
            this.comboBoxFilter.Location = new System.Drawing.Point(1146, 0);
            this.comboBoxFilter.Margin = new System.Windows.Forms.Padding(6);
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.Size = new System.Drawing.Size(430, 33);
            this.comboBoxFilter.TabIndex = 0;
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_SelectedIndexChanged);
            // 
            // labelSearchByUsername
            // 
            this.labelSearchByUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSearchByUsername.Location = new System.Drawing.Point(1074, 58);
            this.labelSearchByUsername.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelSearchByUsername.Name = "labelSearchByUsername";
            this.labelSearchByUsername.Size = new System.Drawing.Size(226, 35);
            this.labelSearchByUsername.TabIndex = 14;
            this.labelSearchByUsername.Text = "Search by Username:";
            this.labelSearchByUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxSearchUsername
            // 
            this.textBoxSearchUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearchUsername.Location = new System.Drawing.Point(1300, 58);
            this.textBoxSearchUsername.Margin = new System.Windows.Forms.Padding(6);
            this.textBoxSearchUsername.MaximumSize = new System.Drawing.Size(496, 20);
            this.textBoxSearchUsername.MinimumSize = new System.Drawing.Size(130, 20);
            this.textBoxSearchUsername.Name = "textBoxSearchUsername";
            this.textBoxSearchUsername.Size = new System.Drawing.Size(276, 31);
            this.textBoxSearchUsername.TabIndex = 13;
            // 
            // labelStaleData
            // 
            this.labelStaleData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStaleData.ForeColor = System.Drawing.Color.Red;
            this.labelStaleData.Location = new System.Drawing.Point(32, 50);
            this.labelStaleData.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelStaleData.Name = "labelStaleData";
            this.labelStaleData.Size = new System.Drawing.Size(420, 84);
            this.labelStaleData.TabIndex = 4;
            this.labelStaleData.Text = "This report\'s content is out of date. Click Refresh to regenerate the report.";
            this.labelStaleData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStaleData.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelUserCountValue);
            this.panel1.Controls.Add(this.labelUserCount);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 682);
            this.panel1.Margin = new System.Windows.Forms.Padding(6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1600, 87);
            this.panel1.TabIndex = 8;
            // 
            // labelUserCountValue
            // 
            this.labelUserCountValue.AutoSize = true;
            this.labelUserCountValue.Location = new System.Drawing.Point(164, 27);
            this.labelUserCountValue.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelUserCountValue.Name = "labelUserCountValue";
            this.labelUserCountValue.Size = new System.Drawing.Size(24, 25);
            this.labelUserCountValue.TabIndex = 7;
            this.labelUserCountValue.Text = "0";
            // 
            // labelUserCount
            // 
            this.labelUserCount.AutoSize = true;
            this.labelUserCount.Location = new System.Drawing.Point(26, 27);
            this.labelUserCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelUserCount.Name = "labelUserCount";
            this.labelUserCount.Size = new System.Drawing.Size(126, 25);
            this.labelUserCount.TabIndex = 6;
            this.labelUserCount.Text = "User Count:";
            // 
            // imageListSortIcons
            // 
            this.imageListSortIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listViewUsers
            // 
            this.listViewUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.dummyColumn,
            this.columnHeaderUsername,
            this.columnHeaderFirstName,
            this.columnHeaderLastName,
            this.columnHeaderAdministrator});
            this.listViewUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewUsers.FullRowSelect = true;
            this.listViewUsers.HideSelection = false;
            this.listViewUsers.Location = new System.Drawing.Point(0, 119);
            this.listViewUsers.Margin = new System.Windows.Forms.Padding(6);
            this.listViewUsers.Name = "listViewUsers";
            this.listViewUsers.OwnerDraw = true;
            this.listViewUsers.ShowItemToolTips = true;
            this.listViewUsers.Size = new System.Drawing.Size(1600, 563);
            this.listViewUsers.TabIndex = 12;
            this.listViewUsers.UseCompatibleStateImageBehavior = false;
            this.listViewUsers.View = System.Windows.Forms.View.Details;
            this.listViewUsers.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listViewUsers_DrawColumnHeader);
            this.listViewUsers.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewUsers_DrawItem);
            this.listViewUsers.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listViewUsers_DrawSubItem);
            // 
            // dummyColumn
            // 
            this.dummyColumn.Text = "";
            this.dummyColumn.Width = 1;
            // 
            // columnHeaderUsername
            // 
            this.columnHeaderUsername.Text = "Username";
            this.columnHeaderUsername.Width = 200;
            // 
            // columnHeaderFirstName
            // 
            this.columnHeaderFirstName.Text = "First Name";
            this.columnHeaderFirstName.Width = 200;
            // 
            // columnHeaderLastName
            // 
            this.columnHeaderLastName.Text = "Last Name";
            this.columnHeaderLastName.Width = 200;
            // 
            // columnHeaderAdministrator
            // 
            this.columnHeaderAdministrator.Text = "Administrator";
            this.columnHeaderAdministrator.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeaderAdministrator.Width = 100;
            // 
            // progressBarReport
            // 
            this.progressBarReport.Location = new System.Drawing.Point(594, 506);
            this.progressBarReport.Margin = new System.Windows.Forms.Padding(6);
            this.progressBarReport.Name = "progressBarReport";
            this.progressBarReport.Size = new System.Drawing.Size(400, 44);
            this.progressBarReport.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarReport.TabIndex = 11;
            // 
            // labelMessage
            // 
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(0, 0);
            this.labelMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Padding = new System.Windows.Forms.Padding(0, 96, 0, 0);
            this.labelMessage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelMessage.Size = new System.Drawing.Size(1600, 769);
            this.labelMessage.TabIndex = 6;
            this.labelMessage.Text = "Loading data...";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UsersSharingPasswordsReportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listViewUsers);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.progressBarReport);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "UsersSharingPasswordsReportView";
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Button buttonUpdateData;
        private System.Windows.Forms.Button buttonExportToCsv;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelUserCountValue;
        private System.Windows.Forms.Label labelUserCount;
        private System.Windows.Forms.ImageList imageListSortIcons;
        private Controls.DoubleBufferedListView listViewUsers;
        private System.Windows.Forms.ColumnHeader columnHeaderUsername;
        private System.Windows.Forms.ColumnHeader columnHeaderFirstName;
        private System.Windows.Forms.ColumnHeader columnHeaderLastName;
        private System.Windows.Forms.ColumnHeader columnHeaderAdministrator;
        private System.Windows.Forms.ProgressBar progressBarReport;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelStaleData;
        private System.Windows.Forms.TextBox textBoxSearchUsername;
        private System.Windows.Forms.Label labelSearchByUsername;
        private System.Windows.Forms.ColumnHeader dummyColumn;
    }
}

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
	partial class MonitoredUsersGridView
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoredUsersGridView));
			this.panelHeader = new System.Windows.Forms.Panel();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.buttonExportToCsv = new System.Windows.Forms.Button();
			this.labelFilter = new System.Windows.Forms.Label();
			this.comboBoxFilter = new System.Windows.Forms.ComboBox();
			this.labelSearchByUsername = new System.Windows.Forms.Label();
			this.textBoxSearchUsername = new System.Windows.Forms.TextBox();
			this.labelStaleData = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelUserCountValue = new System.Windows.Forms.Label();
			this.labelUserCount = new System.Windows.Forms.Label();
			this.dataGrid = new ZalroLia.Controls.DoubleBufferedDataGridView();
			this.PolicyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Username = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.LastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PasswordMonitoring = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.CredentialsMonitoring = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Compromised = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.imageListSortIcons = new System.Windows.Forms.ImageList(this.components);
			this.timerTooltip = new System.Windows.Forms.Timer(this.components);
			this.saveFileDialogExportToCsv = new System.Windows.Forms.SaveFileDialog();
			this.progressBarReport = new System.Windows.Forms.ProgressBar();
			this.labelMessage = new System.Windows.Forms.Label();
			this.panelHeader.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// panelHeader
			// 
			this.panelHeader.Controls.Add(this.buttonRefresh);
			this.panelHeader.Controls.Add(this.buttonExportToCsv);
			this.panelHeader.Controls.Add(this.labelFilter);
			this.panelHeader.Controls.Add(this.comboBoxFilter);
			this.panelHeader.Controls.Add(this.labelSearchByUsername);
			this.panelHeader.Controls.Add(this.textBoxSearchUsername);
			this.panelHeader.Controls.Add(this.labelStaleData);
			this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelHeader.Location = new System.Drawing.Point(0, 0);
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.Size = new System.Drawing.Size(800, 62);
			this.panelHeader.TabIndex = 2;
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(122, 0);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.Size = new System.Drawing.Size(100, 23);
			this.buttonRefresh.TabIndex = 3;
			this.buttonRefresh.Text = "Refresh";
			this.buttonRefresh.UseVisualStyleBackColor = true;
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// buttonExportToCsv
			// 
			this.buttonExportToCsv.Location = new System.Drawing.Point(16, 0);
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
			this.labelFilter.Location = new System.Drawing.Point(537, 3);
			this.labelFilter.Name = "labelFilter";
			this.labelFilter.Size = new System.Drawing.Size(32, 13);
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
			"All Monitored Users",
			"Users Without Cached Credentials",
			"Users With Compromised Passwords",
			"Users With Compromised Credentials"});
			this.comboBoxFilter.Location = new System.Drawing.Point(573, 0);
			this.comboBoxFilter.Name = "comboBoxFilter";
			this.comboBoxFilter.Size = new System.Drawing.Size(217, 21);
			this.comboBoxFilter.TabIndex = 0;
			this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_SelectedIndexChanged);
			// 
			// labelSearchByUsername
			// 
			this.labelSearchByUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelSearchByUsername.Location = new System.Drawing.Point(537, 30);
			this.labelSearchByUsername.Name = "labelSearchByUsername";
			this.labelSearchByUsername.Size = new System.Drawing.Size(113, 18);
			this.labelSearchByUsername.TabIndex = 14;
			this.labelSearchByUsername.Text = "Search by Username:";
			this.labelSearchByUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxSearchUsername
			// 
			this.textBoxSearchUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSearchUsername.Location = new System.Drawing.Point(650, 30);
			this.textBoxSearchUsername.MaximumSize = new System.Drawing.Size(250, 20);
			this.textBoxSearchUsername.MinimumSize = new System.Drawing.Size(132, 20);
			this.textBoxSearchUsername.Name = "textBoxSearchUsername";
			this.textBoxSearchUsername.Size = new System.Drawing.Size(140, 20);
			this.textBoxSearchUsername.TabIndex = 13;
			// 
			// labelStaleData
			// 
			this.labelStaleData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelStaleData.ForeColor = System.Drawing.Color.Red;
			this.labelStaleData.Location = new System.Drawing.Point(228, 0);
			this.labelStaleData.Name = "labelStaleData";
			this.labelStaleData.Size = new System.Drawing.Size(305, 28);
			this.labelStaleData.TabIndex = 4;
			this.labelStaleData.Text = "This report's content is out of date. Click Refresh to regenerate the report.";
			this.labelStaleData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelStaleData.Visible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.labelUserCountValue);
			this.panel1.Controls.Add(this.labelUserCount);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 475);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(800, 45);
			this.panel1.TabIndex = 8;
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
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.AllowUserToResizeRows = false;
			this.dataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.PolicyName,
			this.Username,
			this.FirstName,
			this.LastName,
			this.PasswordMonitoring,
			this.CredentialsMonitoring,
			this.Compromised});
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dataGrid.Location = new System.Drawing.Point(0, 62);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ReadOnly = true;
			this.dataGrid.RowHeadersVisible = false;
			this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGrid.ShowCellToolTips = false;
			this.dataGrid.Size = new System.Drawing.Size(800, 458);
			this.dataGrid.TabIndex = 9;
			this.dataGrid.VirtualMode = true;
			this.dataGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGrid_CellPainting);
			this.dataGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGrid_CellValueNeeded);
			this.dataGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid_ColumnHeaderMouseClick);
			this.dataGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseMove);
			// 
			// PolicyName
			// 
			this.PolicyName.HeaderText = "Policy";
			this.PolicyName.Name = "PolicyName";
			this.PolicyName.ReadOnly = true;
			// 
			// Username
			// 
			this.Username.HeaderText = "Username";
			this.Username.Name = "Username";
			this.Username.ReadOnly = true;
			// 
			// FirstName
			// 
			this.FirstName.HeaderText = "First Name";
			this.FirstName.Name = "FirstName";
			this.FirstName.ReadOnly = true;
			// 
			// LastName
			// 
			this.LastName.HeaderText = "LastName";
			this.LastName.Name = "LastName";
			this.LastName.ReadOnly = true;
			// 
			// PasswordMonitoring
			// 
			this.PasswordMonitoring.HeaderText = "Password Monitoring";
			this.PasswordMonitoring.Name = "PasswordMonitoring";
			this.PasswordMonitoring.ReadOnly = true;
			// 
			// CredentialsMonitoring
			// 
			this.CredentialsMonitoring.HeaderText = "Credentials Monitoring";
			this.CredentialsMonitoring.Name = "CredentialsMonitoring";
			this.CredentialsMonitoring.ReadOnly = true;
			// 
			// Compromised
			// 
			this.Compromised.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Compromised.HeaderText = "Compromised";
			this.Compromised.Name = "Compromised";
			this.Compromised.ReadOnly = true;
			// 
			// imageListSortIcons
			// 
			this.imageListSortIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSortIcons.ImageStream")));
			this.imageListSortIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListSortIcons.Images.SetKeyName(0, "sort-none.png");
			this.imageListSortIcons.Images.SetKeyName(1, "arrow-up.png");
			this.imageListSortIcons.Images.SetKeyName(2, "arrow-down.png");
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
			// progressBarReport
			// 
			this.progressBarReport.Location = new System.Drawing.Point(297, 263);
			this.progressBarReport.Name = "progressBarReport";
			this.progressBarReport.Size = new System.Drawing.Size(200, 23);
			this.progressBarReport.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBarReport.TabIndex = 11;
			// 
			// labelMessage
			// 
			this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelMessage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMessage.Location = new System.Drawing.Point(0, 62);
			this.labelMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Padding = new System.Windows.Forms.Padding(0, 50, 0, 0);
			this.labelMessage.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelMessage.Size = new System.Drawing.Size(800, 458);
			this.labelMessage.TabIndex = 6;
			this.labelMessage.Text = "Loading data...";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MonitoredUsersGridView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.progressBarReport);
			this.Controls.Add(this.panelHeader);
			this.Name = "MonitoredUsersGridView";
			this.Size = new System.Drawing.Size(800, 520);
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel panelHeader;
		private System.Windows.Forms.Button buttonRefresh;
		private System.Windows.Forms.Button buttonExportToCsv;
		private System.Windows.Forms.Label labelFilter;
		private System.Windows.Forms.ComboBox comboBoxFilter;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelUserCountValue;
		private System.Windows.Forms.Label labelUserCount;
		private ZalroLia.Controls.DoubleBufferedDataGridView dataGrid;
		private System.Windows.Forms.ImageList imageListSortIcons;
		private System.Windows.Forms.Timer timerTooltip;
		private System.Windows.Forms.SaveFileDialog saveFileDialogExportToCsv;
		private System.Windows.Forms.DataGridViewTextBoxColumn PolicyName;
		private System.Windows.Forms.DataGridViewTextBoxColumn Username;
		private System.Windows.Forms.DataGridViewTextBoxColumn FirstName;
		private System.Windows.Forms.DataGridViewTextBoxColumn LastName;
		private System.Windows.Forms.DataGridViewTextBoxColumn PasswordMonitoring;
		private System.Windows.Forms.DataGridViewTextBoxColumn CredentialsMonitoring;
		private System.Windows.Forms.DataGridViewTextBoxColumn Compromised;
		private System.Windows.Forms.ProgressBar progressBarReport;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelStaleData;
		private System.Windows.Forms.TextBox textBoxSearchUsername;
		private System.Windows.Forms.Label labelSearchByUsername;
	}
}

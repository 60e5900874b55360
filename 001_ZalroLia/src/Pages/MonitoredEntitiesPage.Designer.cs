using System.Drawing;
using System.Windows.Forms;

namespace ZalroLia.Pages
{
	partial class MonitoredEntitiesPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Button btnRevert;
        private Button btnSave;
        private GroupBox groupBox2;
        private Label label6;
        private Button btnAddOU;
        private Button btnRemove;
        private Button btnAddUserGroup;
        private TreeView tvEntities;
        private RadioButton radSelectedUsers;
        private RadioButton radAllUsers;
        private ToolTip toolTipValidationIssues;
        private CheckBox checkBoxDisableRecursion;
        private PictureBox pictureBoxDisableRecursionHelp;

        #region bool ZalroLia.Abstract.UIViews.IBasePageView.UseWaitCursor

        bool ZalroLia.Abstract.UIViews.IBasePageView.UseWaitCursor { get => this.UseWaitCursor; set => this.UseWaitCursor = value; }

        #endregion 
        #region bool ZalroLia.Abstract.UIViews.IBasePageView.Focus()

        bool
        ZalroLia.Abstract.UIViews.IBasePageView.
        Focus() => this.Focus();

        #endregion 
        #region void ZalroLia.Abstract.UIViews.IBasePageView.Update()

        void
        ZalroLia.Abstract.UIViews.IBasePageView.
        Update() => this.Update();

        #endregion 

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
			this.btnRevert = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.pictureBoxDisableRecursionHelp = new System.Windows.Forms.PictureBox();
			this.checkBoxDisableRecursion = new System.Windows.Forms.CheckBox();
			this.radSelectedUsers = new System.Windows.Forms.RadioButton();
			this.radAllUsers = new System.Windows.Forms.RadioButton();
			this.tvEntities = new System.Windows.Forms.TreeView();
			this.label6 = new System.Windows.Forms.Label();
			this.btnAddUserGroup = new System.Windows.Forms.Button();
			this.btnAddOU = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.toolTipValidationIssues = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisableRecursionHelp)).BeginInit();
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
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.pictureBoxDisableRecursionHelp);
			this.groupBox2.Controls.Add(this.checkBoxDisableRecursion);
			this.groupBox2.Controls.Add(this.radSelectedUsers);
			this.groupBox2.Controls.Add(this.radAllUsers);
			this.groupBox2.Controls.Add(this.tvEntities);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.btnAddUserGroup);
			this.groupBox2.Controls.Add(this.btnAddOU);
			this.groupBox2.Controls.Add(this.btnRemove);
			this.groupBox2.Location = new System.Drawing.Point(14, 14);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(721, 373);
			this.groupBox2.TabIndex = 14;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Users to Monitor";
			// 
			// pictureBoxDisableRecursionHelp
			// 
			this.pictureBoxDisableRecursionHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBoxDisableRecursionHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
			this.pictureBoxDisableRecursionHelp.Location = new System.Drawing.Point(238, 338);
			this.pictureBoxDisableRecursionHelp.Name = "pictureBoxDisableRecursionHelp";
			this.pictureBoxDisableRecursionHelp.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxDisableRecursionHelp.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBoxDisableRecursionHelp.TabIndex = 32;
			this.pictureBoxDisableRecursionHelp.TabStop = false;
			// 
			// checkBoxDisableRecursion
			// 
			this.checkBoxDisableRecursion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxDisableRecursion.AutoSize = true;
			this.checkBoxDisableRecursion.Location = new System.Drawing.Point(21, 337);
			this.checkBoxDisableRecursion.Name = "checkBoxDisableRecursion";
			this.checkBoxDisableRecursion.Size = new System.Drawing.Size(211, 17);
			this.checkBoxDisableRecursion.TabIndex = 16;
			this.checkBoxDisableRecursion.Text = "Disable Recursive Membership Checks";
			this.checkBoxDisableRecursion.UseVisualStyleBackColor = true;
			this.checkBoxDisableRecursion.CheckedChanged += new System.EventHandler(this.checkBoxDisableRecursion_CheckedChanged);
			// 
			// radSelectedUsers
			// 
			this.radSelectedUsers.AutoSize = true;
			this.radSelectedUsers.Location = new System.Drawing.Point(21, 76);
			this.radSelectedUsers.Name = "radSelectedUsers";
			this.radSelectedUsers.Size = new System.Drawing.Size(100, 17);
			this.radSelectedUsers.TabIndex = 15;
			this.radSelectedUsers.Text = "Selected Users:";
			this.radSelectedUsers.UseVisualStyleBackColor = true;
			this.radSelectedUsers.CheckedChanged += new System.EventHandler(this.radSelectedUsers_CheckedChanged);
			// 
			// radAllUsers
			// 
			this.radAllUsers.AutoSize = true;
			this.radAllUsers.Checked = true;
			this.radAllUsers.Location = new System.Drawing.Point(21, 53);
			this.radAllUsers.Name = "radAllUsers";
			this.radAllUsers.Size = new System.Drawing.Size(173, 17);
			this.radAllUsers.TabIndex = 14;
			this.radAllUsers.TabStop = true;
			this.radAllUsers.Text = "All Users in the Active Directory";
			this.radAllUsers.UseVisualStyleBackColor = true;
			this.radAllUsers.CheckedChanged += new System.EventHandler(this.radAllUsers_CheckedChanged);
			// 
			// tvEntities
			// 
			this.tvEntities.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tvEntities.Enabled = false;
			this.tvEntities.HideSelection = false;
			this.tvEntities.Location = new System.Drawing.Point(61, 105);
			this.tvEntities.Name = "tvEntities";
			this.tvEntities.Size = new System.Drawing.Size(640, 180);
			this.tvEntities.TabIndex = 13;
			this.tvEntities.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvEntities_AfterSelect);
			// 
			// label6
			// 
			this.label6.Dock = System.Windows.Forms.DockStyle.Top;
			this.label6.Location = new System.Drawing.Point(3, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(715, 29);
			this.label6.TabIndex = 12;
			this.label6.Text = "Specify which Active Directory users require compromised password checks.  You can" +
    " add individual users, groups, or containers/organizational units.\r\n";
			// 
			// btnAddUserGroup
			// 
			this.btnAddUserGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAddUserGroup.Enabled = false;
			this.btnAddUserGroup.Location = new System.Drawing.Point(61, 291);
			this.btnAddUserGroup.Name = "btnAddUserGroup";
			this.btnAddUserGroup.Size = new System.Drawing.Size(105, 23);
			this.btnAddUserGroup.TabIndex = 3;
			this.btnAddUserGroup.Text = "Add User/Group";
			this.btnAddUserGroup.UseVisualStyleBackColor = true;
			this.btnAddUserGroup.Click += new System.EventHandler(this.btnAddUserGroup_Click);
			// 
			// btnAddOU
			// 
			this.btnAddOU.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnAddOU.Enabled = false;
			this.btnAddOU.Location = new System.Drawing.Point(328, 291);
			this.btnAddOU.Name = "btnAddOU";
			this.btnAddOU.Size = new System.Drawing.Size(105, 23);
			this.btnAddOU.TabIndex = 10;
			this.btnAddOU.Text = "Add Container/OU";
			this.btnAddOU.UseVisualStyleBackColor = true;
			this.btnAddOU.Click += new System.EventHandler(this.btnAddOU_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new System.Drawing.Point(596, 291);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(105, 23);
			this.btnRemove.TabIndex = 4;
			this.btnRemove.Text = "Remove Selected";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// toolTipValidationIssues
			// 
			this.toolTipValidationIssues.IsBalloon = true;
			this.toolTipValidationIssues.ShowAlways = true;
			this.toolTipValidationIssues.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
			this.toolTipValidationIssues.ToolTipTitle = "Invalid Selection";
			// 
			// MonitoredEntitiesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnRevert);
			this.Controls.Add(this.btnSave);
			this.Name = "MonitoredEntitiesPage";
			this.Size = new System.Drawing.Size(747, 444);
			this.Load += new System.EventHandler(this.MonitoredEntitiesPage_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisableRecursionHelp)).EndInit();
			this.ResumeLayout(false);

		}

        #endregion
    }
}

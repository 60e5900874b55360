/*
 * Shows monitoring settings in a Windows Forms user control: an enabled checkbox, a remediation
 * action, an hours delay, email notification with two buttons, and a delegate server picker.
 * Properties read and write the child controls directly, and control events are forwarded as the
 * control's own events for a hosting page to handle. The inWizard flag gates the delegate server
 * picker, so ConfigureForWizard must run before SetKnownServers or DelegateServer have any effect.
 * The tooltip manager is registered in the constructor, initialized on Load and deinitialized on
 * Disposed.
 */
using ZalroLia.Abstract;
using ZalroLia.Concrete;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Properties;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
    public class BaseMonitoringSettings : UserControl
    {
        /// <summary>
        /// Tooltip text for the question-mark icon beside the delegate server combo box, registered
        /// in the constructor.
        /// </summary>
        private const string ToolTipTextDelegateServer = "The Delegate Server is the designated domain controller which will scan your organization's Active Directory for compromised passwords. " +
                                                            "This scan is performed once per user per day and is spaced out over the course of the day. While this is typically low performance impact, " +
                                                            "you may wish to designate a server which is typically under lighter load to be the Delegate.";

        private readonly ITooltipManager tooltipManager;

        /// <summary>
        /// False until ConfigureForWizard sets it, and nothing shown sets it back. It controls the
        /// delegate server's visibility and enabling, the DelegateServer property, SetKnownServers,
        /// and whether that combo's selection changes are forwarded.
        /// </summary>
        private bool inWizard;

        #region Visual Inteface Components
        private FlowLayoutPanel flowLayoutPanel1;
        private LinkLabel labelPageInfo;
        private Label labelDelegateServerMessage;
        private Panel panel1;
        private PictureBox pictureBoxDelegateServerHelp;
        private Button buttonSendTestEmail;
        private Button buttonCustomizeEmail;
        private CheckBox checkBoxNotifyAccountUser;
        private NumericUpDown numericUpDownHoursDelay;
        private Label labelHoursDelay;
        private Label labelDelegateServer;
        private ComboBox comboBoxDelegateServer;
        private Label labelRemediationAction;
        private ComboBox comboBoxRemediationAction;
        private CheckBox checkBoxMonitoringEnabled;
        #endregion

        public BaseMonitoringSettings()
        {
            // Must run first, because the tooltip registration below needs
            // pictureBoxDelegateServerHelp to exist.
            InitializeComponent();
            inWizard = false;
            tooltipManager = new TooltipManager();
            tooltipManager.RegisterTooltip(pictureBoxDelegateServerHelp, "Delegate Server", ToolTipIcon.Info, ToolTipTextDelegateServer, true);
            Disposed += BaseMonitoringSettings_Disposed;
            HandleCreated += BaseMonitoringSettings_HandleCreated;
        }

        /// <summary>
        /// Appends "  More Info" and turns its last 9 characters into the link. For example, info
        /// "Watch AD." (9 chars) gives text of length 20, so the link spans 11 to 19. If the suffix
        /// changes, the 9 must change with it. A null or blank notifyUsersByEmailText keeps the
        /// designer's checkbox text.
        /// </summary>
        protected void SetContentSpecificText(string info, string notifyUsersByEmailText = null)
        {
            labelPageInfo.Text = info + "  More Info";
            int startpos = labelPageInfo.Text.Length - 9;
            labelPageInfo.LinkArea = new LinkArea(startpos, 9);

            if (string.IsNullOrWhiteSpace(notifyUsersByEmailText) == false)
            {
                checkBoxNotifyAccountUser.Text = notifyUsersByEmailText;
            }
        }

        public bool MonitoringEnabled
        {
            get { return checkBoxMonitoringEnabled.Checked; }
            // Goes through SetMonitoringEnabled with fireEvent true, so MonitoringEnabledChanged
            // is raised once, and only when the value actually changes.
            set { SetMonitoringEnabled(value, true); }
        }

        public int RemediationActionIndex
        {
            // The index follows the designer's five items in order. Setting -1 clears the
            // selection, and a value past the last item makes ComboBox throw.
            get { return comboBoxRemediationAction.SelectedIndex; }
            set { comboBoxRemediationAction.SelectedIndex = value; }
        }

        public int RemediationDelay
        {
            get { return Convert.ToInt32(numericUpDownHoursDelay.Value); }
            // Clamped to 1..168, the NumericUpDown's Minimum and Maximum, because assigning a
            // Value outside that range throws. For example, 0 becomes 1 and 200 becomes 168.
            set { numericUpDownHoursDelay.Value = Math.Min(168, Math.Max(1, value)); }
        }

        public bool RemediationDelayVisible
        {
            get { return numericUpDownHoursDelay.Visible; }
            set
            {
                numericUpDownHoursDelay.Visible = value;
                labelHoursDelay.Visible = value;
            }
        }


        public bool NotifyAccountUser
        {
            get { return checkBoxNotifyAccountUser.Checked; }
            set { checkBoxNotifyAccountUser.Checked = value; }
        }

        public string DelegateServer
        {
            get
            {
                if (inWizard)
                {
                    // Returns an empty string when in wizard mode with nothing selected. Outside
                    // wizard mode it returns null, so callers can tell the two cases apart.
                    return comboBoxDelegateServer.SelectedValue?.ToString() ?? string.Empty;
                }

                return null;
            }

            set
            {
                if (inWizard)
                {
                    // SelectedValue matches against ValueMember "MachineId", so SetKnownServers
                    // should have bound the list first.
                    comboBoxDelegateServer.SelectedValue = value;
                }
            }
        }

        /// <summary>
        /// Sets DisplayMember and ValueMember before DataSource and binds a new list copied from
        /// servers. Binding can change the selection and raise SettingChanged through the combo's
        /// handler.
        /// </summary>
        public void SetKnownServers(IEnumerable<GarsaviaAdServer> servers)
        {
            if (inWizard)
            {
                comboBoxDelegateServer.DisplayMember = "ServerName";
                comboBoxDelegateServer.ValueMember = "MachineId";
                comboBoxDelegateServer.DataSource = new List<GarsaviaAdServer>(servers);
            }
        }

        public void ConfigureForWizard()
        {
            inWizard = true;
            UpdateDelegateSelectionVisibility();
        }

        /// <summary>
        /// Runs from ConfigureForWizard and again once the handle is created, so the wizard state
        /// applies whichever happens first.
        /// </summary>
        private void UpdateDelegateSelectionVisibility()
        {
            labelDelegateServer.Visible = inWizard;
            comboBoxDelegateServer.Visible = inWizard;
            pictureBoxDelegateServerHelp.Visible = inWizard;
            labelDelegateServerMessage.Visible = inWizard;
        }

        public void DisableMonitoringControls()
        {
            SetMonitoringControlsEnableState(false);
        }

        public void EnableMonitoringControls()
        {
            SetMonitoringControlsEnableState(true);
        }

        /// <summary>
        /// Does nothing when the value equals the current state. Otherwise it detaches the
        /// CheckedChanged handler so the assignment cannot raise MonitoringEnabledChanged itself,
        /// then raises the event explicitly only when fireEvent is true, with this as sender. The
        /// finally block reattaches the handler even if something throws.
        /// </summary>
        public void SetMonitoringEnabled(bool value, bool fireEvent)
        {
            if (value != checkBoxMonitoringEnabled.Checked)
            {
                checkBoxMonitoringEnabled.CheckedChanged -= CheckBoxMonitoringEnabled_CheckedChanged;
                try
                {
                    checkBoxMonitoringEnabled.Checked = value;
                    if (fireEvent)
                    {
                        MonitoringEnabledChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    checkBoxMonitoringEnabled.CheckedChanged += CheckBoxMonitoringEnabled_CheckedChanged;
                }
            }
        }

        /// <summary>
        /// Does not touch checkBoxMonitoringEnabled itself. The delegate server label is always
        /// updated, but its combo only in wizard mode. The email buttons are enabled only when
        /// state is true and notification is checked.
        /// </summary>
        private void SetMonitoringControlsEnableState(bool state)
        {
            labelRemediationAction.Enabled = state;
            comboBoxRemediationAction.Enabled = state;
            labelDelegateServer.Enabled = state;

            if (inWizard)
            {
                comboBoxDelegateServer.Enabled = state;
            }

            checkBoxNotifyAccountUser.Enabled = state;

            buttonSendTestEmail.Enabled = state && checkBoxNotifyAccountUser.Checked;
            buttonCustomizeEmail.Enabled = state && checkBoxNotifyAccountUser.Checked;
            labelHoursDelay.Enabled = state;
            numericUpDownHoursDelay.Enabled = state;
        }

        public event EventHandler MonitoringEnabledChanged;

        /// <summary>
        /// User toggles raise the event with the checkbox as sender, unlike SetMonitoringEnabled,
        /// which passes this.
        /// </summary>
        private void CheckBoxMonitoringEnabled_CheckedChanged(object sender, EventArgs e)
        {
            MonitoringEnabledChanged?.Invoke(sender, e);
        }

        public event EventHandler SettingChanged;

        private void ComboBoxRemediationAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
        }

        private void ComboBoxDelegateServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Outside wizard mode, changes from the hidden combo are not reported.
            if (inWizard)
                SettingChanged?.Invoke(sender, e);
        }

        private void numericUpDownHoursDelay_ValueChanged(object sender, EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
        }

        private void CheckBoxNotifyAccountUser_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the monitoring checkbox's checked state, not the enable state last applied by
            // SetMonitoringControlsEnableState, to decide the email buttons.
            buttonCustomizeEmail.Enabled = MonitoringEnabled && checkBoxNotifyAccountUser.Checked;
            buttonSendTestEmail.Enabled = MonitoringEnabled && checkBoxNotifyAccountUser.Checked;
            SettingChanged?.Invoke(sender, e);
        }

        public event EventHandler CustomizeEmailClicked;
        public event EventHandler SendTestEmailClicked;
        public event EventHandler OpenWebHelp;

        private void buttonCustomizeEmail_Click(object sender, EventArgs e)
        {
            CustomizeEmailClicked?.Invoke(sender, e);
        }

        private void buttonSendTestEmail_Click(object sender, EventArgs e)
        {
            SendTestEmailClicked?.Invoke(sender, e);
        }

        private void BaseMonitoringSettings_Disposed(object sender, EventArgs e)
        {
            // Detaches itself before releasing the tooltip manager.
            Disposed -= BaseMonitoringSettings_Disposed;
            tooltipManager.DeInitialize();
        }

        private void BaseMonitoringSettings_Load(object sender, EventArgs e)
        {
            // Wired to Load in InitializeComponent, and uses this control as the tooltip host.
            tooltipManager.Initialize(this);
        }

        private void BaseMonitoringSettings_HandleCreated(object sender, EventArgs e)
        {
            // Detaches itself so a recreated handle does not rerun it. It reapplies visibility in
            // case ConfigureForWizard ran before the handle existed.
            HandleCreated -= BaseMonitoringSettings_HandleCreated;
            UpdateDelegateSelectionVisibility();
        }

        private void MoreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the link visited and raises OpenWebHelp with this control as sender, leaving
            // the hosting page to decide what to open.
            labelPageInfo.LinkVisited = true;
            OpenWebHelp?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base control disposes.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelPageInfo = new System.Windows.Forms.LinkLabel();
            this.labelDelegateServerMessage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxDelegateServerHelp = new System.Windows.Forms.PictureBox();
            this.buttonSendTestEmail = new System.Windows.Forms.Button();
            this.buttonCustomizeEmail = new System.Windows.Forms.Button();
            this.checkBoxNotifyAccountUser = new System.Windows.Forms.CheckBox();
            this.numericUpDownHoursDelay = new System.Windows.Forms.NumericUpDown();
            this.labelHoursDelay = new System.Windows.Forms.Label();
            this.labelDelegateServer = new System.Windows.Forms.Label();
            this.comboBoxDelegateServer = new System.Windows.Forms.ComboBox();
            this.labelRemediationAction = new System.Windows.Forms.Label();
            this.comboBoxRemediationAction = new System.Windows.Forms.ComboBox();
            this.checkBoxMonitoringEnabled = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDelegateServerHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHoursDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.labelPageInfo);
            this.flowLayoutPanel1.Controls.Add(this.labelDelegateServerMessage);
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(10, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(694, 326);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // labelPageInfo
            // 
            this.labelPageInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPageInfo.AutoSize = true;
            this.labelPageInfo.Location = new System.Drawing.Point(3, 0);
            this.labelPageInfo.Name = "labelPageInfo";
            this.labelPageInfo.Size = new System.Drawing.Size(0, 13);
            this.labelPageInfo.TabIndex = 40;
            this.labelPageInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.MoreInfoLink_LinkClicked);
            // 
            // labelDelegateServerMessage
            // 
            this.labelDelegateServerMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDelegateServerMessage.Location = new System.Drawing.Point(3, 13);
            this.labelDelegateServerMessage.Name = "labelDelegateServerMessage";
            this.labelDelegateServerMessage.Size = new System.Drawing.Size(0, 35);
            this.labelDelegateServerMessage.TabIndex = 39;
            this.labelDelegateServerMessage.Text = "\r\nMonitoring runs on a domain controller designated as the Delegate Server, which " +
    "can be selected below.  The Delegate Server must have Garsavia for Active Directory " +
    "installed.";
            this.labelDelegateServerMessage.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.pictureBoxDelegateServerHelp);
            this.panel1.Controls.Add(this.buttonSendTestEmail);
            this.panel1.Controls.Add(this.buttonCustomizeEmail);
            this.panel1.Controls.Add(this.checkBoxNotifyAccountUser);
            this.panel1.Controls.Add(this.numericUpDownHoursDelay);
            this.panel1.Controls.Add(this.labelHoursDelay);
            this.panel1.Controls.Add(this.labelDelegateServer);
            this.panel1.Controls.Add(this.comboBoxDelegateServer);
            this.panel1.Controls.Add(this.labelRemediationAction);
            this.panel1.Controls.Add(this.comboBoxRemediationAction);
            this.panel1.Controls.Add(this.checkBoxMonitoringEnabled);
            this.panel1.Location = new System.Drawing.Point(2, 50);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(2, 237);
            this.panel1.TabIndex = 38;
            // 
            // pictureBoxDelegateServerHelp
            // 
            this.pictureBoxDelegateServerHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxDelegateServerHelp.Location = new System.Drawing.Point(379, 178);
            this.pictureBoxDelegateServerHelp.Name = "pictureBoxDelegateServerHelp";
            this.pictureBoxDelegateServerHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDelegateServerHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDelegateServerHelp.TabIndex = 44;
            this.pictureBoxDelegateServerHelp.TabStop = false;
            this.pictureBoxDelegateServerHelp.Visible = false;
            // 
            // buttonSendTestEmail
            // 
            this.buttonSendTestEmail.Enabled = false;
            this.buttonSendTestEmail.Location = new System.Drawing.Point(129, 111);
            this.buttonSendTestEmail.Name = "buttonSendTestEmail";
            this.buttonSendTestEmail.Size = new System.Drawing.Size(119, 23);
            this.buttonSendTestEmail.TabIndex = 43;
            this.buttonSendTestEmail.Text = "Send Test Email";
            this.buttonSendTestEmail.UseVisualStyleBackColor = true;
            this.buttonSendTestEmail.Click += new System.EventHandler(this.buttonSendTestEmail_Click);
            // 
            // buttonCustomizeEmail
            // 
            this.buttonCustomizeEmail.Enabled = false;
            this.buttonCustomizeEmail.Location = new System.Drawing.Point(3, 111);
            this.buttonCustomizeEmail.Name = "buttonCustomizeEmail";
            this.buttonCustomizeEmail.Size = new System.Drawing.Size(120, 23);
            this.buttonCustomizeEmail.TabIndex = 42;
            this.buttonCustomizeEmail.Text = "Customize Email";
            this.buttonCustomizeEmail.UseVisualStyleBackColor = true;
            this.buttonCustomizeEmail.Click += new System.EventHandler(this.buttonCustomizeEmail_Click);
            // 
            // checkBoxNotifyAccountUser
            // 
            this.checkBoxNotifyAccountUser.AutoSize = true;
            this.checkBoxNotifyAccountUser.Location = new System.Drawing.Point(3, 88);
            this.checkBoxNotifyAccountUser.Name = "checkBoxNotifyAccountUser";
            this.checkBoxNotifyAccountUser.Size = new System.Drawing.Size(339, 17);
            this.checkBoxNotifyAccountUser.TabIndex = 41;
            this.checkBoxNotifyAccountUser.Text = "Notify affected users by email when their password is compromised";
            this.checkBoxNotifyAccountUser.UseVisualStyleBackColor = true;
            this.checkBoxNotifyAccountUser.CheckedChanged += new System.EventHandler(this.CheckBoxNotifyAccountUser_CheckedChanged);
            // 
            // numericUpDownHoursDelay
            // 
            this.numericUpDownHoursDelay.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHoursDelay.Location = new System.Drawing.Point(398, 62);
            this.numericUpDownHoursDelay.Maximum = new decimal(new int[] {
            168,
            0,
            0,
            0});
            this.numericUpDownHoursDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHoursDelay.Name = "numericUpDownHoursDelay";
            this.numericUpDownHoursDelay.Size = new System.Drawing.Size(68, 20);
            this.numericUpDownHoursDelay.TabIndex = 40;
            this.numericUpDownHoursDelay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHoursDelay.ValueChanged += new System.EventHandler(this.numericUpDownHoursDelay_ValueChanged);
            // 
            // labelHoursDelay
            // 
            this.labelHoursDelay.AutoSize = true;
            this.labelHoursDelay.Location = new System.Drawing.Point(395, 45);
            this.labelHoursDelay.Name = "labelHoursDelay";
            this.labelHoursDelay.Size = new System.Drawing.Size(65, 13);
            this.labelHoursDelay.TabIndex = 39;
            this.labelHoursDelay.Text = "Hours Delay";
            // 
            // labelDelegateServer
            // 
            this.labelDelegateServer.AutoSize = true;
            this.labelDelegateServer.Location = new System.Drawing.Point(3, 159);
            this.labelDelegateServer.Name = "labelDelegateServer";
            this.labelDelegateServer.Size = new System.Drawing.Size(84, 13);
            this.labelDelegateServer.TabIndex = 38;
            this.labelDelegateServer.Text = "Delegate Server";
            this.labelDelegateServer.Visible = false;
            // 
            // comboBoxDelegateServer
            // 
            this.comboBoxDelegateServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDelegateServer.FormattingEnabled = true;
            this.comboBoxDelegateServer.Location = new System.Drawing.Point(3, 175);
            this.comboBoxDelegateServer.Name = "comboBoxDelegateServer";
            this.comboBoxDelegateServer.Size = new System.Drawing.Size(370, 21);
            this.comboBoxDelegateServer.TabIndex = 37;
            this.comboBoxDelegateServer.Visible = false;
            this.comboBoxDelegateServer.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDelegateServer_SelectedIndexChanged);
            // 
            // labelRemediationAction
            // 
            this.labelRemediationAction.AutoSize = true;
            this.labelRemediationAction.Location = new System.Drawing.Point(3, 45);
            this.labelRemediationAction.Name = "labelRemediationAction";
            this.labelRemediationAction.Size = new System.Drawing.Size(81, 13);
            this.labelRemediationAction.TabIndex = 36;
            this.labelRemediationAction.Text = "Action To Take";
            // 
            // comboBoxRemediationAction
            // 
            this.comboBoxRemediationAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRemediationAction.FormattingEnabled = true;
            this.comboBoxRemediationAction.Items.AddRange(new object[] {
            "User Must Change Password on Next Login",
            "User Must Change Password on Next Login (Delayed)",
            "Disable Account",
            "Disable Account (Delayed)",
            "Notification Only"});
            this.comboBoxRemediationAction.Location = new System.Drawing.Point(3, 61);
            this.comboBoxRemediationAction.Name = "comboBoxRemediationAction";
            this.comboBoxRemediationAction.Size = new System.Drawing.Size(370, 21);
            this.comboBoxRemediationAction.TabIndex = 35;
            this.comboBoxRemediationAction.SelectedIndexChanged += new System.EventHandler(this.ComboBoxRemediationAction_SelectedIndexChanged);
            // 
            // checkBoxMonitoringEnabled
            // 
            this.checkBoxMonitoringEnabled.AutoSize = true;
            this.checkBoxMonitoringEnabled.Location = new System.Drawing.Point(3, 19);
            this.checkBoxMonitoringEnabled.Name = "checkBoxMonitoringEnabled";
            this.checkBoxMonitoringEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxMonitoringEnabled.TabIndex = 34;
            this.checkBoxMonitoringEnabled.Text = "Enabled";
            this.checkBoxMonitoringEnabled.UseVisualStyleBackColor = true;
            this.checkBoxMonitoringEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxMonitoringEnabled_CheckedChanged);
            // 
            // BaseMonitoringSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Location = new System.Drawing.Point(15, 15);
            this.Name = "BaseMonitoringSettings";
            this.Size = new System.Drawing.Size(715, 350);
            this.Load += new System.EventHandler(this.BaseMonitoringSettings_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDelegateServerHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHoursDelay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

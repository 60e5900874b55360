/*
 * A settings panel with a compliance checkbox, a delegate-server picker bound to a list of server
 * records, and a log-verbosity dropdown, each exposed as a property, with edits reported through
 * events. Any change to these controls raises SettingChanged. Verbosity changes also raise
 * LogVerbosityChanged first, and clicking the description link raises OpenWebHelp. Callers fill
 * the server list with SetKnownServers and push a stored verbosity with UpdateLogVerbositySilent,
 * which suppresses both events so loading a value does not look like an edit. Help tooltips are
 * registered in the constructor, initialized on Load and torn down on Disposed.
 */
namespace ZalroLia.Pages.ContentControls.Monitoring
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ZalroLia.Abstract;
    using ZalroLia.Concrete;
    using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
    using GarsaviaSharedCode.Models.Logging;
    using Properties;

    public class OtherSettings : UserControl
    {
        #region Constants

        private const string ToolTipTextEnsureNistCompliance = "If you are using Garsavia for Active Directory to meet NIST 800-63b compliance, check this box to automatically check for the required configuration and alert you if you are out of compliance.  Compliance status will appear on the Dashboard page. The following are the settings which Garsavia for Active Directory will change:\r\n• Enable reject common passwords\r\n• Enable use fuzzy password matching\r\n• Enable screen password changes\r\n• Enable screen password resets\r\n• Enable continuous monitoring, having an affirmative remediation action\r\n• Enable notify end user when their password is found to be compromised";
        private const string ToolTipTextDelegateServer = "The Delegate Server is the designated domain controller which will scan your organization's Active Directory for compromised passwords. This scan is performed once per user per day and is spaced out over the course of the day. While this is typically low performance impact, you may wish to designate a server which is typically under lighter load to be the Delegate.";
        private const string ToolTipTextLogVerbosity = "Changing this value will update the ZalroLia and Garsavia Service log verbosity on this server only.  It will not affect any other servers.\r\n\r\nNOTE: Increasing the log verbosity could significantly increase the storage requirements for Garsavia for Active Directory.  This should generally only be done for short time periods to assist with troubleshooting.";

        #endregion

        #region Fields

        private readonly ITooltipManager tooltipManager;
        private CheckBox checkBoxEnableNistCompliance;
        private PictureBox pictureBoxNistComplianceHelp;
        private PictureBox pictureBoxDelegateServerHelp;
        private Label labelDelegateServer;
        private ComboBox comboBoxDelegateServer;
        private LinkLabel labelOtherSettingsDescription;
        private ComboBox comboBoxLogVerbosity;
        private Label labelLogVerbosity;
        private PictureBox pictureBoxLogVerbosityHelp;
        /// <summary>
        /// True only while UpdateLogVerbositySilent is assigning the verbosity, so the combo box
        /// handler returns without raising events.
        /// </summary>
        private bool inSilentLogVerbosityUpdate;
        private IContainer components = null;

        #endregion

        #region Constructor

        public OtherSettings()
        {
            inSilentLogVerbosityUpdate = false;

            // Must run before the tooltip registrations and the ControlAbstraction wrap below,
            // since both use controls it creates.
            InitializeComponent();

            tooltipManager = new TooltipManager();
            tooltipManager.RegisterTooltip(pictureBoxNistComplianceHelp, "Ensure NIST 800-63b Compliance", ToolTipIcon.Info, ToolTipTextEnsureNistCompliance, true);
            tooltipManager.RegisterTooltip(pictureBoxDelegateServerHelp, "Delegate Server", ToolTipIcon.Info, ToolTipTextDelegateServer, true);
            tooltipManager.RegisterTooltip(pictureBoxLogVerbosityHelp, "ZalroLia and Service Log Verbosity", ToolTipIcon.Info, ToolTipTextLogVerbosity, true);

            EnsureNistCompliance = new ControlAbstraction<CheckBox>(checkBoxEnableNistCompliance);

            // Tooltip teardown is tied to the Disposed event, pairing with the Initialize call
            // made in the Load handler.
            Disposed += OtherSettings_Disposed;
        }

        #endregion

        #region Events

        public event EventHandler SettingChanged;

        public event EventHandler LogVerbosityChanged;

        public event EventHandler OpenWebHelp;

        #endregion

        #region Properties

        public IControl EnsureNistCompliance { get; }

        public bool EnsureNistComplianceChecked
        {
            get => checkBoxEnableNistCompliance.Checked;
            set => checkBoxEnableNistCompliance.Checked = value;
        }

        public string DelegateServer
        {
            // Returns the bound MachineId of the selected server as text, or an empty string when
            // nothing is selected or no list has been bound yet.
            get => comboBoxDelegateServer.SelectedValue?.ToString() ?? string.Empty;
            set => comboBoxDelegateServer.SelectedValue = value;
        }

        public LogVerbosity LogVerbosity
        {
            get
            {
                // SelectedIndex is -1 before any selection, so Normal is the fallback.
                if (comboBoxLogVerbosity.SelectedIndex < 0)
                {
                    return LogVerbosity.Normal;
                }

                // The cast relies on the enum's numeric values matching the item order Minimal,
                // Normal, Diagnostic at indices 0, 1 and 2; reordering either side breaks the
                // mapping.
                return (LogVerbosity)comboBoxLogVerbosity.SelectedIndex;
            }

            // A value outside 0 to 2 makes the combo box throw ArgumentOutOfRangeException; the
            // assignment raises SelectedIndexChanged only when the index actually changes.
            set => comboBoxLogVerbosity.SelectedIndex = (int)value;
        }

        #endregion

        #region Methods

        public void UpdateLogVerbositySilent(LogVerbosity logVerbosity)
        {
            // The flag brackets the property set so the SelectedIndexChanged it triggers is
            // swallowed by the handler; the event fires synchronously, so resetting the flag right
            // afterwards is enough.
            inSilentLogVerbosityUpdate = true;
            LogVerbosity = logVerbosity;
            inSilentLogVerbosityUpdate = false;
        }

        public void SetKnownServers(IEnumerable<GarsaviaAdServer> servers)
        {
            comboBoxDelegateServer.DisplayMember = "ServerName";
            comboBoxDelegateServer.ValueMember = "MachineId";
            // Display and value members are set before DataSource so binding uses them at once;
            // the new list snapshots the servers, and binding can move the selection and so raise
            // SettingChanged.
            comboBoxDelegateServer.DataSource = new List<GarsaviaAdServer>(servers);
        }

        #endregion

        #region Handlers

        private void checkBoxEnableNistCompliance_CheckedChanged(object sender, EventArgs e)
        {
            // Fires for programmatic changes made through EnsureNistComplianceChecked as well as
            // for clicks.
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OtherSettings_Load(object sender, EventArgs e)
        {
            tooltipManager.Initialize(this);
        }

        private void OtherSettings_Disposed(object sender, EventArgs e)
        {
            tooltipManager.DeInitialize();
        }

        private void comboBoxDelegateServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void labelOtherSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the link as visited so it renders in the visited colour before help is
            // requested.
            labelOtherSettingsDescription.LinkVisited = true;
            OpenWebHelp?.Invoke(this, EventArgs.Empty);
        }

        private void comboBoxLogVerbosity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (inSilentLogVerbosityUpdate)
            {
                return;
            }

            // LogVerbosityChanged is raised before the general SettingChanged, so listeners for
            // the specific change run first.
            LogVerbosityChanged?.Invoke(this, EventArgs.Empty);
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Windows Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Base disposal runs whether or not disposing is true.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls; the description's LinkArea covers a character range of
        /// its Text, so editing that text means recomputing the range.
        /// </summary>
        private void InitializeComponent()
        {
            checkBoxEnableNistCompliance = new CheckBox();
            pictureBoxNistComplianceHelp = new PictureBox();
            pictureBoxDelegateServerHelp = new PictureBox();
            labelDelegateServer = new Label();
            comboBoxDelegateServer = new ComboBox();
            labelOtherSettingsDescription = new LinkLabel();
            comboBoxLogVerbosity = new ComboBox();
            labelLogVerbosity = new Label();
            pictureBoxLogVerbosityHelp = new PictureBox();

            ((ISupportInitialize)(pictureBoxNistComplianceHelp)).BeginInit();
            ((ISupportInitialize)(pictureBoxDelegateServerHelp)).BeginInit();
            ((ISupportInitialize)(pictureBoxLogVerbosityHelp)).BeginInit();
            SuspendLayout();
            // 
            // checkBoxEnableNistCompliance
            // 
            checkBoxEnableNistCompliance.AutoSize = true;
            checkBoxEnableNistCompliance.Location = new System.Drawing.Point(15, 50);
            checkBoxEnableNistCompliance.Name = "checkBoxEnableNistCompliance";
            checkBoxEnableNistCompliance.Size = new System.Drawing.Size(187, 17);
            checkBoxEnableNistCompliance.TabIndex = 0;
            checkBoxEnableNistCompliance.Text = "Ensure NIST 800-63b Compliance";
            checkBoxEnableNistCompliance.UseVisualStyleBackColor = true;
            checkBoxEnableNistCompliance.CheckedChanged += new EventHandler(checkBoxEnableNistCompliance_CheckedChanged);
            // 
            // pictureBoxNistComplianceHelp
            // 
            pictureBoxNistComplianceHelp.Image = Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxNistComplianceHelp.Location = new System.Drawing.Point(208, 50);
            pictureBoxNistComplianceHelp.Name = "pictureBoxNistComplianceHelp";
            pictureBoxNistComplianceHelp.Size = new System.Drawing.Size(16, 16);
            pictureBoxNistComplianceHelp.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxNistComplianceHelp.TabIndex = 31;
            pictureBoxNistComplianceHelp.TabStop = false;
            // 
            // pictureBoxDelegateServerHelp
            // 
            pictureBoxDelegateServerHelp.Image = Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxDelegateServerHelp.Location = new System.Drawing.Point(391, 103);
            pictureBoxDelegateServerHelp.Name = "pictureBoxDelegateServerHelp";
            pictureBoxDelegateServerHelp.Size = new System.Drawing.Size(16, 16);
            pictureBoxDelegateServerHelp.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxDelegateServerHelp.TabIndex = 36;
            pictureBoxDelegateServerHelp.TabStop = false;
            // 
            // labelDelegateServer
            // 
            labelDelegateServer.AutoSize = true;
            labelDelegateServer.Location = new System.Drawing.Point(15, 84);
            labelDelegateServer.Name = "labelDelegateServer";
            labelDelegateServer.Size = new System.Drawing.Size(84, 13);
            labelDelegateServer.TabIndex = 35;
            labelDelegateServer.Text = "Delegate Server";
            // 
            // comboBoxDelegateServer
            // 
            comboBoxDelegateServer.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDelegateServer.FormattingEnabled = true;
            comboBoxDelegateServer.Location = new System.Drawing.Point(15, 100);
            comboBoxDelegateServer.Name = "comboBoxDelegateServer";
            comboBoxDelegateServer.Size = new System.Drawing.Size(370, 21);
            comboBoxDelegateServer.TabIndex = 34;
            comboBoxDelegateServer.SelectedIndexChanged += new EventHandler(comboBoxDelegateServer_SelectedIndexChanged);
            // 
            // labelOtherSettingsDescription
            // 
            labelOtherSettingsDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelOtherSettingsDescription.LinkArea = new LinkArea(75, 9);
            labelOtherSettingsDescription.Location = new System.Drawing.Point(12, 10);
            labelOtherSettingsDescription.Name = "labelOtherSettingsDescription";
            labelOtherSettingsDescription.Size = new System.Drawing.Size(690, 29);
            labelOtherSettingsDescription.TabIndex = 37;
            labelOtherSettingsDescription.TabStop = true;
            labelOtherSettingsDescription.Text = "Choose to enforce NIST compliance or not, and select the Delegate server.  More Info\r\n";
            labelOtherSettingsDescription.UseCompatibleTextRendering = true;
            labelOtherSettingsDescription.LinkClicked += new LinkLabelLinkClickedEventHandler(labelOtherSettings_LinkClicked);
            // 
            // comboBoxLogVerbosity
            // 
            comboBoxLogVerbosity.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLogVerbosity.FormattingEnabled = true;
            comboBoxLogVerbosity.Items.AddRange(new object[] { "Minimal", "Normal", "Diagnostic" });
            comboBoxLogVerbosity.Location = new System.Drawing.Point(15, 156);
            comboBoxLogVerbosity.Name = "comboBoxLogVerbosity";
            comboBoxLogVerbosity.Size = new System.Drawing.Size(370, 21);
            comboBoxLogVerbosity.TabIndex = 38;
            comboBoxLogVerbosity.SelectedIndexChanged += new EventHandler(comboBoxLogVerbosity_SelectedIndexChanged);
            // 
            // labelLogVerbosity
            // 
            labelLogVerbosity.AutoSize = true;
            labelLogVerbosity.Location = new System.Drawing.Point(15, 140);
            labelLogVerbosity.Name = "labelLogVerbosity";
            labelLogVerbosity.Size = new System.Drawing.Size(207, 13);
            labelLogVerbosity.TabIndex = 39;
            labelLogVerbosity.Text = "ZalroLia and Service Log Verbosity";
            // 
            // pictureBoxLogVerbosityHelp
            // 
            pictureBoxLogVerbosityHelp.Image = Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxLogVerbosityHelp.Location = new System.Drawing.Point(391, 159);
            pictureBoxLogVerbosityHelp.Name = "pictureBoxLogVerbosityHelp";
            pictureBoxLogVerbosityHelp.Size = new System.Drawing.Size(16, 16);
            pictureBoxLogVerbosityHelp.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxLogVerbosityHelp.TabIndex = 40;
            pictureBoxLogVerbosityHelp.TabStop = false;
            // 
            // OtherSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pictureBoxLogVerbosityHelp);
            Controls.Add(labelLogVerbosity);
            Controls.Add(comboBoxLogVerbosity);
            Controls.Add(labelOtherSettingsDescription);
            Controls.Add(pictureBoxDelegateServerHelp);
            Controls.Add(labelDelegateServer);
            Controls.Add(comboBoxDelegateServer);
            Controls.Add(pictureBoxNistComplianceHelp);
            Controls.Add(checkBoxEnableNistCompliance);
            Name = "OtherSettings";
            Size = new System.Drawing.Size(715, 350);
            Load += new EventHandler(OtherSettings_Load);
            ((ISupportInitialize)(pictureBoxNistComplianceHelp)).EndInit();
            ((ISupportInitialize)(pictureBoxDelegateServerHelp)).EndInit();
            ((ISupportInitialize)(pictureBoxLogVerbosityHelp)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

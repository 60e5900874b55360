/*
 * Provides a WinForms settings page for posting events to an NG SIEM endpoint, with URL and key
 * text boxes, an enabled checkbox and an overview link. Any edit to the three inputs funnels into
 * one SettingChanged event, leaving the listener to read SiemApiUrl, SiemApiKey and SiemEnabled.
 * Tooltips for the two help icons are registered in the constructor and initialized once, on the
 * first Load.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Concrete;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
    [ExcludeFromCodeCoverage]
    public class CrowdstrikeSettings : UserControl
    {
        private readonly ITooltipManager tooltipManager;
        public event EventHandler OpenWebHelp;

        /// <summary>
        /// Carries no detail of which input changed, and it also fires when the properties are set
        /// from code.
        /// </summary>
        public event EventHandler SettingChanged;

        private GroupBox groupBoxNgSiem;
        private LinkLabel labelOverview;
        private Label labelSiemApiKey;
        private TextBox textBoxSiemApiKey;
        private PictureBox pictureBoxHelpSiemApiKey;
        private Label labalSiemApiUrl;
        private TextBox textBoxSiemApiUrl;
        private PictureBox pictureBoxHelpSiemApiUrl;
        private CheckBox checkBoxSiemEnabled;
        private IContainer components = null;

        // Tool tip text
        private const string ToolTipTextSiemApiUrl =
            "When you configure a new HEC data connector in Crowdstrike NG SIEM, it will provide you with an API URL and Key.  The URL should be entered here.  " +
            "See the Garsavia for Active Directory Setup documentation for additional information.";
        private const string TooltipTextSiemApiKey =
            "When you configure a new HEC data connector in Crowdstrike NG SIEM, it will provide you with an API URL and Key.  The Key should be entered here.  " +
            "See the Garsavia for Active Directory Setup documentation for additional information.";

        public IControl TextBoxSiemApiUrl { get; }
        public IControl TextBoxSiemApiKey { get; }

        /// <summary>
        /// URL and key go through the IControl wrappers, whereas SiemEnabled reads the checkbox
        /// directly.
        /// </summary>
        public string SiemApiUrl { get => TextBoxSiemApiUrl.Text; set => TextBoxSiemApiUrl.Text = value; }
        public string SiemApiKey { get => TextBoxSiemApiKey.Text; set => TextBoxSiemApiKey.Text = value; }
        public bool SiemEnabled { get => checkBoxSiemEnabled.Checked; set => checkBoxSiemEnabled.Checked = value; }

        public CrowdstrikeSettings()
        {
            InitializeComponent();

            Load += OnLoad;

            tooltipManager = new TooltipManager();

            // All handlers are attached after InitializeComponent, because the fields are null
            // until it runs.
            labelOverview.LinkClicked += MoreInfoLink_LinkClicked;
            textBoxSiemApiUrl.TextChanged += SiemValueChanged;
            textBoxSiemApiKey.TextChanged += SiemValueChanged;
            checkBoxSiemEnabled.CheckedChanged += SiemValueChanged;

            TextBoxSiemApiUrl = new ControlAbstraction<TextBox>(textBoxSiemApiUrl);
            TextBoxSiemApiKey = new ControlAbstraction<TextBox>(textBoxSiemApiKey);

            tooltipManager.RegisterTooltip(pictureBoxHelpSiemApiUrl, "NG SIEM API URL", ToolTipIcon.Info, ToolTipTextSiemApiUrl, true);
            tooltipManager.RegisterTooltip(pictureBoxHelpSiemApiKey, "NG SIEM API Key", ToolTipIcon.Info, TooltipTextSiemApiKey, true);
        }

        private void SiemValueChanged(object sender, EventArgs e)
        {
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Unhooks itself first, so a later Load will not initialize the tooltips a second
            // time.
            Load -= OnLoad;
            tooltipManager.Initialize(this);
        }

        private void MoreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            labelOverview.LinkVisited = true;
            OpenWebHelp?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nests all inputs and the overview link inside the group box. The link area is fixed at
        /// nine characters from index 103 of the overview text, so editing that text changes which
        /// characters are clickable.
        /// </summary>
        private void InitializeComponent()
        {
            groupBoxNgSiem = new GroupBox();
            labelSiemApiKey = new Label();
            textBoxSiemApiKey = new TextBox();
            pictureBoxHelpSiemApiKey = new PictureBox();
            labalSiemApiUrl = new Label();
            textBoxSiemApiUrl = new TextBox();
            pictureBoxHelpSiemApiUrl = new PictureBox();
            labelOverview = new LinkLabel();
            checkBoxSiemEnabled = new CheckBox();
            groupBoxNgSiem.SuspendLayout();
            ((ISupportInitialize)pictureBoxHelpSiemApiKey).BeginInit();
            ((ISupportInitialize)pictureBoxHelpSiemApiUrl).BeginInit();
            SuspendLayout();
            // 
            // groupBoxNgSiem
            // 
            groupBoxNgSiem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBoxNgSiem.Controls.Add(checkBoxSiemEnabled);
            groupBoxNgSiem.Controls.Add(labelSiemApiKey);
            groupBoxNgSiem.Controls.Add(textBoxSiemApiKey);
            groupBoxNgSiem.Controls.Add(pictureBoxHelpSiemApiKey);
            groupBoxNgSiem.Controls.Add(labalSiemApiUrl);
            groupBoxNgSiem.Controls.Add(textBoxSiemApiUrl);
            groupBoxNgSiem.Controls.Add(pictureBoxHelpSiemApiUrl);
            groupBoxNgSiem.Controls.Add(labelOverview);
            groupBoxNgSiem.Location = new Point(3, 3);
            groupBoxNgSiem.Name = "groupBoxNgSiem";
            groupBoxNgSiem.Size = new Size(706, 222);
            groupBoxNgSiem.TabIndex = 0;
            groupBoxNgSiem.TabStop = false;
            groupBoxNgSiem.Text = "NG SIEM";
            // 
            // labelSiemApiKey
            // 
            labelSiemApiKey.AutoSize = true;
            labelSiemApiKey.Location = new Point(12, 128);
            labelSiemApiKey.Name = "labelSiemApiKey";
            labelSiemApiKey.Size = new Size(45, 13);
            labelSiemApiKey.TabIndex = 50;
            labelSiemApiKey.Text = "API Key";
            // 
            // textBoxSiemApiKey
            // 
            textBoxSiemApiKey.Location = new Point(15, 143);
            textBoxSiemApiKey.Name = "textBoxSiemApiKey";
            textBoxSiemApiKey.Size = new Size(293, 20);
            textBoxSiemApiKey.TabIndex = 49;
            // 
            // pictureBoxHelpSiemApiKey
            // 
            pictureBoxHelpSiemApiKey.Image = Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxHelpSiemApiKey.Location = new Point(314, 145);
            pictureBoxHelpSiemApiKey.Name = "pictureBoxHelpSiemApiKey";
            pictureBoxHelpSiemApiKey.Size = new Size(16, 16);
            pictureBoxHelpSiemApiKey.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxHelpSiemApiKey.TabIndex = 48;
            pictureBoxHelpSiemApiKey.TabStop = false;
            // 
            // labalSiemApiUrl
            // 
            labalSiemApiUrl.AutoSize = true;
            labalSiemApiUrl.Location = new Point(12, 74);
            labalSiemApiUrl.Name = "labalSiemApiUrl";
            labalSiemApiUrl.Size = new Size(49, 13);
            labalSiemApiUrl.TabIndex = 47;
            labalSiemApiUrl.Text = "API URL";
            // 
            // textBoxSiemApiUrl
            // 
            textBoxSiemApiUrl.Location = new Point(15, 89);
            textBoxSiemApiUrl.Name = "textBoxSiemApiUrl";
            textBoxSiemApiUrl.Size = new Size(293, 20);
            textBoxSiemApiUrl.TabIndex = 46;
            // 
            // pictureBoxHelpSiemApiUrl
            // 
            pictureBoxHelpSiemApiUrl.Image = Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxHelpSiemApiUrl.Location = new Point(314, 91);
            pictureBoxHelpSiemApiUrl.Name = "pictureBoxHelpSiemApiUrl";
            pictureBoxHelpSiemApiUrl.Size = new Size(16, 16);
            pictureBoxHelpSiemApiUrl.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxHelpSiemApiUrl.TabIndex = 45;
            pictureBoxHelpSiemApiUrl.TabStop = false;
            // 
            // labelOverview
            // 
            labelOverview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelOverview.LinkArea = new LinkArea(103, 9);
            labelOverview.Location = new Point(15, 26);
            labelOverview.Name = "labelOverview";
            labelOverview.Size = new Size(672, 38);
            labelOverview.TabIndex = 41;
            labelOverview.TabStop = true;
            labelOverview.Text = "You can configure Garsavia for Active Directory to post critical events directly to Crowdstrike NG-SIEM. More Info";
            labelOverview.UseCompatibleTextRendering = true;
            // 
            // checkBoxSiemEnabled
            // 
            checkBoxSiemEnabled.AutoSize = true;
            checkBoxSiemEnabled.Location = new Point(15, 183);
            checkBoxSiemEnabled.Name = "checkBoxSiemEnabled";
            checkBoxSiemEnabled.Size = new Size(65, 17);
            checkBoxSiemEnabled.TabIndex = 51;
            checkBoxSiemEnabled.Text = "Enabled";
            checkBoxSiemEnabled.UseVisualStyleBackColor = true;
            // 
            // CrowdstrikeSettings
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBoxNgSiem);
            Name = "CrowdstrikeSettings";
            Size = new Size(712, 368);
            groupBoxNgSiem.ResumeLayout(false);
            groupBoxNgSiem.PerformLayout();
            ((ISupportInitialize)pictureBoxHelpSiemApiKey).EndInit();
            ((ISupportInitialize)pictureBoxHelpSiemApiUrl).EndInit();
            ResumeLayout(false);
        }
    }
}

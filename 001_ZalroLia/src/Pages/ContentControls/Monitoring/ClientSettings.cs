/*
 * Presents the client-side credential provider options as a WinForms user control: a checkbox to
 * disable the provider, a text box for an alternate provider GUID and a multiline whitelist of
 * GUIDs. Each input's change handler re-raises a parameterless event, so a listener must read the
 * new values back through the typed properties or the IControl wrappers. Help tooltips are
 * registered in the constructor but only initialized once the control's Load event fires. Clicking
 * the overview link raises OpenWebHelp.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Concrete;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
    [ExcludeFromCodeCoverage]
    public class ClientSettings : UserControl
    {
        private readonly ITooltipManager tooltipManager;
        /// <summary>
        /// These are raised with this control as sender and empty args. Setting the matching
        /// property from code raises them too, because the underlying CheckBox and TextBox change
        /// events fire on programmatic changes.
        /// </summary>
        public event EventHandler DisableGarsaviaPasswordCredProviderCheckedChanged;
        public event EventHandler AlternateCredentialProviderGuidChanged;
        public event EventHandler WhitelistedCredentialProviderGuidsChanged;

        private PictureBox pictureBoxDisableGarsaviaProviderHelp;
        private CheckBox checkBoxDisableGarsaviaProvider;
        private LinkLabel labelOverview;
        private PictureBox pictureBoxHelpAlternateCredentialProviderGuid;
        private TextBox textBoxAlternateCredentialProviderGuid;
        private Label labelAlternateCredentialProviderGuid;
        private Label labelValidating;
        private Label labelWhitelist;
        private TextBox textBoxWhitelist;
        private PictureBox pictureBoxHelpWhitelist;
        private IContainer components = null;

        // Tool tip text
        private const string ToolTipTextDisableGarsaviaPasswordCredProvider =
            "If the Garsavia for Active Directory Client is causing problems on user Windows workstations, you can disable it here. " +
            "Note that this will not uninstall it from the workstation.";
        private const string ToolTipTextAlternateCredProviderGuid =
            "By default, the Garsavia Client wraps the Windows default password credential provider.  If you use a different credential provider (e.g. an MFA provider such as DUO), " +
            "enter the GUID for this provider here.  Note that it may be necessary to whitelist the Garsavia credential provider's GUID in the 3rd party product you are using for this to work properly.  See the " +
            "Garsavia for Active Directory Client Setup documentation for additional information.";
        private const string TooltipTextWhitelist =
            "In order to reduce confusion for end users, the Garsavia for Active Directory Client will disable all other credential providers while it is activated. If you require other providers " +
            "to be selectable at logon or password change, add their GUIDs into this list.  See the Garsavia for Active Directory Client Setup documentation for additional information.";

        public ClientSettings()
        {
            InitializeComponent();
            // Registration must come after InitializeComponent, since the help picture boxes are
            // only created there.
            tooltipManager = new TooltipManager();
            tooltipManager.RegisterTooltip(pictureBoxDisableGarsaviaProviderHelp, "Disable Garsavia Password Credential Provider", ToolTipIcon.Info, ToolTipTextDisableGarsaviaPasswordCredProvider, true);
            tooltipManager.RegisterTooltip(pictureBoxHelpAlternateCredentialProviderGuid, "Alternate Credential Provider GUID", ToolTipIcon.Info, ToolTipTextAlternateCredProviderGuid, true);
            tooltipManager.RegisterTooltip(pictureBoxHelpWhitelist, "Credential Provider Whitelist GUIDs", ToolTipIcon.Info, TooltipTextWhitelist, true);

            // The wrappers capture the control instances, so they also have to be built after
            // InitializeComponent has assigned the fields.
            DisableGarsaviaPasswordCredProvider = new ControlAbstraction<CheckBox>(checkBoxDisableGarsaviaProvider);
            TextBoxAlternateCredentialProviderGuid = new ControlAbstraction<TextBox>(textBoxAlternateCredentialProviderGuid);
            TextBoxWhitelistedCredentialProviderGuids = new ControlAbstraction<TextBox>(textBoxWhitelist);
            LabelValidating = new ControlAbstraction<Label>(labelValidating);

            // Tooltip initialization waits until Load. Unlike the NG SIEM page, this handler is
            // never unhooked.
            Load += ClientSettings_Load;
            checkBoxDisableGarsaviaProvider.CheckedChanged += checkBoxDisableGarsaviaProvider_CheckedChanged;
        }

        /// <summary>
        /// Wraps the "Validating..." label, which starts hidden, so callers can toggle it through
        /// IControl.
        /// </summary>
        public IControl LabelValidating { get; }

        public bool DisableGarsaviaPasswordCredProviderChecked { get => checkBoxDisableGarsaviaProvider.Checked; set => checkBoxDisableGarsaviaProvider.Checked = value; }
        public string AlternateCredentialProviderGuidValue { get => textBoxAlternateCredentialProviderGuid.Text; set => textBoxAlternateCredentialProviderGuid.Text = value; }
        public string[] WhitelistedCredentialProviderGuidValues
        {
            // Trims each line and drops blank ones, so Lines [" a ", "", "b"] yields ["a", "b"]. A
            // null Lines gives an empty array instead of null.
            get => textBoxWhitelist.Lines?.Select(x => x.Trim()).Where(y => !string.IsNullOrWhiteSpace(y)).ToArray() ?? new string[] { };
            // Normalises the input the same way before writing, so a null value clears the box and
            // reading back returns the cleaned list rather than the raw input. Writing Lines
            // changes the text and can therefore raise WhitelistedCredentialProviderGuidsChanged.
            set => textBoxWhitelist.Lines = value?.Select(x => x.Trim()).Where(y => !string.IsNullOrWhiteSpace(y)).ToArray() ?? new string[] { };
        }


        public IControl DisableGarsaviaPasswordCredProvider { get; }
        public IControl TextBoxAlternateCredentialProviderGuid { get; }
        public IControl TextBoxWhitelistedCredentialProviderGuids { get; }

        public event EventHandler OpenWebHelp;


        private void ClientSettings_Load(object sender, EventArgs e)
        {
            tooltipManager.Initialize(this);
        }

        private void checkBoxDisableGarsaviaProvider_CheckedChanged(object sender, EventArgs e)
        {
            DisableGarsaviaPasswordCredProviderCheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        private void MoreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the link visited before notifying, so it shows the visited colour whatever the
            // handler does.
            labelOverview.LinkVisited = true;
            OpenWebHelp?.Invoke(this, EventArgs.Empty);
        }

        private void textBoxAlternateCredentialProviderGuid_TextChanged(object sender, EventArgs e)
        {
            AlternateCredentialProviderGuidChanged?.Invoke(this, EventArgs.Empty);
        }

        private void textBoxWhitelist_TextChanged(object sender, EventArgs e)
        {
            WhitelistedCredentialProviderGuidsChanged?.Invoke(this, EventArgs.Empty);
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
        /// Builds and lays out the child controls. The overview text comes from the resource file,
        /// and its clickable part is fixed at nine characters from index 400, so changing that text
        /// means checking the LinkArea. The text box change handlers are wired here, while the
        /// checkbox handler is wired in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClientSettings));
            pictureBoxDisableGarsaviaProviderHelp = new PictureBox();
            checkBoxDisableGarsaviaProvider = new CheckBox();
            labelOverview = new LinkLabel();
            pictureBoxHelpAlternateCredentialProviderGuid = new PictureBox();
            textBoxAlternateCredentialProviderGuid = new TextBox();
            labelAlternateCredentialProviderGuid = new Label();
            labelValidating = new Label();
            labelWhitelist = new Label();
            textBoxWhitelist = new TextBox();
            pictureBoxHelpWhitelist = new PictureBox();
            ((ISupportInitialize)pictureBoxDisableGarsaviaProviderHelp).BeginInit();
            ((ISupportInitialize)pictureBoxHelpAlternateCredentialProviderGuid).BeginInit();
            ((ISupportInitialize)pictureBoxHelpWhitelist).BeginInit();
            SuspendLayout();
            // 
            // pictureBoxDisableGarsaviaProviderHelp
            // 
            pictureBoxDisableGarsaviaProviderHelp.Image = Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxDisableGarsaviaProviderHelp.Location = new Point(258, 73);
            pictureBoxDisableGarsaviaProviderHelp.Name = "pictureBoxDisableGarsaviaProviderHelp";
            pictureBoxDisableGarsaviaProviderHelp.Size = new Size(16, 16);
            pictureBoxDisableGarsaviaProviderHelp.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxDisableGarsaviaProviderHelp.TabIndex = 39;
            pictureBoxDisableGarsaviaProviderHelp.TabStop = false;
            // 
            // checkBoxDisableGarsaviaProvider
            // 
            checkBoxDisableGarsaviaProvider.AutoSize = true;
            checkBoxDisableGarsaviaProvider.Location = new Point(15, 73);
            checkBoxDisableGarsaviaProvider.Name = "checkBoxDisableGarsaviaProvider";
            checkBoxDisableGarsaviaProvider.Size = new Size(237, 17);
            checkBoxDisableGarsaviaProvider.TabIndex = 38;
            checkBoxDisableGarsaviaProvider.Text = "Disable Garsavia Password Credential Provider";
            checkBoxDisableGarsaviaProvider.UseVisualStyleBackColor = true;
            // 
            // labelOverview
            // 
            labelOverview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelOverview.LinkArea = new LinkArea(400, 9);
            labelOverview.LinkClicked += MoreInfoLink_LinkClicked;
            labelOverview.Location = new Point(15, 15);
            labelOverview.Name = "labelOverview";
            labelOverview.Size = new Size(680, 55);
            labelOverview.TabIndex = 40;
            labelOverview.TabStop = true;
            labelOverview.Text = resources.GetString("labelOverview.Text");
            labelOverview.UseCompatibleTextRendering = true;
            // 
            // pictureBoxHelpAlternateCredentialProviderGuid
            // 
            pictureBoxHelpAlternateCredentialProviderGuid.Image = Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxHelpAlternateCredentialProviderGuid.Location = new Point(314, 128);
            pictureBoxHelpAlternateCredentialProviderGuid.Name = "pictureBoxHelpAlternateCredentialProviderGuid";
            pictureBoxHelpAlternateCredentialProviderGuid.Size = new Size(16, 16);
            pictureBoxHelpAlternateCredentialProviderGuid.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxHelpAlternateCredentialProviderGuid.TabIndex = 42;
            pictureBoxHelpAlternateCredentialProviderGuid.TabStop = false;
            // 
            // textBoxAlternateCredentialProviderGuid
            // 
            textBoxAlternateCredentialProviderGuid.Location = new Point(15, 126);
            textBoxAlternateCredentialProviderGuid.Name = "textBoxAlternateCredentialProviderGuid";
            textBoxAlternateCredentialProviderGuid.Size = new Size(293, 20);
            textBoxAlternateCredentialProviderGuid.TabIndex = 43;
            textBoxAlternateCredentialProviderGuid.TextChanged += textBoxAlternateCredentialProviderGuid_TextChanged;
            // 
            // labelAlternateCredentialProviderGuid
            // 
            labelAlternateCredentialProviderGuid.AutoSize = true;
            labelAlternateCredentialProviderGuid.Location = new Point(12, 111);
            labelAlternateCredentialProviderGuid.Name = "labelAlternateCredentialProviderGuid";
            labelAlternateCredentialProviderGuid.Size = new Size(171, 13);
            labelAlternateCredentialProviderGuid.TabIndex = 44;
            labelAlternateCredentialProviderGuid.Text = "Alternate Credential Provider GUID";
            // 
            // labelValidating
            // 
            labelValidating.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelValidating.AutoSize = true;
            labelValidating.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelValidating.Location = new Point(11, 318);
            labelValidating.Name = "labelValidating";
            labelValidating.Size = new Size(88, 19);
            labelValidating.TabIndex = 45;
            labelValidating.Text = "Validating...";
            labelValidating.Visible = false;
            // 
            // labelWhitelist
            // 
            labelWhitelist.AutoSize = true;
            labelWhitelist.Location = new Point(12, 154);
            labelWhitelist.Name = "labelWhitelist";
            labelWhitelist.Size = new Size(174, 13);
            labelWhitelist.TabIndex = 48;
            labelWhitelist.Text = "Credential Provider Whitelist GUIDs";
            // 
            // textBoxWhitelist
            // 
            textBoxWhitelist.Location = new Point(15, 169);
            textBoxWhitelist.Multiline = true;
            textBoxWhitelist.Name = "textBoxWhitelist";
            textBoxWhitelist.ScrollBars = ScrollBars.Vertical;
            textBoxWhitelist.Size = new Size(293, 124);
            textBoxWhitelist.TabIndex = 47;
            textBoxWhitelist.TextChanged += textBoxWhitelist_TextChanged;
            // 
            // pictureBoxHelpWhitelist
            // 
            pictureBoxHelpWhitelist.Image = Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            pictureBoxHelpWhitelist.Location = new Point(314, 169);
            pictureBoxHelpWhitelist.Name = "pictureBoxHelpWhitelist";
            pictureBoxHelpWhitelist.Size = new Size(16, 16);
            pictureBoxHelpWhitelist.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxHelpWhitelist.TabIndex = 46;
            pictureBoxHelpWhitelist.TabStop = false;
            // 
            // ClientSettings
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelWhitelist);
            Controls.Add(textBoxWhitelist);
            Controls.Add(pictureBoxHelpWhitelist);
            Controls.Add(labelValidating);
            Controls.Add(labelAlternateCredentialProviderGuid);
            Controls.Add(textBoxAlternateCredentialProviderGuid);
            Controls.Add(pictureBoxHelpAlternateCredentialProviderGuid);
            Controls.Add(labelOverview);
            Controls.Add(pictureBoxDisableGarsaviaProviderHelp);
            Controls.Add(checkBoxDisableGarsaviaProvider);
            Name = "ClientSettings";
            Size = new Size(715, 350);
            ((ISupportInitialize)pictureBoxDisableGarsaviaProviderHelp).EndInit();
            ((ISupportInitialize)pictureBoxHelpAlternateCredentialProviderGuid).EndInit();
            ((ISupportInitialize)pictureBoxHelpWhitelist).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

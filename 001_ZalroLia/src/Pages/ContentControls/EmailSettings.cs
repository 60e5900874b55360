/*
 * Lets the user choose between the Garsavia SMTP server and their own server, and converts between
 * the form's fields and GarsaviaApiEmailServerSettingsData, where null stands for the Garsavia
 * server in both directions. Each field edit and radio-button change raises
 * EmailServerSettingChanged. The Verify button sends the gathered settings through
 * VerifyEmailServerSettings, and the link raises OpenWebHelp, so subscribers do the real work. The
 * tooltip manager is created in the constructor, initialized on the first Load and deinitialized
 * when the control is disposed.
 */
using System;
using System.Net.Mail;
using System.Windows.Forms;

using ZalroLia.Abstract;
using ZalroLia.Concrete;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Pages.ContentControls
{
    public partial class EmailSettings : UserControl
    {
        /// <summary>
        /// Used both when resetting the fields and when stored data has a port of 0.
        /// </summary>
        private const int  DefaultSmtpPort             = 25;
        private const string passwordPlaceholderText   = "●●●●●●●●●●●●●●●●";

        private const string TooltipTextEnableTls = "If checked, the connection will use TLS when connecting to the server.  Otherwise, TLS is used if the target server supports the STARTTLS extension.";

        private readonly ITooltipManager tooltipManager;
        
        public EmailSettings()
        {
            InitializeComponent();

            textBoxPassword.AddPlaceholderText(passwordPlaceholderText);

            // Runs before any caller can subscribe, so the change events this raises reach no
            // handler. It checks the Garsavia radio button and puts "25" in the port box.
            ApplyEmailServerSettings(null); //default

            // Created after the reset above, which is fine because EnableDisableSmtpSettings does
            // not use it.
            this.tooltipManager = new TooltipManager();
            this.tooltipManager.RegisterTooltip(this.pictureBoxSecureConnectionHelp, "Secure Connection", ToolTipIcon.Info, EmailSettings.TooltipTextEnableTls, true);

            this.Disposed += EmailSettings_Disposed;
        }

        private void EmailSettings_Load(object sender, EventArgs e)
        {
            this.EnableDisableSmtpSettings();
            // Initialization is deferred to Load so the manager receives a control that has been
            // fully constructed.
            this.tooltipManager.Initialize(this);

            // Unsubscribing keeps any later Load event from running this setup a second time.
            this.Load -= EmailSettings_Load;
        }

        private void EmailSettings_Disposed(object sender, EventArgs e)
        {
            this.tooltipManager.DeInitialize();
        }

        public event EventHandler EmailServerSettingChanged;
        public event EventHandler<VerifyEmailServerEventArgs> VerifyEmailServerSettings;
        public event EventHandler OpenWebHelp;

        /// <summary>
        /// A null argument selects the Garsavia server and resets every field to its default. Each
        /// assignment below raises its field's change handler, so subscribers get
        /// EmailServerSettingChanged once per field.
        /// </summary>
        public void ApplyEmailServerSettings(GarsaviaApiEmailServerSettingsData data)
        {
            if (data == null)
            {
                radioButtonUseGarsaviaSmtpServer.Checked = true;
                textBoxHost.Text                       = string.Empty;
                maskedTextBoxPort.Text                 = EmailSettings.DefaultSmtpPort.ToString();
                textBoxSenderEmailAddress.Text         = string.Empty;
                textBoxUsername.Text                   = string.Empty;
                textBoxPassword.Text                   = string.Empty;
                checkBoxSecureConnectionEnabled.Checked = true;
            }
            else
            {
                radioButtonCustomSmtpServer.Checked    = true;
                textBoxHost.Text                       = data.SmtpHost ?? string.Empty;
                // Treats 0 as unset. For example, a stored 0 shows "25", while a stored 587 shows
                // "587".
                var smtpPort = data.SmtpPort == 0 ? EmailSettings.DefaultSmtpPort : data.SmtpPort;
                maskedTextBoxPort.Text                 = smtpPort.ToString();
                textBoxSenderEmailAddress.Text         = data.SenderEmailAddress ?? string.Empty;
                textBoxUsername.Text                   = data.Username ?? string.Empty;
                textBoxPassword.Text                   = data.Password ?? string.Empty;
                checkBoxSecureConnectionEnabled.Checked = data.Secure;
            }

            // The radio's CheckedChanged handler only runs when the checked state actually
            // changes. This call covers the case where the chosen radio button was already
            // checked.
            this.EnableDisableSmtpSettings();
        }

        public GarsaviaApiEmailServerSettingsData GatherEmailServerSettings()
        {
            // A null result means the Garsavia server, the same convention
            // ApplyEmailServerSettings accepts.
            if (radioButtonUseGarsaviaSmtpServer.Checked)
            {
                return null;
            }
            else
            {
                // If the box is empty or the parse fails, smtpPort stays 0.
                // ApplyEmailServerSettings turns that 0 back into 25.
                int.TryParse(maskedTextBoxPort.Text, out int smtpPort);

                return new GarsaviaApiEmailServerSettingsData()
                {
                    SmtpHost                = textBoxHost.Text,
                    SmtpPort                = smtpPort,
                    SenderEmailAddress      = textBoxSenderEmailAddress.Text,
                    Username                = textBoxUsername.Text,
                    Password                = textBoxPassword.Text,
                    Secure                  = checkBoxSecureConnectionEnabled.Checked
                };
            }
        }

        private void MoreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the link as visited so it is drawn in the visited colour.
            labelOverview.LinkVisited = true;
            this.OpenWebHelp?.Invoke(this, EventArgs.Empty);
        }

        private void EnableDisableSmtpSettings()
        {
            // Disabling the group box also disables its child fields and the Verify button, so
            // those can only be used while the custom server is selected.
            var enableSmtpServerSettings = radioButtonCustomSmtpServer.Checked;
            groupBoxSmtpServer.Enabled = enableSmtpServerSettings;
        }

        private void textBoxSmtpHost_TextChanged(object sender, EventArgs e)
        {
            // Fires on every keystroke and on programmatic assignments, including those made by
            // ApplyEmailServerSettings.
            this.EmailServerSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void maskedTextBoxSmtpPort_TextChanged(object sender, EventArgs e)
        {
            this.EmailServerSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void textBoxSenderEmailAddress_TextChanged(object sender, EventArgs e)
        {
            this.EmailServerSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void textBoxUsername_TextChanged(object sender, EventArgs e)
        {
            this.EmailServerSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            this.EmailServerSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void checkBoxSecureConnectionEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.EmailServerSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void buttonVerifySettings_Click(object sender, EventArgs e)
        {
            var eventArgs = new VerifyEmailServerEventArgs()
            {
                EmailServerData = this.GatherEmailServerSettings()
            };

            this.VerifyEmailServerSettings?.Invoke(this, eventArgs);
        }

        private void radioButtonSmtpServer_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler. A single switch unchecks one button and
            // checks the other, so this runs twice and raises EmailServerSettingChanged twice.
            this.EnableDisableSmtpSettings();

            this.EmailServerSettingChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
    /// <summary>
    /// When new passwords are screened: on a user's own change, and on a reset by an administrator.
    /// The reset option only applies while screening on change is on.
    /// </summary>
    public class PasswordChangeSettings : UserControl
    {
        private const string Info = "New passwords are screened against compromised passwords and the policy's rules.  More Info";

        private readonly LinkLabel labelPageInfo = new LinkLabel { Location = new Point(10, 12), Size = new Size(560, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly CheckBox checkBoxEnforceOnPasswordChange = new CheckBox { Text = "Screen passwords when users change them", AutoSize = true, Location = new Point(13, 66) };
        private readonly CheckBox checkBoxEnforceOnPasswordReset = new CheckBox { Text = "Also screen passwords set by an administrator (password reset)", AutoSize = true, Location = new Point(33, 92) };

        public PasswordChangeSettings()
        {
            labelPageInfo.Text = Info;
            labelPageInfo.LinkArea = new LinkArea(Info.Length - 9, 9);
            labelPageInfo.LinkClicked += (s, e) =>
            {
                labelPageInfo.LinkVisited = true;
                OpenWebHelp?.Invoke(this, EventArgs.Empty);
            };
            checkBoxEnforceOnPasswordChange.CheckedChanged += (s, e) =>
            {
                EnforceOnPasswordChangeChanged?.Invoke(this, EventArgs.Empty);
                SettingChanged?.Invoke(s, e);
            };
            checkBoxEnforceOnPasswordReset.CheckedChanged += (s, e) => SettingChanged?.Invoke(s, e);
            Controls.AddRange(new Control[] { labelPageInfo, checkBoxEnforceOnPasswordChange, checkBoxEnforceOnPasswordReset });
            Size = new Size(586, 343);
        }

        public event EventHandler SettingChanged;
        public event EventHandler EnforceOnPasswordChangeChanged;
        public event EventHandler OpenWebHelp;

        public bool EnforceOnPasswordChange
        {
            get => checkBoxEnforceOnPasswordChange.Checked;
            set => checkBoxEnforceOnPasswordChange.Checked = value;
        }

        public bool EnforceOnPasswordReset
        {
            get => checkBoxEnforceOnPasswordReset.Checked;
            set => checkBoxEnforceOnPasswordReset.Checked = value;
        }

        public void EnablePasswordChangeOptions()
        {
            checkBoxEnforceOnPasswordReset.Enabled = true;
        }

        public void DisablePasswordChangeOptions()
        {
            checkBoxEnforceOnPasswordReset.Enabled = false;
        }
    }
}

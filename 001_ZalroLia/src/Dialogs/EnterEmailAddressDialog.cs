using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Dialogs
{
	/// <summary>
	/// Asks for an email address; OK is enabled only while the validator accepts the text.
	/// </summary>
	public class EnterEmailAddressDialog : Form, IEnterEmailAddressDialog
	{
		private readonly TextBox textBoxAddress = new TextBox { Location = new Point(12, 32), Size = new Size(300, 20) };
		/// <summary>
		/// Starts disabled; ExecuteModal re-evaluates it once the real validator is known.
		/// </summary>
		private readonly Button buttonOk = new Button { Text = "Send", DialogResult = DialogResult.OK, Location = new Point(156, 64), Enabled = false };
		private readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 64) };
		/// <summary>
		/// Accepts anything until ExecuteModal supplies the real validator.
		/// </summary>
		private Func<string, bool> validator = x => true;

		public EnterEmailAddressDialog()
		{
			Text = "Send Test Email";
			ClientSize = new Size(324, 98);
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Controls.AddRange(new Control[] { new Label { Text = "Send a test email to this address:", Location = new Point(12, 12), AutoSize = true }, textBoxAddress, buttonOk, buttonCancel });
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			// The validator sees trimmed text, which is the same value that ExecuteModal returns.
			textBoxAddress.TextChanged += (s, e) => buttonOk.Enabled = validator(textBoxAddress.Text.Trim());
		}

		public bool ExecuteModal(IWin32Window parent, ref string value, Func<string, bool> validatorFunc)
		{
			validator = validatorFunc;
			textBoxAddress.Text = value ?? string.Empty;
			// Needed because assigning the same text again raises no TextChanged event.
			buttonOk.Enabled = validator(textBoxAddress.Text.Trim());
			// On cancel, value is left untouched.
			if (ShowDialog(parent) != DialogResult.OK)
			{
				return false;
			}

			value = textBoxAddress.Text.Trim();
			return true;
		}
	}
}

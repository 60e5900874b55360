using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ZalroLia.Dialogs
{
	/// <summary>
	/// Branding of a policy's alert email: company name, intro and footer text, and a logo, with a
	/// preview. The controller loads and saves it through the API.
	/// </summary>
	public class CustomizeEmailDialog : Form, ICustomizeEmailDialogView
	{
		private readonly ICustomizeEmailDialogController controller;
		private readonly TextBox textBoxCompanyName = new TextBox { Location = new Point(110, 12), Size = new Size(360, 20), MaxLength = 50 };
		private readonly TextBox textBoxIntroText = new TextBox { Location = new Point(110, 40), Size = new Size(360, 70), Multiline = true, ScrollBars = ScrollBars.Vertical };
		private readonly TextBox textBoxFooterText = new TextBox { Location = new Point(110, 118), Size = new Size(360, 70), Multiline = true, ScrollBars = ScrollBars.Vertical };
		private readonly PictureBox pictureBoxLogo = new PictureBox { Location = new Point(110, 196), Size = new Size(200, 60), BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.Zoom };
		private readonly Label labelImageRequirements = new Label { Location = new Point(110, 260), Size = new Size(360, 16) };
		private readonly Button buttonSelectLogo = new Button { Text = "Select Logo...", Location = new Point(320, 196), Size = new Size(100, 23) };
		private readonly Button buttonResetLogo = new Button { Text = "Remove Logo", Location = new Point(320, 224), Size = new Size(100, 23) };
		private readonly Button buttonPreview = new Button { Text = "Preview", Location = new Point(12, 292), Size = new Size(90, 23) };
		private readonly Button buttonUseDefaults = new Button { Text = "Use Defaults", Location = new Point(108, 292), Size = new Size(90, 23) };
		private readonly Button buttonSave = new Button { Text = "Save", Location = new Point(300, 292), Size = new Size(80, 23) };
		private readonly Button buttonCancel = new Button { Text = "Cancel", Location = new Point(390, 292), Size = new Size(80, 23), DialogResult = DialogResult.Cancel };

		public CustomizeEmailDialog(ICustomizeEmailDialogController controller)
		{
			this.controller = controller;
			Text = "Customize Email";
			ClientSize = new Size(484, 328);
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Controls.AddRange(new Control[]
			{
				new Label { Text = "Company Name", Location = new Point(12, 15), AutoSize = true }, textBoxCompanyName,
				new Label { Text = "Intro Text", Location = new Point(12, 43), AutoSize = true }, textBoxIntroText,
				new Label { Text = "Footer Text", Location = new Point(12, 121), AutoSize = true }, textBoxFooterText,
				new Label { Text = "Logo", Location = new Point(12, 199), AutoSize = true }, pictureBoxLogo, labelImageRequirements, buttonSelectLogo, buttonResetLogo,
				buttonPreview, buttonUseDefaults, buttonSave, buttonCancel
			});
			CancelButton = buttonCancel;
			TextBoxCompanyName = new ControlAbstraction<TextBox>(textBoxCompanyName);
			TextBoxIntroText = new ControlAbstraction<TextBox>(textBoxIntroText);
			TextBoxFooterText = new ControlAbstraction<TextBox>(textBoxFooterText);
			// Set after the three IControl wrappers are created, so they already exist when the
			// controller receives the view.
			controller.ViewContext = this;

			// Every keystroke in any of the three text boxes notifies the controller.
			textBoxCompanyName.TextChanged += (s, e) => controller.DataChanged();
			textBoxIntroText.TextChanged += (s, e) => controller.DataChanged();
			textBoxFooterText.TextChanged += (s, e) => controller.DataChanged();
			buttonSelectLogo.Click += (s, e) => controller.SelectLogo();
			buttonResetLogo.Click += (s, e) => controller.ResetLogo();
			buttonPreview.Click += (s, e) => controller.RenderPreview();
			// Close is passed without setting DialogResult, so ShowModal returns false after
			// defaults are used.
			buttonUseDefaults.Click += (s, e) => controller.UseDefaults(Close);
			// The success action comes from a background task.
			buttonSave.Click += (s, e) => controller.Save(() => InvokeAsync(() => { DialogResult = DialogResult.OK; }));
			Shown += (s, e) =>
			{
				// The requirements text is filled in before controller.Shown runs.
				labelImageRequirements.Text = controller.GetImageRequirementsText();
				controller.Shown();
			};
			// Unlike the scan forms, the controller is asked for every close reason; returning
			// true keeps the dialog open.
			FormClosing += (s, e) => e.Cancel = controller.NotifyFormClosing();
			FormClosed += (s, e) =>
			{
				// CleanUp runs before Dispose. After the first close the controller is disposed,
				// so a second ShowModal on this instance would use a disposed controller.
				controller.CleanUp();
				controller.Dispose();
			};
		}

		public IControl TextBoxCompanyName { get; }

		public IControl TextBoxIntroText { get; }

		public IControl TextBoxFooterText { get; }

		public bool ShowModal(IWin32Window parent, GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy, EmailCustomizationTarget target)
		{
			// Policy and Target are set before ShowDialog, so they are in place when Shown calls
			// controller.Shown.
			controller.Policy = policy;
			controller.Target = target;
			// Any target other than PasswordMonitoringEmail gets the credential monitoring title.
			Text = (target == EmailCustomizationTarget.PasswordMonitoringEmail ? "Customize Password Monitoring Email - " : "Customize Credential Monitoring Email - ") + policy.DisplayName;
			return ShowDialog(parent) == DialogResult.OK;
		}

		public string SelectLogoFile()
		{
			using (var dialog = new OpenFileDialog { Filter = "Images (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg", Title = "Select Logo" })
			{
				// A cancelled file dialog returns null.
				return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
			}
		}

		/// <summary>
		/// The image is read into memory so the file is not kept open; null clears the logo.
		/// </summary>
		public void SetPictureBoxLogo(string filename)
		{
			// The old image is disposed only after the new one is assigned, so the PictureBox
			// never shows a disposed image.
			var old = pictureBoxLogo.Image;
			// The MemoryStream is left open because GDI+ needs the source stream for as long as
			// the image lives.
			pictureBoxLogo.Image = string.IsNullOrWhiteSpace(filename) ? null : Image.FromStream(new MemoryStream(File.ReadAllBytes(filename)));
			old?.Dispose();
		}

		public void ShowPreview(string filename)
		{
			using (var preview = new Form { Text = "Email Preview", ClientSize = new Size(700, 600), StartPosition = FormStartPosition.CenterParent })
			{
				var browser = new WebBrowser { Dock = DockStyle.Fill };
				preview.Controls.Add(browser);
				// new Uri needs an absolute path; a relative filename throws UriFormatException.
				browser.Navigate(new Uri(filename));
				// Blocks until the preview is closed; the using block then disposes the form
				// together with the browser it holds.
				preview.ShowDialog(this);
			}
		}

		public void LockControls()
		{
			SetControlsEnabled(false);
		}

		public void UnlockControls()
		{
			SetControlsEnabled(true);
		}

		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}

		public void Invoke(Action action)
		{
			this.DoInvoke(action);
		}

		private void SetControlsEnabled(bool enabled)
		{
			foreach (Control control in Controls)
			{
				// Cancel stays enabled while the controls are locked, so the dialog can still be
				// closed during a save.
				if (control != buttonCancel)
				{
					control.Enabled = enabled;
				}
			}
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
	/// <summary>
	/// The wizard step that chooses NIST 800-63b settings or custom ones; one must be chosen to go on.
	/// </summary>
	public class OneClickNistOptionPage : UserControl, IOneClickNistOptionPageView, IWizardPageContent
	{
		private readonly IOneClickNistOptionPageController controller;
		private readonly RadioButton radioNist = new RadioButton { Location = new Point(20, 20), AutoSize = true, Text = "Configure Garsavia for Active Directory for NIST 800-63b compliance" };
		private readonly RadioButton radioCustom = new RadioButton { Location = new Point(20, 80), AutoSize = true, Text = "Customize Settings" };

		public OneClickNistOptionPage(IOneClickNistOptionPageController controller)
		{
			this.controller = controller;
			controller.ViewContext = this;
			Controls.Add(radioNist);
			Controls.Add(new Label { Location = new Point(38, 44), Size = new Size(640, 30), Text = "Rejects common and compromised passwords with fuzzy matching when passwords change; you add the words specific to your business next." });
			Controls.Add(radioCustom);
			Controls.Add(new Label { Location = new Point(38, 104), Size = new Size(640, 30), Text = "Choose the password change screening, monitoring and password policy settings yourself." });
			radioNist.CheckedChanged += (s, e) => controller.SettingChanged();
			radioCustom.CheckedChanged += (s, e) => controller.SettingChanged();
			Disposed += (s, e) => controller.Dispose();
		}

		public event EventHandler ValidationExecuted;
		public UserControl AsUserControl => this;
		public PageContentType ContentType => PageContentType.OneClickNist;
		public bool IsValid => OptionSelected;
		public bool CanGoBack => true;
		public bool HasUnsavedChanges => controller.IsDirty;
		public bool OptionSelected => radioNist.Checked || radioCustom.Checked;

		public bool ConfigureForNist
		{
			get => radioNist.Checked;
			set { radioNist.Checked = value; radioCustom.Checked = !value; }
		}

		public void Reset()
		{
			radioNist.Checked = false;
			radioCustom.Checked = false;
		}

		public void FireValidationExecuted() => ValidationExecuted?.Invoke(this, EventArgs.Empty);

		public void ConfigureForWizard(PageContentType contentType)
		{
		}

		public void LoadSettings(GarsaviaForAdCompositeSettings settings) => controller.LoadSettings(settings);

		/// <summary>
		/// Going back needs no choice; going on does.
		/// </summary>
		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			controller.SaveSettings(settings, direction);
			return direction == SetupWizardDirectionType.Back || IsValid;
		}

		public bool SaveChanges(bool wait = false)
		{
			controller.SaveSettings();
			return true;
		}

		public void RevertChanges() => controller.LoadSettings();

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);
	}
}

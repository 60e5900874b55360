using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
	/// <summary>
	/// The NIST flow's step for the business names and product names kept in the custom dictionary,
	/// one per line.
	/// </summary>
	public class BusinessSpecificWordsPage : UserControl, IBusinessSpecificWordsPageView, IWizardPageContent
	{
		private readonly IBusinessSpecificWordsPageController controller;
		private readonly TextBox textBoxEntries = new TextBox { Location = new Point(15, 35), Size = new Size(400, 280), Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };

		public BusinessSpecificWordsPage(IBusinessSpecificWordsPageController controller)
		{
			this.controller = controller;
			controller.ViewContext = this;
			Controls.Add(new Label { Location = new Point(12, 12), AutoSize = true, Text = "Words specific to your business (one per line):" });
			Controls.Add(textBoxEntries);
			textBoxEntries.TextChanged += (s, e) => controller.SettingChanged();
			Load += (s, e) => controller.PageLoaded();
			Disposed += (s, e) => controller.Dispose();
		}

		public event EventHandler ValidationExecuted;
		public UserControl AsUserControl => this;
		public PageContentType ContentType => PageContentType.SpecificBusinessWords;
		public bool IsValid => true;
		public bool CanGoBack => true;
		public bool HasUnsavedChanges => controller.IsDirty;

		public IEnumerable<string> BusinessSpecificWordsEntries
		{
			get => textBoxEntries.Lines.Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
			set => textBoxEntries.Lines = (value ?? new string[0]).ToArray();
		}

		public void FireValidationExecuted() => ValidationExecuted?.Invoke(this, EventArgs.Empty);

		public void ConfigureForWizard(PageContentType contentType)
		{
		}

		public void LoadSettings(GarsaviaForAdCompositeSettings settings) => controller.LoadSettings(settings);

		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			controller.SaveSettings(settings, direction);
			return true;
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

using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Pages
{
	/// <summary>
	/// The product key and the licence status and plan the API reports for it; a menu page and a
	/// wizard step.
	/// </summary>
	public class ProductSubscriptionPage : UserControl, IProductSubscriptionPageView, IWizardPageContent
	{
		private readonly IProductSubscriptionPageController controller;
		private readonly TextBox textBoxApiKey = new TextBox { Location = new Point(15, 60), Width = 420 };
		/// <summary>
		/// While enabled, this hands a tick to the controller every 1.5 seconds; the controller
		/// switches it through ValidationTimerEnabled.
		/// </summary>
		private readonly Timer validationTimer = new Timer { Interval = 1500 };
		private readonly FlowLayoutPanel panelDetails = new FlowLayoutPanel { Location = new Point(15, 160), Size = new Size(680, 200), FlowDirection = FlowDirection.TopDown };
		private readonly Button buttonSave = new Button { Text = "Save", Width = 90, Enabled = false };
		private readonly Button buttonRevert = new Button { Text = "Revert", Width = 90, Enabled = false };
		private readonly Button buttonSync = new Button { Text = "Sync Licenses", Width = 110 };
		private bool wizard;

		public ProductSubscriptionPage(IProductSubscriptionPageController controller)
		{
			this.controller = controller;
			// The IControl properties below are still null at this point, so the controller must
			// not read them while taking the view context.
			controller.ViewContext = this;

			Controls.Add(new Label { Location = new Point(12, 10), Size = new Size(680, 30), Text = "Enter the product key of your Garsavia account. It is checked with the Garsavia API." });
			Controls.Add(new Label { Location = new Point(15, 44), AutoSize = true, Text = "Product Key" });
			Controls.Add(textBoxApiKey);
			PanelLicenseStatus = Row(this, new Point(15, 95), "License Status:", out var status);
			LabelLicenseStatus = status;
			PanelLicenseStatusDetail = Row(this, new Point(15, 120), "", out var detail);
			LabelLicenseStatusDetail = detail;
			detail.AsControl.Width = 600;
			Controls.Add(panelDetails);
			PanelSubscriptionDetails = new ControlAbstraction<FlowLayoutPanel>(panelDetails);
			// The parent flows top-down, so the location is ignored and the rows stack in the
			// order they are added here.
			PanelSubscriptionPlanType = Row(panelDetails, Point.Empty, "Plan:", out var plan);
			LabelSubscriptionPlanType = plan;
			PanelSubscriptionLicensedUsers = Row(panelDetails, Point.Empty, "Licensed Users:", out var licensed);
			LabelSubscriptionLicensedUsers = licensed;
			PanelSubscriptionAvailableLicenses = Row(panelDetails, Point.Empty, "Available Licenses:", out var available);
			LabelSubscriptionAvailableLicenses = available;
			PanelSubscriptionFullCredMonitoring = Row(panelDetails, Point.Empty, "Full Credential Monitoring:", out var credMonitoring);
			LabelSubscriptionFullCredMonitoring = credMonitoring;
			PanelSubscriptionMutiPolicySupport = Row(panelDetails, Point.Empty, "Multiple Policies:", out var multiPolicy);
			LabelSubscriptionMutiPolicySupport = multiPolicy;
			PanelSubscriptionLastSyncDetails = Row(panelDetails, Point.Empty, "Last License Sync:", out var syncDate);
			LabelSubscriptionLastSyncLicenseDate = syncDate;
			// The last-sync row holds a second value label after the date, in the same row panel.
			LabelSubscriptionLastSyncLicenseDetails = new ControlAbstraction<Label>(new Label { AutoSize = true });
			PanelSubscriptionLastSyncDetails.AddControl(LabelSubscriptionLastSyncLicenseDetails.AsControl);

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
			// In a right-to-left flow the first control added sits rightmost, so Revert is
			// rightmost, then Save, with Sync on the left.
			buttons.Controls.AddRange(new Control[] { buttonRevert, buttonSave, buttonSync });
			Controls.Add(buttons);
			ButtonSave = new ControlAbstraction<Button>(buttonSave);
			ButtonRevert = new ControlAbstraction<Button>(buttonRevert);
			ButtonSyncLicenses = new ControlAbstraction<Button>(buttonSync);
			TextBoxApiKey = new ControlAbstraction<TextBox>(textBoxApiKey);

			textBoxApiKey.TextChanged += (s, e) => controller.ApiKeyTextChanged();
			validationTimer.Tick += (s, e) => controller.ApiKeyValidationTimerExpired();
			buttonSave.Click += (s, e) => controller.SaveSettings();
			buttonRevert.Click += (s, e) => controller.LoadSettings();
			buttonSync.Click += (s, e) => controller.RequestLicenseSync();
			// In the wizard the settings come through LoadSettings(settings).
			Load += (s, e) => { if (!wizard) { controller.LoadSettings(); } };
			// The page owns both the timer and the controller, so disposing the page ends both.
			Disposed += (s, e) => { validationTimer.Dispose(); controller.Dispose(); };
		}

		public UserControl AsUserControl => this;
		public IControl ButtonSave { get; }
		public IControl ButtonRevert { get; }
		public IControl ButtonSyncLicenses { get; }
		public IControl TextBoxApiKey { get; }
		public IControl PanelLicenseStatus { get; }
		public IControl LabelLicenseStatus { get; }
		public IControl PanelLicenseStatusDetail { get; }
		public IControl LabelLicenseStatusDetail { get; }
		public IControl PanelSubscriptionDetails { get; }
		public IControl PanelSubscriptionPlanType { get; }
		public IControl LabelSubscriptionPlanType { get; }
		public IControl PanelSubscriptionLicensedUsers { get; }
		public IControl LabelSubscriptionLicensedUsers { get; }
		public IControl PanelSubscriptionAvailableLicenses { get; }
		public IControl LabelSubscriptionAvailableLicenses { get; }
		public IControl PanelSubscriptionLastSyncDetails { get; }
		public IControl LabelSubscriptionLastSyncLicenseDate { get; }
		public IControl LabelSubscriptionLastSyncLicenseDetails { get; }
		public IControl PanelSubscriptionFullCredMonitoring { get; }
		public IControl LabelSubscriptionFullCredMonitoring { get; }
		public IControl PanelSubscriptionMutiPolicySupport { get; }
		public IControl LabelSubscriptionMutiPolicySupport { get; }

		public bool ValidationTimerEnabled
		{
			get => validationTimer.Enabled;
			// Stop comes first because setting Enabled to true on a running timer does not restart
			// it; this way each enable waits a full 1.5 seconds.
			set { validationTimer.Stop(); validationTimer.Enabled = value; }
		}

		public event EventHandler ValidationExecuted;
		public PageContentType ContentType => PageContentType.ProductSubscription;
		public bool IsValid => controller.IsValid;
		public bool CanGoBack => true;
		public bool HasUnsavedChanges => controller.IsDirty;

		public void FireValidationExecuted() => ValidationExecuted?.Invoke(this, EventArgs.Empty);

		public void ConfigureForWizard(PageContentType contentType)
		{
			wizard = true;
			controller.ConfigureForWizard();
		}

		public void LoadSettings(GarsaviaForAdCompositeSettings settings) => controller.LoadSettings(settings);

		/// <summary>
		/// Going back always works; going on needs a valid key, which is then stored.
		/// </summary>
		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			// The controller receives the settings in either direction; only the return value
			// depends on validity.
			controller.SaveSettings(settings, direction);
			return direction == SetupWizardDirectionType.Back || controller.IsValid;
		}

		public bool SaveChanges(bool wait = false)
		{
			controller.SaveSettings();
			// Reports success only when nothing is left unsaved after the save.
			return !controller.IsDirty;
		}

		public void RevertChanges() => controller.LoadSettings();

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);

		/// <summary>
		/// Builds one row: a caption 170 pixels wide and a bold value label. The row panel is
		/// returned and the value label comes out through value. The location matters only when the
		/// parent does not flow.
		/// </summary>
		private static IControl Row(Control parent, Point location, string caption, out IControl value)
		{
			var row = new FlowLayoutPanel { Location = location, Size = new Size(660, 24), Margin = new Padding(0) };
			row.Controls.Add(new Label { Text = caption, Width = 170 });
			var label = new Label { AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
			row.Controls.Add(label);
			parent.Controls.Add(row);
			value = new ControlAbstraction<Label>(label);
			return new ControlAbstraction<FlowLayoutPanel>(row);
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;

namespace ZalroLia.Pages
{
	/// <summary>
	/// The dashboard: licence, monitoring, NIST and compromise summaries, one section under the
	/// other. The controller fills and colours the controls; links raise Navigate with the page
	/// names the main form knows.
	/// </summary>
	public class DashboardPage : UserControl, IDashboardPageView, IDashboardPage
	{
		private readonly IDashboardPageController controller;
		/// <summary>
		/// A single top-down column with no wrapping, so the sections stack and the page scrolls
		/// once they outgrow its height.
		/// </summary>
		private readonly FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(12) };
		/// <summary>
		/// At 60000 ms the page reloads once a minute while the timer is enabled. It starts
		/// disabled and is switched through TimerRefreshEnabled.
		/// </summary>
		private readonly Timer timerRefresh = new Timer { Interval = 60000 };

		private readonly Panel panelLicenseStatus, panelMonitoringStatus, panelNistStatus, panelNistStatusBar, panelCompromisedPasswordsStatusBar, panelOutOfPolicyPasswordsStatusBar, panelCompromisedCredentials, panelCompromisedCredentialsStatusBar, panelInsufficientLicenseCount;
		private readonly Label labelLicenseStatus, labelLicenseStatusDetails, labelLicenseAvailableCount, labelCurrentSubscriptionPlanName, labelNotAllUsersProtected, labelMonitoringStatus, labelMonitoringStatusDetails, labelNistStatusHeader, labelCompromisedPasswordsStatusHeader, labelCompromisedPasswordsStatusBody, labelOutOfPolicyPasswordsStatusHeader, labelOutOfPolicyPasswordsStatusBody, labelCompromisedCredentialsStatusHeader, labelCompromisedCredentialsStatusBody;
		private readonly LinkLabel linkLabelEnterProductKey, linkLabelSeeMore, linkLabelClickToSetup, linkLabelDownloadNewVersion, linkLabelCompromisedPasswordsStatusSeeMore, linkLabelOutOfPolicyPasswordsStatusSeeMore, linkLabelCompromisedCredentialsStatusSeeMore, labelInsufficientLicenseMessageEnterprise, labelInsufficientLicenseMessageECommerce;
		private readonly RichTextBox richTextBoxNistStatusBody = new RichTextBox { ReadOnly = true, BorderStyle = BorderStyle.None, Width = 560, Height = 60 };

		public DashboardPage(IDashboardPageController controller)
		{
			this.controller = controller;
			// ViewContext is set before the controls exist. The first Reload runs only on
			// HandleCreated, after the constructor has built them all.
			controller.ViewContext = this;
			Controls.Add(flow);

			panelLicenseStatus = Section();
			labelLicenseStatus = AddLabel(panelLicenseStatus, true);
			labelLicenseStatusDetails = AddLabel(panelLicenseStatus);
			labelCurrentSubscriptionPlanName = AddLabel(panelLicenseStatus);
			labelLicenseAvailableCount = AddLabel(panelLicenseStatus);
			labelNotAllUsersProtected = AddLabel(panelLicenseStatus);
			// This section is nested inside the licence panel, so PanelInsufficientLicenseCount
			// shows or hides both sales links together.
			panelInsufficientLicenseCount = Section(panelLicenseStatus);
			labelInsufficientLicenseMessageEnterprise = Link(panelInsufficientLicenseCount, "Contact sales to add licenses.", (s, e) => controller.OpenContactSales());
			labelInsufficientLicenseMessageECommerce = Link(panelInsufficientLicenseCount, "Add licenses in the web console.", (s, e) => controller.OpenWebCustomerConsole());
			// These page-name strings are raised through Navigate, so they must match the names
			// the main form knows.
			linkLabelEnterProductKey = Link(panelLicenseStatus, "Enter Product Key", (s, e) => OnNavigate("License"));
			linkLabelDownloadNewVersion = Link(panelLicenseStatus, "Download New Version", (s, e) => controller.DownloadNewVersion());
			// Shown only when the update check finds a newer version.
			linkLabelDownloadNewVersion.Visible = false;

			panelMonitoringStatus = Section();
			labelMonitoringStatus = AddLabel(panelMonitoringStatus, true);
			labelMonitoringStatusDetails = AddLabel(panelMonitoringStatus);
			// LinkLabelSeeMoreTarget is read at click time, so the controller can change it after
			// construction.
			linkLabelSeeMore = Link(panelMonitoringStatus, "See More", (s, e) => OnNavigate(LinkLabelSeeMoreTarget));
			linkLabelClickToSetup = Link(panelMonitoringStatus, "Click to Set Up", (s, e) => OnNavigate("MonitoringPolicies"));

			panelNistStatus = Section();
			panelNistStatusBar = Bar(panelNistStatus);
			labelNistStatusHeader = AddLabel(panelNistStatus, true);
			panelNistStatus.Controls.Add(richTextBoxNistStatusBody);

			var panelCompromisedPasswords = Section();
			panelCompromisedPasswordsStatusBar = Bar(panelCompromisedPasswords);
			labelCompromisedPasswordsStatusHeader = AddLabel(panelCompromisedPasswords, true);
			labelCompromisedPasswordsStatusBody = AddLabel(panelCompromisedPasswords);
			// All three "See More" links open the same report.
			linkLabelCompromisedPasswordsStatusSeeMore = Link(panelCompromisedPasswords, "See More", (s, e) => OnNavigate("CompromisedUsersReport"));

			var panelOutOfPolicyPasswords = Section();
			panelOutOfPolicyPasswordsStatusBar = Bar(panelOutOfPolicyPasswords);
			labelOutOfPolicyPasswordsStatusHeader = AddLabel(panelOutOfPolicyPasswords, true);
			labelOutOfPolicyPasswordsStatusBody = AddLabel(panelOutOfPolicyPasswords);
			linkLabelOutOfPolicyPasswordsStatusSeeMore = Link(panelOutOfPolicyPasswords, "See More", (s, e) => OnNavigate("CompromisedUsersReport"));

			panelCompromisedCredentials = Section();
			panelCompromisedCredentialsStatusBar = Bar(panelCompromisedCredentials);
			labelCompromisedCredentialsStatusHeader = AddLabel(panelCompromisedCredentials, true);
			labelCompromisedCredentialsStatusBody = AddLabel(panelCompromisedCredentials);
			linkLabelCompromisedCredentialsStatusSeeMore = Link(panelCompromisedCredentials, "See More", (s, e) => OnNavigate("CompromisedUsersReport"));

			timerRefresh.Tick += (s, e) => controller.Reload();
			// The first reload and the update check wait until the page has a window handle.
			HandleCreated += (s, e) => { controller.Reload(); controller.CheckForUpdates(); };
			// The timer and the controller are disposed together with the page.
			Disposed += (s, e) => { timerRefresh.Dispose(); controller.Dispose(); };
		}

		public event EventHandler<DashboardNavigationEventArgs> Navigate;

		public UserControl AsUserControl => this;
		public string LinkLabelSeeMoreTarget { get; set; }
		public bool TimerRefreshEnabled { get { return timerRefresh.Enabled; } set { timerRefresh.Enabled = value; } }
		public bool AutoRefresh { get { return controller.AutoRefresh; } set { controller.AutoRefresh = value; } }

		/// <summary>
		/// Each read builds a new ControlAbstraction, so two reads of one property give different
		/// objects.
		/// </summary>
		public IControl LinkLabelEnterProductKey => Wrap(linkLabelEnterProductKey);
		public IControl LinkLabelSeeMore => Wrap(linkLabelSeeMore);
		public IControl LinkLabelClickToSetup => Wrap(linkLabelClickToSetup);
		public IControl PanelLicenseStatus => Wrap(panelLicenseStatus);
		public IControl PanelMonitoringStatus => Wrap(panelMonitoringStatus);
		public IControl LabelLicenseStatus => Wrap(labelLicenseStatus);
		public IControl LabelLicenseStatusDetails => Wrap(labelLicenseStatusDetails);
		public IControl LabelLicenseAvailableCount => Wrap(labelLicenseAvailableCount);
		public IControl LabelMonitoringStatus => Wrap(labelMonitoringStatus);
		public IControl LabelMonitoringStatusDetails => Wrap(labelMonitoringStatusDetails);
		public IControl LinkLabelDownloadNewVersion => Wrap(linkLabelDownloadNewVersion);
		public IControl PanelNistStatus => Wrap(panelNistStatus);
		public IControl PanelNistStatusBar => Wrap(panelNistStatusBar);
		public IControl LabelNistStatusHeader => Wrap(labelNistStatusHeader);
		public IControl RichTextBoxNistStatusBody => Wrap(richTextBoxNistStatusBody);
		public IControl PanelCompromisedPasswordsStatusBar => Wrap(panelCompromisedPasswordsStatusBar);
		public IControl LabelCompromisedPasswordsStatusHeader => Wrap(labelCompromisedPasswordsStatusHeader);
		public IControl LabelCompromisedPasswordsStatusBody => Wrap(labelCompromisedPasswordsStatusBody);
		public IControl LinkLabelCompromisedPasswordsStatusSeeMore => Wrap(linkLabelCompromisedPasswordsStatusSeeMore);
		public IControl PanelOutOfPolicyPasswordsStatusBar => Wrap(panelOutOfPolicyPasswordsStatusBar);
		public IControl LabelOutOfPolicyPasswordsStatusHeader => Wrap(labelOutOfPolicyPasswordsStatusHeader);
		public IControl LabelOutOfPolicyPasswordsStatusBody => Wrap(labelOutOfPolicyPasswordsStatusBody);
		public IControl LinkLabelOutOfPolicyPasswordsStatusSeeMore => Wrap(linkLabelOutOfPolicyPasswordsStatusSeeMore);
		public IControl PanelCompromisedCredentials => Wrap(panelCompromisedCredentials);
		public IControl PanelCompromisedCredentialsStatusBar => Wrap(panelCompromisedCredentialsStatusBar);
		public IControl LabelCompromisedCredentialsStatusHeader => Wrap(labelCompromisedCredentialsStatusHeader);
		public IControl LabelCompromisedCredentialsStatusBody => Wrap(labelCompromisedCredentialsStatusBody);
		public IControl LinkLabelCompromisedCredentialsStatusSeeMore => Wrap(linkLabelCompromisedCredentialsStatusSeeMore);
		public IControl LabelCurrentSubscriptionPlanName => Wrap(labelCurrentSubscriptionPlanName);
		public IControl LabelInsufficientLicenseMessageEnterprise => Wrap(labelInsufficientLicenseMessageEnterprise);
		public IControl LabelInsufficientLicenseMessageECommerce => Wrap(labelInsufficientLicenseMessageECommerce);
		public IControl PanelInsufficientLicenseCount => Wrap(panelInsufficientLicenseCount);
		public IControl LabelNotAllUsersProtected => Wrap(labelNotAllUsersProtected);

		/// <summary>
		/// Runs the same controller Reload as the timer tick and HandleCreated.
		/// </summary>
		public void Reload()
		{
			controller.Reload();
		}

		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}

		public void Invoke(Action action)
		{
			this.DoInvoke(action);
		}

		private void OnNavigate(string pageName)
		{
			// When nothing is subscribed, a link click does nothing.
			Navigate?.Invoke(this, new DashboardNavigationEventArgs(pageName));
		}

		private static IControl Wrap<T>(T control) where T : Control
		{
			return new ControlAbstraction<T>(control);
		}

		/// <summary>
		/// With no parent the section joins the main column. The 12 px bottom margin spaces the
		/// sections apart.
		/// </summary>
		private Panel Section(Panel parent = null)
		{
			var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Margin = new Padding(0, 0, 0, 12) };
			(parent ?? flow).Controls.Add(panel);
			return panel;
		}

		private static Panel Bar(Panel parent)
		{
			// The 560 px width matches the label MaximumSize and the NIST text box, so the bars
			// line up with the text.
			var bar = new Panel { Width = 560, Height = 6 };
			parent.Controls.Add(bar);
			return bar;
		}

		private static Label AddLabel(Panel parent, bool header = false)
		{
			// A height of 0 in MaximumSize means no height limit. Text wraps at 560 px and the
			// label grows downward.
			var label = new Label { AutoSize = true, MaximumSize = new Size(560, 0) };
			if (header)
			{
				// Headers use 11 pt bold in the label's own font family.
				label.Font = new Font(label.Font.FontFamily, 11f, FontStyle.Bold);
			}
			parent.Controls.Add(label);
			return label;
		}

		private static LinkLabel Link(Panel parent, string text, LinkLabelLinkClickedEventHandler clicked)
		{
			var link = new LinkLabel { AutoSize = true, Text = text };
			link.LinkClicked += clicked;
			parent.Controls.Add(link);
			return link;
		}
	}
}

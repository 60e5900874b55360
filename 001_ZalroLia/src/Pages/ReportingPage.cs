using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting;
using ZalroLia.Abstract.UIViews.Reporting;
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Concrete;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Pages
{
	/// <summary>
	/// The Reporting page: the list of reports on the left, the chosen report with its description on
	/// the right.
	/// </summary>
	public class ReportingPage : UserControl, IReportingPageView
	{
		/// <summary>
		/// The order must match the values of ConsoleReportType, because the list index is cast
		/// straight to it.
		/// </summary>
		private static readonly string[] ReportNames =
		{
			"Password Change Results", "Continuous Monitoring Results", "Policy Users", "Compromised or Out-of-Policy Users",
			"Users Sharing Passwords", "Users With Passwords That Never Expire", "Users Without Password", "Stale User Accounts",
		};

		private readonly IReportingPageController controller;
		private readonly ListBox listReports = new ListBox { Dock = DockStyle.Left, Width = 260, IntegralHeight = false };
		private readonly Label labelDescription = new Label { Dock = DockStyle.Top, Height = 44, Padding = new Padding(8), Font = new Font(SystemFonts.DefaultFont, FontStyle.Italic) };
		private readonly Panel panelReport = new Panel { Dock = DockStyle.Fill };
		private bool settingType;

		public ReportingPage(IReportingPageController controller)
		{
			this.controller = controller;
			listReports.Items.AddRange(ReportNames);
			var right = new Panel { Dock = DockStyle.Fill };
			// A Fill control added before its docked sibling takes only the space that sibling
			// leaves.
			right.Controls.Add(panelReport);
			right.Controls.Add(labelDescription);
			Controls.Add(right);
			Controls.Add(listReports);
			listReports.SelectedIndexChanged += (s, e) =>
			{
				// A selection made through DataTypeToDisplay must not load a report.
				if (!settingType)
					controller.LoadReport();
			};
			controller.ViewContext = this;
			// The controller starts only once a handle exists, so its Invoke calls can reach the
			// UI thread.
			HandleCreated += (s, e) => controller.ViewInitialized();
			Disposed += (s, e) => controller.Dispose();
			LabelReportDescription = new ControlAbstraction<Label>(labelDescription);
		}

		public UserControl AsUserControl => this;

		public IControl LabelReportDescription { get; }

		/// <summary>
		/// The list order is that of ConsoleReportType. Setting it does not load a report.
		/// </summary>
		public ConsoleReportType DataTypeToDisplay
		{
			// With nothing selected (-1), the first report type, 0, is returned.
			get => (ConsoleReportType)Math.Max(listReports.SelectedIndex, 0);
			set
			{
				settingType = true;
				// The value must be a valid index into ReportNames.
				listReports.SelectedIndex = (int)value;
				settingType = false;
			}
		}

		public void AddReportViewToPanel(IBaseReportView contentControl)
		{
			contentControl.Dock = DockStyle.Fill;
			panelReport.Controls.Add(contentControl.AsUserControl);
		}

		public void RemoveReportViewFromPanel(IBaseReportView contentControl)
		{
			panelReport.Controls.Remove(contentControl.AsUserControl);
		}

		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}

		public void Invoke(Action action)
		{
			this.DoInvoke(action);
		}
	}
}

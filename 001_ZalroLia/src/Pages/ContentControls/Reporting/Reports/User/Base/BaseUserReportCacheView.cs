using System;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base
{
	/// <summary>
	/// Base of the user reports read from the report cache. The subclass builds the controls and sets
	/// the IControl properties; this class wires the username search, the count label and the
	/// controller's life: initialization once the handle exists, page closing when disposed.
	/// </summary>
	public abstract class BaseUserReportCacheView : UserControl, IBaseUserReportCacheView
	{
		private readonly IBaseUserReportCacheViewController controller;
		private IControl textBoxSearchByUsername;
		private UserCountDetails userCountDetails;

		protected BaseUserReportCacheView(IBaseUserReportCacheViewController controller)
		{
			this.controller = controller;
			HandleCreated += (s, e) => CompleteInitialization();
			Disposed += (s, e) => HandleDisposed();
		}

		protected bool Initialized { get; private set; }

		public UserControl AsUserControl => this;

		public abstract int RowCount { get; set; }

		public UserCountDetails UserCountDetails
		{
			get => userCountDetails;
			set
			{
				userCountDetails = value;
				UpdateUserCountLabel(RowCount);
			}
		}

		public bool FiltersEnabled
		{
			get => TextBoxSearchByUsername?.Enabled ?? true;
			set => UpdateFilterStates(value);
		}

		public IControl UserDisplayViewControl { get; protected set; }
		public IControl ButtonExportToCsv { get; protected set; }
		public IControl ButtonUpdateData { get; protected set; }
		public IControl LabelStaleData { get; protected set; }
		public IControl ProgressBarReport { get; protected set; }
		public IControl LabelMessage { get; protected set; }
		public IControl LabelUserCount { get; protected set; }

		/// <summary>
		/// Each change of its text becomes the controller's username filter.
		/// </summary>
		protected IControl TextBoxSearchByUsername
		{
			get => textBoxSearchByUsername;
			set
			{
				textBoxSearchByUsername = value;
				value.AsControl.TextChanged += (s, e) => controller.UsernameFilter = value.Text;
			}
		}

		public virtual string GetReportDescription(ConsoleReportType reportType) => ReportDescriptions.For(reportType);

		public void LoadReport(ConsoleReportType reportType)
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

		protected virtual void CompleteInitialization()
		{
			controller.CompleteInitialization();
			controller.InitializeTooltips();
			Initialized = true;
		}

		protected virtual void HandleDisposed()
		{
			controller.PageClosing();
			controller.DeinitializeTooltips();
			controller.Dispose();
		}

		protected virtual void UpdateFilterStates(bool enabled)
		{
			if (TextBoxSearchByUsername != null)
				TextBoxSearchByUsername.Enabled = enabled;
		}

		/// <summary>
		/// The row count, with the protected users in brackets when the counts hold any.
		/// </summary>
		protected void UpdateUserCountLabel(int count)
		{
			if (LabelUserCount == null)
				return;
			var details = UserCountDetails;
			LabelUserCount.Text = details != null && details.ProtectedUserCount > 0
				? $"{count:N0} ({details.ProtectedUserCount:N0} protected)"
				: count.ToString("N0");
		}
	}
}

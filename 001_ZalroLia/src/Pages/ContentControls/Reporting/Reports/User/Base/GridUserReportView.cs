using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Concrete;
using ZalroLia.Controls;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base
{
	/// <summary>
	/// Layout shared by the plain paged reports: a filter list, the username search and the update and
	/// export buttons above a virtual grid, the user count and the stale-data note below it.
	/// </summary>
	public abstract class GridUserReportView : BaseUserReportCachePagingDataGridView
	{
		private readonly IBaseUserReportCacheWithPagingViewController controller;

		/// <summary>
		/// The subclass's FilterChanged and GetCellValue indices follow the order of filterItems
		/// and columns.
		/// </summary>
		protected GridUserReportView(IBaseUserReportCacheWithPagingViewController controller, string filterCaption, string[] filterItems, string[] columns)
			: base(controller)
		{
			this.controller = controller;
			// In virtual mode the grid holds no row data. Every cell is fetched through
			// CellValueNeeded, so RowCount alone decides how many rows exist.
			Grid = new DoubleBufferedDataGridView
			{
				Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
				AllowUserToResizeRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White,
			};
			foreach (string column in columns)
			{
				Grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column, SortMode = DataGridViewColumnSortMode.Programmatic });
			}
			Grid.CellValueNeeded += (s, e) =>
			{
				var user = controller.GetUser(e.RowIndex);
				// If the controller has no user for a row, that row shows blank cells instead of
				// failing.
				e.Value = user == null ? string.Empty : GetCellValue(user, e.ColumnIndex);
			};
			// With Programmatic sort mode the grid never sorts by itself. A header click only
			// passes the column index to the controller.
			Grid.ColumnHeaderMouseClick += (s, e) => controller.Sort(e.ColumnIndex);

			FilterList = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
			FilterList.Items.AddRange(filterItems);
			FilterList.SelectedIndexChanged += (s, e) =>
			{
				// Changes made before initialization are ignored, because CompleteInitialization
				// applies the first filter itself.
				if (Initialized)
					FilterChanged(FilterList.SelectedIndex);
			};
			var search = new TextBox { Width = 200 };
			var update = new Button { Text = "Update Data", AutoSize = true };
			update.Click += (s, e) => controller.UpdateCache();
			var export = new Button { Text = "Export to CSV", AutoSize = true };
			export.Click += (s, e) => controller.ExportToCsv();
			var header = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
			header.Controls.AddRange(new Control[] { Caption(filterCaption), FilterList, Caption("Search by username:"), search, update, export });
			// The break after the filter list moves the search box and the buttons onto a second
			// row.
			header.SetFlowBreak(FilterList, true);

			var count = new Label { AutoSize = true };
			var stale = new Label { AutoSize = true, ForeColor = Color.DarkOrange, Text = "The report data may be out of date. Click Update Data to refresh it." };
			var footer = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 28, Padding = new Padding(4) };
			footer.Controls.AddRange(new Control[] { Caption("User Count:"), count, stale });

			var message = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter, Text = "Updating the report data...", Visible = false };
			var progress = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 18, Visible = false };
			var body = new Panel { Dock = DockStyle.Fill };
			// The Fill grid goes in first so it is docked last. The message then sits topmost,
			// above the progress bar.
			body.Controls.AddRange(new Control[] { Grid, progress, message });
			// The Fill body is added first so it only takes the space the header and footer leave.
			Controls.AddRange(new Control[] { body, footer, header });

			UserDisplayViewControl = new ControlAbstraction<DataGridView>(Grid);
			ButtonExportToCsv = new ControlAbstraction<Button>(export);
			ButtonUpdateData = new ControlAbstraction<Button>(update);
			LabelMessage = new ControlAbstraction<Label>(message);
			LabelStaleData = new ControlAbstraction<Label>(stale);
			LabelUserCount = new ControlAbstraction<Label>(count);
			ProgressBarReport = new ControlAbstraction<ProgressBar>(progress);
			TextBoxSearchByUsername = new ControlAbstraction<TextBox>(search);
		}

		protected DoubleBufferedDataGridView Grid { get; }

		protected ComboBox FilterList { get; }

		public override int RowCount
		{
			get => Grid.RowCount;
			set
			{
				Grid.RowCount = value;
				// The user count label is updated on every row count change.
				UpdateUserCountLabel(value);
			}
		}

		/// <summary>
		/// The first filter is applied once the view is set up, which loads the rows.
		/// </summary>
		protected override void CompleteInitialization()
		{
			base.CompleteInitialization();
			FilterList.SelectedIndex = 0;
			// The filter is applied directly, so rows still load when SelectedIndex was already 0
			// and no change event fires.
			FilterChanged(0);
		}

		protected override void UpdateFilterStates(bool enabled)
		{
			base.UpdateFilterStates(enabled);
			FilterList.Enabled = enabled;
		}

		protected abstract void FilterChanged(int index);

		protected abstract object GetCellValue(ActiveDirectoryUser user, int columnIndex);

		private static Label Caption(string text) => new Label { Text = text, AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
	}
}

/*
 * Shows monitored users in a virtual-mode grid and acts as the view for an
 * IMonitoredUsersViewController. The constructor wraps each designer control in an abstraction and
 * then registers itself with the controller. The grid stores no user data: cell values and
 * compromise colours are fetched row by row through controller.GetUser when the grid asks for
 * them. The refresh button, export button, filter combo and header clicks all forward to the
 * controller. Tooltips work in two steps: a mouse move restarts a timer, and its tick shows a
 * tooltip only if the cursor has not moved in the meantime.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Models.Reporting;
using ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base;
using System;
using System.Windows.Forms;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
	public partial class MonitoredUsersGridView : BaseUserReportCachePagingDataGridView, IMonitoredUsersView
	{
		/// <summary>
		/// Set to null in HandleDisposed; every event handler and cell lookup goes through it.
		/// </summary>
		private IMonitoredUsersViewController controller;
		/// <summary>
		/// Non-null while a monitoring tooltip is up, so the next mouse move hides that tooltip
		/// instead of restarting the timer.
		/// </summary>
		private DateTime? hintShownAt;
		/// <summary>
		/// Grid-client position from the last mouse move; the timer tick compares the cursor
		/// against it before showing a tooltip.
		/// </summary>
		private System.Drawing.Point lastCursorPos;

		public MonitoredUsersGridView (IMonitoredUsersViewController controller) : base (controller)
		{
			this.controller = controller;

			// Must run before the wrappers below, because the designer fields are null until it
			// does.
			InitializeComponent ();

			UserDisplayViewControl = new Concrete.ControlAbstraction<DataGridView> (dataGrid);
			ButtonExportToCsv = new Concrete.ControlAbstraction<Button> (buttonExportToCsv);
			ButtonUpdateData = new Concrete.ControlAbstraction<Button> (buttonRefresh);
			FilterDrowDown = new Concrete.ControlAbstraction<ComboBox> (comboBoxFilter);
			LabelMessage = new Concrete.ControlAbstraction<Label> (labelMessage);
			LabelStaleData = new Concrete.ControlAbstraction<Label> (labelStaleData);
			LabelUserCount = new Concrete.ControlAbstraction<Label> (labelUserCountValue);
			TextBoxSearchByUsername = new Concrete.ControlAbstraction<TextBox> (textBoxSearchUsername);
			ProgressBarReport = new Concrete.ControlAbstraction<ProgressBar> (progressBarReport);

			// Assigned after every wrapper is set, so anything the controller does on assignment
			// finds them populated.
			this.controller.ViewContext = this;
		}

		/// <summary>
		/// In virtual mode this count sets how many rows call CellValueNeeded; setting 250 also
		/// shows 250 in the user count label.
		/// </summary>
		public override int RowCount
		{
			get
			{
				return dataGrid.RowCount;
			}
			set
			{
				dataGrid.RowCount = value;
				UpdateUserCountLabel (value);
			}
		}

		public Abstract.IControl FilterDrowDown	{ get; }

		/// <summary>
		/// The base class toggles the shared filter controls, and this override adds the filter
		/// combo.
		/// </summary>
		protected override void UpdateFilterStates(bool enabled)
		{
			base.UpdateFilterStates(enabled);
			FilterDrowDown.Enabled = enabled;
		}

		protected override void HandleDisposed()
		{
			//release reference to controller so it can be GCd
			controller = null;
			base.HandleDisposed();
		}

		protected override void CompleteInitialization()
		{
			base.CompleteInitialization();

			//needs to be done after VirtualMode is set
			comboBoxFilter.SelectedIndex = 0;
			// Passed to the controller directly, so the controller gets AllMonitoredUsers whether
			// or not the combo's change handler acted on the index change above.
			controller.FilterType = MonitoredUsersReportFilterType.AllMonitoredUsers;
		}

		private void dataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) =>
			e.Value = GetCellValue(e.RowIndex, e.ColumnIndex);

		/// <summary>
		/// Column indexes follow the designer order: Policy, Username, First Name, Last Name,
		/// password status, credential status, compromise status. If no user exists for the row, an
		/// empty cell is returned.
		/// </summary>
		private object GetCellValue(int rowIndex, int columnIndex)
		{
			var user = controller.GetUser(rowIndex);

			if (user != null)
			{
				switch (columnIndex)
				{
					case 0:
						return user.EffectivePolicyName;
					case 1:
						return user.Username;
					case 2:
						return user.FirstName;
					case 3:
						return user.LastName;
					case 4:
						return user.PasswordMonitorStatusText;
					case 5:
						return user.CredentialMonitorStatusText;
					case 6:
						return user.CompromisedStatusText;
					default:
						return "???";
				}
			}

			return string.Empty;
		}

		#region eventhandlers

		private void buttonRefresh_Click(object sender, EventArgs e) => controller.UpdateCache();

		private void buttonExportToCsv_Click(object sender, EventArgs e) => controller.ExportToCsv();

		private void comboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			//this method also gets triggered when the initial value of
			//comboBoxFilter is assigned inside InitializeComponent.
			//this is normal, but we need it to be ignored to avoid NullReferenceExceptions

			if (Initialized)
			{
				// The cast needs the combo's items to be in the same order as the enum values;
				// index 0 pairs with AllMonitoredUsers, as in CompleteInitialization.
				controller.FilterType = (MonitoredUsersReportFilterType)comboBoxFilter.SelectedIndex;
			}
		}

		/// <summary>
		/// Columns 0–3 are drawn as normal centred text, columns 4 and 5 as blue underlined text,
		/// and column 6 as a coloured badge.
		/// </summary>
		private void dataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			//for disabled states use this code: http://stackoverflow.com/questions/2762850/how-can-i-dim-a-greyed-out-looking-text-in-a-datagridviewcomboboxcell
			//looks like MS never intended it to be that simple
			//https://connect.microsoft.com/VisualStudio/feedback/details/94098/gray-cell-text-when-clicked-in-datagridview-comboboxcell

			if (!dataGrid.ShouldDrawCell(e, CanCustomPaint))
			{
				return;
			}

			if (e.ColumnIndex < 4)
			{
				dataGrid.DrawNormalCell(e, centeringFormat: System.Drawing.StringAlignment.Center);
			}
			else if (e.ColumnIndex == 4 || e.ColumnIndex == 5)
			{
				DrawPasswordOrCredentialMonitoringStatus(e);
			}
			else if (e.ColumnIndex == 6)
			{
				DrawCompromiseStatus(e);
			}
			else
			{
				//let OS handle it
				e.Handled = false;
			}
		}//end dataGrid_CellPainting()

		/// <summary>
		/// The cell is cleared to the window colour before the value is drawn centred on one line,
		/// because NoWrap prevents wrapping.
		/// </summary>
		private void DrawPasswordOrCredentialMonitoringStatus(DataGridViewCellPaintingEventArgs e)
		{
			e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Window, e.CellBounds);

			//different color underlined hyperlink
			using (var font = new System.Drawing.Font(dataGrid.Font, System.Drawing.FontStyle.Underline))
			{
				using (var centeringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap))
				{
					centeringFormat.Alignment = System.Drawing.StringAlignment.Center;
					centeringFormat.LineAlignment = System.Drawing.StringAlignment.Center;

					e.Graphics.DrawString(e.Value?.ToString() ?? string.Empty, font, System.Drawing.Brushes.Blue, e.CellBounds, centeringFormat);
				}
			}

			e.Handled = true;
		}//end DrawPasswordOrCredentialMonitoringStatus()

		/// <summary>
		/// The badge colour is worked out from the user's flags: compromised gives red with white
		/// text; monitored with a password gives green with white text; monitored without one gives
		/// yellow with black text. If neither CppEnabled nor CmEnabled is set, or the user is
		/// neither monitored nor compromised, the badge is gray.
		/// </summary>
		private void DrawCompromiseStatus(DataGridViewCellPaintingEventArgs e)
		{
			var user = controller.GetUser(e.RowIndex);

			if (user != null)
			{
				System.Drawing.Color backgroundColor, foregroundColor;

				//if effective policy has compromise monitoring disabled and bg still white border appears on unselected cells
				if ((user.CppEnabled || user.CmEnabled) && (user.IsMonitored() || user.IsCompromised))
				{
					if (user.IsCompromised)
					{
						//red
						backgroundColor = System.Drawing.Color.FromArgb(207, 0, 0);
					}
					else if (user.MonitoringData.HasPassword)
					{
						//bright green
						backgroundColor = System.Drawing.Color.FromArgb(0, 195, 0);
					}
					else
					{
						//yellow
						backgroundColor = System.Drawing.Color.FromArgb(255, 255, 50);
					}

					// White text is used only on the red and green backgrounds; the yellow
					// background keeps black text.
					if (user.IsCompromised || user.MonitoringData.HasPassword)
					{
						foregroundColor = System.Drawing.Color.White;
					}
					else
					{
						foregroundColor = System.Drawing.Color.Black;
					}
				}
				else
				{
					//gray
					backgroundColor = System.Drawing.Color.FromArgb(200, 200, 200);
					foregroundColor = System.Drawing.Color.Black;
				}

				using (var backgroundBrush = new System.Drawing.SolidBrush(backgroundColor))
				{
					e.Graphics.FillRectangle(backgroundBrush, e.CellBounds);
				}

				using (var foregroundBrush = new System.Drawing.SolidBrush(foregroundColor))
				{
					//be sure to center the text
					using (var centeringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap))
					{
						centeringFormat.Alignment = System.Drawing.StringAlignment.Center;
						centeringFormat.LineAlignment = System.Drawing.StringAlignment.Center;

						//draw the password or compromised badge
						e.Graphics.DrawString(user.CompromisedStatusText, dataGrid.Font, foregroundBrush, e.CellBounds, centeringFormat);
					}
				}

				e.Handled = true;
			}
			else
			{
				// With no user for the row, the grid's default painting is used.
				e.Handled = false;
			}
		}//end DrawCompromiseStatus

		private void dataGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			controller.Sort(e.ColumnIndex);
		}

		private void timerTooltip_Tick(object sender, EventArgs e)
		{
			// Turned off at once so the timer fires a single time for each pause of the mouse.
			timerTooltip.Enabled = false;

			//check that mouse is still where it was when we initiated the timer
			var mousePos = dataGrid.PointToClient(System.Windows.Forms.Cursor.Position);

			if (mousePos.X == lastCursorPos.X && mousePos.Y == lastCursorPos.Y)
			{
				var hitTestInfo = dataGrid.HitTest(mousePos.X, mousePos.Y);
				if (hitTestInfo != null)
				{
					var user = controller.GetUser(hitTestInfo.RowIndex);

					if (user != null)
					{
						// Only the two monitoring columns have tooltips; the other columns ignore
						// the pause.
						if (hitTestInfo.ColumnIndex == 4)//password monitor status
						{
							controller.ShowPasswordMonitoringTooltip(user);
							// Recording when the tooltip was shown lets the next mouse move hide
							// it rather than restart the timer.
							hintShownAt = DateTime.Now;
						}
						else if (hitTestInfo.ColumnIndex == 5)//credential monitor status
						{
							controller.ShowCredentialMonitoringTooltip(user);
							hintShownAt = DateTime.Now;
						}
					}
				}
			}
		}//end timerTooltip_Tick()

		private void dataGrid_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Location.X != lastCursorPos.X || e.Location.Y != lastCursorPos.Y)
			{
				if (hintShownAt.HasValue)
				{
					//hide any maximized tooltip
					if ((DateTime.Now - hintShownAt.Value).TotalMilliseconds > 10)
					{
						controller.HideLastShownTooltip();
						hintShownAt = null;
					}
				}
				else
				{
					//restart timer
					timerTooltip.Enabled = false;
					// Turning the timer off and on restarts its interval, so the tick comes only
					// after the mouse has stayed still for that long.
					timerTooltip.Enabled = true;
				}

				// Stored after every real move, so the next tick and move compare against the
				// newest position.
				lastCursorPos = e.Location;
			}
		}

		#endregion
	}
}

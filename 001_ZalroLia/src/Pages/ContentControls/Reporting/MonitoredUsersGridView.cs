using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;

using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Pages.ContentControls.Reporting
{
    /// <summary>
    /// A view that lists monitored users in a data grid/list view.
    /// </summary>
    public class MonitoredUsersGridView : UserControl, IMonitoredUsersView
    {
        #region private data members
        /// <summary>
        /// The controller managing the view's events.
        /// </summary>
        private IMonitoredUsersViewController controller;

        /// <summary>
        /// Whether initialization has been performed.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// The time the last tooltip was shown.
        /// </summary>
        private DateTime? hintShownAt;

        /// <summary>
        /// The last cursor position.
        /// </summary>
        /// <remarks>
        /// Cursor movements are the only things that require tooltip updating; tooltips
        /// don't move with the cursor, so we don't have to worry if the cursor moves under a
        /// tooltip. Tracking the last cursor position lets us make changes only when
        /// the cursor actually moves somewhere new.
        /// </remarks>
        private Point lastCursorPos;

        /// <summary>
        /// The index of the column to show the sorting direction header on.
        /// </summary>
        private int sortColIndex = 0;

        /// <summary>
        /// The sorting direction of the <see cref="sortColIndex"/> column (true for ascending, false for descending).
        /// </summary>
        private bool sortAsc = true;

        /// <summary>
        /// Indicates whether the data is being updated.
        /// </summary>
        private bool cacheUpdating = false;
        #endregion

        #region constructor
        /// <summary>
        /// Creates a new monitored users grid view.
        /// </summary>
        /// <param name="controller">The controller to use.</param>
        public MonitoredUsersGridView(IMonitoredUsersViewController controller)
        {
            this.controller = controller;

            // register event handlers
            this.HandleCreated += HandleCreatedHandler;
            this.Disposed += DisposedHandler;

            // initialize child UI components and internal data members
            InitializeComponent();
            // The wrappers are built after InitializeComponent because the wrapped fields are null
            // before it runs. The controller is connected last, so it sees a fully built view.
            this.UserGrid = new Concrete.ControlAbstraction<DataGridView>(this.dataGrid);
            this.FilterDrowDown = new Concrete.ControlAbstraction<ComboBox>(this.comboBoxFilter);
            this.LabelMessage = new Concrete.ControlAbstraction<Label>(this.labelMessage);
            this.ButtonExportToCsv = new Concrete.ControlAbstraction<Button>(this.buttonExportToCsv);
            this.ButtonUpdateData = new Concrete.ControlAbstraction<Button>(this.buttonUpdateData);

            // connect this view to the controller
            this.controller.ViewContext = this;
        }
        #endregion

        #region properties
        public UserControl AsUserControl => this;

        /// <summary>
        /// Gets/sets the number of rows displayed in the data grid view.
        /// </summary>
        public int RowCount
        {
            get => this.dataGrid.RowCount;

            set
            {
                // In virtual mode this sets the row count, and cell values for visible rows are
                // then pulled through CellValueNeeded.
                this.dataGrid.RowCount = value;

                // The label text is only rebuilt when RowCount is assigned. CacheUpdating
                // therefore has to be set before RowCount for the "being updated" text to appear.
                if (this.CacheUpdating)
                    this.labelUserCountValue.Text = "The user data is being updated...";
                else
                    this.labelUserCountValue.Text =
                        $"{value} as of {this.LastCacheUpdate.ToString("g")}{(this.CacheIsComplete ? string.Empty : " (The data is incomplete. Click Update to refresh.)")}";
            }
        }

        /// <summary>
        /// Gets the number of rows that can be rendered in the data grid.
        /// </summary>
        public int VisibleRowCount => this.dataGrid.Height / this.dataGrid.RowTemplate.Height + 1;

        /// <summary>
        /// Gets the data grid component.
        /// </summary>
        public IControl UserGrid { get; }

        /// <summary>
        /// Gets the filter (drop-down list) component.
        /// </summary>
        public IControl FilterDrowDown { get; }

        /// <summary>
        /// Gets the message component.
        /// </summary>
        public IControl LabelMessage { get; }

        /// <summary>
        /// Gets the Export to CSV button component.
        /// </summary>
        public IControl ButtonExportToCsv { get; }

        /// <summary>
        /// Gets the Update button component.
        /// </summary>
        public IControl ButtonUpdateData { get; }

        /// <summary>
        /// Gets/sets whether the cache is being updated.
        /// </summary>
        public bool CacheUpdating
        {
            get => this.cacheUpdating;

            set
            {
                this.cacheUpdating = value;
                // The grid and the message label occupy the same area, and exactly one of them is
                // visible. Hiding the grid during an update also matches CellPainting, which skips
                // drawing while CacheUpdating is true.
                this.dataGrid.Visible = !this.cacheUpdating;
                this.labelMessage.Visible = this.cacheUpdating;
            }
        }

        /// <summary>
        /// Gets/sets whether the cache is complete.
        /// </summary>
        public bool CacheIsComplete { get; set; }

        /// <summary>
        /// Gets/sets the time the cache was last updated in full.
        /// </summary>
        public DateTime LastCacheUpdate { get; set; }

        /// <summary>
        /// Gets/sets whether to show the "data out of date" warning message. 
        /// </summary>
        public bool ShowStaleDataMessage
        {
            get => this.labelStaleData.Visible;
            set => this.labelStaleData.Visible = value;
        }
        #endregion

        #region methods
        /// <summary>
        /// Invokes an action on the UI thread.
        /// </summary>
        /// <param name="action">The action to invoke.</param>
        public IAsyncResult InvokeAsync(Action action) => this.DoBeginInvoke(action);

        /// <summary>
        /// Invokes an action on the UI thread and blocks until it completes.
        /// </summary>
        /// <param name="action">The action to invoke.</param>
        public void Invoke(Action action) => this.DoInvoke(action);

        /// <summary>
        /// Loads the report to be displayed.
        /// </summary>
        /// <remarks>
        /// Generates the data to be displayed in the report and re-scales the UI.
        /// </remarks>
        public void LoadReport()
        {
            // The work is delegated to the controller, which regenerates the report data.
            this.controller.Reload();
        }

        /// <summary>
        /// Updates the header of a column (to add the sorting direction arrows).
        /// </summary>
        /// <param name="sortColumnIndex">Index of the column to modify.</param>
        /// <param name="sortAscending">Sorting direction of the column.</param>
        public void UpdateColumnHeader(int sortColumnIndex, bool sortAscending)
        {
            // These fields are read by DrawColumnHeader. sortColIndex starts at 0, so the first
            // column shows an ascending arrow before any sort is requested.
            this.sortColIndex = sortColumnIndex;
            this.sortAsc = sortAscending;
            // Invalidate followed by Update repaints the headers at once instead of waiting for
            // the next paint cycle.
            this.dataGrid.Invalidate();
            this.dataGrid.Update();
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Handles the disposing of this control when it's disposed.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        void DisposedHandler(object sender, EventArgs e)
        {
            // remove hnadler
            this.Disposed -= DisposedHandler;

            // clean up
            this.controller.PageClosing();
            // Cleanup runs while ViewContext still points at this view, so the controller can
            // reach the view's controls during PageClosing, DeinitializeTooltips and Dispose.
            // Clearing ViewContext first would remove that access.
            this.controller.DeinitializeTooltips();
            this.controller.Dispose();

            // remove circular reference from controller
            this.controller.ViewContext = null;
            // After this, any handler that touches the controller would throw. The timers are
            // disposed with components before this event is raised.
            this.controller = null;
        }

        /// <summary>
        /// Runs initialization when the control is created.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// Handling this further up the process is too soon due to dependence on handle creation.
        /// </remarks>
        void HandleCreatedHandler(object sender, EventArgs e)
        {
            // remove handler
            this.HandleCreated -= HandleCreatedHandler;

            // make the final column fill the remaining width of the grid
            if (this.dataGrid.Columns.Count > 0)
                this.dataGrid.Columns[this.dataGrid.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // turn off index column
            this.dataGrid.RowHeadersVisible = false;

            // don't let rows be resized because resizing them breaks custom painting
            this.dataGrid.AllowUserToResizeRows = false;

            // initialize child UI components and internal data members
            this.controller.InitializeTooltips();
            // InitializeDataAccess is called again on every grid resize. A size change alters how
            // many rows fit, as VisibleRowCount is grid height divided by row height, plus one.
            // For example, 425 / 22 = 19, plus one partial row gives 20.
            this.controller.InitializeDataAccess();

            // events
            this.dataGrid.Resize += DataGridOnResize;

            // set default filter selection
            this.comboBoxFilter.SelectedIndex = 0;

            // flag that initialization is complete, this view is ready for user input
            this.initialized = true;
        }

        /// <summary>
        /// Processes requests for values for cells in the data grid view.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments containing the request information.</param>
        private void dataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // In virtual mode the grid stores no values, so each visible cell asks for its value
            // here whenever it is painted.
            e.Value = this.GetCellValue(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Gets the value for a cell in the data grid view.
        /// </summary>
        /// <param name="rowIndex">Index (0-based) of the row of the cell to get the value for.</param>
        /// <param name="columnIndex">Index (0-based) of the column of the cell to get the value for.</param>
        private object GetCellValue(int rowIndex, int columnIndex)
        {
            // GetUser can return null, for example for rows with no loaded user, and those cells
            // show as empty.
            ActiveDirectoryUser u = this.controller.GetUser(rowIndex);
            if (u != null)
                switch (columnIndex)
                {
                    // These column indices follow the designer's column order. The painting switch
                    // and the tooltip column checks use the same indices, so reordering columns
                    // means updating all three.
                    case 0: return u.EffectivePolicyName;
                    case 1: return u.Username;
                    case 2: return u.FirstName;
                    case 3: return u.LastName;
                    case 4: return u.PasswordMonitorStatusText;
                    case 5: return u.CredentialMonitorStatusText;
                    case 6: return u.CompromisedStatusText;
                    // This is only reached if a column is added without a matching case.
                    default: return "???";
                }

            return string.Empty;
        }

        /// <summary>
        /// Handles it when the Update button is clicked.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        private void buttonUpdateData_Click(object sender, EventArgs e)
        {
            // The cache refresh is started by the controller, and progress is reflected through
            // CacheUpdating.
            this.controller.UpdateCache();
        }

        /// <summary>
        /// Handles it when the Export to CSV button is clicked.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        private void buttonExportToCsv_Click(object sender, EventArgs e)
        {
            // The suggested file name is placed in the dialog's initial directory before the
            // dialog is shown.
            this.saveFileDialogExportToCsv.FileName = System.IO.Path.Combine(
                this.saveFileDialogExportToCsv.InitialDirectory,
                this.controller.GetDefaultReportFilename());
            // The dialog is modal and owned by this view. The export runs only on OK, using the
            // path the user confirmed.
            if (this.saveFileDialogExportToCsv.ShowDialog(this) == DialogResult.OK)
                this.controller.ExportToCsv(this.saveFileDialogExportToCsv.FileName);
        }

        /// <summary>
        /// Handles it when the filter selection is changed.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        private void comboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The default selection made during handle creation arrives before initialized is set,
            // so it is not pushed to the controller. The combo's item index is cast straight to
            // the enum, so the item order must match MonitoredUsersReportFilterType.
            if (this.initialized)
                this.controller.FilterType = (MonitoredUsersReportFilterType)this.comboBoxFilter.SelectedIndex;
        }

        /// <summary>
        /// Handles it when cells are being rendered.
        /// </summary>
        /// <param name="sender">The event source object</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// Handling this gives us a chance to custom draw the cells.
        /// This is necessary for e.g. coloring in the compromise status indicator cells.
        /// </remarks>
        private void dataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // if the data is being updated, don't render anything as these cells are invisible
            if (this.CacheUpdating)
                return;

            // for (anti-aliased) text rendering using custom drawing
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // column headers
            if (e.RowIndex < 0)
            {
                // skip the top-left header cell
                if (e.ColumnIndex >= 0)
                    this.DrawColumnHeader(e);
                else e.Handled = false;
            }
            // normal rows that contain plain text
            else if (e.ColumnIndex < 4)
                this.DrawNormalCell(e);
            // password monitoring/credential monitoring rows that contain a status indicator that looks like a link
            else switch (e.ColumnIndex)
                {
                    // Columns 4 and 5 are drawn as underlined blue text to look like links, since
                    // hovering them shows a tooltip.
                    case 4:
                    case 5:
                        this.DrawPasswordOrCredentialMonitoringStatus(e);
                        break;
                    case 6:
                        this.DrawCompromiseStatus(e);
                        break;
                    default:
                        // don't know how to handle the column, don't customize drawing
                        e.Handled = false;
                        break;
                }
        }

        /// <summary>
        /// Draws a column header cell.
        /// </summary>
        /// <param name="e">Event arguments containing information about the the cell to draw.</param>
        void DrawColumnHeader(DataGridViewCellPaintingEventArgs e)
        {
            // fill the cell background with the button background color
            e.Graphics.FillRectangle(SystemBrushes.ButtonFace, e.CellBounds);

            // draw the cell boarder with the standard grid border color
            using (Pen p = new Pen(this.dataGrid.GridColor))
                e.Graphics.DrawRectangle(p, e.CellBounds);

            // draw the text inside the cell
            using (StringFormat sf = new StringFormat())
            {
                // center the text
                Rectangle r = e.CellBounds;
                // The header StringFormat has no NoWrap flag, so long header text can wrap within
                // the auto-sized header row. Body cells use NoWrap because row heights are fixed.
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // get the name of the sorted-by/sort direction arrows to display in the header
                string a = e.ColumnIndex == this.sortColIndex 
                    ? (this.sortAsc ? "▲ " : "▼ ")
                    : string.Empty;

                // column header text is the header text with the sort indicator arrows
                string s = a + this.dataGrid.Columns[e.ColumnIndex].HeaderText;

                // draw the text
                e.Graphics.DrawString(s, this.dataGrid.Font, SystemBrushes.ControlText, r, sf);
            }

            // disable default drawing
            e.Handled = true;
        }

        /// <summary>
        /// Draws a plain text cell.
        /// </summary>
        /// <param name="e">Event arguments containing information about the the cell to draw.</param>
        void DrawNormalCell(DataGridViewCellPaintingEventArgs e)
        {
            // fill the cell background with the default cell background color
            e.Graphics.FillRectangle(SystemBrushes.Window, e.CellBounds);

            // draw the text inside the cell
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            {
                // center the text
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // draw the cell value with the default text color
                e.Graphics.DrawString(e.Value?.ToString() ?? string.Empty, this.dataGrid.Font, SystemBrushes.WindowText, 
                    e.CellBounds, sf);
            }

            // disable default drawing
            e.Handled = true;
        }

        /// <summary>
        /// Draws a password monitoring or credential monitoring cell.
        /// </summary>
        /// <param name="e">Event arguments containing information about the the cell to draw.</param>
        void DrawPasswordOrCredentialMonitoringStatus(DataGridViewCellPaintingEventArgs e)
        {
            // fill the cell background with the default cell background color
            e.Graphics.FillRectangle(SystemBrushes.Window, e.CellBounds);

            // create an underlined variant of the grid's font for use with this column's cells
            using (Font f = new Font(this.dataGrid.Font, FontStyle.Underline))
                // draw the text inside the cell
                using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // center the text
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    // draw the cell value with the link text color and underline
                    e.Graphics.DrawString(e.Value?.ToString() ?? string.Empty, f, Brushes.Blue, e.CellBounds, sf);
                }

            // disable default drawing
            e.Handled = true;
        }

        /// <summary>
        /// Draws a compromised colored cell.
        /// </summary>
        /// <param name="e">Event arguments containing information about the the cell to draw.</param>
        void DrawCompromiseStatus(DataGridViewCellPaintingEventArgs e)
        {
            // handle invalid input
            if (e.RowIndex < 0)
            {
                // use default drawing
                e.Handled = false;
                return;
            }

            // get the user for the row of this cell
            ActiveDirectoryUser u = this.controller.GetUser(e.RowIndex);
            if (u == null)
            {
                // no user for this row, use default drawing
                e.Handled = false;
                return;
            }

            // get the background color for the cell
            Color c1;
            Color c2;
            // Colour rules: compromised gives red with white text, monitored with a password gives
            // green with white, monitored without a password gives yellow with black, and anything
            // else gives grey with black. Cell colours apply only when password or credential
            // monitoring is enabled and the user is monitored or compromised.
            if ((u.CppEnabled || u.CmEnabled) && (u.IsMonitored() || u.IsCompromised))
            {
                // IsCompromised is checked before HasPassword, so a compromised user shows red
                // even when a password is held.
                c1 = u.IsCompromised
                    ? Color.FromArgb(207, 0, 0)
                    : u.MonitoringData.HasPassword
                        ? Color.FromArgb(0, 195, 0)
                        : Color.FromArgb(255, 255, 50);
                // White text is only used on the dark red and green backgrounds. The bright yellow
                // background needs black text to stay readable.
                c2 = u.IsCompromised || u.MonitoringData.HasPassword
                    ? Color.White
                    : Color.Black;
            }
            else
            {
                // Grey marks users for whom no compromise colouring applies.
                c1 = Color.FromArgb(200, 200, 200);
                c2 = Color.Black;
            }

            // fill the cell background with the desired color
            using (SolidBrush brush = new SolidBrush(c1))
                e.Graphics.FillRectangle(brush, e.CellBounds);

            // draw the text inside the cell
            using (SolidBrush tBrush = new SolidBrush(c2))
                using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // center the text
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    // draw the compromise status text with the chosen text color
                    e.Graphics.DrawString(u.CompromisedStatusText, this.dataGrid.Font, tBrush,
                        e.CellBounds, sf);
                }

            // disable default drawing
            e.Handled = true;
        }

        /// <summary>
        /// Handles it when a column header is clicked.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// Used to update sorting.
        /// </remarks>
        private void dataGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The controller decides the direction: ascending on a new column, and toggling on
            // repeated clicks of the same column.
            this.controller.Sort(e.ColumnIndex);
        }

        /// <summary>
        /// Handles the triggering of the tool tip timer.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        private void timerTooltip_Tick(object sender, EventArgs e)
        {
            // timer is re-launched on each cursor movement, once it expires it needs to be reset first
            this.timerTooltip.Enabled = false;

            // get data grid coordinates of cursor
            Point cp = this.dataGrid.PointToClient(Cursor.Position);

            // abort if the cursor has moved away from the last tracked location
            if (cp.X != this.lastCursorPos.X || cp.Y != this.lastCursorPos.Y)
                return;

            // find out what cell, if any, the cursor is over
            DataGridView.HitTestInfo h = this.dataGrid.HitTest(cp.X, cp.Y);

            // ignore hits on non-cells
            if (h == null)
                return;

            // do nothing if the cell doesn't contain a user
            ActiveDirectoryUser u = this.controller.GetUser(h.RowIndex);
            // Hits outside user rows, including header hits, find no user here and show nothing.
            if (u == null)
                return;

            // generate and show password/credential monitoring tooltips, noting the time we showed one
            if (h.ColumnIndex == 4)
            {
                this.controller.ShowPasswordMonitoringTooltip(u);
                // Recording the time switches MouseMove from restarting the timer to hiding this
                // tooltip.
                this.hintShownAt = DateTime.Now;
            }
            else if (h.ColumnIndex == 5)
            {
                this.controller.ShowCredentialMonitoringTooltip(u);
                this.hintShownAt = DateTime.Now;
            }
        }

        /// <summary>
        /// Handles it when the update out-of-date label visibility timer expires.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        private void timerUpdateOutOfDateLabel_Tick(object sender, EventArgs e) => 
            this.controller.UpdateOutOfDateLabelVisibility();

        /// <summary>
        /// Handles it when the mouse moves.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// Used to initiate dynamic tooltips.
        /// </remarks>
        private void dataGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // skip movements that don't move the cursor (caused by e.g. scrolling up/down on the data grid)
            if (e.Location.X == this.lastCursorPos.X && e.Location.Y == this.lastCursorPos.Y)
                return;

            // if this is an initial display of a tooltip, close it when we've moved
            // note that we need a slight buffer from the time the tooltip shows to when it
            // closes from movement to deal with tooltips that pop up under the cursor
            if (this.hintShownAt != null)
            {
                // The 10 ms grace period keeps a tooltip that opens under the cursor from closing
                // at once on the MouseMove it triggers. Moves inside the window neither hide the
                // tooltip nor restart the timer, but they still update lastCursorPos below.
                if ((DateTime.Now - this.hintShownAt.Value).TotalMilliseconds > 10)
                {
                    this.controller.HideLastShownTooltip();
                    this.hintShownAt = null;
                }
            }

            // if there's no tooltip showing, wait a moment after the cursor moves to show one
            // note that if the cursor doesn't move for the wait period, it expires
            // cursor movement resets the timer
            else
            {
                // Setting Enabled to true on a running WinForms timer does not restart its
                // countdown, so it is switched off first. Each move therefore postpones the tick
                // by one full interval. No Interval is set for timerTooltip, so it keeps the timer
                // default of 100 ms.
                this.timerTooltip.Enabled = false;
                this.timerTooltip.Enabled = true;
            }

            // track the current cursor position
            this.lastCursorPos = e.Location;
        }

        /// <summary>
        /// Reinitializes the data grid/list view when its size changes.
        /// </summary>
        /// <param name="sender">The event source object.</param>
        /// <param name="e">The event arguments.</param>
        void DataGridOnResize(object sender, EventArgs e)
        {
            // Each resize can change the number of visible rows, so data access is set up again to
            // match.
            this.controller.InitializeDataAccess();
        }
        #endregion

        #region component designer generated code
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label labelStaleData;
        private System.Windows.Forms.Button buttonUpdateData;
        private System.Windows.Forms.Button buttonExportToCsv;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelUserCountValue;
        private System.Windows.Forms.Label labelUserCount;
        private ZalroLia.Controls.DoubleBufferedDataGridView dataGrid;
        private System.Windows.Forms.ImageList imageListSortIcons;
        private System.Windows.Forms.Timer timerTooltip;
        private System.Windows.Forms.SaveFileDialog saveFileDialogExportToCsv;
        private System.Windows.Forms.Timer timerUpdateOutOfDateLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn PolicyName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Username;
        private System.Windows.Forms.DataGridViewTextBoxColumn FirstName;
        private System.Windows.Forms.DataGridViewTextBoxColumn LastName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PasswordMonitoring;
        private System.Windows.Forms.DataGridViewTextBoxColumn CredentialsMonitoring;
        private System.Windows.Forms.DataGridViewTextBoxColumn Compromised;
        private System.Windows.Forms.Label labelMessage;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed, otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // The timers belong to components, so they are stopped here before base.Dispose raises
            // Disposed, which is where the controller gets released.
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoredUsersGridView));
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelStaleData = new System.Windows.Forms.Label();
            this.buttonUpdateData = new System.Windows.Forms.Button();
            this.buttonExportToCsv = new System.Windows.Forms.Button();
            this.labelFilter = new System.Windows.Forms.Label();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelUserCountValue = new System.Windows.Forms.Label();
            this.labelUserCount = new System.Windows.Forms.Label();
            this.dataGrid = new ZalroLia.Controls.DoubleBufferedDataGridView();
            this.PolicyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Username = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PasswordMonitoring = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CredentialsMonitoring = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Compromised = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageListSortIcons = new System.Windows.Forms.ImageList(this.components);
            this.timerTooltip = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogExportToCsv = new System.Windows.Forms.SaveFileDialog();
            this.timerUpdateOutOfDateLabel = new System.Windows.Forms.Timer(this.components);
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelHeader.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.labelStaleData);
            this.panelHeader.Controls.Add(this.buttonUpdateData);
            this.panelHeader.Controls.Add(this.buttonExportToCsv);
            this.panelHeader.Controls.Add(this.labelFilter);
            this.panelHeader.Controls.Add(this.comboBoxFilter);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(846, 50);
            this.panelHeader.TabIndex = 2;
            // 
            // labelStaleData
            // 
            this.labelStaleData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStaleData.ForeColor = System.Drawing.Color.Red;
            this.labelStaleData.Location = new System.Drawing.Point(228, 11);
            this.labelStaleData.Name = "labelStaleData";
            this.labelStaleData.Size = new System.Drawing.Size(305, 28);
            this.labelStaleData.TabIndex = 4;
            this.labelStaleData.Text = "This report\'s content is out of date. Click Update to regenerate the report.";
            this.labelStaleData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStaleData.Visible = false;
            // 
            // buttonUpdateData
            // 
            this.buttonUpdateData.Location = new System.Drawing.Point(122, 11);
            this.buttonUpdateData.Name = "buttonUpdateData";
            this.buttonUpdateData.Size = new System.Drawing.Size(100, 23);
            this.buttonUpdateData.TabIndex = 3;
            this.buttonUpdateData.Text = "Update";
            this.buttonUpdateData.UseVisualStyleBackColor = true;
            this.buttonUpdateData.Click += new System.EventHandler(this.buttonUpdateData_Click);
            // 
            // buttonExportToCsv
            // 
            this.buttonExportToCsv.Location = new System.Drawing.Point(16, 11);
            this.buttonExportToCsv.Name = "buttonExportToCsv";
            this.buttonExportToCsv.Size = new System.Drawing.Size(100, 23);
            this.buttonExportToCsv.TabIndex = 2;
            this.buttonExportToCsv.Text = "Export to CSV";
            this.buttonExportToCsv.UseVisualStyleBackColor = true;
            this.buttonExportToCsv.Click += new System.EventHandler(this.buttonExportToCsv_Click);
            // 
            // labelFilter
            // 
            this.labelFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(585, 16);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(32, 13);
            this.labelFilter.TabIndex = 1;
            this.labelFilter.Text = "Filter:";
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.FormattingEnabled = true;
            this.comboBoxFilter.Items.AddRange(new object[] {
            "All Monitored Users",
            "Users Without Cached Credentials",
            "Users With Compromised Passwords",
            "Users With Compromised Credentials"});
            this.comboBoxFilter.Location = new System.Drawing.Point(623, 13);
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.Size = new System.Drawing.Size(209, 21);
            this.comboBoxFilter.TabIndex = 0;
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelUserCountValue);
            this.panel1.Controls.Add(this.labelUserCount);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 475);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(846, 45);
            this.panel1.TabIndex = 8;
            // 
            // labelUserCountValue
            // 
            this.labelUserCountValue.AutoSize = true;
            this.labelUserCountValue.Location = new System.Drawing.Point(82, 15);
            this.labelUserCountValue.Name = "labelUserCountValue";
            this.labelUserCountValue.Size = new System.Drawing.Size(13, 13);
            this.labelUserCountValue.TabIndex = 5;
            this.labelUserCountValue.Text = "0";
            // 
            // labelUserCount
            // 
            this.labelUserCount.AutoSize = true;
            this.labelUserCount.Location = new System.Drawing.Point(13, 15);
            this.labelUserCount.Name = "labelUserCount";
            this.labelUserCount.Size = new System.Drawing.Size(63, 13);
            this.labelUserCount.TabIndex = 4;
            this.labelUserCount.Text = "User Count:";
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PolicyName,
            this.Username,
            this.FirstName,
            this.LastName,
            this.PasswordMonitoring,
            this.CredentialsMonitoring,
            this.Compromised});
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(0, 50);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid.Size = new System.Drawing.Size(846, 425);
            this.dataGrid.TabIndex = 9;
            this.dataGrid.VirtualMode = true;
            this.dataGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGrid_CellPainting);
            this.dataGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGrid_CellValueNeeded);
            this.dataGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid_ColumnHeaderMouseClick);
            this.dataGrid.ShowCellToolTips = false;
            this.dataGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseMove);
            // 
            // PolicyName
            // 
            this.PolicyName.HeaderText = "Policy";
            this.PolicyName.Name = "PolicyName";
            this.PolicyName.ReadOnly = true;
            // 
            // Username
            // 
            this.Username.HeaderText = "Username";
            this.Username.Name = "Username";
            this.Username.ReadOnly = true;
            // 
            // FirstName
            // 
            this.FirstName.HeaderText = "First Name";
            this.FirstName.Name = "FirstName";
            this.FirstName.ReadOnly = true;
            // 
            // LastName
            // 
            this.LastName.HeaderText = "LastName";
            this.LastName.Name = "LastName";
            this.LastName.ReadOnly = true;
            // 
            // PasswordMonitoring
            // 
            this.PasswordMonitoring.HeaderText = "Password Monitoring";
            this.PasswordMonitoring.Name = "PasswordMonitoring";
            this.PasswordMonitoring.ReadOnly = true;
            // 
            // CredentialsMonitoring
            // 
            this.CredentialsMonitoring.HeaderText = "Credentials Monitoring";
            this.CredentialsMonitoring.Name = "CredentialsMonitoring";
            this.CredentialsMonitoring.ReadOnly = true;
            // 
            // Compromised
            // 
            this.Compromised.HeaderText = "Compromised";
            this.Compromised.Name = "Compromised";
            this.Compromised.ReadOnly = true;
            // 
            // imageListSortIcons
            // 
            this.imageListSortIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSortIcons.ImageStream")));
            this.imageListSortIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSortIcons.Images.SetKeyName(0, "sort-none.png");
            this.imageListSortIcons.Images.SetKeyName(1, "arrow-up.png");
            this.imageListSortIcons.Images.SetKeyName(2, "arrow-down.png");
            // 
            // timerTooltip
            // 
            this.timerTooltip.Tick += new System.EventHandler(this.timerTooltip_Tick);
            // 
            // saveFileDialogExportToCsv
            // 
            this.saveFileDialogExportToCsv.Filter = "CSV Files (*.csv)|*.csv";
            this.saveFileDialogExportToCsv.Title = "Export User Report";
            // 
            // timerUpdateOutOfDateLabel
            // 
            this.timerUpdateOutOfDateLabel.Interval = 10000;
            this.timerUpdateOutOfDateLabel.Tick += new System.EventHandler(this.timerUpdateOutOfDateLabel_Tick);
            // 
            // labelMessage
            // 
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(0, 0);
            this.labelMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(846, 520);
            this.labelMessage.TabIndex = 10;
            this.labelMessage.Text = "Loading data...";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MonitoredUsersGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.labelMessage);
            this.Name = "MonitoredUsersGridView";
            this.Size = new System.Drawing.Size(846, 520);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region explicit interface implementations
        /// <summary>
        /// Gets/sets whether the control is visible.
        /// </summary>
        bool IMonitoredUsersView.Visible
        {
            get => this.Visible;
            set => this.Visible = value;
        }

        /// <summary>
        /// Gets/sets whether a wait cursor is displayed.
        /// </summary>
        bool IBasePageView.UseWaitCursor
        {
            get => this.UseWaitCursor;
            set => this.UseWaitCursor = value;
        }

        /// <summary>
        /// Focuses the control.
        /// </summary>
        /// <returns>Whether the control was successfully focused.</returns>
        bool IBasePageView.Focus() => this.Focus();

        /// <summary>
        /// Updates the view.
        /// </summary>
        void IBasePageView.Update() => this.Update();
        #endregion
    }
}

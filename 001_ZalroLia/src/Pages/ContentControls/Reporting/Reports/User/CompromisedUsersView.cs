/*
 * Shows a grid of compromised user accounts and lets the operator sort, filter, select and act on
 * them, with the ICompromisedUsersViewController supplying the data and doing the work. The
 * constructor builds the designer controls, wraps the ones the controller needs in
 * ControlAbstraction properties, and only then registers itself as the controller's ViewContext.
 * The grid runs in virtual mode: each cell value is fetched per row through controller.GetUser,
 * and most columns are custom painted. Row selection is held by the controller and keyed by
 * username, with a select-all checkbox placed in the first header cell. Two flags stop handlers
 * from reacting to changes the view makes itself, and a timer paired with MouseMove shows header
 * tooltips for two columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;
using ZalroLia.Concrete;
using ZalroLia.Controls;
using ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
    /// <summary>
    /// Report view whose grid, buttons and policy filter forward user actions to the controller and
    /// refresh from it.
    /// </summary>
    public class CompromisedUsersView : BaseUserReportCachePagingDataGridView, ICompromisedUsersView
    {
        #region Constants

        /// <summary>
        /// First entry of the policy combo box; picking it, in any letter case, clears the policy
        /// filter instead of being sent as a name.
        /// </summary>
        private const string AllPolicyName = "All";
        /// <summary>
        /// These indexes must match the column order passed to Columns.AddRange in
        /// InitializeComponent; reordering the columns there breaks painting, values, sorting and
        /// tooltips.
        /// </summary>
        private const int CheckboxColumnIndex = 0;

        private const int UsernameIndex = 1;
        private const int DetectedOnIndex = 2;
        private const int RemediationPolicyNameAppliedIndex = 3;
        private const int RemediationActionAppliedIndex = 4;
        private const int RemediationActionStatusIndex = 5;
        private const int MoreInfoColumnIndex = 6;

        #endregion

        #region Fields

        /// <summary>
        /// Set only while ResetSelectAllCheckBox unchecks the header box, so the change is not
        /// treated as a user "deselect all".
        /// </summary>
        bool skipSelectAllCheckBoxChanged = false;

        #endregion

        #region Members

        /// <summary>
        /// Cleared in HandleDisposed, so handlers that run after disposal would find it null.
        /// </summary>
        ICompromisedUsersViewController controller = null;

        CheckBox selectAllCheckBox = null;

        // State to prevent the handling of the SelectedIndexChanged event when the list items are being rebuilt
        bool rebuildingMonitoringPolicyList = false;

        // Tooltip state for the column headers
        private DateTime? hintShownAt = null;
        /// <summary>
        /// Last mouse position in grid client coordinates; the tooltip timer compares the cursor
        /// against it to decide whether the mouse has rested.
        /// </summary>
        private Point lastCursorPos = new Point(0, 0);

        #endregion

        #region Designer Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelSelectedCountValue;
        private System.Windows.Forms.Label labelSelectedCount;
        private System.Windows.Forms.Button buttonSendUserNotificationEmail;
        private System.Windows.Forms.Panel panelCompromisedUserActions;
        private System.Windows.Forms.Button buttonForcePasswordChange;
        private System.Windows.Forms.Button buttonDisableAccounts;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Button buttonUpdateData;
        private System.Windows.Forms.Button buttonExportToCsv;
        private DoubleBufferedDataGridView dataGridViewUsers;
        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.Label labelUserCountValue;
        private System.Windows.Forms.Label labelUserCount;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.ProgressBar progressBarReport;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelStaleData;
        private System.Windows.Forms.TextBox textBoxSearchUsername;
        private System.Windows.Forms.Label labelSearchByUsername;
        private System.Windows.Forms.ComboBox comboBoxMonitoringPolicy;
        private System.Windows.Forms.Label labelMonitoringPolicy;
        private System.Windows.Forms.Timer timerTooltips;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewcolumnHeaderCheckbox;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumnHeaderUsername;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumnHeaderDetectedOn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumnHeaderPolicyApplied;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumnHeaderOriginalActionTaken;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewColumnHeaderRemediationActionStatus;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewColumnHeaderMoreInfo;

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: the designer controls must exist before they are wrapped, and ViewContext
        /// is set last so the controller sees a fully built view.
        /// </summary>
        public CompromisedUsersView(ICompromisedUsersViewController controller)
            : base(controller)
        {
            this.controller = controller;

            // Create the designer generated controls
            InitializeComponent();

            // The base class and controller work through these wrappers rather than the WinForms
            // controls directly.
            UserDisplayViewControl = new ControlAbstraction<DataGridView>(dataGridViewUsers);

            ButtonExportToCsv = new ControlAbstraction<Button>(buttonExportToCsv);

            ButtonUpdateData = new ControlAbstraction<Button>(buttonUpdateData);

            LabelSelectedCountValue = new ControlAbstraction<Label>(labelSelectedCountValue);

            ButtonForcePasswordChange = new ControlAbstraction<Button>(buttonForcePasswordChange);

            ButtonDisableAccounts = new ControlAbstraction<Button>(buttonDisableAccounts);

            ButtonSendUserNotificationEmail = new ControlAbstraction<Button>(buttonSendUserNotificationEmail);

            ComboBoxMonitoringPolicy = new ControlAbstraction<ComboBox>(comboBoxMonitoringPolicy);

            LabelMessage = new ControlAbstraction<Label>(labelMessage);
            LabelStaleData = new ControlAbstraction<Label>(labelStaleData);

            // Wraps the numeric value label, not the "User Count:" caption.
            LabelUserCount = new ControlAbstraction<Label>(labelUserCountValue);

            TextBoxSearchByUsername = new ControlAbstraction<TextBox>(textBoxSearchUsername);

            ProgressBarReport = new ControlAbstraction<ProgressBar>(progressBarReport);

            // Registering here hands the controller a view whose control properties are all
            // assigned.
            this.controller.ViewContext = this;
        }

        #endregion

        #region Interface Properties

        /// <summary>
        /// In virtual mode, setting RowCount is what makes the grid request cell values for that
        /// many rows; the footer count label is updated alongside it.
        /// </summary>
        public override int RowCount
        {
            get
            {
                return dataGridViewUsers.RowCount;
            }

            set
            {
                dataGridViewUsers.RowCount = value;
                UpdateUserCountLabel(value);
            }
        }

        /// <summary>
        /// Unlike the other control wrappers, this one also has a setter.
        /// </summary>
        public IControl LabelSelectedCountValue
        {
            get;
            set;
        }

        public IControl ButtonForcePasswordChange
        {
            get;
        }

        public IControl ButtonDisableAccounts
        {
            get;
        }

        public IControl ButtonSendUserNotificationEmail
        {
            get;
        }

        public IControl ComboBoxMonitoringPolicy
        {
            get;
        }
        #endregion

        #region Control Event Handlers
        #region Standard style

        /// <summary>
        /// Sorting is left to the controller by column index; the checkbox column is skipped
        /// because its header holds the select-all box.
        /// </summary>
        private void dataGridViewUsers_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Index 0 is the checkbox header column
            if (e.ColumnIndex != CheckboxColumnIndex)
            {
                controller.Sort(e.ColumnIndex);
            }
        }

        /// <summary>
        /// The select-all box is positioned from the header cell rectangle at this point and is not
        /// moved again in this class.
        /// </summary>
        protected override void CompleteInitialization()
        {
            base.CompleteInitialization();

            AddSelectAllCheckBoxToGrid();
        }
        
        /// <summary>
        /// Adds the policy combo box to the filter controls the base class enables and disables.
        /// </summary>
        protected override void UpdateFilterStates(bool enabled)
        {
            base.UpdateFilterStates(enabled);

            comboBoxMonitoringPolicy.Enabled = enabled;
        }

        /// <summary>
        /// The controller is dropped and the checkbox handler detached before the base teardown, so
        /// a late CheckedChanged does nothing.
        /// </summary>
        protected override void HandleDisposed()
        {
            controller = null;

            if (selectAllCheckBox != null)
                selectAllCheckBox.CheckedChanged -= SelectAllCheckBoxOnCheckedChanged;

            // Dispsoe the base presenter which will broadcast the dispose to the fields which implement IDisposable
            base.HandleDisposed();
        }

        // Hide a shown Tooltip or restart the Tooltip timer while the mouse moves over the grid
        private void dataGridViewUsers_MouseMove(object sender, MouseEventArgs e)
        {
            // Only react when the cursor has moved
            if (e.Location.X != lastCursorPos.X ||
                e.Location.Y != lastCursorPos.Y)
            {
                // Any movement more than 10 ms after a tooltip appeared hides it; e.g. a move 5 ms
                // after showing keeps it, one 50 ms after hides it and clears hintShownAt.
                if (hintShownAt != null)
                {
                    // There is a Tooltip being shown
                    // Hide it once it has been shown longer than the threshold
                    if ((DateTime.UtcNow - hintShownAt.Value).TotalMilliseconds > 10.0)
                    {
                        controller.HideLastShownTooltip();

                        hintShownAt = null;
                    }
                }
                else
                {
                    // Restart the Timer
                    timerTooltips.Enabled = false;
                    // Toggling Enabled off and on restarts the interval, so the tick only fires
                    // after the mouse has stopped for a full timer period.
                    timerTooltips.Enabled = true;
                }

                // Update the cursor's last position
                lastCursorPos = e.Location;
            }
        }

        // Show the Tooltip if the mouse is still over the target column header
        private void timerTooltips_Tick(object sender, EventArgs e)
        {
            // Stop the current timer
            timerTooltips.Enabled = false;

            // Cursor.Position is in screen coordinates; converting to grid client coordinates
            // makes it comparable with the MouseEventArgs location saved in lastCursorPos.
            var cursorPosition = dataGridViewUsers.PointToClient(Cursor.Position);

            // Only show a Tooltip when the cursor has not moved since the timer was started
            if (cursorPosition.X == lastCursorPos.X && cursorPosition.Y == lastCursorPos.Y)
            {
                var cursorOverInfo = dataGridViewUsers.HitTest(cursorPosition.X, cursorPosition.Y);

                // A negative row index from HitTest means the cursor is over the column header row
                // rather than a data row.
                if (cursorOverInfo != null && cursorOverInfo.RowIndex < 0)
                {
                    // Save the time the Tooltip was presented so that it can be hidden once a threshold has been passed
                    switch (cursorOverInfo.ColumnIndex)
                    {
                        // Only the Policy Applied and Original Action Taken headers, the ones
                        // marked ⓘ, have tooltips; other header columns show nothing.
                        case RemediationPolicyNameAppliedIndex:
                            controller.ShowPolicyAppliedTooltip();
                            hintShownAt = DateTime.UtcNow;
                            break;

                        case RemediationActionAppliedIndex:
                            controller.ShowOriginalActionTakenTooltip();
                            hintShownAt = DateTime.UtcNow;
                            break;
                    }
                }
            }
        }

        #endregion 
        private void buttonUpdateData_Click(object sender, EventArgs e)
        {
            // The select-all box is cleared only when the controller reports success; on failure
            // the checkbox state is left as it was.
            var success = controller.RefreshData();

            if (success)
                ResetSelectAllCheckBox();
        }

        private void buttonForcePasswordChange_Click(object sender, EventArgs e)
        {
            var success = controller.ForcePasswordChangeForAccounts();

            if (success)
                ResetSelectAllCheckBox();
        }

        private void buttonDisableAccounts_Click(object sender, EventArgs e)
        {
            var success = controller.DisableAccounts();

            if (success)
                ResetSelectAllCheckBox();
        }

        private void buttonSendUserNotificationEmail_Click(object sender, EventArgs e)
        {
            var success = controller.SendUserNotificationEmail();

            if (success)
                ResetSelectAllCheckBox();
        }

        /// <summary>
        /// No-op until AddSelectAllCheckBoxToGrid has created the box; the flag is raised around
        /// the assignment so SelectAllCheckBoxOnCheckedChanged ignores it.
        /// </summary>
        private void ResetSelectAllCheckBox()
        {
            if (selectAllCheckBox == null)
                return;

            skipSelectAllCheckBoxChanged = true;
            selectAllCheckBox.Checked = false;
            skipSelectAllCheckBoxChanged = false;
        }

        private void dataGridViewUsers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Check if the button was clicked on the More Info column
            if (e.ColumnIndex == MoreInfoColumnIndex)
            {
                // The row index is turned into a user through the controller's row lookup before
                // showing its details.
                var user = controller.GetUser(e.RowIndex);
                controller.ShowCompromiseUserDetails(user);
            }
        }

        // Place a blank checkbox in the header of the first column of the Grid and respond to any changes from that control
        private void AddSelectAllCheckBoxToGrid()
        {
            // Setup the checkbox
            selectAllCheckBox = new CheckBox();
            selectAllCheckBox.CheckedChanged += SelectAllCheckBoxOnCheckedChanged;

            // Transparent background for the header
            selectAllCheckBox.BackColor = Color.Transparent;

            // Fixed size for the control
            selectAllCheckBox.Size = new Size(14, 14);

            // Align the checkbox to the header and center in the column
            var colHeaderRectangle = dataGridViewUsers.GetCellDisplayRectangle(CheckboxColumnIndex, -1, true);
            // Integer centring inside the header cell: with a header at X 0 and Width 25, (25 -
            // 14) / 2 = 5, so the 14-pixel box sits at X 5.
            var checkBoxXPosition = colHeaderRectangle.X + (colHeaderRectangle.Width - selectAllCheckBox.Width) / 2;
            var checkBoxYPosition = colHeaderRectangle.Y + (colHeaderRectangle.Height - selectAllCheckBox.Height) / 2;
            selectAllCheckBox.Location = new Point(checkBoxXPosition, checkBoxYPosition);

            // Place the control on the grid in the header
            dataGridViewUsers.Controls.Add(selectAllCheckBox);
        }

        /// <summary>
        /// Applies the header state to every displayed user, tells the controller the selection
        /// changed, then redraws so the virtual checkbox cells show the new state.
        /// </summary>
        private void SelectAllCheckBoxOnCheckedChanged(object sender, EventArgs e)
        {
            if (skipSelectAllCheckBoxChanged)
                return;

            controller.SetDisplayUsersSelectedState(selectAllCheckBox.Checked);
            
            controller.SelectedUsersChanged();

            // Have the grid control display let the data operations know that the rows need to be updated
            RedrawUsersGrid();
        }

        /// <summary>
        /// The combo box is rebuilt from scratch every call, always with "All" first and selected
        /// afterwards.
        /// </summary>
        public void SetAvailableMonitoringPoliciesToFilter(IReadOnlyList<string> policyNames)
        {
            // Rebuild the policy list items of the interface
            comboBoxMonitoringPolicy.Items.Clear();

            // Seed the list with the clear all filters option
            comboBoxMonitoringPolicy.Items.Add(AllPolicyName);

            // A null or empty list leaves only the "All" entry.
            var nameList = policyNames?.ToArray();

            if (nameList?.Any() == true)
            {
                // Add the policy names to be displayed
                comboBoxMonitoringPolicy.Items.AddRange(nameList);
            }

            // Update the state to prevent handling the SelectedIndexChanged event when the list is being rebuilt
            rebuildingMonitoringPolicyList = true;

            // After Clear the selection is -1, so this assignment raises SelectedIndexChanged; the
            // flag makes the handler ignore it, so rebuilding never sends a filter to the
            // controller.
            comboBoxMonitoringPolicy.SelectedIndex = 0;

            // Restore the state so that changes handling the SelectedIndexChanged reflect the users wishes
            rebuildingMonitoringPolicyList = false;
        }

        private void comboBoxMonitoringPolicy_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rebuildingMonitoringPolicyList)
                return;

            // SelectedItem is null when nothing is selected, which falls into the "clear filter"
            // branch below.
            var updated = comboBoxMonitoringPolicy.SelectedItem as string;

            if (!string.IsNullOrWhiteSpace(updated) &&
                !updated.Equals(AllPolicyName, StringComparison.InvariantCultureIgnoreCase))
            {
                // Any non-blank name other than "All" becomes the policy filter; blank, null or
                // "All" sends an empty string instead.
                controller.FilterByPolicyName(updated);
            }
            else
                // Disable filtering by policy name rather than send an "All" value to the datastore
                controller.FilterByPolicyName(String.Empty);
        }

        private void buttonExportToCsv_Click(object sender, EventArgs e)
        {
            controller.ExportToCsv();
        }

        #region Grid Events

        /// <summary>
        /// Passing false paints the backgrounds without the selection highlight; selection is shown
        /// through the checkbox column.
        /// </summary>
        private void dataGridViewUsers_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Paint the row background and let the cells draw themselves
            e.PaintCellsBackground(e.RowBounds, false);
            e.Handled = false;
        }

        private void dataGridViewUsers_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Cells the helper rejects keep whatever painting state they had; nothing below runs
            // for them.
            if (!dataGridViewUsers.ShouldDrawCell(e, CanCustomPaint))
                return;

            // If the column is an active directory information column then paint the row manually with the "virtual" selection relevant to that row
            if (e.ColumnIndex > CheckboxColumnIndex && e.ColumnIndex < MoreInfoColumnIndex)
            {
                // Indexes 1 and 2 are drawn centred with no font passed; indexes 3 to 5 pass the
                // grid font, true and near alignment.
                if (e.ColumnIndex < RemediationActionAppliedIndex)
                    dataGridViewUsers.DrawNormalCell(e, null, false, StringAlignment.Center);
                else // Tooltip columns
                    dataGridViewUsers.DrawNormalCell(e, dataGridViewUsers.Font, true, StringAlignment.Near);
            }
            // Draw the selection checkbox
            else if (e.ColumnIndex == CheckboxColumnIndex)
            {
                dataGridViewUsers.DrawCheckboxCell(e, true);
            }
            // Draw More info button with control border
            else if (e.ColumnIndex == MoreInfoColumnIndex)
            {
                dataGridViewUsers.DrawHyperlinkCell(e);
            }
            else
                // Let the default painting handle any other column
                e.Handled = false;
        }

        /// <summary>
        /// Virtual-mode callback: the grid asks for each visible cell's value, and it is built on
        /// demand.
        /// </summary>
        private void dataGridViewUsers_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            e.Value = GetCellValue(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Maps a row and column to a display value via the controller; a row with no user yields
        /// an empty string for every column.
        /// </summary>
        private object GetCellValue(int rowIndex, int columnIndex)
        {
            var user = controller.GetUser(rowIndex);

            if (user != null)
            {
                switch (columnIndex)
                {
                    case CheckboxColumnIndex:
                        // The checkbox cell's value is the controller's selection state, looked up
                        // by username rather than row index.
                        return controller.IsUserSelected(user.Username);

                    case UsernameIndex:
                        return user.Username;

                    case DetectedOnIndex:
                        return user.CompromisedOn;

                    case RemediationPolicyNameAppliedIndex:
                        return user.RemediationPolicyNameAppliedText;

                    case RemediationActionAppliedIndex:
                        return user.RemediationActionAppliedText;

                    case RemediationActionStatusIndex:
                        return user.RemediationActionStatusText;

                    case MoreInfoColumnIndex:
                        return "More info...";

                    default:
                        // Only reached by a column index outside the seven defined above.
                        return "???";
                }
            }

            return string.Empty;
        }

        private void dataGridViewUsers_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only data rows in the checkbox column toggle selection; header clicks (row -1) are
            // ignored here.
            if (e.ColumnIndex == CheckboxColumnIndex && e.RowIndex >= 0)
            {
                var user = controller.GetUser(e.RowIndex);
                if (user != null)
                {
                    // Selection is keyed by username, so it follows the user when sorting or
                    // filtering moves the row.
                    controller.ToggleUserSelected(user.Username);

                    controller.SelectedUsersChanged();

                    // Clear the select all checkbox once a single row changes
                    if (selectAllCheckBox.Checked)
                    {
                        // Changing a single row means "all" no longer holds, so the header box is
                        // cleared without triggering a deselect of every user.
                        ResetSelectAllCheckBox();
                    }
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Designer layout: header panel with filters and export/refresh, grid plus footer with
        /// counts and action buttons, and a message label and progress bar; the grid is virtual and
        /// read-only, and its column order defines the index constants.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.labelSearchByUsername = new System.Windows.Forms.Label();
            this.textBoxSearchUsername = new System.Windows.Forms.TextBox();
            this.labelStaleData = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelMonitoringPolicy = new System.Windows.Forms.Label();
            this.comboBoxMonitoringPolicy = new System.Windows.Forms.ComboBox();
            this.buttonUpdateData = new System.Windows.Forms.Button();
            this.buttonExportToCsv = new System.Windows.Forms.Button();
            this.buttonDisableAccounts = new System.Windows.Forms.Button();
            this.buttonForcePasswordChange = new System.Windows.Forms.Button();
            this.dataGridViewUsers = new DoubleBufferedDataGridView();
            this.dataGridViewcolumnHeaderCheckbox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColumnHeaderUsername = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColumnHeaderDetectedOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColumnHeaderPolicyApplied = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColumnHeaderOriginalActionTaken = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColumnHeaderRemediationActionStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColumnHeaderMoreInfo = new System.Windows.Forms.DataGridViewLinkColumn();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.labelSelectedCountValue = new System.Windows.Forms.Label();
            this.labelSelectedCount = new System.Windows.Forms.Label();
            this.panelCompromisedUserActions = new System.Windows.Forms.Panel();
            this.buttonSendUserNotificationEmail = new System.Windows.Forms.Button();
            this.labelUserCountValue = new System.Windows.Forms.Label();
            this.labelUserCount = new System.Windows.Forms.Label();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.timerTooltips = new System.Windows.Forms.Timer(this.components);
            this.progressBarReport = new System.Windows.Forms.ProgressBar();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsers)).BeginInit();
            this.panelFooter.SuspendLayout();
            this.panelCompromisedUserActions.SuspendLayout();
            this.panelGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSearchByUsername
            // 
            this.labelSearchByUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSearchByUsername.Location = new System.Drawing.Point(1074, 58);
            this.labelSearchByUsername.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelSearchByUsername.Name = "labelSearchByUsername";
            this.labelSearchByUsername.Size = new System.Drawing.Size(226, 35);
            this.labelSearchByUsername.TabIndex = 14;
            this.labelSearchByUsername.Text = "Search by Username:";
            this.labelSearchByUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxSearchUsername
            // 
            this.textBoxSearchUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearchUsername.Location = new System.Drawing.Point(1300, 58);
            this.textBoxSearchUsername.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textBoxSearchUsername.MaximumSize = new System.Drawing.Size(496, 20);
            this.textBoxSearchUsername.MinimumSize = new System.Drawing.Size(130, 20);
            this.textBoxSearchUsername.Name = "textBoxSearchUsername";
            this.textBoxSearchUsername.Size = new System.Drawing.Size(276, 31);
            this.textBoxSearchUsername.TabIndex = 13;
            // 
            // labelStaleData
            // 
            this.labelStaleData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStaleData.ForeColor = System.Drawing.Color.Red;
            this.labelStaleData.Location = new System.Drawing.Point(32, 50);
            this.labelStaleData.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelStaleData.Name = "labelStaleData";
            this.labelStaleData.Size = new System.Drawing.Size(420, 84);
            this.labelStaleData.TabIndex = 4;
            this.labelStaleData.Text = "This report\'s content is out of date. Click Refresh to regenerate the report.";
            this.labelStaleData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStaleData.Visible = false;
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.labelMonitoringPolicy);
            this.panelHeader.Controls.Add(this.comboBoxMonitoringPolicy);
            this.panelHeader.Controls.Add(this.buttonUpdateData);
            this.panelHeader.Controls.Add(this.buttonExportToCsv);
            this.panelHeader.Controls.Add(this.labelSearchByUsername);
            this.panelHeader.Controls.Add(this.textBoxSearchUsername);
            this.panelHeader.Controls.Add(this.labelStaleData);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(1600, 140);
            this.panelHeader.TabIndex = 5;
            // 
            // labelMonitoringPolicy
            // 
            this.labelMonitoringPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMonitoringPolicy.Location = new System.Drawing.Point(1074, 6);
            this.labelMonitoringPolicy.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelMonitoringPolicy.Name = "labelMonitoringPolicy";
            this.labelMonitoringPolicy.Size = new System.Drawing.Size(186, 35);
            this.labelMonitoringPolicy.TabIndex = 8;
            this.labelMonitoringPolicy.Text = "Monitoring Policy:";
            this.labelMonitoringPolicy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxMonitoringPolicy
            // 
            this.comboBoxMonitoringPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxMonitoringPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMonitoringPolicy.FormattingEnabled = true;
            this.comboBoxMonitoringPolicy.Location = new System.Drawing.Point(1300, 0);
            this.comboBoxMonitoringPolicy.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboBoxMonitoringPolicy.MaximumSize = new System.Drawing.Size(496, 0);
            this.comboBoxMonitoringPolicy.MinimumSize = new System.Drawing.Size(130, 0);
            this.comboBoxMonitoringPolicy.Name = "comboBoxMonitoringPolicy";
            this.comboBoxMonitoringPolicy.Size = new System.Drawing.Size(276, 33);
            this.comboBoxMonitoringPolicy.TabIndex = 3;
            this.comboBoxMonitoringPolicy.SelectedIndexChanged += new System.EventHandler(this.comboBoxMonitoringPolicy_SelectedIndexChanged);
            // 
            // buttonUpdateData
            // 
            this.buttonUpdateData.Location = new System.Drawing.Point(244, 0);
            this.buttonUpdateData.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonUpdateData.Name = "buttonUpdateData";
            this.buttonUpdateData.Size = new System.Drawing.Size(200, 44);
            this.buttonUpdateData.TabIndex = 2;
            this.buttonUpdateData.Text = "Refresh";
            this.buttonUpdateData.UseVisualStyleBackColor = true;
            this.buttonUpdateData.Click += new System.EventHandler(this.buttonUpdateData_Click);
            // 
            // buttonExportToCsv
            // 
            this.buttonExportToCsv.Location = new System.Drawing.Point(32, 0);
            this.buttonExportToCsv.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonExportToCsv.Name = "buttonExportToCsv";
            this.buttonExportToCsv.Size = new System.Drawing.Size(200, 44);
            this.buttonExportToCsv.TabIndex = 1;
            this.buttonExportToCsv.Text = "Export to CSV";
            this.buttonExportToCsv.UseVisualStyleBackColor = true;
            this.buttonExportToCsv.Click += new System.EventHandler(this.buttonExportToCsv_Click);
            // 
            // buttonDisableAccounts
            // 
            this.buttonDisableAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDisableAccounts.Location = new System.Drawing.Point(332, 21);
            this.buttonDisableAccounts.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonDisableAccounts.Name = "buttonDisableAccounts";
            this.buttonDisableAccounts.Size = new System.Drawing.Size(264, 44);
            this.buttonDisableAccounts.TabIndex = 6;
            this.buttonDisableAccounts.Text = "Disable Account(s) Now";
            this.buttonDisableAccounts.UseVisualStyleBackColor = true;
            this.buttonDisableAccounts.Click += new System.EventHandler(this.buttonDisableAccounts_Click);
            // 
            // buttonForcePasswordChange
            // 
            this.buttonForcePasswordChange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonForcePasswordChange.Location = new System.Drawing.Point(8, 21);
            this.buttonForcePasswordChange.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonForcePasswordChange.Name = "buttonForcePasswordChange";
            this.buttonForcePasswordChange.Size = new System.Drawing.Size(318, 44);
            this.buttonForcePasswordChange.TabIndex = 5;
            this.buttonForcePasswordChange.Text = "Force Password Change Now";
            this.buttonForcePasswordChange.UseVisualStyleBackColor = true;
            this.buttonForcePasswordChange.Click += new System.EventHandler(this.buttonForcePasswordChange_Click);
            // 
            // dataGridViewUsers
            // 
            this.dataGridViewUsers.AllowUserToAddRows = false;
            this.dataGridViewUsers.AllowUserToDeleteRows = false;
            this.dataGridViewUsers.AllowUserToResizeRows = false;
            this.dataGridViewUsers.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridViewUsers.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewUsers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewcolumnHeaderCheckbox,
            this.dataGridViewColumnHeaderUsername,
            this.dataGridViewColumnHeaderDetectedOn,
            this.dataGridViewColumnHeaderPolicyApplied,
            this.dataGridViewColumnHeaderOriginalActionTaken,
            this.dataGridViewColumnHeaderRemediationActionStatus,
            this.dataGridViewColumnHeaderMoreInfo});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewUsers.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewUsers.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewUsers.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewUsers.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.dataGridViewUsers.Name = "dataGridViewUsers";
            this.dataGridViewUsers.ReadOnly = true;
            this.dataGridViewUsers.RowHeadersVisible = false;
            this.dataGridViewUsers.RowHeadersWidth = 82;
            this.dataGridViewUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewUsers.Size = new System.Drawing.Size(1600, 563);
            this.dataGridViewUsers.TabIndex = 0;
            this.dataGridViewUsers.VirtualMode = true;
            this.dataGridViewUsers.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewUsers_CellClick);
            this.dataGridViewUsers.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewUsers_CellContentClick);
            this.dataGridViewUsers.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridViewUsers_CellPainting);
            this.dataGridViewUsers.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridViewUsers_CellValueNeeded);
            this.dataGridViewUsers.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewUsers_ColumnHeaderMouseClick);
            this.dataGridViewUsers.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridViewUsers_RowPrePaint);
            this.dataGridViewUsers.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridViewUsers_MouseMove);
            // 
            // dataGridViewcolumnHeaderCheckbox
            // 
            this.dataGridViewcolumnHeaderCheckbox.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewcolumnHeaderCheckbox.DataPropertyName = "Selected";
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.dataGridViewcolumnHeaderCheckbox.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewcolumnHeaderCheckbox.HeaderText = "";
            this.dataGridViewcolumnHeaderCheckbox.MinimumWidth = 10;
            this.dataGridViewcolumnHeaderCheckbox.Name = "dataGridViewcolumnHeaderCheckbox";
            this.dataGridViewcolumnHeaderCheckbox.ReadOnly = true;
            this.dataGridViewcolumnHeaderCheckbox.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewcolumnHeaderCheckbox.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewcolumnHeaderCheckbox.Width = 25;
            // 
            // dataGridViewColumnHeaderUsername
            // 
            this.dataGridViewColumnHeaderUsername.DataPropertyName = "Username";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.dataGridViewColumnHeaderUsername.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewColumnHeaderUsername.FillWeight = 125F;
            this.dataGridViewColumnHeaderUsername.HeaderText = "Username";
            this.dataGridViewColumnHeaderUsername.MinimumWidth = 10;
            this.dataGridViewColumnHeaderUsername.Name = "dataGridViewColumnHeaderUsername";
            this.dataGridViewColumnHeaderUsername.ReadOnly = true;
            this.dataGridViewColumnHeaderUsername.Width = 115;
            // 
            // dataGridViewColumnHeaderDetectedOn
            // 
            this.dataGridViewColumnHeaderDetectedOn.DataPropertyName = "DetectedOn";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewColumnHeaderDetectedOn.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewColumnHeaderDetectedOn.HeaderText = "Detected On";
            this.dataGridViewColumnHeaderDetectedOn.MinimumWidth = 10;
            this.dataGridViewColumnHeaderDetectedOn.Name = "dataGridViewColumnHeaderDetectedOn";
            this.dataGridViewColumnHeaderDetectedOn.ReadOnly = true;
            this.dataGridViewColumnHeaderDetectedOn.Width = 115;
            // 
            // dataGridViewColumnHeaderPolicyApplied
            // 
            this.dataGridViewColumnHeaderPolicyApplied.DataPropertyName = "RemediationPolicyNameAppliedText";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(2, 5, 0, 5);
            this.dataGridViewColumnHeaderPolicyApplied.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewColumnHeaderPolicyApplied.HeaderText = "Policy Applied ⓘ";
            this.dataGridViewColumnHeaderPolicyApplied.MinimumWidth = 10;
            this.dataGridViewColumnHeaderPolicyApplied.Name = "dataGridViewColumnHeaderPolicyApplied";
            this.dataGridViewColumnHeaderPolicyApplied.ReadOnly = true;
            this.dataGridViewColumnHeaderPolicyApplied.Width = 80;
            // 
            // dataGridViewColumnHeaderOriginalActionTaken
            // 
            this.dataGridViewColumnHeaderOriginalActionTaken.DataPropertyName = "RemediationActionAppliedText";
            this.dataGridViewColumnHeaderOriginalActionTaken.HeaderText = "Original Action Taken ⓘ";
            this.dataGridViewColumnHeaderOriginalActionTaken.MinimumWidth = 10;
            this.dataGridViewColumnHeaderOriginalActionTaken.Name = "dataGridViewColumnHeaderOriginalActionTaken";
            this.dataGridViewColumnHeaderOriginalActionTaken.ReadOnly = true;
            this.dataGridViewColumnHeaderOriginalActionTaken.Width = 100;
            // 
            // dataGridViewColumnHeaderRemediationActionStatus
            // 
            this.dataGridViewColumnHeaderRemediationActionStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewColumnHeaderRemediationActionStatus.DataPropertyName = "RemediationActionStatusText";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle6.Padding = new System.Windows.Forms.Padding(2, 5, 0, 5);
            this.dataGridViewColumnHeaderRemediationActionStatus.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewColumnHeaderRemediationActionStatus.HeaderText = "Remediation Action Status";
            this.dataGridViewColumnHeaderRemediationActionStatus.MinimumWidth = 10;
            this.dataGridViewColumnHeaderRemediationActionStatus.Name = "dataGridViewColumnHeaderRemediationActionStatus";
            this.dataGridViewColumnHeaderRemediationActionStatus.ReadOnly = true;
            // 
            // dataGridViewColumnHeaderMoreInfo
            // 
            this.dataGridViewColumnHeaderMoreInfo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewColumnHeaderMoreInfo.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewColumnHeaderMoreInfo.HeaderText = "";
            this.dataGridViewColumnHeaderMoreInfo.MinimumWidth = 70;
            this.dataGridViewColumnHeaderMoreInfo.Name = "dataGridViewColumnHeaderMoreInfo";
            this.dataGridViewColumnHeaderMoreInfo.ReadOnly = true;
            this.dataGridViewColumnHeaderMoreInfo.Text = "More info...";
            this.dataGridViewColumnHeaderMoreInfo.UseColumnTextForLinkValue = true;
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.labelSelectedCountValue);
            this.panelFooter.Controls.Add(this.labelSelectedCount);
            this.panelFooter.Controls.Add(this.panelCompromisedUserActions);
            this.panelFooter.Controls.Add(this.labelUserCountValue);
            this.panelFooter.Controls.Add(this.labelUserCount);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 563);
            this.panelFooter.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(1600, 150);
            this.panelFooter.TabIndex = 7;
            // 
            // labelSelectedCountValue
            // 
            this.labelSelectedCountValue.AutoSize = true;
            this.labelSelectedCountValue.Location = new System.Drawing.Point(170, 48);
            this.labelSelectedCountValue.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelSelectedCountValue.Name = "labelSelectedCountValue";
            this.labelSelectedCountValue.Size = new System.Drawing.Size(24, 25);
            this.labelSelectedCountValue.TabIndex = 8;
            this.labelSelectedCountValue.Text = "0";
            // 
            // labelSelectedCount
            // 
            this.labelSelectedCount.AutoSize = true;
            this.labelSelectedCount.Location = new System.Drawing.Point(54, 48);
            this.labelSelectedCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelSelectedCount.Name = "labelSelectedCount";
            this.labelSelectedCount.Size = new System.Drawing.Size(102, 25);
            this.labelSelectedCount.TabIndex = 7;
            this.labelSelectedCount.Text = "Selected:";
            // 
            // panelCompromisedUserActions
            // 
            this.panelCompromisedUserActions.Controls.Add(this.buttonSendUserNotificationEmail);
            this.panelCompromisedUserActions.Controls.Add(this.buttonDisableAccounts);
            this.panelCompromisedUserActions.Controls.Add(this.buttonForcePasswordChange);
            this.panelCompromisedUserActions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCompromisedUserActions.Location = new System.Drawing.Point(746, 63);
            this.panelCompromisedUserActions.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panelCompromisedUserActions.Name = "panelCompromisedUserActions";
            this.panelCompromisedUserActions.Size = new System.Drawing.Size(854, 87);
            this.panelCompromisedUserActions.TabIndex = 6;
            // 
            // buttonSendUserNotificationEmail
            // 
            this.buttonSendUserNotificationEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSendUserNotificationEmail.Location = new System.Drawing.Point(602, 21);
            this.buttonSendUserNotificationEmail.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonSendUserNotificationEmail.Name = "buttonSendUserNotificationEmail";
            this.buttonSendUserNotificationEmail.Size = new System.Drawing.Size(246, 44);
            this.buttonSendUserNotificationEmail.TabIndex = 7;
            this.buttonSendUserNotificationEmail.Text = "Notify User(s) by Email";
            this.buttonSendUserNotificationEmail.UseVisualStyleBackColor = true;
            this.buttonSendUserNotificationEmail.Click += new System.EventHandler(this.buttonSendUserNotificationEmail_Click);
            // 
            // labelUserCountValue
            // 
            this.labelUserCountValue.AutoSize = true;
            this.labelUserCountValue.Location = new System.Drawing.Point(170, 15);
            this.labelUserCountValue.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelUserCountValue.Name = "labelUserCountValue";
            this.labelUserCountValue.Size = new System.Drawing.Size(24, 25);
            this.labelUserCountValue.TabIndex = 5;
            this.labelUserCountValue.Text = "0";
            // 
            // labelUserCount
            // 
            this.labelUserCount.AutoSize = true;
            this.labelUserCount.Location = new System.Drawing.Point(32, 15);
            this.labelUserCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelUserCount.Name = "labelUserCount";
            this.labelUserCount.Size = new System.Drawing.Size(126, 25);
            this.labelUserCount.TabIndex = 4;
            this.labelUserCount.Text = "User Count:";
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.dataGridViewUsers);
            this.panelGrid.Controls.Add(this.panelFooter);
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Location = new System.Drawing.Point(0, 119);
            this.panelGrid.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(1600, 650);
            this.panelGrid.TabIndex = 6;
            // 
            // timerTooltips
            // 
            this.timerTooltips.Tick += new System.EventHandler(this.timerTooltips_Tick);
            // 
            // progressBarReport
            // 
            this.progressBarReport.Location = new System.Drawing.Point(594, 506);
            this.progressBarReport.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.progressBarReport.Name = "progressBarReport";
            this.progressBarReport.Size = new System.Drawing.Size(400, 44);
            this.progressBarReport.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarReport.TabIndex = 11;
            // 
            // labelMessage
            // 
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(0, 0);
            this.labelMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Padding = new System.Windows.Forms.Padding(0, 96, 0, 0);
            this.labelMessage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelMessage.Size = new System.Drawing.Size(1600, 769);
            this.labelMessage.TabIndex = 6;
            this.labelMessage.Text = "Loading data...";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CompromisedUsersView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.progressBarReport);
            this.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.Name = "CompromisedUsersView";
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsers)).EndInit();
            this.panelFooter.ResumeLayout(false);
            this.panelFooter.PerformLayout();
            this.panelCompromisedUserActions.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip timer, before the base class
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

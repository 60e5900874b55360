/*
 * A WinForms user control that shows a report of directory users in a virtual list and passes
 * filter changes, sorting, export and update requests to an injected controller. The constructor
 * gives itself to the controller as its view context, and the controller then drives the view
 * through RowCount, the cache flags, UpdateColumnHeader and the begin/end update pair. Rows are
 * not stored in the control: each row the list needs is fetched from the controller by index.
 * Hover tooltips on the two monitoring columns depend on a timer plus the cursor position and hint
 * time kept in fields.
 */
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using GarsaviaSharedCode.Models.EntitySearch;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ZalroLia.Abstract;

namespace ZalroLia.Pages.ContentControls.Reporting
{
    public partial class MonitoredUsersView : UserControl, IMonitoredUsersView
    {
        readonly IMonitoredUsersViewController controller;
        /// <summary>
        /// Stays false until the handle is created, so the filter handler ignores the SelectedIndex
        /// change made during setup.
        /// </summary>
        bool initialized = false;
        ActiveDirectoryUser hintUser = null;
        /// <summary>
        /// Non-null only while a tooltip is shown; this switches MouseMove from restarting the
        /// hover timer to hiding the tooltip.
        /// </summary>
        DateTime? hintShownAt = null;
        /// <summary>
        /// The list-relative cursor position last seen by MouseMove; the tooltip timer compares
        /// against it to tell that the cursor has stayed still.
        /// </summary>
        Point lastCursorPos;



        public MonitoredUsersView(IMonitoredUsersViewController controller)
        {
            this.controller = controller;
            this.HandleCreated += MonitoredUsersView_HandleCreated;
            this.Disposed += MonitoredUsersView_Disposed;

            // Must run before the wrappers below, because the designer fields are null until then.
            InitializeComponent();

            ListViewUsers = new ControlAbstraction<ListView>(listViewUsers);
            LabelMessage = new ControlAbstraction<Label>(labelMessage);
            ButtonExportToCsv = new ControlAbstraction<Button>(buttonExportToCsv);
            ButtonUpdateData = new ControlAbstraction<Button>(buttonUpdateData);

            // Done last, so every wrapped control already exists when the controller receives the
            // view.
            this.controller.ViewContext = this;
        }



        public UserControl AsUserControl
        {
            get { return this; }
        }


        public int RowCount
        {
            get { return listViewUsers.VirtualListSize; }
            // VirtualListSize sets how many rows the list will request through
            // RetrieveVirtualItem. The label reads CacheUpdating, CacheIsComplete and
            // LastCacheUpdate at this moment, so set them before RowCount; for example, 42 with a
            // complete cache shows "42 as of" plus the short date and time ("g").
            set
            {
                listViewUsers.VirtualListSize = value;
                if (this.CacheUpdating)
                {
                    labelUserCountValue.Text = "The user data is being updated...";
                }
                else
                {
                    string incomplete = CacheIsComplete ? string.Empty : " (The data is incomplete. Click Update to refresh.)";
                    labelUserCountValue.Text = string.Format("{0} as of {1}{2}", value, LastCacheUpdate.ToString("g"), incomplete);
                }
            }
        }



        public IControl ListViewUsers { get; }


        public IControl LabelMessage { get; }


        public IControl ButtonExportToCsv { get; }


        public IControl ButtonUpdateData { get; }


        public bool CacheIsComplete { get; set; }


        public bool CacheUpdating { get; set; }


        public DateTime LastCacheUpdate { get; set; }


        public bool ShowStaleDataMessage
        {
            get { return labelStaleData.Visible; }
            set { labelStaleData.Visible = value; }
        }



        public IAsyncResult InvokeAsync(Action action)
        {
            return this.DoBeginInvoke(action);
        }

        public void Invoke(Action action)
        {
            this.DoInvoke(action);
        }

        public void LoadReport()
        {
            controller.Reload();
        }


        public void BeginListUpdate()
        {
            listViewUsers.BeginUpdate();
        }


        public void EndListUpdate()
        {
            listViewUsers.EndUpdate();
        }


        public void BeforeDispose()
        {
            controller.PageClosing();
        }
        

        /// <summary>
        /// Image indexes follow imageListSortIcons: 0 no sort, 1 up arrow, 2 down arrow. For
        /// example, column 1 ascending gives Username image 1 and every other column image 0;
        /// Refresh repaints the headers.
        /// </summary>
        public void UpdateColumnHeader(int sortColumnIndex, bool sortAscending)
        {
            for (int i = 0; i < listViewUsers.Columns.Count; i++)
            {
                if (i == sortColumnIndex)
                    listViewUsers.Columns[i].ImageIndex = sortAscending ? 1 : 2;
                else
                    listViewUsers.Columns[i].ImageIndex = 0;
            }

            listViewUsers.Refresh();
        }

        

        /// <summary>
        /// Called for each row the list needs, so e.ItemIndex must fall within the range the
        /// controller covers. Sub-items are added in column order, which makes the password and
        /// credential cells indexes 4 and 5, as the tooltip timer expects. Disabling
        /// UseItemStyleForSubItems is what lets the per-cell fonts and colours take effect.
        /// </summary>
        private void ListViewUsers_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            ActiveDirectoryUser user = controller.GetUser(e.ItemIndex);
            e.Item = new ListViewItem(user.EffectivePolicyName);
            e.Item.UseItemStyleForSubItems = false;
            e.Item.SubItems.Add(user.Username);
            e.Item.SubItems.Add(user.FirstName);
            e.Item.SubItems.Add(user.LastName);

            ListViewItem.ListViewSubItem pwMonitorSubItem = e.Item.SubItems.Add(user.PasswordMonitorStatusText);
            pwMonitorSubItem.Font = new Font(pwMonitorSubItem.Font, FontStyle.Underline);
            pwMonitorSubItem.ForeColor = Color.Blue;

            ListViewItem.ListViewSubItem cmMonitorSubItem = e.Item.SubItems.Add(user.CredentialMonitorStatusText);
            cmMonitorSubItem.Font = new Font(cmMonitorSubItem.Font, FontStyle.Underline);
            cmMonitorSubItem.ForeColor = Color.Blue;

            ListViewItem.ListViewSubItem cppSubItem = e.Item.SubItems.Add(user.CompromisedStatusText);

            // The compromised cell is red with white text when compromised, green with white text
            // when a password is held, and yellow otherwise; it is grey when neither feature is
            // enabled or the user is neither monitored nor compromised.
            if ((user.CppEnabled || user.CmEnabled) && (user.IsMonitored() || user.IsCompromised))
            {
                cppSubItem.BackColor = user.IsCompromised ? Color.FromArgb(207, 0, 0)
                                     : user.MonitoringData.HasPassword ? Color.FromArgb(0, 195, 0)
                                     : Color.FromArgb(255, 255, 50);

                cppSubItem.ForeColor = user.IsCompromised || user.MonitoringData.HasPassword ? Color.White : Color.Black;
            }
            else
            {
                cppSubItem.BackColor = Color.FromArgb(200, 200, 200);
                cppSubItem.ForeColor = Color.Black;
            }
        }

        private void ComboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;
            
            // The combo index is cast straight to the filter enum, so the item order must match
            // the enum values.
            controller.FilterType = (Models.MonitoredUsersReportFilterType)comboBoxFilter.SelectedIndex;
        }

        private void ListViewUsers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            controller.Sort(e.Column);
        }

        private void MonitoredUsersView_HandleCreated(object sender, EventArgs e)
        {
            // Unsubscribes so that setup runs only once, even if the handle is created again.
            this.HandleCreated -= MonitoredUsersView_HandleCreated;

            comboBoxFilter.SelectedIndex = 0;
            controller.InitializeTooltips();
            initialized = true;
        }

        private void MonitoredUsersView_Disposed(object sender, EventArgs e)
        {
            controller.DeinitializeTooltips();
        }

        private void listViewUsers_MouseMove(object sender, MouseEventArgs e)
        {
            // Ignores moves that report the same position. With a tooltip shown, the first move
            // more than 10 ms after it appeared hides it. Otherwise, disabling and re-enabling the
            // timer restarts its countdown, so the tick comes only after the cursor rests.
            if (e.Location.X != lastCursorPos.X || e.Location.Y != lastCursorPos.Y)
            {
                if (hintShownAt != null)
                {
                    if ((DateTime.Now - (DateTime)hintShownAt).TotalMilliseconds > 10)
                    {
                        controller.HideLastShownTooltip();
                        hintShownAt = null;
                        hintUser = null;
                    }
                }
                else
                {
                    timerTooltip.Enabled = false;
                    timerTooltip.Enabled = true;
                }

                lastCursorPos = e.Location;
            }
        }

        private void timerTooltip_Tick(object sender, EventArgs e)
        {
            // Stops the timer so each rest gives one tick; a tooltip is shown only if the cursor
            // is still where MouseMove last saw it.
            timerTooltip.Enabled = false;
            Point localized = listViewUsers.PointToClient(Cursor.Position);

            if (localized.X == lastCursorPos.X && localized.Y == lastCursorPos.Y)
            {
                ListViewHitTestInfo hitTestInfo = listViewUsers.HitTest(localized.X, localized.Y);

                if (hitTestInfo.SubItem != null)
                {
                    ActiveDirectoryUser user = controller.GetUser(hitTestInfo.Item.Index);

                    if (user != null)
                    {
                        int subItemIndex = hitTestInfo.Item.SubItems.IndexOf(hitTestInfo.SubItem);

                        // Index 4 is the Password Mntrg column and 5 is Credentials Mntrg; any
                        // other cell shows nothing.
                        if (subItemIndex == 4)
                        {
                            controller.ShowPasswordMonitoringTooltip(user);
                            hintShownAt = DateTime.Now;
                            hintUser = user;
                        }
                        else if (subItemIndex == 5)
                        {
                            controller.ShowCredentialMonitoringTooltip(user);
                            hintShownAt = DateTime.Now;
                            hintUser = user;
                        }
                    }
                }
            }
        }

        private void buttonExportToCsv_Click(object sender, EventArgs e)
        {
            // Presets the name from the dialog's start folder and the controller's default
            // filename; the export runs only when the user confirms with OK.
            saveFileDialogExportToCsv.FileName = Path.Combine(saveFileDialogExportToCsv.InitialDirectory, controller.GetDefaultReportFilename());

            if (saveFileDialogExportToCsv.ShowDialog(this) == DialogResult.OK)
            {
                controller.ExportToCsv(saveFileDialogExportToCsv.FileName);
            }
        }

        private void buttonUpdateData_Click(object sender, EventArgs e)
        {
            controller.UpdateCache();
        }

        private void listViewUsers_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void listViewUsers_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void listViewUsers_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Every cell is drawn here with centred text that is cut with an ellipsis over its own
            // background colour, while rows and headers keep the default drawing.
            e.DrawDefault = false;
            e.DrawBackground();
            e.DrawText(TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private void timerUpdateOutOfDateLabel_Tick(object sender, EventArgs e)
        {
            // Called at the timer's 10000 ms interval; the controller decides whether the
            // stale-data label shows.
            controller.UpdateOutOfDateLabelVisibility();
        }
    }
}

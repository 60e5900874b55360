/*
 * Displays a report of directory users grouped by shared password and passes user actions to its
 * page controller. The constructor wraps the designer controls, exposes them through the view
 * interface, and then registers the view with the controller as its ViewContext. The controller
 * fills the list through PopulateListView, which callers can wrap in BeginListUpdate and
 * EndListUpdate. It also sets RowCount, which updates the count label. The list is owner-drawn:
 * the Administrator column is painted as a checkbox and the other columns as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Concrete;
using ZalroLia.Controls;
using ZalroLia.Models.Reporting;
using ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
    public partial class UsersSharingPasswordsReportView : BaseUserReportCacheView, IUsersSharingPasswordsReportView
    {
        /// <summary>
        /// Set to null in HandleDisposed before the base class disposal runs.
        /// </summary>
        private IUsersSharingPasswordsReportPageController controller;
    
        private int rowCount;

        public UsersSharingPasswordsReportView(IUsersSharingPasswordsReportPageController controller) :  base(controller)
        {
            this.controller = controller;

            InitializeComponent();

            // The wrappers are created before the controller receives this view on the
            // constructor's last line, so they are already set when it does.
            FilterDrowDown = new ControlAbstraction<ComboBox>(comboBoxFilter);
            UserDisplayViewControl = new ControlAbstraction<ListView>(listViewUsers);
            ButtonExportToCsv = new ControlAbstraction<Button>(buttonExportToCsv);
            ButtonUpdateData = new ControlAbstraction<Button>(buttonUpdateData);
            LabelMessage = new ControlAbstraction<Label>(labelMessage);
            LabelStaleData = new ControlAbstraction<Label>(labelStaleData);
            LabelUserCount = new ControlAbstraction<Label>(labelUserCountValue);
            TextBoxSearchByUsername = new ControlAbstraction<TextBox>(textBoxSearchUsername);
            ProgressBarReport = new ControlAbstraction<ProgressBar>(progressBarReport);

            this.controller.ViewContext = this;
        }

        /// <summary>
        /// Every assignment also pushes the value into the user count label at the bottom of the
        /// view.
        /// </summary>
        public override int RowCount
        {
            get => rowCount;
            set
            {
                rowCount = value;

                UpdateUserCountLabel(value);
            }
        }

        public IControl FilterDrowDown { get; }

        public void BeginListUpdate()
        {
            listViewUsers.BeginUpdate();
        }

        public void EndListUpdate()
        {
            listViewUsers.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the list from scratch: each inner list becomes one group with a header such as
        /// "3 users sharing the same password", and each user becomes one item in that group.
        /// </summary>
        public void PopulateListView(IReadOnlyList<IReadOnlyList<ActiveDirectoryUser>> data)
        {
            listViewUsers.Items.Clear();
            listViewUsers.Groups.Clear();

            foreach (var usersSharingOnePassword in data)
            {
                var userSharingOnePasswordList = usersSharingOnePassword.ToList();

                var listGroup = new ListViewGroup(
                    $"{userSharingOnePasswordList.Count} users sharing the same password");
                listViewUsers.Groups.Add(listGroup);
                // Lets the window process pending messages after each group and each item is
                // added, so the view keeps repainting during a long population.
                Application.DoEvents();

                foreach (var userDisplay in userSharingOnePasswordList)
                {
                    // The item text fills the 1-pixel dummy column 0; sub-items fill columns 1 to
                    // 4. The Tag keeps the user so the Administrator cell can be drawn from it.
                    var lvi = new ListViewItem(string.Empty);
                    lvi.Group = listGroup;
                    lvi.SubItems.Add(userDisplay.Username);
                    lvi.SubItems.Add(userDisplay.FirstName);
                    lvi.SubItems.Add(userDisplay.LastName);
                    lvi.SubItems.Add(userDisplay.IsPrivilegedAccount ? "Yes" : "No");
                    lvi.Tag = userDisplay;

                    listViewUsers.Items.Add(lvi);
                    Application.DoEvents();
                }
            }

            // Marks all groups collapsible only after every group has been added.
            listViewUsers.SetGroupCollapseStateAll(ListViewGroupState.Collapsable);
        }

        protected override void CompleteInitialization()
        {
            base.CompleteInitialization();
            // Shows the first entry and sets the matching scope directly instead of relying on the
            // selection-change handler.
            comboBoxFilter.SelectedIndex = 0;
            controller.Scope = RiskyUsersReportScope.AllPolicyUsers;
        }

        protected override void UpdateFilterStates(bool enabled)
        {
            base.UpdateFilterStates(enabled);
            FilterDrowDown.Enabled = enabled;
        }

        #region Event handlers

        protected override void HandleDisposed()
        {
            controller = null;

            base.HandleDisposed();
        }

        private void listViewUsers_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void listViewUsers_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = false;
        }

        private void listViewUsers_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = false;
            e.DrawBackground();

            // Column 4 is drawn as a checkbox from the Tag's IsPrivilegedAccount, not from its
            // "Yes"/"No" text. A null Tag gives a null value.
            if (e.ColumnIndex == 4)
            {
                listViewUsers.DrawCheckboxCell(e, false, o => ((ActiveDirectoryUser) o)?.IsPrivilegedAccount);
            }
            else
            {
                switch (e.ColumnIndex)
                {
                    case 1:
                    case 2:
                    case 3:
                        e.DrawText(TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                        break;
                    // Only column 0, the dummy column, reaches this branch.
                    default:
                        e.DrawText(TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                        break;
                }
            }
        }

        private void buttonExportToCsv_Click(object sender, EventArgs e)
        {
            controller.ExportToCsv();
        }

        private void buttonUpdateData_Click(object sender, EventArgs e)
        {
            controller.UpdateCache();
        }

        private void comboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Initialized)
            {
                // The cast treats the item position as the enum value, so reordering the combo
                // items changes which scope is selected.
                controller.Scope = (RiskyUsersReportScope) comboBoxFilter.SelectedIndex;
            }
        }

        #endregion
    }
}

using System;
using ZalroLia.Models;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.EntitySearch;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIControllers
{
    /// <summary>
    /// Controller for the view that displays the monitored users in a data grid/list view.
    /// </summary>
    public interface IMonitoredUsersViewController : IBaseDockablePageController
    {
        /// <summary>
        /// Gets/sets the filter to apply to the displayed user data.
        /// </summary>
        MonitoredUsersReportFilterType FilterType { get; set; }

        /// <summary>
        /// Gets the domain auth credential to use when fetching data.
        /// </summary>
        DomainCredential DomainCredential { get; }

        /// <summary>
        /// Gets the path of the organizational unit to use to restrict data fetching to.
        /// </summary>
        string OrganizationalUnitPath { get; }

        /// <summary>
        /// Initializes the data grid/list view.
        /// </summary>
        void InitializeDataGrid();

        /// <summary>
        /// Gets the user at the given index (to display for the list item at the given position).
        /// </summary>
        /// <param name="index">Index of the item/user.</param>
        /// <returns>The user at the given index.</returns>
        ActiveDirectoryUser GetUser(int index);

        /// <summary>
        /// Shows a tooltip for the password monitoring cell of the given user.
        /// </summary>
        /// <param name="user">The user.</param>
        void ShowPasswordMonitoringTooltip(ActiveDirectoryUser user);

        /// <summary>
        /// Shows a tooltip for the credential monitoring cell of the given user.
        /// </summary>
        /// <param name="user">The user.</param>
        void ShowCredentialMonitoringTooltip(ActiveDirectoryUser user);

        /// <summary>
        /// Remove the last shown tooltip (if any).
        /// </summary>
        void HideLastShownTooltip();

        /// <summary>
        /// Sorts the data grid by the given column.
        /// </summary>
        /// <param name="columnIndex">Index of the column to sort by.</param>
        /// <remarks>
        /// Sorts ascending on the first click. On subsequent clicks, toggles between ascending and descending.
        /// On a click on a different column (1sr click), resets the sort direction to ascending.
        /// </remarks>
        void Sort(int columnIndex);

        /// <summary>
        /// Exports the data grid's items to a file in CSV format.
        /// </summary>
        /// <param name="filepath">Path of the file to export to.</param>
        void ExportToCsv(string filepath);

        /// <summary>
        /// Gets the default filename to use to save a CSV export of the data grid with.
        /// </summary>
        /// <returns>The default filename.</returns>
        string GetDefaultReportFilename();

        /// <summary>
        /// Starts a cached data update (synchronizes the cached data to AD).
        /// </summary>
        void UpdateCache();

        /// <summary>
        /// Update the highlighted out-of-date label visibility.
        /// </summary>
        /// <remarks>
        /// Called by a timer to periodically check for out-of-date data while this page is shown.
        /// </remarks>
        void UpdateOutOfDateLabelVisibility();

        /// <summary>
        /// Checks whether AD credentials have been supplied.
        /// </summary>
        /// <returns>True if credentials have been supplied, false otherwise.</returns>
        bool AreAdCredentialsAvailable();
    }
}

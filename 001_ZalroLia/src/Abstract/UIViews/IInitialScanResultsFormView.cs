/*
 * Describes the initial scan results form: a user list view with a settable RowCount, count labels
 * for each category, an export button, and sort state drawn in the column header.
 */
using ZalroLia.Models;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IInitialScanResultsFormView:
        IBasePageView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        int RowCount { get; set; }

        IControl ListViewUsers { get; }

        IControl ButtonExportToCsv { get; }

        IControl LabelUserCount { get; }

        IControl LabelWeakPasswordUserCount { get; }

        IControl LabelCompromisedPasswordUserCount { get; }

        IControl LabelAccountsSharingPasswordsCount { get; }

        IControl LabelAdminCount { get; }

        IControl LabelNonExpiringUserCount { get; }

        IControl LabelExpiredUserCount { get; }

        IControl LabelStaleAccountCount { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void ShowReport(IWin32Window parent, InitialScanResults scanResults);

        /// <summary>
        /// BeginListUpdate and EndListUpdate form a bracket around changes to the list, so each
        /// Begin needs a matching End.
        /// </summary>
        void BeginListUpdate();

        void EndListUpdate();

        /// <summary>
        /// The call takes both the sort column index and the direction, so the header can be drawn
        /// from these two values alone.
        /// </summary>
        void UpdateColumnHeader(int sortColumnIndex, bool sortAscending);

        void Close();
    }
}

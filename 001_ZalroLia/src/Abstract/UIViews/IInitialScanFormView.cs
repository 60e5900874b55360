/*
 * Describes the initial scan form. It takes progress as done and total counts with item text,
 * receives InitialScanResults through ShowResults, opens with ShowDialog, and exposes its cancel
 * button and header as handles.
 */
using ZalroLia.Models;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IInitialScanFormView:
        IBasePageView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl ButtonCancel { get; }

        IControl PanelHeader { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void SetProgress(int done, int total, string itemText);

        void ShowResults(InitialScanResults scanResults);

        DialogResult ShowDialog(IWin32Window owner);
    }
}

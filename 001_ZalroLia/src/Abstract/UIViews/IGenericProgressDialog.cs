/*
 * Describes a modal progress dialog with two ShowModal overloads, one with a work Action and one
 * without, and a DoWork event. Progress is reported as done and total counts with item text.
 * Cancelled has no setter here, so callers use Cancel instead, and changes are announced through
 * CancelledChanged.
 */
using System;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IGenericProgressDialog:
        IBasePageView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        bool Cancelled { get; }


        // --------------------------------------------------
        // events
        // --------------------------------------------------
        event EventHandler DoWork;

        event EventHandler CancelledChanged;


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        DialogResult ShowModal(IWin32Window parent, string caption, Action workAction);

        DialogResult ShowModal(IWin32Window parent, string caption);

        void SetProgress(int done, int total, string itemText);

        void Cancel();

        void Close();
    }
}

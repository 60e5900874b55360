/*
 * Sets the base surface of every page view: a window handle usable as a dialog parent, disposal,
 * focus, a wait cursor switch and repaint. It also offers thread marshalling in the WinForms style
 * through InvokeRequired with a blocking Invoke and an InvokeAsync variant.
 */
using System;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IBasePageView:
        IWin32Window,
        IDisposable
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        bool InvokeRequired { get; }
        
        bool UseWaitCursor { get; set; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        bool Focus();

        void Update();

        void InvokeAsync(Action action);

        void Invoke(Action action);
    }
}

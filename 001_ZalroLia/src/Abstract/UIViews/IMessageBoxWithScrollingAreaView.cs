/*
 * Extends the custom message box with a scrolling message text box and two button handles.
 * ShowModalOk takes the parent, message and MessageBoxIcon and returns a DialogResult, while the
 * base ShowModal(parent) stays available too.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IMessageBoxWithScrollingAreaView:
        ICustomMessageBoxView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl TextBoxMessage { get; }

        IControl Button1 { get; }

        IControl Button2 { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        DialogResult ShowModalOk(IWin32Window parent, string message, MessageBoxIcon icon);

    }
}

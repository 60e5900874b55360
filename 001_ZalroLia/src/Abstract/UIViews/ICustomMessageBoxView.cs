/*
 * Sets the shared contract for custom message boxes, which open modally over a parent and end with
 * a DialogResult. Two specialised message box views in this namespace extend it with their own
 * ShowModal overloads.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface ICustomMessageBoxView:
        IBasePageView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        string Text { get; set; }

        DialogResult DialogResult { get; set; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        DialogResult ShowModal(IWin32Window parent);
        
        void Close();

        void SetIcon(Icon systemIcon);
    }
}

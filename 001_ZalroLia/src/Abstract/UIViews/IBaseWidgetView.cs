/*
 * Adds an AsUserControl property to the base page view, so a widget can be placed into a host as a
 * WinForms UserControl.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IBaseWidgetView : 
        IBasePageView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        UserControl AsUserControl { get; }
    }
}

/*
 * Describes the main window as header and content panels plus a version label. Navigation uses
 * menu node names given as strings rather than node objects.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IMainFormView:
        IBasePageView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl LabelVersion { get; }
        
        IControl PanelHeader { get; }
        IControl PanelContent { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void ExpandMenuFull();

        void Close();

        void SetSelectedMenuNodeByName(string name);

        void RedrawNavBar();
    }
}

/*
 * Describes a wizard page that hosts replaceable content in a panel area, with header text and a
 * title.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract
{
    public interface IInnerWizardPage : IContentPage
    {
        IWizardPageContent Content { get; set; }
        IControl PanelContentArea { get; }
        string HeaderText { get; set; }
        string Title { get; set; }
    }
}

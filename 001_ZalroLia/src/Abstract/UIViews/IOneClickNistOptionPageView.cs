/*
 * Describes the one-click NIST option page. ConfigureForNist can be read and set, but
 * OptionSelected is read-only to callers. Reset and FireValidationExecuted are the calls a
 * controller can make.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IOneClickNistOptionPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        bool ConfigureForNist { get; set; }

        bool OptionSelected { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void Reset();

        void FireValidationExecuted();
    }
}

/*
 * Describes the business-specific words page as a dockable page. Its word list is read and
 * replaced as a whole through one IEnumerable<string> property, and there is a call to fire
 * validation.
 */
using System.Collections.Generic;

namespace ZalroLia.Abstract.UIViews
{
    public interface IBusinessSpecificWordsPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IEnumerable<string> BusinessSpecificWordsEntries { get; set; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void FireValidationExecuted();

    }
}

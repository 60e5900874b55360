/*
 * Declares a contract for a reporting page controller bound to its view.
 */
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IReportingPageController
    {
        IReportingPageView ViewContext { get; set; }

        void ViewInitialized();
        void Reload();
    }
}

/*
 * Controls the setup wizard form. It exposes the active page, its index and its wizard content,
 * moves Back and Next, and BeforeFormClose turns a close reason into a SetupWizardCloseResult.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Models;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface ISetupWizardFormController : IDisposable
    {
        ISetupWizardFormView ViewContext { get; set; }
        IWizardPageContent ActiveContentPage { get; }
        int ActivePageIndex { get; }
        IContentPage ActivePage { get; }

        void Shown();
        void Back();
        void Next();

        SetupWizardCloseResult BeforeFormClose(CloseReason reason);
    }
}

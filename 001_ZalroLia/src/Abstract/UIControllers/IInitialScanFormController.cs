/*
 * Controls the initial scan form: Start and Cancel the scan, and NotifyFormClosing returns a bool
 * when the form closes.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IInitialScanFormController : IDisposable
    {
        IInitialScanFormView ViewContext { get; set; }

        bool NotifyFormClosing();
        void Cancel();
        void Start();
    }
}

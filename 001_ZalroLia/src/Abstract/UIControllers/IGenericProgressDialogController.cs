/*
 * Disposable controller that holds the generic progress dialog view as its context.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IGenericProgressDialogController : IDisposable
    {
        IGenericProgressDialog ViewContext { get; set; }
    }
}

/*
 * Holds a settable reference to a progress dialog view. It keeps no other state, and disposing it
 * does nothing.
 */
using System;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Concrete.UIControllers
{
    public class GenericProgressDialogController : IGenericProgressDialogController
    {
        public IGenericProgressDialog ViewContext { get; set; }

        #region IDisposable Support
        public void Dispose()
        {
        }
        #endregion
    }
}

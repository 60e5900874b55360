/*
 * Base for custom message box controllers tied to a view type; CloseModal closes the box with a
 * button number.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface ICustomMessageBoxController<TView> : IDisposable where TView : class, ICustomMessageBoxView
    {
        TView ViewContext { get; set; }

        void CloseModal(int buttonNumber);
    }
}

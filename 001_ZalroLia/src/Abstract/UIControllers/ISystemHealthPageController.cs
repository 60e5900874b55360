/*
 * Controls the system health page, whose only action is Reload.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface ISystemHealthPageController : IDisposable
    {
        ISystemHealthPageView ViewContext { get; set; }

        void Reload();
    }
}

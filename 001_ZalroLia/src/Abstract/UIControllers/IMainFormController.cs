/*
 * Controls the main form: showing, closing and reloading health data. A menu change happens in two
 * steps, where MenuNodeBeforeChange returns a bool and MenuNodeAfterChange follows. It also
 * exposes the current page and the alert count.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IMainFormController : IDisposable
    {
        IContentPage CurrentPage { get; }
        int AlertCount { get; }
        IMainFormView ViewContext { get; set; }

        void Shown();
        bool MenuNodeBeforeChange(string name);
        void MenuNodeAfterChange(string name);

        bool NotifyFormClosing();

        void ReloadHealthData();
    }
}

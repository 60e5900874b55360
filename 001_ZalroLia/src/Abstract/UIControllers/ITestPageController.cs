/*
 * Controls the test page. It receives the current composite settings, reacts to username or
 * password edits and key-ups, and starts or stops a test with one toggle call.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    public interface ITestPageController : IDisposable
    {
        ITestPageView ViewContext { get; set; }

        void SetCurrentSettings(GarsaviaForAdCompositeSettings currentSettings);

        void UsernameOrPasswordChanged();
        void StartOrStopTest();
        void UsernameOrPasswordKeyUp(KeyEventArgs eventArgs);
    }
}

/*
 * Controls a message box with a scrolling text area, shown modally by ShowModalOk with a message
 * and an icon.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IMessageBoxWithScrollingAreaController : ICustomMessageBoxController<IMessageBoxWithScrollingAreaView>, IDisposable
    {
        DialogResult ShowModalOk(IWin32Window parent, string message, MessageBoxIcon icon);
    }
}

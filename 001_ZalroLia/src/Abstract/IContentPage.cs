/*
 * Describes a page that is both a window handle and disposable, and exposes its UserControl and
 * dock style.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;

namespace ZalroLia.Abstract
{
    public interface IContentPage : IWin32Window, IDisposable
    {
        UserControl AsUserControl { get; }
        DockStyle Dock { get; set; }
    }
}

/*
 * Declares a startup check that reports whether the program may go on running.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract
{
    public interface IConsoleStartupPrerequisiteChecker
    {
        bool EnsureOkToRun(IWin32Window parentWindowForMessageBoxes);
    }
}

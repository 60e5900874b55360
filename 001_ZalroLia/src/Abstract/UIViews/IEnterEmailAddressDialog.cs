/*
 * Describes an email entry dialog. ExecuteModal edits the caller's string through ref and takes a
 * Func<string, bool> validator from the caller; a bool comes back from the call.
 */
using System;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IEnterEmailAddressDialog:
        IWin32Window,
        IDisposable
    {
        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        bool ExecuteModal(IWin32Window parent, ref string value, Func<string, bool> validatorFunc);
    }
}

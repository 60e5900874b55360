/*
 * Describes a compromised user details dialog. ShowModal takes the parent window and an
 * ActiveDirectoryUser, and the view reports chosen override actions to subscribers through
 * ApplyAction with CompromisedUserOverrideActionEventArgs.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.UIViews
{
    public interface ICompromisedUserDetailsView:
        IBasePageView
    {
        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void ShowModal(IWin32Window parent, ActiveDirectoryUser user);

        // --------------------------------------------------
        // events
        // --------------------------------------------------
        event EventHandler<CompromisedUserOverrideActionEventArgs> ApplyAction;
    }
}

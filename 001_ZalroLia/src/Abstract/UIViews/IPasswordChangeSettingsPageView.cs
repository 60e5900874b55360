/*
 * Describes the password change settings page, with one enforcement flag for change and one for
 * reset. It adds calls that enable or disable the enforcement controls and fire validation,
 * separate from the flag values.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IPasswordChangeSettingsPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        bool EnforceOnPasswordChange { get; set; }

        bool EnforceOnPasswordReset { get; set; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void FireValidationExecuted();

        void EnableEnforceOnPasswordChangeControls();

        void DisableEnforceOnPasswordChangeControls();
    }
}

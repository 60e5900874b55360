/*
 * Describes the email customization dialog, which opens modally for one MonitoringPolicy and
 * EmailCustomizationTarget and returns a bool. SelectLogoFile yields a file name as a string,
 * which SetPictureBoxLogo and ShowPreview each take. The company, intro and footer fields are
 * reached through IControl handles.
 */
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ZalroLia.Abstract.UIViews
{
    public interface ICustomizeEmailDialogView:
        IBasePageView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl TextBoxCompanyName { get; }

        IControl TextBoxIntroText { get; }

        IControl TextBoxFooterText { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        bool ShowModal(System.Windows.Forms.IWin32Window parent, GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy, EmailCustomizationTarget target);

        string SelectLogoFile();

        void SetPictureBoxLogo(string filename);

        void ShowPreview(string filename);

        void LockControls();

        void UnlockControls();
    }
}

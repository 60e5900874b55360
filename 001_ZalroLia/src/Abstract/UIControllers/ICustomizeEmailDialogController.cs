using System;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ZalroLia.Abstract.UIControllers
{
    /// <summary>
    /// Edits the notification email of one policy for the chosen target.
    /// </summary>
    public interface ICustomizeEmailDialogController : IDisposable
    {
        ICustomizeEmailDialogView ViewContext { get; set; }
        GarsaviaForAdSharedSettingsV5.MonitoringPolicy Policy { get; set; }
        EmailCustomizationTarget Target { get; set; }

        /// <summary>
        /// The action runs only after saving succeeds.
        /// </summary>
        void Save(Action saveSuccessAction);
        void SelectLogo();
        void ResetLogo();
        void RenderPreview();
        /// <summary>
        /// The result decides whether the dialog may close, so unsaved edits can stop it.
        /// </summary>
        bool NotifyFormClosing();
        void Shown();
        void DataChanged();
        /// <summary>
        /// Releases temporary state such as preview or logo data.
        /// </summary>
        void CleanUp();

        string GetImageRequirementsText();
        /// <summary>
        /// Asks the user for confirmation that they want to use the default settings, and if confirmed, makes the service call.
        /// </summary>
        void UseDefaults(Action successAction);
    }
}

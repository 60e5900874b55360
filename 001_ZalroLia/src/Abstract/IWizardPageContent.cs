/*
 * Defines content hosted in a setup wizard page. It is configured for a content type, loads from
 * and saves to the composite settings, and reports validity and whether going back is allowed.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract
{
    public interface IWizardPageContent : ISaveablePage
    {
        event EventHandler ValidationExecuted;

        PageContentType ContentType { get; }
        bool IsValid { get; }
        bool CanGoBack { get; }

        void ConfigureForWizard(PageContentType contentType);
        void LoadSettings(GarsaviaForAdCompositeSettings settings);
        /// <summary>
        /// Takes the navigation direction and returns a bool, so a save can depend on whether the
        /// wizard moves back or forward.
        /// </summary>
        bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);
    }
}

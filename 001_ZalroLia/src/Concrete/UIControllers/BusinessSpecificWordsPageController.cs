/*
 * Edits the business-specific word list kept in the custom password dictionary of the V5 shared
 * settings. Standalone use goes through the parameterless LoadSettings and SaveSettings, which
 * show the wait cursor, load the stored settings on a background task and return to the view to
 * finish. Wizard use goes through the overrides that take a settings object. Saving captures the
 * page values, reloads the stored settings and copies only the dictionary entries and the Enabled
 * flag onto them, so other stored values are kept. SettingChanged sets IsDirty, and loads or saves
 * clear it.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using System.Linq;
using System.Threading.Tasks;

namespace ZalroLia.Concrete.UIControllers
{
    public class BusinessSpecificWordsPageController : BaseWizardPageController<IBusinessSpecificWordsPageView>, IBusinessSpecificWordsPageController
    {
        public BusinessSpecificWordsPageController(
            ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
            ITaskFactory taskFactory, IMouseMover mouseMover, IWaitService waitService, IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState,
                  apiClient, licenseManager, loggerService)
        {
        }

        /// <summary>
        /// True from SettingChanged until the next load, wizard save or standalone save with a
        /// successful reload clears it.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// The stored settings are read off the view's thread. The view is filled only when the
        /// load returned settings; a failure has already been reported by the base class.
        /// </summary>
        public void LoadSettings()
        {
            SetWaitCursor(true);
            TaskFactory.Run(() =>
            {
                var settings = TryLoadSettings();
                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    if (settings != null)
                        LoadSettings(settings);
                });
            });
        }

        public void SaveSettings()
        {
            SetWaitCursor(true);

            // The page values are captured here, before the task starts, so the background work
            // never reads the view.
            var pageSettings = new GarsaviaForAdCompositeSettings();
            GetUiSettings(pageSettings);

            TaskFactory.Run(() =>
            {
                var storedSettings = TryLoadSettings();
                // If the load fails, nothing is saved and the dirty flag is kept.
                var loaded = storedSettings?.SharedSettings != null;
                // SharedSettings is also required to be non-null, because MergeSettings casts it.
                if (loaded)
                {
                    MergeSettings(pageSettings, storedSettings);

                    // The boolean result is not used; TrySaveSettings already reports a version
                    // conflict to the user.
                    TrySaveSettings(storedSettings);
                }

                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);

                    if (loaded)
                        IsDirty = false;
                });
            });
        }

        public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
        {
            // Assumes the shared settings are V5, since the cast throws for any other type. A null
            // settings argument also throws here.
            ViewContext.BusinessSpecificWordsEntries = ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).CustomPasswordDictionary.DictionaryEntries;
            IsDirty = false;

            // Raises the view's validation event once the entries are in place.
            ViewContext.FireValidationExecuted();
        }

        /// <summary>
        /// Wizard path: writes the view's entries into the caller's settings and clears IsDirty.
        /// The direction argument is not used.
        /// </summary>
        public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
        {
            GetUiSettings(settings);

            IsDirty = false;
        }

        public void PageLoaded()
        {
        }

        /// <summary>
        /// Called on each edit in the view; it marks the page dirty and raises validation again.
        /// </summary>
        public void SettingChanged()
        {
            IsDirty = true;

            ViewContext.FireValidationExecuted();
        }

        #region Utility
        /// <summary>
        /// Copies the view's entries into the settings as an array and enables the dictionary
        /// exactly when there is at least one entry; an empty word list gives Enabled false.
        /// </summary>
        private void GetUiSettings(GarsaviaForAdCompositeSettings settings)
        {
            ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).CustomPasswordDictionary.DictionaryEntries = ViewContext.BusinessSpecificWordsEntries.ToArray();
            ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).CustomPasswordDictionary.Enabled = ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).CustomPasswordDictionary.DictionaryEntries.Any();
        }

        /// <summary>
        /// Copies only the dictionary entries and the Enabled flag from the page snapshot onto the
        /// stored settings. Everything else in storedSettings keeps the values that were loaded.
        /// </summary>
        private void MergeSettings(GarsaviaForAdCompositeSettings pageSettings, GarsaviaForAdCompositeSettings storedSettings)
        {
            ((GarsaviaForAdSharedSettingsV5)storedSettings.SharedSettings).CustomPasswordDictionary.DictionaryEntries = ((GarsaviaForAdSharedSettingsV5)pageSettings.SharedSettings).CustomPasswordDictionary.DictionaryEntries;
            ((GarsaviaForAdSharedSettingsV5)storedSettings.SharedSettings).CustomPasswordDictionary.Enabled = ((GarsaviaForAdSharedSettingsV5)pageSettings.SharedSettings).CustomPasswordDictionary.Enabled;
        }

        #endregion
    }
}

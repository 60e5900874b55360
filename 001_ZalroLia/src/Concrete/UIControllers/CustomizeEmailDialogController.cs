/*
 * Drives a dialog that edits the branding of alert emails (company name, intro text, footer text
 * and logo) for one monitoring policy and target. On Shown it loads the stored settings on a
 * background task, fills the view and clears the dirty flag; edits and logo changes set that flag,
 * and NotifyFormClosing uses it to ask before discarding. Save and UseDefaults also call the API
 * on background tasks, lock the view while they run and post UI work back through InvokeAsync; the
 * formClosed flag stops that posting once the form has closed. A template fetched from the API and
 * cached in templateData drives the preview, the logo size text and the logo resizing.
 */
namespace ZalroLia.Concrete.UIControllers
{
    using System;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using global::ZalroLia.Abstract;
    using global::ZalroLia.Abstract.UIControllers;
    using global::ZalroLia.Abstract.UIViews;
    using global::ZalroLia.Models;
    using global::GarsaviaSharedCode;
    using global::GarsaviaSharedCode.Abstract;
    using global::GarsaviaSharedCode.Abstract.DataStorage;
    using global::GarsaviaSharedCode.Abstract.DotNetFramework;
    using global::GarsaviaSharedCode.Abstract.WebComms;
    using global::GarsaviaSharedCode.InternalLibraries.Diffing;
    using global::GarsaviaSharedCode.Models;
    using global::GarsaviaSharedCode.Models.Audit;
    using static global::GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;
    using global::GarsaviaSharedCode.Models.GarsaviaApi;

    public class CustomizeEmailDialogController : BasePageController<ICustomizeEmailDialogView>, ICustomizeEmailDialogController
    {
        private readonly IFileOperations fileOperations;
        private readonly IImageQueryProvider imageQueryProvider;
        private readonly IImageResizeProvider resizeProvider;
        private readonly IJsonDiffer jsonDiffer;
        /// <summary>
        /// Logo as a data URI (PNG or JPEG prefix plus base64), built by UpdateLogoData. When it is
        /// null or blank, the preview uses the default logo and Save refuses to proceed.
        /// </summary>
        private string logoData;
        /// <summary>
        /// Temp file holding the current logo image. ResetLogo and CleanUp delete it, and CacheLogo
        /// reuses it if it is already set.
        /// </summary>
        private string localLogoPath;
        /// <summary>
        /// Temp HTML file from the last preview; each RenderPreview replaces it and CleanUp deletes
        /// it.
        /// </summary>
        private string previewDocFilename;
        /// <summary>
        /// Cached template data; null means it must be fetched again on next access.
        /// </summary>
        private GarsaviaAlertEmailTemplateData templateData;
        private EmailCustomizationTarget target;
        /// <summary>
        /// True once anything is edited since the last load, save or reset; NotifyFormClosing asks
        /// before discarding only when it is set.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Set only by NotifyFormClosing once the close goes ahead; background tasks check it
        /// before touching the view.
        /// </summary>
        private bool formClosed;
        private MonitoringPolicy policy;

        public CustomizeEmailDialogController(
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            IMessageBoxProvider messageBoxProvider,
            IFileOperations fileOperations,
            IMouseMover mouseMover,
            ITaskFactory taskFactory,
            IWaitService waitService,
            IImageQueryProvider imageQueryProvider,
            ILoggerService loggerService,
            IVolatileAppState volatileAppState,
            IImageResizeProvider resizeProvider,
            IJsonDiffer jsonDiffer)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
        {
            this.fileOperations = fileOperations;
            this.imageQueryProvider = imageQueryProvider;
            this.resizeProvider = resizeProvider;
            this.jsonDiffer = jsonDiffer;
        }

        /// <summary>
        /// Clearing the cache matters because the template request depends on this policy's
        /// remediation settings.
        /// </summary>
        public MonitoringPolicy Policy
        {
            get => policy;

            set
            {
                policy = value;
                templateData = null;
            }
        }

        /// <summary>
        /// The target picks the password or credential monitoring section and API calls, so the
        /// cached template is dropped here as well.
        /// </summary>
        public EmailCustomizationTarget Target
        {
            get => target;

            set
            {
                target = value;
                templateData = null;
            }
        }

        /// <summary>
        /// Fetched lazily and only while the API key is valid; otherwise it stays null and every
        /// access tries again, so callers use null-conditional access. A failed fetch shows a
        /// warning unless the form has closed, and still returns null.
        /// </summary>
        private GarsaviaAlertEmailTemplateData TemplateData
        {
            get
            {
                if (templateData == null)
                {
                    try
                    {
                        if (VolatileAppState.KeyStatus == ApiKeyStatus.Valid)
                        {
                            // Any target other than password monitoring reads the credential
                            // monitoring section of the policy.
                            var remediationAction = Target == EmailCustomizationTarget.PasswordMonitoringEmail ? Policy.PasswordMonitoring.RemediationAction : Policy.CredentialMonitoring.RemediationAction;
                            var remediationDelay = Target == EmailCustomizationTarget.PasswordMonitoringEmail ? Policy.PasswordMonitoring.RemediationDelay : Policy.CredentialMonitoring.RemediationDelay;
                            // The delay is sent only for ForceChange and DisableAccount. For any
                            // other action, a policy delay of 7 is sent as 0.
                            if (remediationAction != RemediationActionType.ForceChange && remediationAction != RemediationActionType.DisableAccount)
                            {
                                remediationDelay = 0;
                            }

                            // A fixed sample username is passed, as this data only feeds previews
                            // and sizes, not real alerts.
                            templateData = Target == EmailCustomizationTarget.PasswordMonitoringEmail ? ApiClient.GetPasswordMonitoringAlertEmailTemplateData("jdoe", remediationAction, remediationDelay, null) : ApiClient.GetCredentialMonitoringAlertEmailTemplateData("jdoe", remediationAction, remediationDelay, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (formClosed)
                        {
                            return templateData;
                        }

                        ShowValidationWarning("There was a problem getting the email template: " + ex.Message);
                    }
                }

                return templateData;
            }
        }

        /// <summary>
        /// Validation and CollectUiSettings run on the calling UI thread before the task starts,
        /// because they read the text boxes. The unlock is posted from the finally block, so it
        /// happens whether the save succeeds, fails or is skipped for an invalid key, unless the
        /// form has closed. An invalid key saves nothing, shows no warning and does not call
        /// saveSuccessAction.
        /// </summary>
        public void Save(Action saveSuccessAction)
        {
            if (ValidateSettings())
            {
                ViewContext.LockControls();
                SetWaitCursor(true);

                var settings = new GarsaviaApiAlertEmailSettings();
                CollectUiSettings(settings);

                TaskFactory.Run(() =>
                {
                    var saved = false;
                    try
                    {
                        try
                        {
                            if (VolatileAppState.KeyStatus == ApiKeyStatus.Valid)
                            {
                                SetAlertEmailSettings(settings);
                                // Cleared only after the API write returns, so a failed write
                                // leaves the dialog dirty.
                                dirty = false;
                                saved = true;
                            }
                        }
                        finally
                        {
                            if (!formClosed)
                            {
                                ViewContext?.InvokeAsync(() =>
                                {
                                    ViewContext.UnlockControls();
                                    SetWaitCursor(false);
                                });
                            }
                        }

                        if (formClosed || !saved)
                        {
                            return;
                        }

                        // Posted to the UI thread, and only after settings were stored.
                        ViewContext?.InvokeAsync(() => saveSuccessAction?.Invoke());
                    }
                    catch (Exception ex)
                    {
                        if (formClosed)
                        {
                            return;
                        }

                        // A failed save leaves dirty as it was, so closing after the warning still
                        // asks to discard.
                        ViewContext?.InvokeAsync(() =>
                        {
                            ShowValidationWarning("There was a problem saving your changes: " + ex.Message);
                        });
                    }
                });
            }
        }

        /// <summary>
        /// A blank choice or a missing file does nothing. An image with zero width or height is
        /// rejected with no message, while one that cannot be read shows a warning. The accepted
        /// image is resized into a new temp file to the template's custom logo size, then read back
        /// to rebuild logoData.
        /// </summary>
        public void SelectLogo()
        {
            var filename = ViewContext.SelectLogoFile();
            if (!string.IsNullOrWhiteSpace(filename))
            {
                if (fileOperations.FileExists(filename))
                {
                    if (!ImageOk(filename))
                    {
                        return;
                    }

                    // Deletes the previous temp logo first, so only one logo temp file is tracked
                    // at a time.
                    ResetLogo();

                    localLogoPath = fileOperations.CreateTempFile(false);
                    ResizeLogoImage(filename, localLogoPath);

                    ViewContext.SetPictureBoxLogo(localLogoPath);
                    UpdateLogoData(localLogoPath);
                    DataChanged();
                }
            }
        }

        /// <summary>
        /// Leaves localLogoPath empty and logoData null, so the preview falls back to the default
        /// logo and Save will report that a logo is required. Counts as an edit.
        /// </summary>
        public void ResetLogo()
        {
            if (!string.IsNullOrWhiteSpace(localLogoPath) && fileOperations.FileExists(localLogoPath))
            {
                fileOperations.TryDeleteFile(localLogoPath);
            }

            ViewContext.SetPictureBoxLogo(null);
            localLogoPath = string.Empty;
            logoData = null;

            DataChanged();
        }

        /// <summary>
        /// The cache is dropped first so each preview fetches the template again. Every placeholder
        /// occurrence is replaced (string.Replace). Example: with no custom logo, {logo} gets
        /// DefaultLogo and {logoWidth}, {logoHeight} and {logoPadding} get the Default values; with
        /// one, they get logoData and the Custom values. The result goes to a new temp file, which
        /// the view is told to show.
        /// </summary>
        public void RenderPreview()
        {
            if (fileOperations.FileExists(previewDocFilename))
            {
                fileOperations.TryDeleteFile(previewDocFilename);
            }

            templateData = null;
            var template = TemplateData?.HtmlTemplate;
            if (template == null)
            {
                // With no template (invalid key or failed fetch) nothing is shown, and the old
                // preview file has already been deleted.
                return;
            }

            var settings = new GarsaviaApiAlertEmailSettings();
            // Reads the same trimmed text Save would send, so the preview matches what would be
            // stored.
            CollectUiSettings(settings);

            template = template.Replace("{introText}", settings.IntroText);
            template = template.Replace("{footerText}", settings.FooterText);
            template = template.Replace("{companyName}", settings.CompanyName);

            if (string.IsNullOrWhiteSpace(logoData))
            {
                template = template.Replace("{logo}", TemplateData.DefaultLogo);
                template = template.Replace("{logoWidth}", TemplateData.DefaultLogoWidth.ToString());
                template = template.Replace("{logoHeight}", TemplateData.DefaultLogoHeight.ToString());
                template = template.Replace("{logoPadding}", TemplateData.DefaultLogoPadding.ToString());
            }
            else
            {
                template = template.Replace("{logo}", logoData);
                template = template.Replace("{logoWidth}", TemplateData.CustomLogoWidth.ToString());
                template = template.Replace("{logoHeight}", TemplateData.CustomLogoHeight.ToString());
                template = template.Replace("{logoPadding}", TemplateData.CustomLogoPadding.ToString());
            }

            previewDocFilename = fileOperations.CreateTempFile(false);
            fileOperations.WriteAllText(previewDocFilename, template);
            ViewContext.ShowPreview(previewDocFilename);
        }

        /// <summary>
        /// Returns true to cancel the close. It cancels only when there are unsaved changes and the
        /// answer is not Yes; otherwise formClosed is set and the close proceeds.
        /// </summary>
        public bool NotifyFormClosing()
        {
            if (dirty)
            {
                if (MessageBoxProvider.Show(ViewContext, "Are you sure you want to discard your changes?", "Garsavia for Active Directory", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return true;
                }
            }

            formClosed = true;
            return false;
        }

        public void Shown()
        {
            Load();
        }

        public void DataChanged()
        {
            dirty = true;
        }

        /// <summary>
        /// Deletes both temp files but leaves the fields set.
        /// </summary>
        public void CleanUp()
        {
            if (!string.IsNullOrWhiteSpace(localLogoPath) && fileOperations.FileExists(localLogoPath))
            {
                fileOperations.TryDeleteFile(localLogoPath);
            }

            if (!string.IsNullOrWhiteSpace(previewDocFilename) && fileOperations.FileExists(previewDocFilename))
            {
                fileOperations.TryDeleteFile(previewDocFilename);
            }
        }

        /// <summary>
        /// Shows 0 for both sizes when no template could be fetched.
        /// </summary>
        public string GetImageRequirementsText()
        {
            return $"PNG or JPG, {TemplateData?.CustomLogoWidth ?? 0}w x {TemplateData?.CustomLogoHeight ?? 0}h";
        }

        public void UseDefaults(Action successAction)
        {
            if (MessageBoxProvider.Show(ViewContext, "Are you sure you want to discard any customizations, and use the default settings?", "Garsavia for Active Directory", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RevertToUnbranded(successAction);
            }
        }

        protected override void Dispose(bool disposing)
        {
            policy = null;
            logoData = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Height is passed before width; both are 0 when no template is available.
        /// </summary>
        private void ResizeLogoImage(string sourceFilename, string targetFilename)
        {
            resizeProvider.ResizeImage(sourceFilename, targetFilename, TemplateData?.CustomLogoHeight ?? 0, TemplateData?.CustomLogoWidth ?? 0);
        }

        /// <summary>
        /// Sends null settings through SetAlertEmailSettings, so the diff is audited against null
        /// and null is written for this policy and target. successAction is posted right after the
        /// write. The final unlock runs after both success and a caught failure, so dirty is
        /// cleared even when the reset failed.
        /// </summary>
        private void RevertToUnbranded(Action successAction)
        {
            ViewContext.LockControls();
            SetWaitCursor(true);

            TaskFactory.Run(() =>
            {
                try
                {
                    if (VolatileAppState.KeyStatus == ApiKeyStatus.Valid)
                    {
                        SetAlertEmailSettings(null);
                        ViewContext?.InvokeAsync(successAction);
                    }
                }
                catch (Exception ex)
                {
                    if (formClosed)
                    {
                        return;
                    }

                    ViewContext?.InvokeAsync(() =>
                    {
                        ShowValidationWarning("There was a problem resetting the email customization settings: " + ex.Message);
                    });
                }

                if (formClosed)
                {
                    return;
                }

                ViewContext?.InvokeAsync(() =>
                {
                    dirty = false;
                    ViewContext.UnlockControls();
                    SetWaitCursor(false);
                });
            });
        }

        /// <summary>
        /// The settings request uses the current domain and this policy's Id and runs only while
        /// the key is valid. If it fails or is skipped, settings stays null and the view keeps its
        /// contents, but controls are still unlocked.
        /// </summary>
        private void Load()
        {
            ViewContext.LockControls();
            SetWaitCursor(true);

            TaskFactory.Run(() =>
            {
                GarsaviaApiAlertEmailSettings settings = null;
                try
                {
                    if (VolatileAppState.KeyStatus == ApiKeyStatus.Valid)
                    {
                        if (Target == EmailCustomizationTarget.PasswordMonitoringEmail)
                        {
                            settings = ApiClient.GetPasswordMonitoringAlertEmailSettings(SettingsProvider.CurrentDomainDnsName, Policy.Id);
                        }
                        else
                        {
                            settings = ApiClient.GetCredentialMonitoringAlertEmailSettings(SettingsProvider.CurrentDomainDnsName, Policy.Id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (formClosed)
                    {
                        return;
                    }

                    ViewContext?.InvokeAsync(() =>
                    {
                        ShowValidationWarning("There was a problem getting the email customization settings: " + ex.Message);
                    });
                }

                if (formClosed)
                {
                    return;
                }

                ViewContext?.InvokeAsync(() =>
                {
                    if (settings != null)
                    {
                        PopulateUiSettings(settings);
                    }

                    // Cleared after PopulateUiSettings, so any DataChanged raised while the view
                    // is being filled is undone.
                    dirty = false;
                    ViewContext.UnlockControls();
                    SetWaitCursor(false);
                });
            });
        }

        /// <summary>
        /// The stored logo is written to the temp file and then read back, so logoData gets a
        /// prefix based on the detected image format. logoData is nulled after caching, so a stored
        /// logo whose temp file is missing leaves no custom logo. Any failure is only logged,
        /// leaving the view partly filled.
        /// </summary>
        private void PopulateUiSettings(GarsaviaApiAlertEmailSettings settings)
        {
            try
            {
                ViewContext.TextBoxCompanyName.Text = GetCompanyNameTruncated(settings);
                ViewContext.TextBoxIntroText.Text = settings.IntroText;
                ViewContext.TextBoxFooterText.Text = settings.FooterText;

                if (!string.IsNullOrWhiteSpace(settings.Logo))
                {
                    CacheLogo(settings.Logo);
                    logoData = null;

                    if (!string.IsNullOrWhiteSpace(localLogoPath) && fileOperations.FileExists(localLogoPath))
                    {
                        ViewContext.SetPictureBoxLogo(localLogoPath);
                        UpdateLogoData(localLogoPath);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.Error(LogEventCategory.Ui, LogEventFunctionalArea.CustomizeEmailDialog, ex, "Unable to display current settings: " + ex.Message);
            }
        }

        private string GetCompanyNameTruncated(GarsaviaApiAlertEmailSettings settings)
        {
            if (!string.IsNullOrWhiteSpace(settings.CompanyName))
            {
                // A 60-character stored name is cut to its first 50 characters.
                return settings.CompanyName.Length > 50 ? settings.CompanyName.Substring(0, 50) : settings.CompanyName;
            }

            return string.Empty;
        }

        private void CollectUiSettings(GarsaviaApiAlertEmailSettings settings)
        {
            settings.CompanyName = ViewContext.TextBoxCompanyName.Text.Trim();
            settings.IntroText = ViewContext.TextBoxIntroText.Text.Trim();
            settings.FooterText = ViewContext.TextBoxFooterText.Text.Trim();
            // The data URI prefix is stripped, so the API receives bare base64.
            settings.Logo = GetLogoBase64(logoData);
        }

        /// <summary>
        /// Overwrites the existing temp logo file if one is set; blank data writes nothing.
        /// </summary>
        private void CacheLogo(string data)
        {
            var imageBase64 = GetLogoBase64(data);
            if (!string.IsNullOrWhiteSpace(imageBase64))
            {
                var bytes = Convert.FromBase64String(imageBase64);
                if (string.IsNullOrWhiteSpace(localLogoPath))
                {
                    localLogoPath = fileOperations.CreateTempFile(false);
                }

                fileOperations.WriteAllBytes(localLogoPath, bytes);
            }
        }

        /// <summary>
        /// "data:image/png;base64,AAAA" yields "AAAA": everything after the first comma, with
        /// leading whitespace trimmed. Text without the "data:" prefix, or without a comma, comes
        /// back unchanged.
        /// </summary>
        private string GetLogoBase64(string data)
        {
            var imageBase64 = data;
            if (!string.IsNullOrWhiteSpace(data) && data.StartsWith("data:"))
            {
                var commaPos = data.IndexOf(",", StringComparison.CurrentCulture);

                if (commaPos > 0)
                {
                    imageBase64 = data.Substring(commaPos + 1).TrimStart();
                }
            }

            return imageBase64;
        }

        /// <summary>
        /// Only PNG is recognised by its format Guid; any other format gets the JPEG prefix.
        /// </summary>
        private void UpdateLogoData(string filename)
        {
            var format = imageQueryProvider.GetFormat(filename);
            var imageBase64 = Convert.ToBase64String(fileOperations.ReadAllBytes(filename));
            if (format.Guid == ImageFormat.Png.Guid)
            {
                logoData = "data:image/png;base64," + imageBase64;
            }
            else
            {
                logoData = "data:image/jpeg;base64," + imageBase64;
            }
        }

        /// <summary>
        /// Fields are checked in a fixed order and only the first failure is shown. The logo check
        /// uses logoData, not the picture box.
        /// </summary>
        private bool ValidateSettings()
        {
            if (string.IsNullOrWhiteSpace(ViewContext.TextBoxCompanyName.Text.Trim()))
            {
                ShowValidationWarning("Company Name is required.");
                return false;
            }
            else if (string.IsNullOrWhiteSpace(logoData))
            {
                ShowValidationWarning("Logo is required.");
                return false;
            }
            else if (string.IsNullOrWhiteSpace(ViewContext.TextBoxIntroText.Text.Trim()))
            {
                ShowValidationWarning("Intro Text is required.");
                return false;
            }
            else if (string.IsNullOrWhiteSpace(ViewContext.TextBoxFooterText.Text.Trim()))
            {
                ShowValidationWarning("Footer Text is required.");
                return false;
            }

            return true;
        }

        private void ShowValidationWarning(string message)
        {
            MessageBoxProvider.Show(ViewContext, message, "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// A zero width or height returns false silently; only an exception produces a warning.
        /// </summary>
        private bool ImageOk(string filename)
        {
            try
            {
                var imageSize = imageQueryProvider.GetSize(filename);
                if (imageSize.Height == 0 || imageSize.Width == 0)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                ShowValidationWarning("Unable to load the logo image.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on a background task. The previous settings are read first so the change can be
        /// audited as a JSON diff. Any failure in that audit step is only logged as a warning and
        /// does not stop the write. Failures of the write itself reach the caller's catch.
        /// </summary>
        private void SetAlertEmailSettings(GarsaviaApiAlertEmailSettings settings)
        {
            var domainName = SettingsProvider.CurrentDomainDnsName;

            try
            {
                var previousSettings = Target == EmailCustomizationTarget.PasswordMonitoringEmail ? ApiClient.GetPasswordMonitoringAlertEmailSettings(domainName, Policy.Id) : ApiClient.GetCredentialMonitoringAlertEmailSettings(domainName, Policy.Id);
                var username = Utilities.GetCurrentProcessUsername(LoggerService);
                var diff = jsonDiffer.Diff(previousSettings, settings);
                LoggerService.Audit(new SettingsChangedAuditEvent(LogEventCategory.Ui, LogEventFunctionalArea.CustomizeEmailDialog, username, diff, AuditEventKind.Updated), false);
            }
            catch (Exception ex)
            {
                LoggerService.Warn(LogEventCategory.Ui, LogEventFunctionalArea.CustomizeEmailDialog, "Unable to create Saved Custom Email Settings diff: " + ex.Message + " " + System.Environment.NewLine + " " + ex.StackTrace);
            }

            // Any target other than password monitoring writes the credential monitoring settings.
            if (Target == EmailCustomizationTarget.PasswordMonitoringEmail)
            {
                ApiClient.SetPasswordMonitoringAlertEmailSettings(domainName, Policy.Id, settings);
            }
            else
            {
                ApiClient.SetCredentialMonitoringAlertEmailSettings(domainName, Policy.Id, settings);
            }
        }
    }
}

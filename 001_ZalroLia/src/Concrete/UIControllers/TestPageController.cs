/*
 * Runs a single password check for a typed user name and password and shows its progress and
 * verdict. StartOrStopTest either starts or abandons a run. To start, it checks the license key,
 * clears old results, creates a new checker and operation context subscribed to notifications, and
 * passes them with the input to a new background worker. The worker's DoWork looks up the user,
 * fills the context with the credential and settings, and runs the check. Notifications reach the
 * result list on the UI thread, and RunWorkerCompleted turns the final result into label text,
 * colour and an icon. workerSync serialises start and stop, notification handling and completion
 * against one another.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZalroLia.Concrete.UIControllers
{
    public class TestPageController : BasePageController<ITestPageView>, ITestPageController, IDisposable
    {
        #region Members
        /// <summary>
        /// Called on each start, so every run gets its own checker.
        /// </summary>
        private readonly Func<IActiveDirectoryPasswordChecker> passwordChangeCheckerFactory;
        /// <summary>
        /// Each run gets a new worker; a worker is never reused after it is abandoned or finishes.
        /// </summary>
        private readonly Func<IBackgroundWorker> backgroundWorkerFactory;
        private readonly IActiveDirectoryUserCredentialBuilder credentialBuilder;
        /// <summary>
        /// A new reporter is created for each DoWork run. Begin and End bracket the user lookup so
        /// the objects it skipped can be reported.
        /// </summary>
        private readonly Func<IAdAccessIssueStatusReporter> adAccessIssueStatusReporterFactory;
        private readonly IPasswordRejectionReasonTranslator reasonTranslator;

        /// <summary>
        /// These three hold the state of the current run. Cancelling clears the checker and the
        /// worker, so busy checks must go through the worker.
        /// </summary>
        private IActiveDirectoryPasswordChecker passwordChecker;
        private CheckPasswordOperationContext passwordCheckContext;
        private IBackgroundWorker worker;
        /// <summary>
        /// Set from outside through SetCurrentSettings, or loaded lazily by the first run if still
        /// null. It is cleared on Dispose.
        /// </summary>
        private GarsaviaForAdCompositeSettings settings;

        /// <summary>
        /// Guards the worker fields and the result UI between StartOrStopTest, notifications and
        /// completion.
        /// </summary>
        private readonly object workerSync = new object();
        #endregion

        #region Constructor
        public TestPageController(
            Func<IActiveDirectoryPasswordChecker> passwordChangeCheckerFactory, 
            Func<IBackgroundWorker> backgroundWorkerFactory,
            IActiveDirectoryUserCredentialBuilder credentialBuilder,
            ICompositeSettingsProvider settingsProvider, 
            ISecurityProblemHandler securityProblemHandler, 
            IMessageBoxProvider messageBoxProvider,
            IMouseMover mouseMover,
            ITaskFactory taskFactory,
            IWaitService waitService,
            IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            ILoggerService loggerService,
            Func<IAdAccessIssueStatusReporter> adAccessIssueStatusReporterFactory,
            IPasswordRejectionReasonTranslator reasonTranslator) : 
            base(
                settingsProvider, 
                securityProblemHandler,
                messageBoxProvider, 
                mouseMover, 
                taskFactory, 
                waitService, 
                volatileAppState,
                apiClient,
                licenseManager,
                loggerService)
        {
            this.passwordChangeCheckerFactory = passwordChangeCheckerFactory;
            this.backgroundWorkerFactory = backgroundWorkerFactory;
            this.credentialBuilder = credentialBuilder;
            this.adAccessIssueStatusReporterFactory = adAccessIssueStatusReporterFactory;
            this.reasonTranslator = reasonTranslator;
        }
        #endregion

        #region Methods
        public void SetCurrentSettings(GarsaviaForAdCompositeSettings currentSettings)
        {
            // Passing null makes the next run load settings itself inside DoWork.
            settings = currentSettings;
        }

        public void UsernameOrPasswordChanged()
        {
            // Only length is checked here, so whitespace-only text enables the button, unlike the
            // Enter-key path, which rejects blank text.
            ViewContext.ButtonTest.Enabled = (ViewContext.TextBoxUsername.Text.Length > 0) && (ViewContext.TextBoxPassword.Text.Length > 0);
        }

        public void StartOrStopTest()
        {
            lock (workerSync)
            {
                // A busy worker means this call is a cancel. The running DoWork is not stopped; it
                // is detached, so its later notifications and its completion no longer update this
                // page.
                if (worker?.IsBusy == true)
                {
                    // Unhooked first so messages from the abandoned run stop reaching the result
                    // list.
                    passwordCheckContext.Notification -= PasswordCheckerNotification;
                    passwordChecker = null;

                    worker.DoWork -= backgroundWorkerTester_DoWork;
                    worker.RunWorkerCompleted -= backgroundWorkerTester_RunWorkerCompleted;
                    // The field is dropped below, so this handler is the only remaining link that
                    // disposes the worker once its abandoned run ends.
                    worker.RunWorkerCompleted += (o, args) =>
                    {
                        (o as IDisposable)?.Dispose();
                    };
                    worker = null;

                    SetWaitCursor(false);

                    ViewContext.ButtonTest.Text = "Test";

                    ViewContext.TextBoxUsername.Enabled = true;
                    ViewContext.TextBoxPassword.Enabled = true;
                }
                else
                {
                    // If the key check fails, the method returns with the page left as it was and
                    // no worker created.
                    if (!CheckKey())
                    {
                        return;
                    }

                    ViewContext.LabelTestResult.Visible = false;
                    ViewContext.PictureBoxGood.Visible = false;
                    ViewContext.PictureBoxBad.Visible = false;
                    ViewContext.PictureBoxWarn.Visible = false;

                    ViewContext.TextBoxUsername.Enabled = false;
                    ViewContext.TextBoxPassword.Enabled = false;

                    ViewContext.ClearResults();

                    ViewContext.ButtonTest.Text = "Cancel";


                    SetWaitCursor(true);
                    passwordChecker = passwordChangeCheckerFactory.Invoke();

                    // All of these start null. DoWork fills in User and CompositeSettings on the
                    // worker thread before the check runs.
                    passwordCheckContext = new CheckPasswordOperationContext(
                        compositeSettings: null,
                        homeDomainMonitoringPolicy: null,
                        user: null,
                        passwordToCheck: null,
                        skipCheckingEnabledMonitoringPolicies: false, 
                        skipLogging: false);
                    passwordCheckContext.Notification += PasswordCheckerNotification;

                    // The user name is trimmed but the password is passed exactly as typed.
                    PasswordCheckParams input = new PasswordCheckParams()
                    {
                        UsernameToCheck = ViewContext.TextBoxUsername.Text.Trim(),
                        PasswordToCheck = ViewContext.TextBoxPassword.Text
                    };

                    worker = backgroundWorkerFactory.Invoke();
                    worker.DoWork += backgroundWorkerTester_DoWork;
                    worker.RunWorkerCompleted += backgroundWorkerTester_RunWorkerCompleted;
                    // The tuple order must match the cast in backgroundWorkerTester_DoWork, or
                    // DoWork throws its internal-error exception.
                    worker.RunWorkerAsync(Tuple.Create(input, passwordChecker, passwordCheckContext));
                }
            }
        }

        public void UsernameOrPasswordKeyUp(KeyEventArgs eventArgs)
        {
            // Enter toggles just like the button, so pressing it while a run is busy cancels that
            // run.
            if (eventArgs.KeyCode == Keys.Return)
            {
                // In case the user edited the username field to have extra white space at the end, make sure to trim it before testing.
                if (!string.IsNullOrWhiteSpace(ViewContext.TextBoxUsername.Text.Trim()))
                {
                    if (!string.IsNullOrWhiteSpace(ViewContext.TextBoxPassword.Text))
                    {
                        StartOrStopTest();
                        // Marks the Enter key as handled so the text box does not also process it.
                        eventArgs.SuppressKeyPress = true;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            settings = null;
            base.Dispose(disposing);
        }
        #endregion

        #region Implementation
        private void PasswordCheckerNotification(object sender, CheckPasswordOperationNotificationEventArgs e)
        {
            // Notifications can be raised on the worker thread. They are re-posted to the UI
            // thread and handled there under the lock.
            if (ViewContext.InvokeRequired)
            {
                ViewContext.InvokeAsync(() => PasswordCheckerNotification(sender, e));
                return;
            }

            lock (workerSync)
            {
                HandleNotification(sender, e);
            }
        }

        private void HandleNotification(object sender, CheckPasswordOperationNotificationEventArgs e)
        {
            var imageIndex = GetImageIndexForNotification(e.NotificationType);

            ViewContext.AddResultLine(e.Message, imageIndex);
        }

        /// <summary>
        /// Maps a notification kind to the image index passed to AddResultLine: Good is 0,
        /// Compromised and Error are 1, Verbose is 3, and every other kind is 2.
        /// </summary>
        private int GetImageIndexForNotification(CheckPasswordOperationNotificationType type)
        {
            switch (type)
            {
                case CheckPasswordOperationNotificationType.Good:
                    return 0;
                case CheckPasswordOperationNotificationType.Compromised:
                case CheckPasswordOperationNotificationType.Error:
                    return 1;
                case CheckPasswordOperationNotificationType.Verbose:
                    return 3;
                default:
                    return 2;
            }
        }

        private void backgroundWorkerTester_DoWork(object sender, DoWorkEventArgs e)
        {
            // A null result makes the completion handler show "Error Occurred".
            e.Result = null;
            var statusReporter = adAccessIssueStatusReporterFactory.Invoke();

            statusReporter.Begin(AdAccessSource.TestPasswordLookup);
            try
            {
                var workArgs = e.Argument as Tuple<PasswordCheckParams, IActiveDirectoryPasswordChecker, CheckPasswordOperationContext>;
                // If the argument is not the expected tuple, the exception thrown below is caught
                // and shown as a result line.
                if (workArgs?.Item1 is PasswordCheckParams checkParams)
                {
                    var checker = workArgs.Item2;
                    var checkContext = workArgs.Item3;
                    // A null credential means the name matched no account, which leads to the "not
                    // found" line and a DidNotCheck result.
                    var credential = credentialBuilder.BuildBySamAccountNameUpnOrNativeGuid(checkParams.UsernameToCheck, statusReporter);
                    if (credential != null)
                    {
                        credential.Password = checkParams.PasswordToCheck;
                        checkContext.User = credential;

                        // The settings loaded here are cached in the field, so later runs reuse
                        // them until SetCurrentSettings or Dispose replaces them.
                        if (settings == null)
                        {
                            settings = TryLoadSettings(false);
                        }
                        checkContext.CompositeSettings = settings;

                        e.Result = checker.CheckPasswordOperation(checkContext);
                    }
                    else
                    {
                        ViewContext.InvokeAsync(() =>
                        {
                            var imageIndex = GetImageIndexForNotification(CheckPasswordOperationNotificationType.Error);
                            ViewContext.AddResultLine(checkParams.UsernameToCheck + " was not found in the domain.", imageIndex);
                        });

                        // DidNotCheck makes the completion handler show the warning icon instead
                        // of a verdict.
                        e.Result = new CheckPasswordOperationResult()
                        {
                            DidNotCheck = true
                        };
                    }
                }
                else
                {
                    throw new InvalidOperationException("Internal error: Background Worker input was not the type expected.");
                }
            }
            catch (Exception ex)
            {
                // The message is shown as an error line, and e.Result stays null, so completion
                // also reports an error.
                ViewContext.InvokeAsync(() =>
                {
                    var imageIndex = GetImageIndexForNotification(CheckPasswordOperationNotificationType.Error);
                    ViewContext.AddResultLine(ex.Message, imageIndex);
                });
            }
            finally
            {
                // Runs on success, failure or missing user alike. Invoke blocks until the UI has
                // listed the skipped objects, and only then is the reporter ended.
                var skippedObjects = statusReporter.GetSkippedObjects();

                ViewContext.Invoke(() =>
                {
                    NotifySkippedAdObjects(ViewContext, "Unable to look up user.", skippedObjects);
                });

                statusReporter.End();
            }
        }

        private void backgroundWorkerTester_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CheckPasswordOperationResult result;
            lock (workerSync)
            {
                SetWaitCursor(false);
                ViewContext.ButtonTest.Text = "Test";

                ViewContext.TextBoxUsername.Enabled = true;
                ViewContext.TextBoxPassword.Enabled = true;
                // A missing result, or one of another type, falls through to the generic error
                // display.
                if ((e.Result != null) && ((result = e.Result as CheckPasswordOperationResult) != null))
                {
                    if (!result.DidNotCheck)
                    {
                        // Only Valid gets the not-compromised colour; every other status,
                        // including NoMessage, gets the compromised colour.
                        ViewContext.LabelTestResult.ForeColor = (result.PasswordIntegrity == PasswordIntegrityStatus.Valid) ? Colors.TestPassword.NotCompromised : Colors.TestPassword.Compromised;
                        switch (result.PasswordIntegrity)
                        {
                            // Error status means the password was rejected. The translated
                            // rejection reasons decide whether the label says compromised or
                            // out-of-policy.
                            case PasswordIntegrityStatus.Error:
                            {
                                var dict = this.reasonTranslator.GetRejectionReasons(result.MatchResults);
                                var rejectionType = dict.GetCompromisedOrOutOfPolicyType();

                                ViewContext.LabelTestResult.Text = rejectionType == PasswordRejectionType.Compromised ? "Password Compromised" : "Password Out-of-Policy";
                                break;
                            }

                            case PasswordIntegrityStatus.Valid:
                                ViewContext.LabelTestResult.Text = "Password Good";
                                break;

                            // NoMessage and any unlisted status are treated as a failed check, not
                            // a verdict.
                            case PasswordIntegrityStatus.NoMessage:
                            default:
                                ViewContext.LabelTestResult.Text = "Error Occurred - See Log Below";
                                break;
                        }
                        // Any status other than Valid shows the bad icon, including the error text
                        // case.
                        if (result.PasswordIntegrity == PasswordIntegrityStatus.Valid)
                        {
                            ViewContext.PictureBoxGood.Visible = true;
                        }
                        else
                        {
                            ViewContext.PictureBoxBad.Visible = true;
                        }
                    }
                    else
                    {
                        // Covers a user that was not found; the log lines added earlier explain
                        // why no check ran.
                        ViewContext.LabelTestResult.ForeColor = Colors.TestPassword.NotChecked;
                        ViewContext.LabelTestResult.Text = "Did Not Perform Check - See Log Below";
                        ViewContext.PictureBoxWarn.Visible = true;
                    }
                    ViewContext.LabelTestResult.Visible = true;
                }
                else
                {
                    ViewContext.LabelTestResult.ForeColor = Colors.TestPassword.ErrorOccurred;
                    ViewContext.LabelTestResult.Text = "Error Occurred - See Log Below";
                    ViewContext.PictureBoxBad.Visible = true;
                    ViewContext.LabelTestResult.Visible = true;
                }
            }
        }
        #endregion
    }
}

/*
 * Turns one server's health record into a status widget: a header color, a status line, a list of
 * messages with optional links, and an action button. Reload is the entry point; on its first call
 * it subscribes to the view's button and dismiss-link events, and it stores the record in
 * healthData so the click handlers can later read the machine id. The dismiss-link handler either
 * dismisses the alert or, for the over-license alert, opens a web page instead. The action button
 * runs whatever removal delegate Reload armed. After a dismissal or a successful removal,
 * RefreshNeeded is raised to tell the owner that the displayed data is out of date.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.GarsaviaApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ZalroLia.Concrete.UIControllers
{
    public class ServerHealthWidgetController : BasePageController<IServerHealthWidgetView>, IServerHealthWidgetController
    {
        /// <summary>
        /// Problem code that marks the over-license alert. That alert is shown only while the
        /// license manager reports more policy users than licenses, and its link opens a URL rather
        /// than dismissing anything.
        /// </summary>
        private const string OverLicenseLimitProblemCode = "B1C3000E-2365-4A5B-98ED-A591E8ED0E30";

        public ServerHealthWidgetController(ICompositeSettingsProvider settingsProvider,
                                            ISecurityProblemHandler securityProblemHandler,
                                            IMessageBoxProvider messageBoxProvider,
                                            IMouseMover mouseMover,
                                            ITaskFactory taskFactory,
                                            IWaitService waitService,
                                            IDateTimeProvider dateTimeProvider,
                                            IVolatileAppState volatileAppState,
                                            IServerRemover serverRemover,
                                            IUniqueIdGenerator idGenerator,
                                            IHealthAlertDismissal alertDismissal,
                                            IGarsaviaApiClient apiClient,
                                            IGarsaviaLicenseManager licenseManager,
                                            ILoggerService loggerService,
                                            ITestingModeAdjustedValueProvider testingModeAdjustedValueProvider,
                                            IUrlOpener urlOpener)
        : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService) {

            this.dateTimeProvider = dateTimeProvider;
            this.serverRemover = serverRemover;
            this.idGenerator = idGenerator;
            this.alertDismissal = alertDismissal;
            this.testingModeAdjustedValueProvider = testingModeAdjustedValueProvider;
            this.urlOpener = urlOpener;
            
            // Starts unhooked so that the first Reload attaches the view event handlers.
            hooked = false;
        }

        private readonly IDateTimeProvider dateTimeProvider;
        private readonly IServerRemover serverRemover;
        private readonly IUniqueIdGenerator idGenerator;
        private readonly IHealthAlertDismissal alertDismissal;
        private readonly ITestingModeAdjustedValueProvider testingModeAdjustedValueProvider;
        private readonly IUrlOpener urlOpener;

        /// <summary>
        /// Set on each Reload and read by the click handlers for the server's MachineId, so those
        /// handlers depend on Reload having run first; Dispose clears it.
        /// </summary>
        private GarsaviaAdServiceHealth healthData = null;
        
        
        /// <summary>
        /// Armed only in the offline branch of Reload and cleared at the start of every Reload.
        /// </summary>
        private Action widgetAction = null;  //the function to call when the user clicks the ButtonWidgetAction button.  If not null, then the button is visible and enabled
        
        /// <summary>
        /// Guards the subscriptions in Reload; without it each reload would add another handler,
        /// and one click would dismiss or remove more than once.
        /// </summary>
        private bool hooked;

        
        /// <summary>
        /// Raised after an alert is dismissed or a server removal succeeds, so the owner can fetch
        /// fresh data.
        /// </summary>
        public event EventHandler RefreshNeeded;

        public void Reload(GarsaviaAdServiceHealth serviceHealthData)
        {
            if (!hooked)
            {
                ViewContext.ButtonWidgetActionClicked += ViewContext_ButtonWidgetActionClicked;
                ViewContext.DismissAlertClicked += ViewContext_DismissAlertClicked;
                
                hooked = true;
            }
            
            var utcNow = dateTimeProvider.UtcNow;

            // The button and its delegate are reset on every reload so that a removal button left
            // from an earlier offline state does not carry over to an online server.
            ViewContext.ButtonWidgetAction.Enabled = false;
            ViewContext.ButtonWidgetAction.Visible = false;
            widgetAction = null;

            healthData = serviceHealthData;
            
            // Compares the last heartbeat with the current time; hours receives the elapsed time
            // that is quoted in the offline message.
            var offline = Utilities.IsServerOffline(utcNow, serviceHealthData.Server.LastHeartbeatUtc, out var hours);

            var status = offline ? "OFFLINE" : "ONLINE";

            // Produces text such as "SRV01 (OFFLINE)".
            ViewContext.LabelServerName.Text = $"{serviceHealthData.Server.ServerName} ({status})";

            // A version label is only overwritten when the new value is non-blank, so a blank
            // value leaves whatever text the label already had.
            if (!string.IsNullOrWhiteSpace(serviceHealthData.Server.ServerOsVersion))
            {
                ViewContext.LabelOsVersionValue.Text = serviceHealthData.Server.ServerOsVersion;
            }

            if (!string.IsNullOrWhiteSpace(serviceHealthData.Server.GarsaviaForAdVersion))
            {
                ViewContext.LabelGarsaviaVersionValue.Text = serviceHealthData.Server.GarsaviaForAdVersion;
            }
            
            var compositeSettings = TryLoadSettings(ViewContext, false);

            // Read once and used in two places: the error filter below, and the text of the
            // over-license message.
            bool isOverLicenseLimit = LicenseManager.IsLastKnownPolicyUserCountOverLicenseCount();

            // An error is kept only if it has a detection time, a non-blank message, and has not
            // been dismissed for this machine. The over-license error is also dropped unless the
            // limit is currently exceeded. Results are sorted newest first.
            var currentErrors = serviceHealthData.Data.ErrorItems.Values.Where(x => x.AlertTracking.DetectionTimestamp != null && !string.IsNullOrWhiteSpace(x.AlertTracking.OriginalError.Message) && !alertDismissal.IsAlertDismissed(healthData.Server.MachineId, x) && (x.AlertTracking.OriginalError.ProblemCode != OverLicenseLimitProblemCode || (isOverLicenseLimit)))
                .OrderByDescending(x => x.AlertTracking.DetectionTimestamp).ToList();

            // Unlike errors and warnings, health-check items are not checked against dismissals,
            // so they stay listed for as long as they appear in the data.
            var currentHealthIssues = serviceHealthData.Data.HealthCheckItems.Values
                .Where(x => x.AlertTracking.DetectionTimestamp != null && !string.IsNullOrWhiteSpace(x.AlertTracking.OriginalError.Message))
                .OrderByDescending(x => x.AlertTracking.DetectionTimestamp).ToList();
            
            // Uses the same filter as errors, but without the license-limit rule.
            var currentWarnings = serviceHealthData.Data.WarningItems.Values.Where(x => x.AlertTracking.DetectionTimestamp != null && !string.IsNullOrWhiteSpace(x.AlertTracking.OriginalError.Message) && !alertDismissal.IsAlertDismissed(healthData.Server.MachineId, x))
                .OrderByDescending(x => x.AlertTracking.DetectionTimestamp).ToList();
            
            List<ErrorMessageData> errorMessages = new List<ErrorMessageData>();

            bool sectionHasErrors = currentErrors.Any();
            bool sectionHasHealthIssues = currentHealthIssues.Any();
            bool sectionHasWarnings = currentWarnings.Any();

            // The server counts as healthy only when it is online and all three lists are empty.
            if ((offline || sectionHasErrors || sectionHasHealthIssues || sectionHasWarnings) == false)
            {
                ViewContext.SetHeaderColor(Colors.Success);
                ViewContext.LabelServerStatus.Text = $"Healthy. Last Heartbeat: {serviceHealthData.Server.LastHeartbeat}";
                errorMessages.Add(new ErrorMessageData("No health issues reported."));
            }
            else
            {
                //if at least one warning, set to warning color before going into the individual lists, because errors take precedence over warnings.
                if (sectionHasWarnings)
                {
                    ViewContext.SetHeaderColor(Colors.HealthStatus.Warn);
                }
                
                //if offline or at least one error, set to error color before going into the individual lists
                if (offline || sectionHasErrors || sectionHasHealthIssues)
                {
                    // Runs after the warning color is set, so an offline server, an error or a
                    // health issue overrides the warning color.
                    ViewContext.SetHeaderColor(Colors.Error);
                }
                
                //Server is not healthy
                ViewContext.LabelServerStatus.Text = $"Problems Reported. Last Heartbeat: {serviceHealthData.Server.LastHeartbeat}";

                errorMessages.Add(new ErrorMessageData("Open Health Issues:"));

                if (offline)
                {
                    // The F2 format prints the hours to two decimals; for example, 26.5 becomes
                    // "26.50".
                    errorMessages.Add(new ErrorMessageData($"This server has not reported status in {hours:F2} hours, and is assumed to be offline."));

                    ViewContext.ButtonWidgetAction.Text = "Server was Permanently Removed";
                    ViewContext.ButtonWidgetAction.Visible = true;
                    ViewContext.ButtonWidgetAction.Enabled = true;

                    // Arms the action button so that a click runs ConfirmedServerRemoval.
                    widgetAction = ConfirmedServerRemoval;
                }

                //add warning-level messages
                foreach (var item in currentWarnings)
                {
                    // A fresh id is made for each item. The "LINKID=id" text appended to
                    // TemplateText matches Token, and LinkTargetId carries the same id, which ties
                    // the link to this item's Data.
                    var errorId = idGenerator.NewId();
                    
                    var sb = new StringBuilder();

                    sb.AppendLine();

                    sb.AppendLine("Warning: ");
                    sb.AppendLine(GetMessage(item));

                    // When Resolvable is false the item gets a dismiss link. Otherwise it gets no
                    // link, only a fixed note that it cannot be dismissed.
                    if (item.AlertTracking.OriginalError.Resolvable == false)
                    {
                        sb.Append($" LINKID={errorId}.");
                        
                        errorMessages.Add(new ErrorMessageData()
                        {
                            TemplateText = sb.ToString(),
                            Token = $"LINKID={errorId}",
                            LinkTargetId = errorId,
                            LinkText = "Click Here to Dismiss",
                            Data = item,
                        });
                    }
                    else
                    {
                        sb.AppendLine(" This warning cannot be dismissed. Take corrective action to resolve it.");
                        
                        errorMessages.Add(new ErrorMessageData()
                        {
                            TemplateText = sb.ToString(),
                            Data = item,
                        });
                    }
                }

                //add health check issues
                foreach (var item in currentHealthIssues)
                {
                    var sb = new StringBuilder();

                    sb.AppendLine();

                    // The null-conditional is needed because DetectionTimestamp is nullable, even
                    // though the filter has already excluded null values.
                    sb.AppendLine($"Problem detected at: {item.AlertTracking.DetectionTimestamp?.ToLocalTime()}");
                    sb.AppendLine(GetMessage(item));

                    errorMessages.Add(new ErrorMessageData(sb.ToString()));
                }

                //add error-level messages
                foreach (var item in currentErrors)
                {
                    var errorId = idGenerator.NewId();
                    
                    var sb = new StringBuilder();

                    sb.AppendLine();

                    sb.AppendLine($"Problem detected at: {item.AlertTracking.DetectionTimestamp?.ToLocalTime()}");

                    // The over-license error replaces the stored message with license text.
                    // Because the filter already drops this code when the limit is not exceeded,
                    // the inner check holds whenever this branch is reached.
                    if (item.AlertTracking.OriginalError.ProblemCode == OverLicenseLimitProblemCode)
                    {
                        if (isOverLicenseLimit)
                        {
                            string extraPolicyLine = string.Empty;

                            // With license enforcement on, the sentence adds that some users are
                            // unprotected.
                            if (LicenseManager.Plan.EnableLicenseEnforcement)
                            {
                                extraPolicyLine = " and some users are unprotected";
                            }

                            sb.AppendLine($"Garsavia for Active Directory has detected that the number of users found in enabled policies exceeds the number of available licenses{extraPolicyLine}.");

                            sb.AppendLine();
                            sb.Append($" LINKID={errorId}.");

                            // The link wording depends on the plan type; TrialLocked plans are
                            // told to contact sales.
                            string action = LicenseManager.Plan.PlanType == AdPlanTypes.TrialLocked? "Contact sales to add additional licenses": "Add additional licenses";

                            errorMessages.Add(new ErrorMessageData()
                            {
                                TemplateText = sb.ToString(),
                                Token = $"LINKID={errorId}",
                                LinkTargetId = errorId,
                                LinkText = action,
                                Data = item,
                            });
                        }
                    }
                    else
                    {
                        sb.AppendLine(GetMessage(item));

                        if (item.AlertTracking.OriginalError.Resolvable == false)
                        {
                            sb.Append($" LINKID={errorId}.");

                            errorMessages.Add(new ErrorMessageData()
                            {
                                TemplateText = sb.ToString(),
                                Token = $"LINKID={errorId}",
                                LinkTargetId = errorId,
                                LinkText = "Click Here to Dismiss",
                                Data = item,
                            });
                        }
                        else
                        {
                            sb.AppendLine(" This error cannot be dismissed. Take corrective action to resolve it.");

                            errorMessages.Add(new ErrorMessageData()
                            {
                                TemplateText = sb.ToString(),
                                Data = item,
                            });
                        }
                    }
                }
            }

            // Added in every case, healthy or not, so the widget always ends with the
            // distinguished name of this machine's health-status container.
            errorMessages.Add(new ErrorMessageData($"\r\nHealth Status Container: {AdContainerId.GarsaviaServerHealthStatus(serviceHealthData.Server.MachineId).DistinguishedName}"));

            // The view receives the complete list in a single call.
            ViewContext.SetErrorMessages(errorMessages);
        }

        protected override void Dispose(bool disposing)
        {
            // Drops the reference to the health record before the base class disposes.
            healthData = null;

            base.Dispose(disposing);
        }
        
        private void ViewContext_DismissAlertClicked(object sender, DismissHealthAlertEventArgs e)
        {
            // Entries without Data are ignored.
            if (e.Data != null)
            {
                // The over-license alert is never dismissed or refreshed here; the click only
                // opens a page, chosen by plan type.
                if (e.Data.AlertTracking.OriginalError.ProblemCode == OverLicenseLimitProblemCode)
                {
                    //direct to website
                    if (LicenseManager.Plan.PlanType == AdPlanTypes.TrialLocked)
                    {
                        urlOpener.OpenUrl("https://www.garsavia.com/contact-us");
                    }
                    else
                    {
                        // The web-console address comes from the testing-mode-adjusted provider.
                        string actionUrl = testingModeAdjustedValueProvider.GetFullUrlForWebConsole();

                        urlOpener.OpenUrl(actionUrl);
                    }
                }
                else
                {
                    // Records the dismissal for this machine, then asks for a refresh so that the
                    // next Reload filters the item out.
                    alertDismissal.DismissAlertItem(healthData.Server.MachineId, e.Data);
                    
                    RefreshNeeded?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        
        private void ViewContext_ButtonWidgetActionClicked(object sender, EventArgs e)
        {
            // Does nothing when no action is armed.
            widgetAction?.Invoke();
        }

        /// <summary>
        /// Removes the server record for healthData's machine. RefreshNeeded is raised only when
        /// removal succeeds; any exception is logged with the machine id and process username, then
        /// shown to the user in a warning box.
        /// </summary>
        private void ConfirmedServerRemoval()
        {
            try
            {
                //This will rename the server container allows it to be removed eventually without compromising the safety check in the service that would try to recreate the machine's container
                serverRemover.RemoveServer(ViewContext.PageViewContext, healthData.Server.MachineId);

                RefreshNeeded?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                LoggerService.Error(LogEventCategory.UserInterface, LogEventFunctionalArea.ServerHealthWidget, ex, $"Failed to rename server container for deletion. Machine ID: {healthData.Server.MachineId} Username: {Utilities.GetCurrentProcessUsername(LoggerService)} Error: {ex.Message}");

                MessageBoxProvider.Show(ViewContext, $"Garsavia for Active Directory encountered a problem scheduling removal of the server. Details: {ex.Message}", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private string GetMessage(ServiceHealthStatusDataItem item)
        {
            // Prefers LastErrorData's message when ShowMessageFromLastErrorData is set and that
            // message is non-blank. For example, with the flag set and an empty LastErrorData
            // message, the original error message is used instead.
            return item.ShowMessageFromLastErrorData && string.IsNullOrWhiteSpace(item.LastErrorData?.Message) == false? item.LastErrorData.Message: item.AlertTracking.OriginalError.Message;
        }
    }
}

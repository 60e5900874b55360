/*
 * Builds a six-month usage chart for a report type without blocking the UI. Reload first hides the
 * chart and shows a "Calculating" message. A background task then checks the license key and, if
 * the key is fine, asks the API for one month of usage data at a time. Each month returned becomes
 * a chart data point whose hint text comes from BuildHintText. The outcome goes back to the UI
 * thread through InvokeAsync, which shows either a red error message or the rendered chart. The
 * wait cursor stays on from the start of Reload until that UI callback runs.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting.Reports;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.Base;
using ZalroLia.Models;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports
{
    public class ResultChartViewController : BaseReportViewController<IResultChartView>, IResultChartViewController, IBaseReportViewController, IDisposable
    {
        /// <summary>
        /// Supplies "today" for the chart window, so the months shown follow this provider rather
        /// than the system clock directly.
        /// </summary>
        private readonly IDateTimeProvider dateTimeProvider;

        public ResultChartViewController(
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            ITaskFactory taskFactory,
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            IMessageBoxProvider messageBoxProvider,
            ILoggerService loggerService,
            IDateTimeProvider dateTimeProvider,
            IMouseMover mouseMover,
            IWaitService waitService,
            IVolatileAppState volatileAppState) :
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
            this.dateTimeProvider = dateTimeProvider;
        }

        public void Reload(ConsoleReportType reportType)
        {
            // Turned off again only inside the UI callback at the end of the background task.
            SetWaitCursor(true);

            ViewContext.ChartResults.Visible = false;

            ViewContext.LabelMessage.Visible = true;
            ViewContext.LabelMessage.ForeColor = Color.Black;
            ViewContext.LabelMessage.Text = "Calculating results chart...";


            // Everything below runs off the UI thread. The view is touched again only inside the
            // InvokeAsync callback.
            TaskFactory.Run(() =>
            {
                string errorMessage = null;
                // Starts empty and is rendered only when no error message was set.
                var data = new ResultChartDataLastNMonths();
                var results = new List<Tuple<DateTime, GetPasswordChecksUsageData>>();


                // A blank or whitespace result means the key check passed. Any other text is shown
                // to the user as the error instead of fetching data.
                string checkKeyMessage = CheckKeySilent();
                if (string.IsNullOrWhiteSpace(checkKeyMessage))
                {
                    try
                    {
                        // The window starts from day one of the current month. For example, on the
                        // 17th the date becomes the 1st of that month before AdjustMonths(-5) is
                        // applied.
                        DateTime firstMonthToDisplay = new DateTime(dateTimeProvider.Today.Year, dateTimeProvider.Today.Month, 1)
                            .AdjustMonths(-5);

                        // Six passes, each one synchronous API call for one month, made in order
                        // from the first month of the window.
                        for (int i = 1; i <= 6; i++)
                        {
                            GetPasswordChecksUsageData result = null;
                            // Report types other than the two handled here leave result null, so
                            // no data point is added for that month.
                            switch (reportType)
                            {
                                case ConsoleReportType.PasswordChange:
                                    result = ApiClient.GetPasswordChangeUsageData(
                                        SettingsProvider.CurrentDomainDnsName,
                                        firstMonthToDisplay.Month,
                                        firstMonthToDisplay.Year);
                                    break;
                                case ConsoleReportType.ContinuousMonitoring:
                                    result = ApiClient.GetCmpUsageData(
                                        SettingsProvider.CurrentDomainDnsName,
                                        firstMonthToDisplay.Month,
                                        firstMonthToDisplay.Year);
                                    break;
                            }

                            // Months with no data are skipped, so the chart can have fewer than
                            // six points. Each point keeps its own month through the tuple.
                            if (result != null)
                            {
                                results.Add(new Tuple<DateTime, GetPasswordChecksUsageData>(
                                    firstMonthToDisplay,
                                    result));
                            }

                            // The month advances even when a result was skipped, so later months
                            // stay on their correct dates.
                            firstMonthToDisplay = firstMonthToDisplay.AdjustMonths(1);
                        }

                        // Points are built only after all six calls have finished. An exception in
                        // either loop drops the whole chart and shows an error instead.
                        foreach (var result in results)
                        {
                            var checks = result.Item2.Checks;
                            var matches = result.Item2.TotalMatches;

                            // Calls counts the checks that did not match. For example, 1,000
                            // checks with 40 matches give 960 calls and 40 matches. The similarity
                            // line in the hint appears only for PasswordChange.
                            var dataPoint = new ResultChartDataLastNMonthsDataPoint()
                            {
                                Date = result.Item1,
                                PasswordApiCalls = (uint) (checks - matches),
                                PasswordApiMatches = (uint) matches,
                                HintText = BuildHintText(result.Item2, reportType == ConsoleReportType.PasswordChange)
                            };
                            data.DataPoints.Add(dataPoint);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The same text is logged with the exception and later shown in red on the
                        // view.
                        errorMessage = "Error calculating results chart: " + ex.Message;
                        LoggerService.Error(
                            LogEventCategory.UI,
                            LogEventFunctionalArea.UsageReports,
                            ex,
                            errorMessage);
                    }
                }
                else
                {
                    errorMessage = checkKeyMessage;
                }

                // If the view is gone, no UI update is made.
                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    // An error message wins over any data gathered before the failure. The chart
                    // stays hidden and the message replaces "Calculating".
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        ViewContext.ChartResults.Visible = false;

                        ViewContext.LabelMessage.Visible = true;
                        ViewContext.LabelMessage.ForeColor = Color.Red;
                        ViewContext.LabelMessage.Text = errorMessage;
                    }
                    else
                    {
                        ViewContext.LabelMessage.Visible = false;
                        ViewContext.ChartResults.Visible = true;

                        ViewContext.RenderChartData(data);
                    }
                });
            });
        }

        /// <summary>
        /// Produces the multi-line tooltip for one month: the totals first, then one "--" line per
        /// match kind. Each number is formatted with "N0", so 12345 becomes "12,345" under an en-US
        /// culture.
        /// </summary>
        private string BuildHintText(GetPasswordChecksUsageData data, bool showSimilarity)
        {
            var hintBuilder = new StringBuilder();

            hintBuilder.AppendLine("Total Checks: " + data.Checks.ToString("N0"));
            hintBuilder.AppendLine("Total Matches: " + data.TotalMatches.ToString("N0"));

            hintBuilder.AppendLine("--Credentials Matches: " + data.CredentialMatches.ToString("N0"));

            hintBuilder.AppendLine("--Exact Matches: " + data.GetExactMatches().ToString("N0"));
            hintBuilder.AppendLine("--Fuzzy Matches: " + data.FuzzyMatches.ToString("N0"));

            // Similarity matches apply only to the password-change report, so the
            // continuous-monitoring chart leaves this line out.
            if (showSimilarity)
            {
                hintBuilder.AppendLine("--Password Similarity Matches: " + data.SimilarityMatches.ToString("N0"));
            }

            hintBuilder.AppendLine("--Custom Dictionary Matches: " + data.LocalDictionaryMatches.ToString("N0"));
            hintBuilder.AppendLine("--Root Password Matches: " + data.RootPasswordMatches.ToString("N0"));

            hintBuilder.AppendLine("--User Name Matches: " + data.DisplayNameMatches.ToString("N0"));
            hintBuilder.AppendLine("--User Login Name Matches: " + data.UsernameMatches.ToString("N0"));
            hintBuilder.AppendLine("--User Email Address Matches: " + data.EmailMatches.ToString("N0"));

            hintBuilder.AppendLine("--Repeating Characters Matches: " + data.RepeatingCharactersMatches.ToString("N0"));
            hintBuilder.AppendLine("--Minimum Length Matches: " + data.MinimumLengthMatches.ToString("N0"));
            hintBuilder.AppendLine("--Maximum Length Matches: " + data.MaximumLengthMatches.ToString("N0"));
            hintBuilder.AppendLine("--At Least One Lowercase Character Matches: " +
                                   data.AtLeastOneLowercaseCharacterMatches.ToString("N0"));
            hintBuilder.AppendLine("--At Least One Uppercase Character Matches: " +
                                   data.AtLeastOneUppercaseCharacterMatches.ToString("N0"));
            hintBuilder.AppendLine("--At Least One Number Matches: " + data.AtLeastOneNumberMatches.ToString("N0"));
            hintBuilder.AppendLine("--At Least One Symbol Matches: " + data.AtLeastOneSymbolMatches.ToString("N0"));

            // Trim removes the line break left by the final AppendLine, so the hint does not end
            // in a blank line.
            return hintBuilder.ToString().Trim();
        }
    }
}

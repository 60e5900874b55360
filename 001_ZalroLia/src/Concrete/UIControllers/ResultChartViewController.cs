/*
 * Builds a six-month chart of password or credential check usage for the current domain and hands
 * it to the chart view. Reload first switches the view to a black "calculating" message. It then
 * runs a background task that checks the API key, fetches each month's usage from the API client
 * and turns each result into a data point with hover text. The outcome is passed back through the
 * view's InvokeAsync, which shows either the chart or a red error message. Exceptions inside the
 * task are logged and turned into that message rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;

namespace ZalroLia.Concrete.UIControllers
{
    public class ResultChartViewController : BasePageController<IResultChartView>, IResultChartViewController
    {
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly IAdDataAccessProvider adDataAccessProvider;

        public ResultChartViewController(IGarsaviaApiClient apiClient, ITaskFactory taskFactory, ICompositeSettingsProvider settingsProvider, IMessageBoxProvider messageBoxProvider, ILoggerService loggerService, IDateTimeProvider dateTimeProvider, IAdDataAccessProvider adDataAccessProvider, IMouseMover mouseMover, IWaitService waitService, IVolatileAppState volatileAppState) 
            : base(settingsProvider, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, loggerService)
        {
            this.dateTimeProvider = dateTimeProvider;
            this.adDataAccessProvider = adDataAccessProvider;
        }

        /// <summary>
        /// dataType 0 queries password-change usage and 1 queries credential usage. Any other value
        /// fetches nothing, so no points are added and an empty chart is rendered with no error.
        /// </summary>
        public void Reload(int dataType)
        {
            // The wait cursor and the swap from chart to message happen on the calling thread
            // before the background task starts. They are undone only inside the InvokeAsync
            // callback.
            SetWaitCursor(true);
            this.ViewContext.ChartResults.Visible = false;
            this.ViewContext.LabelMessage.Visible = true;
            this.ViewContext.LabelMessage.ForeColor = Color.Black;
            this.ViewContext.LabelMessage.Text = "Calculating results chart...";

            TaskFactory.Run(() =>
            {
                string errorMessage = null;
                ResultChartDataLastNMonths data = new ResultChartDataLastNMonths();
                var monthlyPointsFromGarsaviaApi = new List<Tuple<DateTime, GetPasswordChecksUsageData>>();
                
                // An empty or whitespace result means the key check passed. Any other text becomes
                // the error shown, and the API is not called.
                string connectionError = CheckKeySilent();
                if (string.IsNullOrWhiteSpace(connectionError))
                {
                    try
                    {
                        // Get data for the past 6 calendar months, including the current calendar month
                        var monthBeginning = new DateTime(dateTimeProvider.Today.Year, dateTimeProvider.Today.Month, 1).AdjustMonths(-5);
                        // monthBeginning starts at the first of the current month moved back by
                        // AdjustMonths(-5) and moves forward one month per pass, so six month
                        // starts are queried in order.
                        for (var i = 1; i <= 6; ++i)
                        {
                            GetPasswordChecksUsageData data2 = null;
                            switch (dataType)
                            {
                                case 0: // Passwords
                                    // The domain DNS name is looked up again on each of the six
                                    // passes, before each API call.
                                    data2 = ApiClient.GetPasswordChangeUsageData(adDataAccessProvider.GetDomainAttributes(null).DomainDnsName, monthBeginning.Month, monthBeginning.Year);
                                    break;
                                case 1: // Credentials
                                    data2 = ApiClient.GetCpmUsageData(adDataAccessProvider.GetDomainAttributes(null).DomainDnsName, monthBeginning.Month, monthBeginning.Year);
                                    break;
                            }
                            // A month whose call returned null is left out, so the chart can have
                            // fewer than six points.
                            if (data2 != null)
                            {
                                monthlyPointsFromGarsaviaApi.Add(new Tuple<DateTime, GetPasswordChecksUsageData>(monthBeginning, data2));
                            }
                            monthBeginning = monthBeginning.AdjustMonths(1);
                        }
                        
                        foreach (var value in monthlyPointsFromGarsaviaApi)
                        {
                            int totalCalls = value.Item2.Checks;
                            int totalMatches = value.Item2.TotalMatches;
                            // PasswordApiCalls holds the checks that did not match. For example,
                            // Checks 100 and TotalMatches 30 give PasswordApiCalls 70 and
                            // PasswordApiMatches 30.
                            var point = new ResultChartDataLastNMonthsDataPoint
                            {
                                Date = value.Item1,
                                PasswordApiCalls = (uint)(totalCalls - totalMatches),
                                PasswordApiMatches = (uint)totalMatches,
                                HintText = BuildHintText(value.Item2, dataType == 0) // Only include Password Similarity in text for Passwords
                            };
                            data.DataPoints.Add(point);
                        }
                    }
                    catch (Exception ex)
                    {
                        // When an exception occurs, points already added stay in data but are
                        // never rendered, because a non-empty errorMessage selects the error
                        // branch below.
                        errorMessage = $"Error calculating results chart: {ex.Message}";
                        LoggerService.Error(ex, errorMessage);
                    }
                }
                else
                {
                    errorMessage = connectionError;
                }

                // If ViewContext is null by the time the work finishes, the result is dropped and
                // nothing is shown.
                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        this.ViewContext.ChartResults.Visible = false;
                        this.ViewContext.LabelMessage.Visible = true;
                        this.ViewContext.LabelMessage.ForeColor = Color.Red;
                        this.ViewContext.LabelMessage.Text = errorMessage;
                    }
                    else
                    {
                        this.ViewContext.LabelMessage.Visible = false;
                        this.ViewContext.ChartResults.Visible = true;
                        this.ViewContext.RenderChartData(data);
                    }
                });
            });
        }

        /// <summary>
        /// Builds one line per counter, formatted with N0 group separators. The similarity line
        /// appears only when showSimilarity is true, and the final Trim removes the trailing line
        /// break left by the last AppendLine.
        /// </summary>
        private string BuildHintText(GetPasswordChecksUsageData data, bool showSimilarity)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Total Checks: " + data.Checks.ToString("N0"));
            sb.AppendLine("Total Matches: " + data.TotalMatches.ToString("N0"));
            sb.AppendLine("--Credentials Matches: " + data.CredentialMatches.ToString("N0"));
            sb.AppendLine("--Exact Matches: " + data.GetExactMatches().ToString("N0"));
            sb.AppendLine("--Fuzzy Matches: " + data.FuzzyMatches.ToString("N0"));
            if (showSimilarity)
            {
                sb.AppendLine("--Password Similarity Matches: " + data.SimilarityMatches.ToString("N0"));
            }
            sb.AppendLine("--Custom Dictionary Matches: " + data.LocalDictionaryMatches.ToString("N0"));
            sb.AppendLine("--Root Password Matches: " + data.RootPasswordMatches.ToString("N0"));
            sb.AppendLine("--User Name Matches: " + data.DisplayNameMatches.ToString("N0"));
            sb.AppendLine("--User Login Name Matches: " + data.UsernameMatches.ToString("N0"));
            sb.AppendLine("--User Email Address Matches: " + data.EmailMatches.ToString("N0"));
            sb.AppendLine("--Repeating Characters Matches: " + data.RepeatingCharactersMatches.ToString("N0"));

            return sb.ToString().Trim();
        }
    }
}

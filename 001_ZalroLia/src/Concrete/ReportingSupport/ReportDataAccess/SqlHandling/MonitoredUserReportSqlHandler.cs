/*
 * Turns a MonitoredUserReportContext into database filter criteria and sort columns for the paged
 * user report query, through overrides of the paged base handler. Every query is limited to rows
 * whose report-inclusion column for the chosen filter is true. The default query also narrows by a
 * username prefix, while the total row count uses only the inclusion criterion. The sort column
 * index picks a set of columns, all sorted in the same direction. The file also declares the
 * controller contract for the monitored users view, with a settable filter type and tooltip
 * requests for a single user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;
using ZalroLia.Models.Reporting.ReportContext;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling
{
    public class MonitoredUserReportSqlHandler 
        : PagedUserReportSqlHandlerBase<MonitoredUserReportContext>
        , IMonitoredUserReportSqlHandler
    {
        public MonitoredUserReportSqlHandler(IUserReportDataCache cache, ILoggerService logger)
            : base(cache,logger)
        {
        }

        /// <summary>
        /// Criteria are joined with And: the inclusion flag for the selected filter must be true
        /// and, when a username filter is given, the username must also begin with it. The method
        /// returns true on both paths.
        /// </summary>
        protected override bool ConfigureFiltersDefault(DatabaseFilterBuilder fb, MonitoredUserReportContext context)
        {
            var inclusionFieldName = this.GetReportInclusionFieldName(context);
            fb.UsingOperator(DbFilterExpressionOperator.And).AddCriterion(inclusionFieldName, DbFilterCriterionOperator.EqualTo, true);

            // A null, empty or whitespace-only username filter adds no criterion, so every
            // included user matches. Example: a filter of "jo" matches "John" and "JOAN", because
            // the comparison ignores case.
            if ( string.IsNullOrWhiteSpace(context.UsernameFilter) == false )
            {
                fb.AddCriterion(UserReportDbSchema.UserColumnNames.Username, DbFilterCriterionOperator.BeginsWithIgnoreCase, context.UsernameFilter);
            }

            return true;
        }

        /// <summary>
        /// Only the inclusion criterion is applied here, so the total ignores the username filter.
        /// Example: with a filter of "jo", the count still covers every user in the chosen report
        /// variant.
        /// </summary>
        protected override bool ConfigureFiltersForTotalReportRowCount(DatabaseFilterBuilder fb, MonitoredUserReportContext context)
        {
            var inclusionFieldName = this.GetReportInclusionFieldName(context);
            fb.UsingOperator(DbFilterExpressionOperator.And).AddCriterion(inclusionFieldName, DbFilterCriterionOperator.EqualTo, true);
            return true;
        }

        /// <summary>
        /// Maps the sort column index to columns, added in tie-break order, each using
        /// context.SortAscending. Keys compare case-insensitively and Dictionary.Add throws on a
        /// duplicate key, so each case must list a column only once.
        /// </summary>
        protected override IReadOnlyDictionary<string, bool> ConfigureSortColumnsDefault(MonitoredUserReportContext context)
        {
            var fields = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            void AddField(string column)
            {
                fields.Add(column, context.SortAscending);
            }

            // Every case that adds columns ends with Username as the final tie-breaker. Example:
            // index 2 with SortAscending true gives FirstName, LastName, then Username, all
            // ascending.
            switch ( context.SortColumnIndex )
            {
                case 0: //policy
                    AddField(UserReportDbSchema.UserColumnNames.EffectivePolicyName);
                    AddField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 1: //username
                    AddField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 2: //fullname
                    AddField(UserReportDbSchema.UserColumnNames.FirstName);
                    AddField(UserReportDbSchema.UserColumnNames.LastName);
                    AddField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 3: //fullname (reverse)
                    AddField(UserReportDbSchema.UserColumnNames.LastName);
                    AddField(UserReportDbSchema.UserColumnNames.FirstName);
                    AddField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 4: //Password monitor status
                    AddField(UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText);
                    AddField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 5: //creds monitor status
                    AddField(UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText);
                    AddField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 6: //compromised status
                    AddField(UserReportDbSchema.UserColumnNames.CompromisedStatusText);
                    AddField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                // An index outside 0 to 6 adds no columns, and the method returns an empty
                // dictionary.
                default:
                    break;
            }

            return fields;
        }

        /// <summary>
        /// Picks the per-variant boolean column that marks whether a user belongs to the selected
        /// report. Both filter overrides call this, so the rows and the total count use the same
        /// inclusion rule. A value outside the four enum members, such as
        /// (MonitoredUsersReportFilterType)7, throws InvalidEnumArgumentException.
        /// </summary>
        private string GetReportInclusionFieldName(MonitoredUserReportContext context)
        {
            switch ( context.Filter )
            {
                case MonitoredUsersReportFilterType.AllMonitoredUsers:
                    return UserReportDbSchema.UserColumnNames.InReportMonitoredUsersAll;

                case MonitoredUsersReportFilterType.UsersWithoutCachedCredentials:
                    return UserReportDbSchema.UserColumnNames.InReportMonitoredUsersWithoutCachedCreds;

                case MonitoredUsersReportFilterType.UsersWithCompromisedPasswords:
                    return UserReportDbSchema.UserColumnNames.InReportMonitoredUsersWithCompromisedPasswords;

                case MonitoredUsersReportFilterType.UsersWithCompromisedCredentials:
                    return UserReportDbSchema.UserColumnNames.InReportMonitoredUsersWithCompromisedCredentials;

                default:
                    throw new InvalidEnumArgumentException(nameof(context.Filter), (int)context.Filter, typeof(MonitoredUsersReportFilterType));
            }
        }
    }
}
namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User
{
    /// <summary>
    /// Adds a readable and settable filter type to the paged report controller contract, plus
    /// requests to show the password or credential monitoring tooltip for a given user.
    /// </summary>
    public interface IMonitoredUsersViewController
        : IBaseUserReportCacheWithPagingViewController<IMonitoredUsersView>
    {
        MonitoredUsersReportFilterType FilterType { get; set; }
        void ShowPasswordMonitoringTooltip(GarsaviaSharedCode.Models.EntitySearch.ActiveDirectoryUser user);
        void ShowCredentialMonitoringTooltip(GarsaviaSharedCode.Models.EntitySearch.ActiveDirectoryUser user);

    }
}

/*
 * Builds the queries behind the compromised-user report over the cached User table, and every one
 * keeps only rows whose compromised-users inclusion flag is 1 or true. Two public methods run
 * hand-written SQL through the cache and collect one string column row by row, dropping blank
 * values. The three overrides only describe filters and sort columns for the paged base class. The
 * default filter adds the applied-policy and username narrowing, while the total-count filter
 * keeps just the inclusion flag. The sort method turns the context's column index into a set of
 * columns that all share one direction.
 */
#region usings

using System;
using System.Collections.Generic;

using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;

#endregion
namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling
{
    public class CompromisedUserReportSqlHandler : PagedUserReportSqlHandlerBase<CompromisedUserReportContext>, ICompromisedUserReportSqlHandler
    {
        public CompromisedUserReportSqlHandler(IUserReportDataCache cache, ILoggerService logger) : base(cache, logger) { }

        #region Public Methods

        /// <summary>
        /// Supplies the list of applied-policy choices. DISTINCT removes repeats and ORDER BY sorts
        /// them in SQL, while the row callback drops null or whitespace names, so users without a
        /// policy add no empty entry.
        /// </summary>
        public IReadOnlyList<string> GetDistinctAppliedPoliciesForCompromisedUsers()
        {
            string sql = $"SELECT DISTINCT "
                       + $"{UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText} "
                       + $"FROM User "
                       + $"WHERE {UserReportDbSchema.UserColumnNames.InReportCompromisedUsers} = 1 "
                       + $"ORDER BY {UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText} ASC";

            IReadOnlyList<string> response = this.Cache.ExecuteQuery<string>(
                sql,
                (row, results) =>
                {
                    var policyName = row[UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText]?.ToString();
                    if (!String.IsNullOrWhiteSpace(policyName)) { results.Add(policyName); }
                });

            return response;
        }

        /// <summary>
        /// Lists compromised users whose Email column is SQL NULL, so a row holding an empty-string
        /// email is not returned. Blank usernames are skipped in the callback, so the list can be
        /// shorter than the number of matching rows.
        /// </summary>
        public IReadOnlyList<string> GetUsernamesOfAccountsWithoutEmailAddress()
        {
            string sql = $"SELECT "
                       + $"{UserReportDbSchema.UserColumnNames.Username} "
                       + $"FROM User WHERE {UserReportDbSchema.UserColumnNames.InReportCompromisedUsers} = 1 "
                       + $" AND {UserReportDbSchema.UserColumnNames.Email} IS NULL"
                       + $" ORDER BY {UserReportDbSchema.UserColumnNames.Username} ASC";

            IReadOnlyList<string> response = this.Cache.ExecuteQuery<string>(
                sql,
                (row, results) =>
                {
                    var username = row[UserReportDbSchema.UserColumnNames.Username]?.ToString();
                    if (!String.IsNullOrWhiteSpace(username)) { results.Add(username); }
                });

            return response;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Sets the filters for the displayed rows. The inclusion flag is always required, and each
        /// optional criterion is joined to it with AND, so giving both a policy and a username
        /// keeps only rows that meet all three.
        /// </summary>
        protected override Boolean ConfigureFiltersDefault(DatabaseFilterBuilder fb,
                                                           CompromisedUserReportContext context)
        {
            fb.UsingOperator(DbFilterExpressionOperator.And)
              .AddCriterion(UserReportDbSchema.UserColumnNames.InReportCompromisedUsers,
                            DbFilterCriterionOperator.EqualTo,
                            true);

            // If applied policy filter is not empty, then only return results matching that value
            if (!String.IsNullOrWhiteSpace(context.AppliedPolicyFilter))
            {
                // This is an exact match on the policy text, so the filter value has to equal a
                // stored name, such as one returned by
                // GetDistinctAppliedPoliciesForCompromisedUsers.
                fb.AddCriterion(UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText,
                                DbFilterCriterionOperator.EqualTo,
                                context.AppliedPolicyFilter);
            }

            // If username is not empty, then only return results matching that value
            if (!String.IsNullOrWhiteSpace(context.UsernameFilter))
            {
                // This is a substring match that ignores case: a filter of "adm" matches a
                // username like "Admin01".
                fb.AddCriterion(UserReportDbSchema.UserColumnNames.Username,
                                DbFilterCriterionOperator.ContainsCaseInsensitive,
                                context.UsernameFilter);
            }

            return true;
        }

        /// <summary>
        /// Only the inclusion flag is applied here, so the total counts every compromised user,
        /// whatever policy or username filter the default query adds.
        /// </summary>
        protected override Boolean ConfigureFiltersForTotalReportRowCount(DatabaseFilterBuilder fb,
                                                                          CompromisedUserReportContext context)
        {
            fb.UsingOperator(DbFilterExpressionOperator.And)
              .AddCriterion(UserReportDbSchema.UserColumnNames.InReportCompromisedUsers,
                            DbFilterCriterionOperator.EqualTo,
                            true);

            return true;
        }

        /// <summary>
        /// Every column added takes the same direction from SortAscending. In the multi-column
        /// cases Username is added last, so rows that tie on the leading columns still come out in
        /// a fixed order. An index outside 0 to 5 leaves the dictionary empty.
        /// </summary>
        protected override IReadOnlyDictionary<String, Boolean> ConfigureSortColumnsDefault(CompromisedUserReportContext context)
        {
            // Dictionary.Add throws on a repeated key, and the comparer ignores case, so each case
            // must list a column no more than once.
            void AddSortField(String column, ref Dictionary<String, Boolean> sortFields)
            {
                sortFields.Add(column, context.SortAscending);
            }

            var fields = new Dictionary<String, Boolean>(StringComparer.OrdinalIgnoreCase);

            switch (context.SortColumnIndex)
            {
                // Indexes 0 and 1 both sort by username alone.
                case 0:
                case 1:
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;

                case 2:
                    // Index 2 sorts by compromise time, then policy, then username, and index 3
                    // swaps the first two.
                    AddSortField(UserReportDbSchema.UserColumnNames.CompromisedOn, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;

                case 3:
                    AddSortField(UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.CompromisedOn, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;

                case 4:
                    AddSortField(UserReportDbSchema.UserColumnNames.RemediationActionAppliedText, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;

                case 5:
                    AddSortField(UserReportDbSchema.UserColumnNames.RemediationActionStatusText, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;
            }

            return fields;
        }

        #endregion

        #region Private Methods

        #endregion
    }
}

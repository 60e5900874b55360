/*
 * Supplies the filters and sort order for the no-password user report. The report scope decides
 * which inclusion flag column a row must have set to true. Listing and paging add an optional
 * username match on top of that flag, while the report total uses the flag alone. A sort column
 * index picks a fixed list of columns, all sorted in one direction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling
{
    public class UsersWithNoPasswordReportSqlHandler
        : PagedUserReportSqlHandlerBase<UsersWithNoPasswordReportContext>,
            IUsersWithNoPasswordReportSqlHandler
    {
        public UsersWithNoPasswordReportSqlHandler(IUserReportDataCache cache, ILoggerService logger)
            : base(cache, logger)
        {
        }

        protected override bool ConfigureFiltersDefault(
            DatabaseFilterBuilder fb,
            UsersWithNoPasswordReportContext context
        )
        {
            // Throws for a scope other than the two handled values, before any criterion is added.
            var filterField = GetReportInclusionFieldName(context);

            // And joins the inclusion flag with the optional username criterion added below.
            fb.UsingOperator(DbFilterExpressionOperator.And)
                .AddCriterion(filterField, DbFilterCriterionOperator.Equal, true);

            // A blank or whitespace filter adds no criterion, so every flagged row is listed.
            if (!String.IsNullOrWhiteSpace(context.UsernameFilter))
            {
                fb.AddCriterion(
                    UserReportDbSchema.UserColumnNames.Username,
                    DbFilterCriterionOperator.Like_Any,
                    context.UsernameFilter
                );
            }

            // Always true, so paged queries always include a WHERE clause.
            return true;
        }

        /// <summary>
        /// The same inclusion flag without the username criterion, so the report total stays fixed
        /// while the listed rows narrow.
        /// </summary>
        protected override bool ConfigureFiltersForTotalReportRowCount(
            DatabaseFilterBuilder fb,
            UsersWithNoPasswordReportContext context
        )
        {
            var filterField = GetReportInclusionFieldName(context);

            fb.UsingOperator(DbFilterExpressionOperator.And)
                .AddCriterion(filterField, DbFilterCriterionOperator.Equal, true);

            return true;
        }

        protected override IReadOnlyDictionary<string, bool> ConfigureSortColumnsDefault(
            UsersWithNoPasswordReportContext context
        )
        {
            // Keys are case-insensitive, and Add throws on a duplicate; no case below adds the
            // same column twice.
            var fields = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            // Only indexes 0 to 3 add columns. Any other index leaves the dictionary empty, which
            // gives no ORDER BY. For example, index 2 ascending yields LastName ASC, FirstName
            // ASC, Username ASC.
            switch (context.SortColumnIndex)
            {
                case 0:
                    AddSortField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 1:
                    AddSortField(UserReportDbSchema.UserColumnNames.FirstName);
                    AddSortField(UserReportDbSchema.UserColumnNames.LastName);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 2:
                    AddSortField(UserReportDbSchema.UserColumnNames.LastName);
                    AddSortField(UserReportDbSchema.UserColumnNames.FirstName);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username);
                    break;

                case 3:
                    // Privileged accounts group first or last depending on the direction; Username
                    // then orders within each group.
                    AddSortField(UserReportDbSchema.UserColumnNames.IsPrivilegedAccount);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username);
                    break;
            }

            return fields;

            // Every column takes the one SortAscending direction, and Username is the last
            // tie-breaker in each list.
            void AddSortField(string column) => fields.Add(column, context.SortAscending);
        }

        /// <summary>
        /// Maps policy scope and whole-domain scope to their own inclusion columns for this report.
        /// </summary>
        private string GetReportInclusionFieldName(UsersWithNoPasswordReportContext context)
        {
            switch (context.Scope)
            {
                case RiskyUsersReportScope.AllPolicyUsers:
                    return UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy;

                case RiskyUsersReportScope.AllDomainUsers:
                    return UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain;

                // InvalidEnumArgumentException carries the bad value and the enum type for
                // diagnosis.
                default:
                    throw new InvalidEnumArgumentException(nameof(context.Scope), (int)context.Scope,
                        typeof(RiskyUsersReportScope));
            }
        }
    }
}

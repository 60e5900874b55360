/*
 * Mirrors the no-password handler, but rows qualify through the permanent-password inclusion
 * columns. The scope picks the policy or whole-domain flag, which must be true. The default filter
 * adds an optional username match, while the report total counts flagged rows only. Sorting maps
 * the same four column indexes to fixed column lists, all in a single direction.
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
    public class UsersWithPermanentPasswordSqlHandler
        : PagedUserReportSqlHandlerBase<UsersWithPermanentPasswordReportContext>,
            IUsersWithPermanentPasswordSqlHandler
    {
        public UsersWithPermanentPasswordSqlHandler(IUserReportDataCache cache, ILoggerService logger)
            : base(cache, logger)
        {
        }

        protected override bool ConfigureFiltersDefault(
            DatabaseFilterBuilder fb,
            UsersWithPermanentPasswordReportContext context
        )
        {
            // The scope lookup runs first, so an unhandled scope throws before the builder is
            // touched.
            var filterField = GetReportInclusionFieldName(context);

            // The flag test is combined with And, so a username criterion narrows the rows rather
            // than widening them.
            fb.UsingOperator(DbFilterExpressionOperator.And)
                .AddCriterion(filterField, DbFilterCriterionOperator.Equal, true);

            // Only a non-blank username filter adds the Like_Any criterion on Username.
            if (!String.IsNullOrWhiteSpace(context.UsernameFilter))
            {
                fb.AddCriterion(
                    UserReportDbSchema.UserColumnNames.Username,
                    DbFilterCriterionOperator.Like_Any,
                    context.UsernameFilter
                );
            }

            // Returning true makes BuildWhereClause always emit a WHERE clause for this report.
            return true;
        }

        /// <summary>
        /// Leaves out the username criterion, so GetTotalRowCount reports every flagged row
        /// whatever the search text.
        /// </summary>
        protected override bool ConfigureFiltersForTotalReportRowCount(
            DatabaseFilterBuilder fb,
            UsersWithPermanentPasswordReportContext context
        )
        {
            var filterField = GetReportInclusionFieldName(context);

            fb.UsingOperator(DbFilterExpressionOperator.And)
                .AddCriterion(filterField, DbFilterCriterionOperator.Equal, true);

            return true;
        }

        protected override IReadOnlyDictionary<string, bool> ConfigureSortColumnsDefault(
            UsersWithPermanentPasswordReportContext context
        )
        {
            // Case-insensitive keys; a repeated column would make Add throw, but each case lists
            // distinct columns.
            var fields = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            // An index outside 0 to 3 gives an empty dictionary and an unordered query. For
            // example, index 1 descending yields FirstName DESC, LastName DESC, Username DESC.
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
                    // Sorting on the privileged flag groups those accounts together, and Username
                    // breaks ties inside each group.
                    AddSortField(UserReportDbSchema.UserColumnNames.IsPrivilegedAccount);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username);
                    break;
            }

            return fields;

            // All columns share context.SortAscending; there is no per-column direction.
            void AddSortField(string column) => fields.Add(column, context.SortAscending);
        }

        /// <summary>
        /// Policy scope and domain scope each map to their own permanent-password flag column.
        /// </summary>
        private string GetReportInclusionFieldName(UsersWithPermanentPasswordReportContext context)
        {
            switch (context.Scope)
            {
                case RiskyUsersReportScope.AllPolicyUsers:
                    return UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy;

                case RiskyUsersReportScope.AllDomainUsers:
                    return UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain;

                // Any other scope value throws InvalidEnumArgumentException with the value and
                // enum type.
                default:
                    throw new InvalidEnumArgumentException(nameof(context.Scope), (int)context.Scope,
                        typeof(RiskyUsersReportScope));
            }
        }
    }
}

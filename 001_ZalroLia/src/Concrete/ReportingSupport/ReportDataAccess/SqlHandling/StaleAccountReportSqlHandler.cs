/*
 * Sets up the filters and sort order for the stale-account report over the User table. Through
 * GetReportInclusionFieldName, the context's Scope picks either a policy-wide or a domain-wide
 * inclusion flag column. Both filter overrides require that flag to be true, and only the default
 * filter also narrows by username. Sorting turns a column index into one or more columns that
 * share the context's direction.
 */
#region usings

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

#endregion
namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling
{
    public class StaleAccountReportSqlHandler : PagedUserReportSqlHandlerBase<StaleAccountReportContext>, IStaleAccountReportSqlHandler
    {
        public StaleAccountReportSqlHandler(IUserReportDataCache cache, ILoggerService logger) : base(cache, logger) { }

        #region Protected Methods

        /// <summary>
        /// Adds the inclusion flag first and joins the username criterion to it with AND. An
        /// unknown Scope throws before the builder is touched.
        /// </summary>
        protected override Boolean ConfigureFiltersDefault(DatabaseFilterBuilder fb, StaleAccountReportContext context)
        {
            String includeFieldName = this.GetReportInclusionFieldName(context);

            fb.UsingOperator(DbFilterExpressionOperator.And)
              .AddCriterion(includeFieldName,
                            DbFilterCriterionOperator.EqualTo,
                            true);

            // If username is not empty, then only return results matching that value
            if (!String.IsNullOrWhiteSpace(context.UsernameFilter))
            {
                // This is a case-insensitive substring match, so "svc" keeps "SVC-backup" and
                // "old_svc". A blank filter adds no criterion.
                fb.AddCriterion(UserReportDbSchema.UserColumnNames.Username,
                                DbFilterCriterionOperator.ContainsCaseInsensitive,
                                context.UsernameFilter);
            }

            return true;
        }

        /// <summary>
        /// Leaves out the username filter, so the total covers every row flagged for the chosen
        /// scope.
        /// </summary>
        protected override Boolean ConfigureFiltersForTotalReportRowCount(DatabaseFilterBuilder fb,
                                                                          StaleAccountReportContext context)
        {
            String includeFieldName = this.GetReportInclusionFieldName(context);

            fb.UsingOperator(DbFilterExpressionOperator.And)
              .AddCriterion(includeFieldName,
                            DbFilterCriterionOperator.EqualTo,
                            true);

            return true;
        }

        /// <summary>
        /// Indexes 0 to 3 follow the comments below, and any other index yields an empty
        /// dictionary. Username closes each multi-column list, so rows with equal leading values
        /// still sort the same way every time.
        /// </summary>
        protected override IReadOnlyDictionary<String, Boolean> ConfigureSortColumnsDefault(StaleAccountReportContext context)
        {
            // Dictionary.Add throws on a duplicate key, and keys are compared without regard to
            // case, so each case lists a column once.
            void AddSortField(String column, ref Dictionary<String, Boolean> sortFields)
            {
                sortFields.Add(column, context.SortAscending);
            }

            var fields = new Dictionary<String, Boolean>(StringComparer.OrdinalIgnoreCase);

            switch (context.SortColumnIndex)
            {
                // Username
                case 0:
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;

                // First Name
                case 1:
                    AddSortField(UserReportDbSchema.UserColumnNames.FirstName, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.LastName, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;

                // Last Name
                case 2:
                    AddSortField(UserReportDbSchema.UserColumnNames.LastName, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.FirstName, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;

                // Privileged
                case 3:
                    // The privileged flag sorts first, so privileged and unprivileged accounts
                    // each form one block, ordered by username within it.
                    AddSortField(UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, ref fields);
                    AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
                    break;
            }

            return fields;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// AllPolicyUsers maps to the policy stale-password flag and AllDomainUsers to the
        /// domain-wide one. Any other Scope value raises InvalidEnumArgumentException with the
        /// value as an integer, which stops both filter overrides.
        /// </summary>
        private String GetReportInclusionFieldName(StaleAccountReportContext context)
        {
            switch (context.Scope)
            {
                case RiskyUsersReportScope.AllPolicyUsers:
                    return UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy;

                case RiskyUsersReportScope.AllDomainUsers:
                    return UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain;

                default:
                    throw new InvalidEnumArgumentException(nameof(context.Scope), (Int32)context.Scope, typeof(RiskyUsersReportScope));
            }
        }
        #endregion
    }
}

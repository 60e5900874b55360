/*
 * Builds the filter and sort settings for the policy-user report, which offers several views over
 * the same User table. Through GetReportInclusionFieldName, the context's Filter value picks which
 * inclusion flag column a row must have set. Both filter overrides start from that flag, and only
 * the default filter adds the username narrowing. Sorting maps a column index to columns that
 * share one direction, with Username as the last tie-breaker.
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
	public class PolicyUserReportSqlHandler : PagedUserReportSqlHandlerBase<PolicyUserReportContext>, IPolicyUserReportSqlHandler
	{
		public PolicyUserReportSqlHandler(IUserReportDataCache cache, ILoggerService logger) : base(cache, logger) { }

		#region Protected Methods

		/// <summary>
		/// If the Filter value is undefined, GetReportInclusionFieldName throws before any
		/// criterion reaches the builder.
		/// </summary>
		protected override Boolean ConfigureFiltersDefault(DatabaseFilterBuilder fb, PolicyUserReportContext context)
		{
			String includeFieldName = this.GetReportInclusionFieldName(context);

			fb.UsingOperator(DbFilterExpressionOperator.And)
			  .AddCriterion(includeFieldName,
							DbFilterCriterionOperator.EqualTo,
							true);

			// If username is not empty, then only return results matching that value
			if (!String.IsNullOrWhiteSpace(context.UsernameFilter))
			{
				// This is a case-insensitive substring match, so "smi" matches "JSmith". A null,
				// empty or whitespace filter adds nothing.
				fb.AddCriterion(UserReportDbSchema.UserColumnNames.Username,
								DbFilterCriterionOperator.ContainsCaseInsensitive,
								context.UsernameFilter);
			}

			return true;
		}

		/// <summary>
		/// Uses the same inclusion flag as the default filter but no username criterion, so the
		/// total covers the whole selected view.
		/// </summary>
		protected override Boolean ConfigureFiltersForTotalReportRowCount(DatabaseFilterBuilder fb,
																		  PolicyUserReportContext context)
		{
			String includeFieldName = this.GetReportInclusionFieldName(context);

			fb.UsingOperator(DbFilterExpressionOperator.And)
			  .AddCriterion(includeFieldName,
							DbFilterCriterionOperator.EqualTo,
							true);

			return true;
		}

		/// <summary>
		/// Indexes 0 to 6 follow the column comments, and any other index returns an empty
		/// dictionary. The name sorts add the other name and then Username, so people with equal
		/// names still come out in a fixed order.
		/// </summary>
		protected override IReadOnlyDictionary<String, Boolean> ConfigureSortColumnsDefault(PolicyUserReportContext context)
		{
			// Add throws on a repeated key under the case-insensitive comparer, so no case may
			// list a column twice.
			void AddSortField(String column, ref Dictionary<String, Boolean> sortFields)
			{
				sortFields.Add(column, context.SortAscending);
			}

			var fields = new Dictionary<String, Boolean>(StringComparer.OrdinalIgnoreCase);

			switch (context.SortColumnIndex)
			{
				// Effective Policy
				case 0:
					AddSortField(UserReportDbSchema.UserColumnNames.EffectivePolicyName, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
					break;

				// Username
				case 1:
					AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
					break;

				// First Name
				case 2:
					AddSortField(UserReportDbSchema.UserColumnNames.FirstName, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.LastName, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
					break;

				// Last Name
				case 3:
					AddSortField(UserReportDbSchema.UserColumnNames.LastName, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.FirstName, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
					break;

				// Password - Monitor status
				case 4:
					AddSortField(UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
					break;

				// Credentials - Monitor status
				case 5:
					AddSortField(UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
					break;

				// Status
				case 6:
					AddSortField(UserReportDbSchema.UserColumnNames.StatusText, ref fields);
					AddSortField(UserReportDbSchema.UserColumnNames.Username, ref fields);
					break;
			}

			return fields;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Each report view has its own flag column in User, so changing the Filter only changes
		/// which column must equal true. For example, UsersWithCompromisedPasswords selects the
		/// rows flagged for that view. A value outside the six handled members raises
		/// InvalidEnumArgumentException, carrying the value as an integer.
		/// </summary>
		private String GetReportInclusionFieldName(PolicyUserReportContext context)
		{
			switch (context.Filter)
			{
				case PolicyUsersReportFilterType.AllPolicyUsers:
					return UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll;

				case PolicyUsersReportFilterType.UsersWithoutCachedCredentials:
					return UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds;

				case PolicyUsersReportFilterType.UsersWithCompromisedPasswords:
					return UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords;

				case PolicyUsersReportFilterType.UsersWithCompromisedCredentials:
					return UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials;

				case PolicyUsersReportFilterType.ProtectedUsers:
					return UserReportDbSchema.UserColumnNames.InReportProtectedUsers;

				case PolicyUsersReportFilterType.UnprotectedUsersDueToInsufficientLicenses:
					return UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses;

				default:
					throw new InvalidEnumArgumentException(nameof(context.Filter), (Int32)context.Filter, typeof(PolicyUsersReportFilterType));
			}
		}

		#endregion
	}
}

/*
 * Specializes the paged user report handler for compromised users. It adds lookups for the
 * distinct policies applied to them and for the usernames of accounts without an email address.
 */
using System.Collections.Generic;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting.ReportContext;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling
{
    public interface ICompromisedUserReportSqlHandler : IUserReportPagedSqlHandlerBase<CompromisedUserReportContext>
    {
        IReadOnlyList<string> GetDistinctAppliedPoliciesForCompromisedUsers();
        IReadOnlyList<string> GetUsernamesOfAccountsWithoutEmailAddress();
    }
}

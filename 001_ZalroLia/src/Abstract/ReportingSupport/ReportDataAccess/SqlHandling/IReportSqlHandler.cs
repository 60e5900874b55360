/*
 * Reads cache-wide metadata, namely the last build time and whether that build completed, and
 * fetches one user by nativeGuid.
 */
using System;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling
{
	public interface IReportSqlHandler
	{
        DateTime? GetLastBuildTimestamp();
        bool DidLastBuildComplete();
        ActiveDirectoryUser GetUser(string nativeGuid);
    }
}

/*
 * Writes users, tagged with the report variant they belong to, and shared-password groups into the
 * report cache within the base update cycle.
 */
using GarsaviaSharedCode.Models.EntitySearch;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess
{
	public interface IUserReportCacheWriter : IReportDataCacheWriterBase
	{
        void InsertUser(ActiveDirectoryUser user, UserReportVariant reportInclusion);

        /// <summary>
        /// Unlike InsertUser, reportInclusion is optional here and defaults to
        /// UserReportVariant.None.
        /// </summary>
        void ReplaceUser(ActiveDirectoryUser user, UserReportVariant reportInclusion = UserReportVariant.None);

        void InsertSharedPasswordGroup(SharedPasswordGroup group);
    }
}

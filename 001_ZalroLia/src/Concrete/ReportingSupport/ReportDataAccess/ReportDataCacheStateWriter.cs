using System;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.Base;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess
{
    /// <summary>
    /// Records the build state of the report cache in its metadata row (Id 1): the build timestamp,
    /// in UTC round-trip form, and whether the build completed.
    /// </summary>
    public class ReportDataCacheStateWriter : ReportDataCacheWriterBase, IReportDataCacheStateWriter
    {
        private readonly IDateTimeProvider dateTimeProvider;

        public ReportDataCacheStateWriter(IUserReportDataCache cache, ILoggerService logger, IDateTimeProvider dateTimeProvider)
            : base(cache, logger)
        {
            this.dateTimeProvider = dateTimeProvider;
        }

        public void DropAndRecreate() => Cache.DropAndRecreate();

        /// <summary>
        /// Marks the build incomplete with no timestamp and empties both data tables, in one
        /// transaction, so a failure leaves the old data and markers as they were.
        /// </summary>
        public void BuildStarting()
        {
            BeginUpdate();
            try
            {
                UpdateBuildMetadata(false, null);
                Cache.ExecuteNonQuery($"DELETE FROM {UserReportDbSchema.TableNames.User}");
                Cache.ExecuteNonQuery($"DELETE FROM {UserReportDbSchema.TableNames.SharedPasswordGroups}");
            }
            catch (Exception ex)
            {
                Logger.Error(LogEventCategory.Database, LogEventFunctionalArea.Database, ex, $"Report cache error: {ex.Message}");
                RollbackUpdate();
                throw;
            }
            // A failed commit has already ended the transaction, so it is not rolled back.
            CommitUpdate();
        }

        public void BuildCompleted() => UpdateBuildMetadata(true, dateTimeProvider.UtcNow);

        /// <summary>
        /// Records when the attempt ended while leaving the build marked incomplete.
        /// </summary>
        public void BuildCancelled() => UpdateBuildMetadata(false, dateTimeProvider.UtcNow);

        public void CreateIndexes() => Cache.CreateIndexes();

        private void UpdateBuildMetadata(bool buildCompleted, DateTime? timestamp)
        {
            var parms = new DbParameterDataList();
            parms.Add(UserReportDbSchema.MetadataColumnNames.Completed, buildCompleted ? 1 : 0);
            parms.Add(UserReportDbSchema.MetadataColumnNames.Timestamp, timestamp?.ToUniversalTime().ToString("O"));
            Cache.ExecuteNonQuery($"UPDATE {UserReportDbSchema.TableNames.Metadata} SET {UserReportDbSchema.MetadataColumnNames.Completed} = :{UserReportDbSchema.MetadataColumnNames.Completed}, " +
                $"{UserReportDbSchema.MetadataColumnNames.Timestamp} = :{UserReportDbSchema.MetadataColumnNames.Timestamp} WHERE {UserReportDbSchema.MetadataColumnNames.Id} = 1", parms);
        }
    }
}

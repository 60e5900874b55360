/*
 * Reads single values from the report data cache: facts about the last report build, and one
 * user's stored record. Build facts come from the Metadata row whose Id is 1. A user is fetched by
 * native GUID and rebuilt by BuildUserFromRow from the JSON kept in the Data column.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Data;

using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.Base;
using ZalroLia.Models.Reporting;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Models.EntitySearch;

using Newtonsoft.Json;

#endregion
namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling
{
    public class ReportSqlHandler : ReportDataCacheAccessBase, IReportSqlHandler
    {
        public ReportSqlHandler(IUserReportDataCache cache, ILoggerService logger) : base(cache, logger) { }

        #region Public Methods

        /// <summary>
        /// Returns null when the stored timestamp is empty or cannot be parsed. RoundtripKind keeps
        /// the kind that the text states, so a value ending in Z parses as UTC instead of being
        /// shifted to local time. The null format provider means the current culture is used.
        /// </summary>
        public DateTime? GetLastBuildTimestamp()
        {
            String sql = "SELECT BuildTimestamp FROM Metadata WHERE Id = 1 LIMIT 1";

            DateTime? response = this.Cache.ExecuteScalar<DateTime?>(sql,
                                                          dr =>
                                                          {
                                                              String timestampValue = dr["BuildTimestamp"]?.ToString();
                                                              if (String.IsNullOrWhiteSpace(timestampValue)) { return default; }

                                                              if (DateTime.TryParse(timestampValue,
                                                                                    null,
                                                                                    System.Globalization.DateTimeStyles.RoundtripKind,
                                                                                    out DateTime dt))
                                                              {
                                                                  return dt;
                                                              }

                                                              return default;
                                                          });

            return response;
        }

        public Boolean DidLastBuildComplete()
        {
            String sql = $"SELECT BuildCompleted FROM Metadata WHERE Id = 1 LIMIT 1";

            // The build counts as complete only when the stored flag equals 1. A null read as
            // Int64? becomes 0 through GetValueOrDefault, so it reports false.
            Boolean response = this.Cache.ExecuteScalar(
                sql,
                dr => ((Int64?)dr["BuildCompleted"]).GetValueOrDefault() == 1);

            return response;
        }

        /// <summary>
        /// The GUID goes in as a named parameter rather than being joined into the SQL text. The
        /// parameter list and the placeholder after the colon use the same column-name constant, so
        /// the two names match. LIMIT 1 returns no more than the first matching row.
        /// </summary>
        public ActiveDirectoryUser GetUser(String nativeGuid)
        {
            DbParameterDataList parameters = new DbParameterDataList();
            parameters.Add(UserReportDbSchema.UserColumnNames.NativeGuid,
                           nativeGuid);

            String sql = $"SELECT {UserReportDbSchema.UserColumnNames.Data} "
                       + $"FROM User "
                       + $"WHERE {UserReportDbSchema.UserColumnNames.NativeGuid}"
                       + $" = :{UserReportDbSchema.UserColumnNames.NativeGuid} LIMIT 1";

            ActiveDirectoryUser response = this.Cache.ExecuteScalar(sql,
                                                                    parameters,
                                                                    this.BuildUserFromRow);

            return response;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null for a missing row or a blank Data value. Otherwise it deserializes the JSON
        /// into a user, and malformed JSON throws from the deserializer.
        /// </summary>
        private ActiveDirectoryUser BuildUserFromRow(DataRow row)
        {
            if (row != null)
            {
                var json = row[UserReportDbSchema.UserColumnNames.Data]?.ToString();
                if (!String.IsNullOrWhiteSpace(json))
                {
                    ActiveDirectoryUser response = JsonConvert.DeserializeObject<ActiveDirectoryUser>(json);
                    return response;
                }
            }

            return null;
        }

        #endregion
    }
}

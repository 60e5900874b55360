/*
 * Pairs a SQL query string with its parameter list; the parameters are optional and stay null when
 * omitted.
 */
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;

namespace ZalroLia.Models.Reporting
{
    public class GetSqlQueryResult
    {
        public GetSqlQueryResult(string query, DbParameterDataList parms = null)
        {
            Query = query;
            Params = parms;
        }

        public string Query { get; }
        public DbParameterDataList Params { get; }

    }
}

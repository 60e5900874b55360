/*
 * Records cache build state as starting, completed or cancelled. It can also drop and recreate the
 * cache and create its indexes.
 */
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.Base;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess
{
	public interface IReportDataCacheStateWriter : IReportDataCacheWriterBase
	{
        void DropAndRecreate();

        void BuildStarting();
        void BuildCompleted();
        void BuildCancelled();
        void CreateIndexes();
    }
}

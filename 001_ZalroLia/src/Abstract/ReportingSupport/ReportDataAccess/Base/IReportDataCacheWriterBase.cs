/*
 * Gives cache writers an update cycle: begin, then commit or roll back.
 */
namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.Base
{
	public interface IReportDataCacheWriterBase
	{
        void BeginUpdate();
        void CommitUpdate();
        void RollbackUpdate();
    }
}

/*
 * Adds transaction control over the shared report cache. A caller runs BeginUpdate before writing,
 * then ends with CommitUpdate or RollbackUpdate; each one forwards directly to the matching cache
 * call.
 */
using ZalroLia.Abstract.ReportingSupport;
using GarsaviaSharedCode.Abstract;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.Base
{
    public abstract class ReportDataCacheWriterBase : ReportDataCacheAccessBase
    {
        protected ReportDataCacheWriterBase(IUserReportDataCache cache, ILoggerService logger)
            : base(cache, logger)
        {
        }

        public void BeginUpdate() => Cache.BeginTransaction();
        public void CommitUpdate() => Cache.CommitTransaction();
        public void RollbackUpdate() => Cache.RollbackTransaction();
    }
}

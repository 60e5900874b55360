/*
 * Base for report-data classes, holding the user report data cache and logger that subclasses
 * query through. Both are set once in the constructor and cannot be replaced afterwards.
 */
using ZalroLia.Abstract.ReportingSupport;
using GarsaviaSharedCode.Abstract;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.Base
{
    public abstract class ReportDataCacheAccessBase
    {
        protected IUserReportDataCache Cache { get; }
        protected ILoggerService Logger { get; }

        protected ReportDataCacheAccessBase(IUserReportDataCache cache, ILoggerService logger)
        {
            Cache = cache;
            Logger = logger;
        }
    }
}

/*
 * Fits the shared MonitoredUserEnumerator to the ICpmMonitoredUserEnumerator contract without
 * adding behavior. It only passes its four dependencies to the base constructor, so all
 * enumeration logic lives in the base class.
 */
using System;
using System.ServiceProcess;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Concrete.ActiveDirectory;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;

namespace ObveRio.Concrete
{
    public class CpmMonitoredUserEnumerator : MonitoredUserEnumerator, ICpmMonitoredUserEnumerator
    {
        public CpmMonitoredUserEnumerator(IAdDataAccessProvider adDataAccessProvider, IActiveDirectoryUserLoader userLoader, ILoggerService loggerService, Func<IStopwatch> stopwatchFactory) 
            : base(adDataAccessProvider, userLoader, loggerService, stopwatchFactory) { }
    }
}

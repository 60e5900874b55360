/*
 * Runs as a daemon that maintains the user report cache. Update starts work, and status, last
 * build time and last error can be read. Handlers subscribe and unsubscribe for status changes
 * through explicit methods rather than an event.
 */
using System;
using GarsaviaSharedCode.Abstract;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.ReportingSupport
{
    public interface IUserReportDataCacheBuilder : IDaemon
    {
        UserReportCacheState Status { get; }
        DateTime? LastBuildTimestamp { get; }
        string LastError { get; }

        void Update();

        void SubscribeToStatusChangedEvent(EventHandler handler);
        void UnsubscribeToStatusChangedEvent(EventHandler handler);
    }
}

/*
 * Declares a contract for a daemon that rebuilds the user report cache on request. It reports
 * readiness, progress and the last build, and notifies subscribed handlers of updates.
 */
using System;
using GarsaviaSharedCode.Abstract;

namespace ZalroLia.Abstract
{
    public interface IUserReportDataCacher : IDaemon, IDisposable
    {
        bool IsReady { get; }
        bool IsUpdatingCache { get; }
        bool DidComplete { get; }
        DateTime? LastBuildTimestamp { get; }
        void Update();
        void SubscribeToUpdatedEvent(EventHandler handler);
        void UnsubscribeFromUpdatedEvent(EventHandler handler);
    }
}

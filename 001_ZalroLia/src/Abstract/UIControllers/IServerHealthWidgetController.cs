/*
 * Controls a server health widget: Reload takes service health data to display, and RefreshNeeded
 * is an event for listeners.
 */
using System;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IServerHealthWidgetController : IDisposable
    {
        event EventHandler RefreshNeeded;

        IServerHealthWidgetView ViewContext { get; set; }

        void Reload(GarsaviaAdServiceHealth serviceHealthData);
    }
}

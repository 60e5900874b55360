/*
 * Event data pairing an alert identifier with its service health item, both set once at
 * construction.
 */
using System;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Models
{
    public class DismissHealthAlertEventArgs : EventArgs
    {
        public string Id { get; }
        public ServiceHealthStatusDataItem Data { get; }

        public DismissHealthAlertEventArgs(string id, ServiceHealthStatusDataItem data)
        {
            Id = id;
            Data = data;
        }
    }
}

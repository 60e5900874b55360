/*
 * Event data carrying email server settings to verify, set after construction.
 */
using GarsaviaSharedCode.Models.GarsaviaApi;
using System;

namespace ZalroLia.Models
{
    public class VerifyEmailServerEventArgs : EventArgs
    {
        public GarsaviaApiEmailServerSettingsData EmailServerData { get; set; }
    }
}

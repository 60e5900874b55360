/*
 * Event data for overriding the remediation of a compromised user; the action and username are
 * fixed at construction, while an updated user record can be attached afterward.
 */
using System;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Models.Reporting
{
    public class CompromisedUserOverrideActionEventArgs : EventArgs
    {
        public CompromisedUserOverrideActionEventArgs(RemediationActionType action, string username)
        {
            Action = action;
            Username = username;
        }

        public RemediationActionType Action { get; }
        public string Username { get; }
        public ActiveDirectoryUser UpdateUser { get; set; }
    }
}

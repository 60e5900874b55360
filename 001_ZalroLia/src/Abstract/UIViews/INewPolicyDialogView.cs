/*
 * Describes a new policy dialog shown modally over a read-only list of existing MonitoringPolicy
 * entries. It returns a bool, and C# requires templatePolicyId to be assigned on every normal
 * return.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ZalroLia.Abstract.UIViews
{
    public interface INewPolicyDialogView:
        IWin32Window,
        IDisposable
    {
        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        bool ExecuteModal(IWin32Window parent, IReadOnlyList<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> policies, out string templatePolicyId);
    }
}

/*
 * Manages control tooltips for one owner. Initialize binds the owner and DeInitialize undoes that.
 * Each control is registered with a title, icon, text and an automatic-handling flag, and can be
 * shown or hidden on demand.
 */
using System;
using System.Windows.Forms;

namespace ZalroLia.Abstract
{
    public interface ITooltipManager : IDisposable
    {
        void Initialize(Control owner);
        void DeInitialize();
        void RegisterTooltip(Control control, string title, ToolTipIcon icon, string text, bool automaticHandling);
        void DeRegisterTooltip(Control control);
        void ShowTooltip(Control control);
        void HideTooltip();
    }
}

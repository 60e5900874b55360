/*
 * Controls the initial scan results form. Reload takes scan results, items are read by index,
 * checked or unchecked in bulk or toggled, sorted by column index and exported to CSV.
 * AnyItemsChecked and HasCompromisedAccounts answer questions about the list. The Confirm methods
 * act on checked accounts or end the form, and a default report filename is available for export.
 */
using System;
using ZalroLia.Models;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IInitialScanResultsFormController : IDisposable
    {
        IInitialScanResultsFormView ViewContext { get; set; }

        void Reload(InitialScanResults scanResults);

        InitialScanResultItem GetItem(int index);
        bool HasCompromisedAccounts();
        
        void SetCheckStateAllItems(bool isChecked);
        void SetCheckStateAllCompromisedItems(bool isChecked);
        void ToggleCheckStateAllItems();

        bool AnyItemsChecked();
        
        void Sort(int columnIndex);

        void ExportToCsv(string filename);
        string GetDefaultReportFilename();
        void ConfirmForcePasswordChangeCheckedAccounts();
        void ConfirmDisableCheckedAccounts();
        void ConfirmClearRemediationOnCheckedAccounts();
        void ConfirmApplyRemediationsAndExit();
        void ConfirmCancelExit();
        bool NotifyFormClosing();
    }
}

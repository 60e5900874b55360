/*
 * Runs the initial scan for a form. Start launches the scan provider's asynchronous scan under a
 * new cancellation source and passes progress and results back to the view through Invoke. When
 * results arrive, it records in the shared settings that the initial scan is complete. Cancel and
 * form closing ask the user to confirm before signalling the token. The cancellation source also
 * serves as the running flag, and every read or change of it takes the same lock, including the
 * one in the completion callback.
 */
using System;
using System.Threading;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete.UIControllers
{
    public class InitialScanFormController : IInitialScanFormController
    {
        private readonly IMessageBoxProvider messageBoxProvider;
        private readonly IInitialScanProvider scanProvider;
        private readonly ICompositeSettingsProvider settingsProvider;

        public InitialScanFormController(IMessageBoxProvider messageBoxProvider, IInitialScanProvider scanProvider, ICompositeSettingsProvider settingsProvider)
        {
            this.messageBoxProvider = messageBoxProvider;
            this.scanProvider = scanProvider;
            this.settingsProvider = settingsProvider;
        }

        public IInitialScanFormView ViewContext { get; set; }

        /// <summary>
        /// Non-null exactly while a scan is counted as running; IsRunning tests it, and only the
        /// completion callback or Dispose sets it back to null.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;
        private readonly object syncObject = new object();

        /// <summary>
        /// Cancels before disposing so a running scan gets the signal. Nulling the field afterwards
        /// makes IsRunning false, so a later Start can create a new source.
        /// </summary>
        public void Dispose()
        {
            lock(syncObject) {
                cancelTokenSource?.Cancel();
                cancelTokenSource?.Dispose();
                cancelTokenSource = null;
            }
        }

        public void Cancel()
        {
            lock(syncObject) {
                if (IsRunning()) {
                    if (ConfirmCancelScan()) {
                        // Only the token is signalled here; the field stays set until the
                        // completion callback or Dispose clears it, so the scan still counts as
                        // running.
                        cancelTokenSource.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a scan is running and the user declines to cancel it. With no
        /// scan running, or after a confirmed cancel, it returns false.
        /// </summary>
        public bool NotifyFormClosing()
        {
            lock(syncObject) {
                if (!IsRunning()) {
                    return false;
                }
                // A "Yes" here signals the token before the form closes.
                if (!ConfirmCancelScan()) {
                    return true;
                }
                cancelTokenSource.Cancel();
                return false;
            }
        }

        public void Start()
        {
            lock(syncObject) {
                if (!IsRunning()) {
                    // Reached only when the field is null, so a live source is never overwritten
                    // and one scan runs at a time.
                    cancelTokenSource = new CancellationTokenSource();
                    scanProvider.ExecuteScanAsync(
                        cancelTokenSource.Token,
                        (total, complete, text) => {
                            //Must use Invoke here because the lambda is being executed from an async operation
                            ViewContext.Invoke(new Action(() => ViewContext.SetProgress(complete, total, text)));
                        },

                        (scanResults) => {
                            // Clearing the source under the lock before showing results lets a new
                            // Start begin as soon as this scan has reported.
                            lock(syncObject) {
                                cancelTokenSource?.Dispose();
                                cancelTokenSource = null;
                            }

                            //Must use Invoke here because the lambda is being executed from an async operation
                            ViewContext.Invoke(new Action(() => ViewContext.ShowResults(scanResults)));
                            // Called directly in the callback after the results are queued to the
                            // view, so the completion flag is written only on this path.
                            SetInitialScanCompleteFlag(true);
                        });
                }
            }
        }

        /// <summary>
        /// Monitor locks are re-entrant, so Cancel, NotifyFormClosing and Start can call this while
        /// they already hold syncObject.
        /// </summary>
        private bool IsRunning()
        {
            lock(syncObject) {
                return cancelTokenSource != null;
            }
        }

        /// <summary>
        /// Callers hold syncObject during this prompt, so a completion callback that arrives
        /// meanwhile waits on the lock until the user answers.
        /// </summary>
        private bool ConfirmCancelScan()
        {
            return messageBoxProvider.Show(
                ViewContext,
                "Are you sure you want to cancel the scan?",
                "Garsavia for Active Directory",
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// If saving is blocked, the reasons are shown, but loading and saving are still attempted.
        /// The flag is written only when settings load with shared settings present, and the direct
        /// cast requires them to be GarsaviaForAdSharedSettingsV5.
        /// </summary>
        private void SetInitialScanCompleteFlag(bool state)
        {
            var errors = new System.Collections.Generic.List<string>();
            if (!settingsProvider.CanSave(errors)) {
                messageBoxProvider.ShowCannotUpdateSettingsMessage(ViewContext, errors.ToArray());
            }

            var compositeSettings = settingsProvider.Load();
            if (compositeSettings?.SharedSettings != null) {
                ((GarsaviaForAdSharedSettingsV5)compositeSettings.SharedSettings).InitialScanComplete = state;
                settingsProvider.Save(compositeSettings);
            }
        }
    }
}

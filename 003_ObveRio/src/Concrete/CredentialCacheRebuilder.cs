/*
 * Repairs every stored user credential from an old account key to a new one, and runs the whole
 * pass on a task from the task factory. Each run creates a new Active Directory access reporter
 * and wraps the loop in its Begin and End calls, with the credential rebuild as the source.
 */
using System.Linq;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace ObveRio.Concrete
{
    public class CredentialCacheRebuilder : ICredentialCacheRebuilder
    {
        private readonly ITaskFactory taskFactory;
        private readonly ISecureUserCredentialStorage userCredentialStorage;
        private readonly System.Func<IAdAccessIssueStatusReporter> adAccessIssueStatusReporterFactory;


        public CredentialCacheRebuilder(ITaskFactory taskFactory, ISecureUserCredentialStorage userCredentialStorage, System.Func<IAdAccessIssueStatusReporter> adAccessIssueStatusReporterFactory) {
            this.taskFactory = taskFactory;
            this.userCredentialStorage = userCredentialStorage;
            this.adAccessIssueStatusReporterFactory = adAccessIssueStatusReporterFactory;
        }

        public ITask RebuildCredentialCache(string oldAccountKey, string newAccountKey, CancellationToken cancellationToken) {            
            return this.taskFactory.Run(()=>this.RebuildCredentialCacheInternal(oldAccountKey, newAccountKey, cancellationToken));
        }


        private void RebuildCredentialCacheInternal(string oldAccountKey, string newAccountKey, CancellationToken cancellationToken)
        {            
            var adStatusReporter = this.adAccessIssueStatusReporterFactory.Invoke();
            adStatusReporter.Begin(GarsaviaSharedCode.Models.ActiveDirectory.AdAccessSource.CredentialCacheRebuild);
            try
            {
                // The record list is built up front, so the loop walks a fixed snapshot even if
                // storage changes during the repairs.
                var allNativeGuids = this.userCredentialStorage.ListAllUserRecords().ToList();
                foreach (var nativeGuid in allNativeGuids)
                {
                    // Cancellation is checked before each record. Returning early leaves records
                    // that were already repaired as they are, and the finally block still calls
                    // End.
                    if (cancellationToken.IsCancellationRequested) { return; }
                    this.userCredentialStorage.RepairCredentialIfNeeded(oldAccountKey, newAccountKey, nativeGuid, adStatusReporter);
                }
            }
            finally
            {
                // End runs even when a repair throws, so every Begin is closed.
                adStatusReporter.End();
            }           
        }

    }
}

/*
 * Deletes cached user credentials whose user no longer exists in Active Directory, at most once
 * every eight hours. Each run collects the objectGUID of every person object in the domain through
 * a paged search. It then checks each cached record against that set, and runs a direct existence
 * lookup before deleting. The run stops before any deletion when it is cancelled, or when any
 * directory object could not be read, because an incomplete set would make live users look
 * orphaned. Search errors propagate to the caller, while each record's errors are logged and
 * skipped.
 */
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.DirectoryServices;

namespace ObveRio.Concrete
{
  public class OrphanedCredentialCacheEntryCleaner : ObveRio.Abstract.IOrphanedCredentialCacheEntryCleaner
  {
    private readonly ILoggerService loggerService;
    private readonly ISecureUserCredentialStorage credentialStorage;
    private readonly IStorageFilenameGenerator storageFilenameGenerator;
    private readonly IAdDataAccessProvider adDataAccessProvider;
    private readonly IDateTimeProvider dateTimeProvider;
    private readonly IAdAccessIssueStatusReporter ldapObjectSkipper;

    /// <summary>
    /// Starts at MinValue so that the first call always runs.
    /// </summary>
    private DateTime lastOrphanedFileCheck = DateTime.MinValue;

    public OrphanedCredentialCacheEntryCleaner(ILoggerService loggerService, 
      ISecureUserCredentialStorage credentialStorage, 
      IStorageFilenameGenerator storageFilenameGenerator, 
      IAdDataAccessProvider adDataAccessProvider,
      IDateTimeProvider dateTimeProvider,
      IAdAccessIssueStatusReporter ldapObjectSkipper)
    {
      this.loggerService = loggerService;
      this.credentialStorage = credentialStorage;
      this.storageFilenameGenerator = storageFilenameGenerator;
      this.adDataAccessProvider = adDataAccessProvider;
      this.dateTimeProvider = dateTimeProvider;
      this.ldapObjectSkipper = ldapObjectSkipper;
    }

    public void Execute(CancellationToken cancelToken)
    {
      var now = this.dateTimeProvider.UtcNow;
      // For example, a run at 00:00 makes a call at 07:59 return here (7.98 hours), while a call
      // at 08:00 proceeds.
      if ((now - this.lastOrphanedFileCheck).TotalHours < 8)
      {
        return;
      }

      // The timestamp is stored before any work, so a run that fails or is cancelled still waits
      // eight hours before the next attempt.
      lastOrphanedFileCheck = now;

      // Case-insensitive so that guid text from the directory matches guid text parsed from file
      // names, even when the casing differs.
      var userNativeGuids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      ldapObjectSkipper.Begin(AdAccessSource.CredentialCacheCleanup);

      try
      {
        var filter = new LdapFilterBuilder();
        // The built filter matches entries whose objectCategory equals person.
        filter.UsingOperator(LdapFilterExpressionOperator.Or)
          .AddCriterion("objectCategory", LdapFilterCriterionOperator.Equal, "person");

        // The default naming context is the root of the domain partition, so the subtree search
        // covers the whole domain.
        string defaultSearchBase = this.adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext;

        var filterText = filter.Build();
        // Only objectGUID is requested, and the callback runs once per returned record.
        this.adDataAccessProvider.PagedSearch(defaultSearchBase, SearchScope.Subtree, filterText, new[] { "objectGUID" }, rec =>
        {
          Thread.Sleep(1);

          // A missing attribute or value yields null, and the record is then reported as skipped
          // rather than added.
          string convertedGuid = rec.Attributes["objectGUID"]?.Value?.AsNativeGuid();

          if (!string.IsNullOrWhiteSpace(convertedGuid))
          {
            userNativeGuids.Add(convertedGuid);
          }
          else
          {
            this.ldapObjectSkipper.ReportSkippedObject(rec, "objectGUID");
          }

        }, cancelToken);
      }
      finally
      {
        // Closes skip tracking even when the search throws; Execute has no catch, so that
        // exception then reaches the caller.
        this.ldapObjectSkipper.End();
      }

      if (cancelToken.IsCancellationRequested)
      {
        return;
      }

      // Any skipped object means the guid set may be missing live users, and deleting against it
      // could remove valid credentials, so the whole cleanup is abandoned.
      if (this.ldapObjectSkipper.GetSkippedObjects().Any())
      {
        this.loggerService.Warn(LogEventCategory.CredentialCache, LogEventFunctionalArea.AdQuery, "[Orphaned Credential Cleanup] Cannot check for orphaned cached credentials because some user attributes could not be read from Active Directory. See log entry above regarding skipped objects.");
        return;
      }

      // Materialized once so the count can be logged and the loop works over a fixed list.
      var cachedCredentialFilenames = this.credentialStorage.ListAllUserRecords().ToList();

      if (cancelToken.IsCancellationRequested)
      {
        return;
      }

      loggerService.Info(LogEventCategory.CredentialCache, LogEventFunctionalArea.AdQuery, $"[Orphaned Credential Cleanup] Checking {cachedCredentialFilenames.Count} cached credentials against {userNativeGuids.Count} user(s) for orphans...");
      int removedCredCount = 0;

      try
      {
        foreach (string credentialFile in cachedCredentialFilenames)
        {
          Thread.Sleep(1);

          // Returning here still runs the finally block, which logs how many records were removed
          // before cancellation.
          if (cancelToken.IsCancellationRequested)
          {
            return;
          }

          string nativeGuid = this.storageFilenameGenerator.GetNativeGuidFromFilename(credentialFile);

          // The existence test and the delete run together as one delegate under
          // PerformWithUserCredentialLock for that guid.
          credentialStorage.PerformWithUserCredentialLock(nativeGuid, () =>
          {
            try
            {
              // The cheap in-memory tests come first, so the directory round trip through
              // ObjectExists happens only for guids missing from the search results, such as users
              // created after the search.
              if (!string.IsNullOrWhiteSpace(nativeGuid) 
                && credentialStorage.Exists(nativeGuid) 
                && !userNativeGuids.Contains(nativeGuid) 
                && !adDataAccessProvider.ObjectExists(null, nativeGuid))
              {
                loggerService.Info(LogEventCategory.CredentialCache, LogEventFunctionalArea.AdQuery, $"[Orphaned Credential Cleanup] Orphaned cached credential removed for user {nativeGuid}");

                // A failed delete is not counted and is logged instead.
                if (this.credentialStorage.Delete(nativeGuid))
                {
                  ++removedCredCount;
                }
                else
                {
                  loggerService.Info(LogEventCategory.CredentialCache, LogEventFunctionalArea.AdQuery, $"[Orphaned Credential Cleanup] Orphaned cached credential does not exist for user {nativeGuid}");
                }
              }
            }
            catch (Exception ex) 
            {
              // Each record's exceptions are caught so that one bad record does not stop the loop.
              loggerService.Warn(LogEventCategory.CredentialCache, LogEventFunctionalArea.AdQuery, $"[Orphaned Credential Cleanup] Unable to process possible orphaned cached credential: {ex.Message}");
            }
          });
        }
      }
      finally
      {
        // Logged on every exit from the loop, including cancellation, with the number of
        // successful deletes.
        loggerService.Info(LogEventCategory.CredentialCache, LogEventFunctionalArea.AdQuery, $"[Orphaned Credential Cleanup] Removed {removedCredCount} orphaned records from the credential cache.");
      }
    }
  }
}

/*
 * Resets the stored LastCheck time to DateTime.MinValue for cached user credentials in answer to
 * an E2E request. With an ALL argument it rewrites every stored record under the dictionary lock.
 * With a USER argument it resolves the user through the entity finder and rewrites only that
 * record under its per-user lock. Each outcome is returned as an E2EResponse carrying either Data
 * "OK" or an Error message.
 */
using System;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.E2E;

namespace ObveRio.Concrete.E2E.RequestProcessors {
  public class E2ERequestProcessorResetUserLastCheckTime : IE2ERequestProcessor {
    private readonly ISecureUserCredentialStorage credentialStorage;
    private readonly IEntityFinder entityFinder;
    private readonly ILoggerService loggerService;

    public E2ERequestProcessorResetUserLastCheckTime(ISecureUserCredentialStorage credentialStorage,
                                                     IEntityFinder entityFinder,
                                                     ILoggerService loggerService) {
      this.credentialStorage = credentialStorage;
      this.entityFinder      = entityFinder;
      this.loggerService     = loggerService;
    }

    public E2EResponse ProcessRequest(IManualResetEvent cancelEvent,
                                      E2ERequest request) {
      if (request.Arguments.ContainsKey("ALL")) {
        var okCount   = 0;
        var failCount = 0;
        // The listing and every load and save run inside one PerformWithDictionaryLock call; a
        // failed save is only counted, and the loop moves on to the next record.
        credentialStorage.PerformWithDictionaryLock(() => {
          foreach (var nativeGuid in credentialStorage.ListAllUserRecords()) {
            var credentials = credentialStorage.LoadByName(nativeGuid);
            credentials.LastCheck = DateTime.MinValue;
            if (credentialStorage.Save(credentials, true) == SaveCredentialResult.OK) {
              okCount++;
            } else {
              failCount++;
            }
          }
        });
        if (failCount > 0) {
          loggerService.Trace(TraceLoggingCategory.E2E,
                              $"Failed to reset last check time for {failCount} user(s)");
        }

        // If no record was saved, for example when the store is empty or every save fails, nothing
        // is returned here and control falls through to the USER check; with 3 records and 1
        // failed save, the failure is traced and OK is returned.
        if (okCount > 0) {
          return new E2EResponse { Data = "OK" };
        }
      }

      if (request.Arguments.ContainsKey("USER")) {
        var resultEntity = entityFinder.LookupUser(request.Arguments["USER"].ToString(), false);
        if (resultEntity != null) {
          if (credentialStorage.Exists(resultEntity.NativeGuid)) {
            // Set inside the lock callback and read after it returns, ok stays false unless Save
            // reports OK.
            var ok = false;
            credentialStorage.PerformWithUserCredentialLock(resultEntity.NativeGuid,
                                                            () => {
                                                              var credentials = credentialStorage.Load(resultEntity.NativeGuid);
                                                              credentials.LastCheck = DateTime.MinValue;
                                                              if (credentialStorage.Save(credentials, true) == SaveCredentialResult.OK) {
                                                                ok = true;
                                                              } else {
                                                                loggerService.Trace(TraceLoggingCategory.E2E,
                                                                  $"Failed to reset last check time for {resultEntity.SamAccountName}");
                                                              }
                                                            });

            return ok
              ? new E2EResponse { Data = "OK" }
              : new E2EResponse { Error = $"Failed to update user {resultEntity.SamAccountName}" };
          }

          // The lookup found the user, but credential storage has no record for its NativeGuid.
          return new E2EResponse { Error = $"Nothing updated: User {resultEntity.SamAccountName} not cached" };
        }

        // LookupUser returned null for the given name.
        return new E2EResponse { Error = $"Nothing updated: User {request.Arguments["USER"].ToString()} not found" };
      }

      // Reached with neither argument, or with an ALL request that saved nothing and no USER
      // argument.
      return new E2EResponse { Error = "Nothing updated" };
    }
  }
}

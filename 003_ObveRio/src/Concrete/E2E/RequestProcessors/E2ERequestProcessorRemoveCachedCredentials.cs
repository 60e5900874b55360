using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.E2E;

namespace ObveRio.Concrete.E2E.RequestProcessors {
  /// <summary>
  /// Handles the test command that removes cached credentials, either for all cached users
  /// ("ALL") or for one user ("USER"), answering as the last-check-time reset does.
  /// </summary>
  public class E2ERequestProcessorRemoveCachedCredentials : IE2ERequestProcessor {
    private readonly ISecureUserCredentialStorage credentialStorage;
    private readonly IEntityFinder entityFinder;
    private readonly ILoggerService loggerService;

    public E2ERequestProcessorRemoveCachedCredentials(ISecureUserCredentialStorage credentialStorage,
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
        credentialStorage.PerformWithDictionaryLock(() => {
          foreach (var record in credentialStorage.ListAllUserRecords()) {
            var credentials = credentialStorage.LoadByName(record);
            if (credentials != null && credentialStorage.Delete(credentials.NativeGuid)) {
              okCount++;
            } else {
              failCount++;
            }
          }
        });
        if (failCount > 0) {
          loggerService.Trace(TraceLoggingCategory.E2E,
                              $"Failed to remove cached credentials of {failCount} user(s)");
        }

        if (okCount > 0) {
          return new E2EResponse { Data = "OK" };
        }
      }

      if (request.Arguments.ContainsKey("USER")) {
        var resultEntity = entityFinder.LookupUser(request.Arguments["USER"].ToString(), false);
        if (resultEntity != null) {
          if (credentialStorage.Exists(resultEntity.NativeGuid)) {
            var ok = false;
            credentialStorage.PerformWithUserCredentialLock(resultEntity.NativeGuid,
                                                            () => ok = credentialStorage.Delete(resultEntity.NativeGuid));

            return ok
              ? new E2EResponse { Data = "OK" }
              : new E2EResponse { Error = $"Failed to remove user {resultEntity.SamAccountName}" };
          }

          return new E2EResponse { Error = $"Nothing removed: User {resultEntity.SamAccountName} not cached" };
        }

        return new E2EResponse { Error = $"Nothing removed: User {request.Arguments["USER"].ToString()} not found" };
      }

      return new E2EResponse { Error = "Nothing removed" };
    }
  }
}

/*
 * Watches the health of the service on a domain controller. It checks external network reach,
 * Active Directory access, configuration and mixed product versions, and reacts to web-request and
 * deferred-API-queue events. ServiceStarting subscribes four handlers and runs a first
 * connectivity check. ServiceStopping sets the stopping flag and removes the handlers, under the
 * same lock that ShutdownImminent takes. Both public checks exit early when the flag is set or
 * NTDS is not running. PerformCheckup runs the configuration check only after AD access succeeds,
 * and the version check only after configuration passes.
 */
#nullable enable

using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.Events;
using ObveRio.Abstract;

namespace ObveRio.Concrete
{
  public class ServiceHealthMonitor : IServiceHealthMonitor
  {
    private readonly GarsaviaSharedCode.Abstract.DataStorage.IConfigurationValidator configurationValidator;
    private readonly IExternalNetworkAccessChecker externalNetworkAccessChecker;
    private readonly IActiveDirectoryAccessChecker adAccessChecker;
    private readonly IFilterLogIngester filterLogIngester;
    private readonly Func<GarsaviaSharedCode.Abstract.DotNetFramework.IServiceController> serviceControllerFactory;
    private readonly ILoggerService loggerService;
    private readonly IDeferredApiCallProvider deferredApiCallProvider;
    private readonly IServiceHealthStatusReporter healthStatusReporter;
    private readonly IDomainMixedGarsaviaForAdVersionsValidator mixedGarsaviaForAdVersionValidator;
    private readonly IWebRequestEventNotifier webRequestEventNotifier;
    /// <summary>
    /// Set by ServiceStopping and read by ShutdownImminent, both inside a lock on syncObject, so
    /// any check that starts after stopping sees true.
    /// </summary>
    private bool serviceStopping;
    private readonly object syncObject = new object();

    public ServiceHealthMonitor(
      GarsaviaSharedCode.Abstract.DataStorage.IConfigurationValidator configurationValidator,
      IExternalNetworkAccessChecker externalNetworkAccessChecker,
      IActiveDirectoryAccessChecker adAccessChecker, 
      IFilterLogIngester filterLogIngester,
      Func<GarsaviaSharedCode.Abstract.DotNetFramework.IServiceController> serviceControllerFactory,
      ILoggerService loggerService,
      IDeferredApiCallProvider deferredApiCallProvider,
      IServiceHealthStatusReporter healthStatusReporter,
      IDomainMixedGarsaviaForAdVersionsValidator mixedGarsaviaForAdVersionValidator,
      IWebRequestEventNotifier webRequestEventNotifier)
    {
      this.configurationValidator = configurationValidator;
      this.externalNetworkAccessChecker = externalNetworkAccessChecker;
      this.adAccessChecker = adAccessChecker;
      this.filterLogIngester = filterLogIngester;
      this.serviceControllerFactory = serviceControllerFactory;
      this.loggerService = loggerService;
      this.deferredApiCallProvider = deferredApiCallProvider;
      this.healthStatusReporter = healthStatusReporter;
      this.mixedGarsaviaForAdVersionValidator = mixedGarsaviaForAdVersionValidator;
      this.webRequestEventNotifier = webRequestEventNotifier;
    }

    /// <summary>
    /// Each call adds the four handlers again, and each ServiceStopping call removes one
    /// subscription of each.
    /// </summary>
    public void ServiceStarting()
    {
      webRequestEventNotifier.RequestSuccess += WebRequestEventNotifierOnRequestSuccess;
      webRequestEventNotifier.RequestFailed += WebRequestEventNotifierOnRequestFailed;

      deferredApiCallProvider.QueuePushStalled += DeferredApiCallProviderOnQueuePushStalled;
      deferredApiCallProvider.QueuePushCompleted += DeferredApiCallProviderOnQueuePushCompleted;

      PerformConnectivityCheck();
    }

    public void ServiceStopping()
    {
      // To prevent any other processing from happening that would require and event log write.  A critical shutdown of AD can be intentionally
      // performed while the service is still running if rebooting a domain controller is imminent. This is necessary to avoid lock directory issues.
      lock (syncObject)
      {
        this.serviceStopping = true;

        webRequestEventNotifier.RequestSuccess -= WebRequestEventNotifierOnRequestSuccess;
        webRequestEventNotifier.RequestFailed -= WebRequestEventNotifierOnRequestFailed;

        deferredApiCallProvider.QueuePushStalled -= DeferredApiCallProviderOnQueuePushStalled;
        deferredApiCallProvider.QueuePushCompleted -= DeferredApiCallProviderOnQueuePushCompleted;
      }
    }

    public void PerformConnectivityCheck()
    {
      if (ShutdownImminent())
      {
        loggerService.Info(LogEventCategory.ConnectionState, LogEventFunctionalArea.ServiceHealth, $"Skipping connectivity check - shutdown is imminent.");
        return;
      }

      CheckExternalConnectivity();
      CheckActiveDirectoryAccess();
    }

    public void PerformCheckup(CancellationToken cancelToken)
    {
      if (ShutdownImminent())
      {
        loggerService.Info(LogEventCategory.ConnectionState, LogEventFunctionalArea.ServiceHealth, $"Skipping health check - shutdown is imminent.");
        return;
      }

      if (cancelToken.IsCancellationRequested)
      {
        return;
      }

      // The filter-driver log is ingested before the AD check, whatever the AD result turns out to
      // be.
      CheckFilterDriverLog();

      // This method will return a bool if ingestion was successful, but we don't need it at this level.
      // We should be logging problems when there are failures in ways that make reasonable sense.

      bool adAccess = CheckActiveDirectoryAccess();

      if (cancelToken.IsCancellationRequested)
      {
        return;
      }

      // Example: if the access checker returns a non-blank message, adAccess is false and the
      // checkup ends here, with neither the configuration nor the version check running.
      if (adAccess)
      {
        bool configuration = CheckConfiguration();

        if (configuration)
        {
          CheckGarsaviaVersionForEnvironment();
        }
      }
    }

    private bool ShutdownImminent()
    {
      lock (syncObject)
      {
        // The flag is tested first, so once stopping has begun NTDS is not queried. The lock is
        // held while NTDS is queried, so ServiceStopping waits for any query already in progress.
        return serviceStopping || !IsNtdsRunning();
      }
    }

    /// <summary>
    /// Any non-blank string from the checker counts as failure; a null, empty or whitespace result
    /// counts as access granted.
    /// </summary>
    private bool CheckActiveDirectoryAccess()
    {
      string result = adAccessChecker.Check();

      if (!string.IsNullOrWhiteSpace(result))
      {
        return false;
      }

      return true;
    }

    private bool CheckFilterDriverLog()
    {
      // This method will return a bool if ingestion was successful, but we don't need it at this level.
      // We should be logging problems when there are failures in ways that make reasonable sense.

      return !filterLogIngester.Ingest();
    }

    private bool CheckExternalConnectivity()
    {
      ExternalNetworkConnectionStatus networkStatus = externalNetworkAccessChecker.Check();

      if (networkStatus.HadProblems)
      {
        return false;
      }

      return true;
    }

    private bool CheckConfiguration()
    {
      var validationErrors = configurationValidator.Validate();

      if (validationErrors.Any())
      {
        // We don't need to log these messages here, because it is already handled when the errors are returned from the Validate method.

        return false;
      }

      return true;
    }

    private void CheckGarsaviaVersionForEnvironment()
    {
      mixedGarsaviaForAdVersionValidator.Validate();
    }

    /// <summary>
    /// A new controller is created for each call and disposed by the using block. If reading the
    /// status throws, the error is logged and true is returned, so a failed lookup alone never
    /// makes ShutdownImminent report a shutdown.
    /// </summary>
    private bool IsNtdsRunning()
    {
      try
      {
        using (GarsaviaSharedCode.Abstract.DotNetFramework.IServiceController controller = serviceControllerFactory())
        {
          controller.ServiceName = "NTDS";

          return controller.Status == ServiceControllerStatus.Running;
        }
      }
      catch (Exception e)
      {
        loggerService.Error(LogEventCategory.ConnectionState, LogEventFunctionalArea.ServiceHealth, e, $@"Unable to check status of NTDS: {e.Message}");
        return true;
      }
    }

    private void DeferredApiCallProviderOnQueuePushCompleted(object sender, EventArgs e)
    {
      healthStatusReporter.ReportDacQueueResumed();
    }

    /// <summary>
    /// Passes the stalled item's container DN, record and response straight to the health reporter.
    /// The completed event, which carries plain EventArgs, only reports that the queue resumed.
    /// </summary>
    private void DeferredApiCallProviderOnQueuePushStalled(object sender, DeferredApiCallQueueItemEventArgs e)
    {
      healthStatusReporter.ReportDacQueueStalled(e.ContainerDn, e.Record, e.Response);
    }

    /// <summary>
    /// A successful request clears only that request's API URL in the network checker. A failed
    /// request triggers a check of just that URL.
    /// </summary>
    private void WebRequestEventNotifierOnRequestSuccess(object sender, JsonRestRequestSuccessEventArgs e)
    {
      externalNetworkAccessChecker.Clear(new[] { e.ApiUrl });
    }

    private void WebRequestEventNotifierOnRequestFailed(object sender, JsonRestRequestFailedEventArgs e)
    {
      externalNetworkAccessChecker.Check(new[] { e.ApiUrl });
    }
  }
}

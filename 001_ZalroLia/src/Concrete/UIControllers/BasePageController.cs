/*
 * Shared base for the settings page controllers: it holds the injected services and offers helpers
 * to load and save the composite settings, check the cached product key status, list the servers
 * to advertise, and warn about skipped directory objects or users that were not added. Loads and
 * saves run through SecurityProblemHandler.Execute. Any failed load returns null and sets
 * SettingsLoaded to false instead of throwing. A static lock and flag are shared by every
 * controller instance, so a load error is shown once until some later load succeeds. Disposal
 * follows the usual pattern: subclasses override Dispose(bool), which runs at most once per
 * instance.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Exceptions;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ZalroLia.Concrete.UIControllers
{
    /// <summary>
    /// Every helper below reads the services passed to the constructor, and none of them is checked
    /// for null here.
    /// </summary>
    public abstract class BasePageController : IDisposable
    {
        /// <summary>
        /// Static, so one lock covers all controller instances; it guards settingsLoadErrorShown
        /// and the account status synchronization in TryLoadSettings.
        /// </summary>
        private static readonly object globalSyncObj = new();
        /// <summary>
        /// Set once the load error box has been shown and cleared by the next successful load, so
        /// repeated or concurrent failures across pages produce one message.
        /// </summary>
        private static bool settingsLoadErrorShown;
        /// <summary>
        /// Guards PerformDispose so Dispose(bool) runs once, whether it is reached through Dispose
        /// or through the finalizer.
        /// </summary>
        private bool disposed;

        protected BasePageController(ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler,
            IMessageBoxProvider messageBoxProvider, IVolatileAppState volatileAppState, IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager, ILoggerService loggerService)
        {
            SettingsProvider = settingsProvider;
            MessageBoxProvider = messageBoxProvider;
            VolatileAppState = volatileAppState;
            LoggerService = loggerService;
            ApiClient = apiClient;
            LicenseManager = licenseManager;
            SecurityProblemHandler = securityProblemHandler;
        }

        /// <summary>
        /// Finalizer path: passes false so overrides of Dispose(bool) can tell they were not called
        /// from Dispose.
        /// </summary>
        ~BasePageController()
        {
            PerformDispose(false);
        }

        protected ISecurityProblemHandler SecurityProblemHandler { get; }

        protected IGarsaviaLicenseManager LicenseManager { get; }

        protected IGarsaviaApiClient ApiClient { get; }

        protected ICompositeSettingsProvider SettingsProvider { get; }

        protected IMessageBoxProvider MessageBoxProvider { get; }

        protected IVolatileAppState VolatileAppState { get; }

        protected ILoggerService LoggerService { get; }

        protected bool SettingsLoaded { get; private set; }

        public void Dispose()
        {
            // Finalization is suppressed first, so the finalizer never runs a second disposal
            // after this explicit one.
            GC.SuppressFinalize(this);
            PerformDispose(true);
        }

        /// <summary>
        /// Override point for subclasses; disposing is true when called from Dispose and false when
        /// called from the finalizer. The base class itself has nothing to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Returns the loaded settings, or null after any exception. Callers only need to check for
        /// null, because the error box has already been shown through the view.
        /// </summary>
        protected GarsaviaForAdCompositeSettings TryLoadSettings(IBasePageView viewContext, bool syncAccountStatus = false)
        {
            try
            {
                // If the provider returns null settings, the null-conditional below skips account
                // synchronization and the method still returns null with SettingsLoaded set to
                // true.
                var settings = SecurityProblemHandler.Execute(() => SettingsProvider.Load());

                lock(globalSyncObj)
                {
                    // Account status is synchronized only when the caller asks for it, an API key
                    // is stored and the key is already known to be valid; a blank key or a
                    // KeyInvalid status skips it.
                    if(!string.IsNullOrWhiteSpace(settings?.SharedSettings.ApiKey) &&
                        VolatileAppState.KeyStatus == ApiKeyStatus.Valid &&
                        syncAccountStatus)
                    {
                        // An exception from this call is caught below, so the whole load is then
                        // reported as failed.
                        LicenseManager.SynchronizeAccountStatus();
                    }

                    // Re-arms the one-time error box so the next failed load is shown again.
                    settingsLoadErrorShown = false;
                }

                SettingsLoaded = true;

                return settings;
            }
            catch(Exception ex)
            {
                SettingsLoaded = false;

                // Repeats of this error are suppressed until a load succeeds.
                ShowUnableToLoadSettingsError(viewContext, ex);

                return null;
            }
        }

        /// <summary>
        /// Only an IncompatibleVersionException is turned into a message and a false result; any
        /// other exception from the save reaches the caller.
        /// </summary>
        protected bool TrySaveSettings(IBasePageView viewContext, GarsaviaForAdCompositeSettings settings)
        {
            try
            {
                SecurityProblemHandler.Execute(() => SettingsProvider.Save(settings));
                return true;
            }
            catch(IncompatibleVersionException ex)
            {
                // Passes the exception's LatestVersionServerNames to the message box as an array.
                MessageBoxProvider.ShowCannotUpdateSettingsMessage(viewContext, ex.LatestVersionServerNames.ToArray());
                return false;
            }
        }

        /// <summary>
        /// Returns true only for a Valid key status. Otherwise it shows the status message as a
        /// warning through viewContext.Invoke and returns false.
        /// </summary>
        protected bool CheckKey(IBasePageView viewContext)
        {
            var message = CheckKeySilent(viewContext);
            if(!string.IsNullOrWhiteSpace(message))
            {
                viewContext.Invoke(() =>
                {
                    MessageBoxProvider.Show(viewContext, 
                        message,
                        "Garsavia for Active Directory",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the cached key status to a user message without showing it: null for Valid, and one
        /// sentence for each failure status.
        /// </summary>
        protected string CheckKeySilent(IBasePageView viewContext)
        {
            // SecurityProblemHandler is enabled only while the status is read; the finally block
            // turns it off again on every return path.
            SecurityProblemHandler.Enabled = true;
            try
            {
                switch(VolatileAppState.KeyStatus)
                {
                    case ApiKeyStatus.Valid:
                        return null;
                    case ApiKeyStatus.AccountNotActive:
                        return "You cannot perform this action because your Garsavia account is not active.";
                    case ApiKeyStatus.KeyNotActive:
                        return "You cannot perform this action because your Product Key is not active.";
                    case ApiKeyStatus.KeyInvalid:
                        return "You cannot perform this action because your Product Key is invalid.";
                    // Any other status, including values not listed here, falls back to the
                    // communication failure message.
                    default:
                        return "You cannot perform this action because Garsavia for Active Directory cannot communicate with the Garsavia API.";
                }
            }
            finally
            {
                SecurityProblemHandler.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the list of servers to advertise, sorted by name. It returns an empty list when
        /// settings or SharedSettings is null, or when enumeration fails.
        /// </summary>
        protected List<GarsaviaAdServer> GetServerList(GarsaviaForAdCompositeSettings settings)
        {
            List<GarsaviaAdServer> serversToAdvertise = new();
            try
            {
                if(settings?.SharedSettings != null)
                {
                    // Any exception in this block, including one from the provider or from the
                    // GarsaviaForAdVersion constructor, is logged and yields an empty list.
                    var servers = SecurityProblemHandler.Execute(() => SettingsProvider.GetServerContainers(false, true, true));
                    // If the current delegate is among the servers, its version decides which
                    // group is advertised.
                    GarsaviaAdServer thisServer = servers.FirstOrDefault(x => settings.SharedSettings.IsMachineTheCurrentDelegate(x.MachineId));
                    if (thisServer != null)
                    {
                        GarsaviaForAdVersion thisVersion = new(thisServer.GarsaviaForAdVersion);
                        foreach (var server in servers)
                        {
                            GarsaviaForAdVersion serverVersion = new(server.GarsaviaForAdVersion);
                            // Only Major and Minor are compared, so servers that differ only in
                            // later version parts fall in the same group. The delegate itself
                            // always matches.
                            if (serverVersion.Major == thisVersion.Major && serverVersion.Minor == thisVersion.Minor)
                            {
                                serversToAdvertise.Add(server);
                            }
                        }
                    }
                    else
                    {
                        // With no delegate found, the highest Major.Minor wins. For example,
                        // versions 5.2, 5.2, 5.1 and 4.9 pick 5.2 and advertise the two 5.2
                        // servers.
                        var serverList = servers.OrderByDescending(x => new GarsaviaForAdVersion(x.GarsaviaForAdVersion).Major)
                            .ThenByDescending(x => new GarsaviaForAdVersion(x.GarsaviaForAdVersion).Minor) //get the highest versions first
                            .ToList();
                        // This is null only when no servers were returned, which leaves the list
                        // empty.
                        var definitiveServer = serverList.FirstOrDefault();
                        if(definitiveServer != null)
                        {
                            GarsaviaForAdVersion definitiveVersion = new(definitiveServer.GarsaviaForAdVersion);
                            foreach (var server in serverList)
                            {
                                GarsaviaForAdVersion serverVersion = new(server.GarsaviaForAdVersion);
                                if(serverVersion.Major == definitiveVersion.Major && serverVersion.Minor == definitiveVersion.Minor)
                                {
                                    serversToAdvertise.Add(server);
                                }
                            }
                        }     
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.Error(LogEventCategory.Settings, LogEventFunctionalArea.Settings, ex, $"Failed to enumerate servers: {ex.Message}");
                serversToAdvertise = new List<GarsaviaAdServer>();
            }

            // All paths end here, so the result is always sorted by server name,
            // case-insensitively in the current culture.
            return serversToAdvertise.OrderBy(x=>x.ServerName, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// Shows at most one load error box until TryLoadSettings succeeds and clears the flag. The
        /// check and the set happen under the shared lock, so two failing pages cannot both show
        /// it.
        /// </summary>
        private void ShowUnableToLoadSettingsError(IBasePageView viewContext, Exception ex)
        {
            lock(globalSyncObj)
            {
                if(!settingsLoadErrorShown)
                {
                    settingsLoadErrorShown = true;

                    viewContext.Invoke(() =>
                    {
                        MessageBoxProvider.Show(viewContext, 
                            $"Unable to load settings.{Environment.NewLine}{Environment.NewLine}Details:{Environment.NewLine}{ex.Message}",
                            "Garsavia for Active Directory",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    });
                }
            }
        }

        /// <summary>
        /// Runs Dispose(bool) and then marks the instance disposed, so later calls do nothing.
        /// </summary>
        private void PerformDispose(bool disposing)
        {
            if(!disposed)
            {
                Dispose(disposing);
                disposed = true;
            }
        }

        /// <summary>
        /// Shows nothing for an empty dictionary. Otherwise it shows one scrolling warning that
        /// lists each key, followed by each of its values on a tab-indented line and then a blank
        /// line.
        /// </summary>
        protected void NotifySkippedAdObjects(IBasePageView viewContext, string message, IReadOnlyDictionary<string, IEnumerable<string>> skippedObjects)
        {
            if(skippedObjects.Any())
            {
                var sb = new StringBuilder($"{message} Could not read the specified attributes.");
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("Please ensure that you have permissions to access these attributes.");
                sb.AppendLine();
                foreach(var o in skippedObjects)
                {
                    // A null key is written as an empty line.
                    sb.AppendLine(o.Key ?? "");
                    foreach (var l in o.Value)
                    {
                        sb.AppendLine("\t" + string.Join(",", l));
                    }
                    sb.AppendLine();
                }
                sb.AppendLine();

                MessageBoxProvider.ShowScrollingMessageOk(viewContext, sb.ToString(), MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shows nothing for an empty list. Otherwise it shows one scrolling warning with the count
        /// and every account name that was not added, one per line.
        /// </summary>
        protected void NotifyTooManyUsersToAdd(IBasePageView viewContext, IReadOnlyList<string> samAccountNamesNotAdded)
        {
            if(samAccountNamesNotAdded.Any())
            {
                // The limit in the text is the literal 250. This method only reports the names
                // passed in; it does not enforce the limit.
                var sb = new StringBuilder(
                    $"Could not add {samAccountNamesNotAdded.Count} user(s) because this policy has reached it's limit of {250} directly monitored users.");
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("To monitor more users, organize them into groups, or add their parent container(s).");
                sb.AppendLine("Users not added:");
                sb.AppendLine();
                foreach (var user in samAccountNamesNotAdded)
                {
                    sb.AppendLine(user);
                }
                sb.AppendLine();

                MessageBoxProvider.ShowScrollingMessageOk(viewContext, sb.ToString(), MessageBoxIcon.Warning);
            }
        }
    }
}

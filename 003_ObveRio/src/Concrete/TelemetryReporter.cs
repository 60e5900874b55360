/*
 * Gathers host and product details and sends them through the API client as one telemetry record,
 * but only once initial setup is complete. Report wraps loading, gathering and sending in one
 * handler, so any failure is logged and never reaches the caller. The current delegate is read
 * from a server object in Active Directory. It stays UNKNOWN when that object or its payload is
 * absent.
 */
using System;
using ObveRio.Abstract;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using IdentifyDotNetFramework = GarsaviaSharedCode.IdentifyDotNetFramework;

namespace ObveRio.Concrete
{
    public class TelemetryReporter : ITelemetryReporter
    {
        private readonly ILoggerService logger;
        private readonly ICompositeSettingsProvider settingsProvider;
        private readonly IGarsaviaApiClient garsaviaApiClient;
        private readonly IMachinePersistentSettings machinePersistentSettings;
        private readonly IDns dns;
        private readonly IAdDataAccessProvider adDataAccessProvider;

        public TelemetryReporter(ILoggerService logger,
            ICompositeSettingsProvider settingsProvider, 
            IGarsaviaApiClient garsaviaApiClient, 
            IMachinePersistentSettings machinePersistentSettings,
            IDns dns,
            IAdDataAccessProvider adDataAccessProvider
            ) {
            this.settingsProvider = settingsProvider;
            this.garsaviaApiClient = garsaviaApiClient;
            this.machinePersistentSettings = machinePersistentSettings;
            this.dns = dns;
            this.adDataAccessProvider = adDataAccessProvider;
            this.logger = logger;
        }
        
        public void Report() {
            try {
                var settings = this.settingsProvider.Load(false);

                // null check incase the registry settings weren't saved for some reason. 
                if (settings?.SharedSettings.InitialSetupComplete == true) {
                    // This line is reached only when settings loaded and setup is flagged
                    // complete; a false or missing flag skips sending without any log entry.
                    var telemetryData = this.GetTelemetryData(settings);
                    this.garsaviaApiClient.SendTelemetry(telemetryData);
                }
            } catch (System.Exception e) {
                this.logger.Error(e, "Something happened when gathering or sending telemetry data.");
            }
        }

        private TelemetryData GetTelemetryData(GarsaviaForAdCompositeSettings settings) {
            // Bitness reflects the operating system, not the running process, so a 32-bit process
            // on 64-bit Windows reports 64 bit.
            var bitness = Environment.Is64BitOperatingSystem ? "64 bit" : "32 Bit";
            // Stays UNKNOWN unless the delegate server object exists and its payload reads back
            // non-null.
            var currentDelegate = "UNKNOWN";

            var adServerPath = AdContainerId.GarsaviaServer(settings?.SharedSettings.General.DelegateServerMachineId);
            if (adDataAccessProvider.ObjectExists(adServerPath.DistinguishedName.ToString())) {
                var server = this.adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(adServerPath.DistinguishedName.ToString());
                // For example, server name SRV01 with machine id 42 gives "SRV01 [42]".
                if (server != null) { currentDelegate = $"{server.ServerName} [{server.MachineId}]"; }
            }

            // GetEntryAssembly can return null when the process was not started from a managed
            // entry point, which is why the version can be UNKNOWN.
            var assembly = System.Reflection.Assembly.GetEntryAssembly();
            var productVersion = assembly == null ? "UNKNOWN" : Utilities.GetAssemblyFileVersion(assembly);

            // The server id and domain come from machine-persistent settings, and the server name
            // comes from the local DNS host name.
            return new TelemetryData() {
                ServerId = this.machinePersistentSettings.MachineId,
                ServerName = this.dns.GetLocalHostName(),
                Domain = this.machinePersistentSettings.MemberDomain,
                ProductVersion = productVersion,
                WindowsVersion = $"{Utilities.GetOsVersionString()} Platform: {Environment.OSVersion.Platform}, {bitness}",
                NetFrameworkVersion = $"{IdentifyDotNetFramework.Execute()}",
                InstallDate = Utilities.GetApplicationInstallDate(),
                CurrentDelegate = currentDelegate,
            };

        }
    }
}

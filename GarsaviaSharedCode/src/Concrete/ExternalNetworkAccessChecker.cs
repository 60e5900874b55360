using System;
using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Tests the API URLs and keeps the ones that failed; the health status hears whether any is left.
	/// A full check tests the endpoint set on the Network tab (General.GarsaviaApiEndpoint), or the default one.
	/// A full check that reaches the API also syncs the account status of the product key, so key and
	/// subscription changes are seen by whoever listens to the licence manager.
	/// </summary>
	public class ExternalNetworkAccessChecker : IExternalNetworkAccessChecker
	{
		/// <summary>
		/// The API endpoint that the product uses when the settings name none.
		/// </summary>
		public const string DefaultApiEndpoint = "https://api.vendor.example/";

		private readonly IGarsaviaApiClient apiClient;
		private readonly IGarsaviaLicenseManager licenseManager;
		private readonly IReadOnlySharedSettingsProvider settingsProvider;
		private readonly ServiceHealthStatus healthStatus;
		private readonly ILoggerService loggerService;
		private readonly HashSet<string> failedUrls = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public ExternalNetworkAccessChecker(IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager,
			IReadOnlySharedSettingsProvider settingsProvider, ServiceHealthStatus healthStatus, ILoggerService loggerService)
		{
			this.apiClient = apiClient;
			this.licenseManager = licenseManager;
			this.settingsProvider = settingsProvider;
			this.healthStatus = healthStatus;
			this.loggerService = loggerService;
		}

		public ExternalNetworkConnectionStatus Check(string[] urls = null)
		{
			bool hadProblems = false;
			if (urls == null)
			{
				// A full check starts over, so an endpoint that is no longer set stops counting.
				lock (failedUrls)
				{
					failedUrls.Clear();
				}
			}

			foreach (string url in urls ?? new[] { ConfiguredEndpoint() })
			{
				bool reachable;
				try
				{
					reachable = apiClient.TestConnection(url);
				}
				catch (Exception e)
				{
					loggerService.Warn(LogEventCategory.ConnectionState, LogEventFunctionalArea.ExternalCommunication, $"Connection test of {url} failed: {e.Message}");
					reachable = false;
				}

				lock (failedUrls)
				{
					if (reachable)
					{
						failedUrls.Remove(url);
					}
					else
					{
						failedUrls.Add(url);
						hadProblems = true;
					}
				}
			}

			UpdateStatus();
			if (urls == null && !hadProblems)
			{
				ReadKeyStatus();
			}

			return new ExternalNetworkConnectionStatus { HadProblems = hadProblems };
		}

		public void Clear(string[] urls)
		{
			lock (failedUrls)
			{
				failedUrls.ExceptWith(urls);
			}

			UpdateStatus();
		}

		/// <summary>
		/// The endpoint in the settings; the default one when none is set or the settings cannot be read.
		/// </summary>
		private string ConfiguredEndpoint()
		{
			string endpoint = null;
			try
			{
				endpoint = settingsProvider.Load()?.General?.GarsaviaApiEndpoint;
			}
			catch (Exception e)
			{
				loggerService.Warn(LogEventCategory.ConnectionState, LogEventFunctionalArea.ExternalCommunication, $"Unable to read the API endpoint setting: {e.Message}");
			}

			return string.IsNullOrWhiteSpace(endpoint) ? DefaultApiEndpoint : endpoint;
		}

		private void UpdateStatus()
		{
			string[] failed;
			lock (failedUrls)
			{
				failed = failedUrls.ToArray();
			}

			healthStatus.ReportApiReachability(failed.Length == 0 ? null : "Unable to reach the Garsavia API at " + string.Join(", ", failed) + ".");
		}

		private void ReadKeyStatus()
		{
			licenseManager.SynchronizeAccountStatus();
			healthStatus.KeyStatus = licenseManager.KeyStatus;
		}
	}
}

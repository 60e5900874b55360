/*
 * Fills a health page with one widget per server. Reload turns off the auto-refresh timer and
 * loads on a background task: it loads settings and, if they loaded, reads health data sorted by
 * server name. Every view change is sent back through Invoke. The finally block turns the timer
 * back on and clears the wait cursor even when loading throws. A read failure is shown in a
 * message box and leaves the list empty, so the page shows its no-health-info label.
 */
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Concrete.UIControllers
{
	public class SystemHealthPageController :
		BasePageController<ISystemHealthPageView>,
		ISystemHealthPageController
	{
		public SystemHealthPageController(
			ICompositeSettingsProvider settingsProvider,
			ISecurityProblemHandler securityProblemHandler,
			IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover,
			ITaskFactory taskFactory,
			IWaitService waitService,
			IServerHealthDataReader healthReader,
			IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient,
			IGarsaviaLicenseManager licenseManager,
			ILoggerService loggerService
		) : base(
			settingsProvider,
			securityProblemHandler,
			messageBoxProvider,
			mouseMover,
			taskFactory,
			waitService,
			volatileAppState,
			apiClient,
			licenseManager,
			loggerService
		)
		{
			this.healthReader = healthReader;
		}

		public void Reload()
		{
			SetWaitCursor(true);

			// The timer stays off until the finally block at the end of the task turns it back on.
			ViewContext.AutoRefreshTimerEnabled = false;

			TaskFactory.Run(() =>
			{
				try
				{
					// The return value is ignored; SettingsLoaded decides whether health data is
					// read.
					TryLoadSettings(false);

					var serversData = new List<GarsaviaAdServiceHealth>();

					if (SettingsLoaded)
					{
						TryLoadHealthData(serversData);
					}

					if (serversData.Any())
					{
						ViewContext?.Invoke(() =>
						{
							ViewContext.LabelNoHealthInfo.Visible = false;

							ViewContext.ClearServers();
						});

						// Each server is added in its own Invoke call; foreach gives every
						// iteration a fresh serverData, so each closure sees its own entry.
						foreach (var serverData in serversData)
						{
							ViewContext?.Invoke(() =>
							{
								var widgetView = ViewContext.AddServer();

								widgetView.Reload(serverData);
							});
						}
					}
					else
					{
						ViewContext?.Invoke(() =>
						{
							ViewContext.LabelNoHealthInfo.Visible = true;

							ViewContext.ClearServers();
						});
					}
				}
				finally
				{
					ViewContext?.Invoke(() =>
					{
						ViewContext.AutoRefreshTimerEnabled = true;

						SetWaitCursor(false);
					});
				}
			});
		}

	    protected override void Dispose(bool disposing)
		{
			healthReader = null;

			base.Dispose(disposing);
		}

		private void TryLoadHealthData(List<GarsaviaAdServiceHealth> serversData)
		{
			try
			{
				// Read returns a dictionary; only its values are used, ordered by server name.
				var orderedResults = healthReader
					.Read()
					.Values
					.OrderBy(x => x.Server.ServerName);

				serversData.AddRange(orderedResults);
			}
			catch (Exception ex)
			{
				ViewContext.Invoke(() =>
				{
					MessageBoxProvider.Show(
						ViewContext,
						"Unable to load health data." + Environment.NewLine + Environment.NewLine + "Details:" + Environment.NewLine + ex.Message,
						"Garsavia for Active Directory",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
					);
				});
			}
		}

		private IServerHealthDataReader healthReader;
	}
}

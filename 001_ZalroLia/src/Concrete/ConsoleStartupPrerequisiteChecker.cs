using System;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Checks, before the console is used, that the product's settings can be read from the
	/// directory; then runs the setup wizard until the first setup is complete, and offers the first
	/// password scan once it is. Called from a worker thread, so every window goes through the
	/// owner's UI thread.
	/// </summary>
	public class ConsoleStartupPrerequisiteChecker : IConsoleStartupPrerequisiteChecker
	{
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IMessageBoxProvider messageBoxProvider;
		private readonly ILoggerService loggerService;
		private readonly Func<IFormSetupWizard> setupWizardFactory;
		private readonly Func<IInitialScanFormView> initialScanFormFactory;

		public ConsoleStartupPrerequisiteChecker(ICompositeSettingsProvider settingsProvider, IMessageBoxProvider messageBoxProvider, ILoggerService loggerService,
			Func<IFormSetupWizard> setupWizardFactory, Func<IInitialScanFormView> initialScanFormFactory)
		{
			this.settingsProvider = settingsProvider;
			this.messageBoxProvider = messageBoxProvider;
			this.loggerService = loggerService;
			this.setupWizardFactory = setupWizardFactory;
			this.initialScanFormFactory = initialScanFormFactory;
		}

		public bool EnsureOkToRun(IWin32Window parentWindowForMessageBoxes)
		{
			GarsaviaForAdCompositeSettings settings;
			try
			{
				settings = settingsProvider.Load();
			}
			catch (Exception ex)
			{
				loggerService.Error(LogEventCategory.UI, LogEventFunctionalArea.UI_FORM, ex, "Startup check failed: " + ex.Message);
				OnUiThread(parentWindowForMessageBoxes, () => messageBoxProvider.Show(parentWindowForMessageBoxes, "Garsavia for Active Directory cannot read its settings from Active Directory. Details: " + ex.Message, "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Error));
				return false;
			}

			if (!settings.SharedSettings.InitialSetupComplete)
			{
				OnUiThread(parentWindowForMessageBoxes, () =>
				{
					using (var wizard = setupWizardFactory())
					{
						wizard.ShowDialog(parentWindowForMessageBoxes);
					}
				});
				settings = settingsProvider.Load(true);
			}

			// Declining leaves the scan for the next start.
			if (settings.SharedSettings.InitialSetupComplete && !settings.SharedSettings.InitialScanComplete)
			{
				OnUiThread(parentWindowForMessageBoxes, () =>
				{
					if (messageBoxProvider.Show(parentWindowForMessageBoxes, "Setup is complete. Would you like to scan the passwords of the domain's users for weak and compromised passwords now?",
						"Garsavia for Active Directory", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						using (var scan = initialScanFormFactory())
						{
							scan.ShowDialog(parentWindowForMessageBoxes);
						}
					}
				});
			}
			return true;
		}

		private static void OnUiThread(IWin32Window owner, Action action)
		{
			var view = owner as IBasePageView;
			if (view != null)
			{
				view.Invoke(action);
			}
			else
			{
				action();
			}
		}
	}
}

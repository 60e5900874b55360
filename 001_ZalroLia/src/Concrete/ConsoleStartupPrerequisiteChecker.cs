using System;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Checks, before the console is used, that the product's settings can be read from the
	/// directory. Called from a worker thread, so the message box goes through the owner's UI thread.
	/// </summary>
	public class ConsoleStartupPrerequisiteChecker : IConsoleStartupPrerequisiteChecker
	{
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IMessageBoxProvider messageBoxProvider;
		private readonly ILoggerService loggerService;

		public ConsoleStartupPrerequisiteChecker(ICompositeSettingsProvider settingsProvider, IMessageBoxProvider messageBoxProvider, ILoggerService loggerService)
		{
			this.settingsProvider = settingsProvider;
			this.messageBoxProvider = messageBoxProvider;
			this.loggerService = loggerService;
		}

		public bool EnsureOkToRun(IWin32Window parentWindowForMessageBoxes)
		{
			try
			{
				settingsProvider.Load();
				return true;
			}
			catch (Exception ex)
			{
				loggerService.Error(LogEventCategory.UI, LogEventFunctionalArea.UI_FORM, ex, "Startup check failed: " + ex.Message);
				Action show = () => messageBoxProvider.Show(parentWindowForMessageBoxes, "Garsavia for Active Directory cannot read its settings from Active Directory. Details: " + ex.Message, "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Error);
				var view = parentWindowForMessageBoxes as IBasePageView;
				if (view != null)
				{
					view.Invoke(show);
				}
				else
				{
					show();
				}
				return false;
			}
		}
	}
}

using System;
using System.Diagnostics;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Hands the address to the shell, which opens the default browser. A failure is logged only.
	/// </summary>
	public class UrlOpener : IUrlOpener
	{
		private readonly ILoggerService loggerService;

		public UrlOpener(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		public void OpenUrl(string url)
		{
			try
			{
				Process.Start(url)?.Dispose();
			}
			catch (Exception ex)
			{
				loggerService.Error(LogEventCategory.UI, LogEventFunctionalArea.UI_CONTROL_BINDING, ex, $"Unable to open {url}: {ex.Message}");
			}
		}
	}
}

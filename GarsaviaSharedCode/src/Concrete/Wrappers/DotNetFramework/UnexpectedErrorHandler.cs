using System;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Logs errors that nothing else caught.
	/// </summary>
	public class UnexpectedErrorHandler : IUnexpectedErrorHandler
	{
		private readonly ILoggerService loggerService;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public UnexpectedErrorHandler(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		/// <summary>
		/// Logs the error and where it came from.
		/// </summary>
		public void Handle(string source, Exception ex)
		{
			this.loggerService.Error(LogEventCategory.Runtime, LogEventFunctionalArea.ExceptionHandling, ex, "Unexpected error in " + source);
		}
	}
}

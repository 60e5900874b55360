using System;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management
{
	/// <summary>
	/// Asks the directory for its naming contexts and tells the health status whether it answered.
	/// </summary>
	public class ActiveDirectoryAccessChecker : IActiveDirectoryAccessChecker
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly ServiceHealthStatus healthStatus;
		private readonly ILoggerService loggerService;

		public ActiveDirectoryAccessChecker(IAdDataAccessProvider adDataAccessProvider, ServiceHealthStatus healthStatus, ILoggerService loggerService)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.healthStatus = healthStatus;
			this.loggerService = loggerService;
		}

		public string Check()
		{
			string problem = null;
			try
			{
				// No naming contexts, or a blank default one, counts as a problem just like an
				// exception.
				if (string.IsNullOrWhiteSpace(adDataAccessProvider.GetDomainNamingContexts()?.DefaultNamingContext))
				{
					problem = "Active Directory did not return the domain's naming context.";
				}
			}
			catch (Exception e)
			{
				problem = $"Unable to access Active Directory: {e.Message}";
			}

			if (problem != null)
			{
				loggerService.Warn(LogEventCategory.AdAccess, LogEventFunctionalArea.ServiceHealth, problem);
			}

			// Called on success too, with null; the same value is returned.
			healthStatus.ReportActiveDirectoryAccess(problem);
			return problem;
		}
	}
}

using System;
using NLog;
using NLog.Config;
using NLog.Targets;

using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace GarsaviaSharedCode.Abstract.Logging.Automation
{
	/// <summary>
	/// Common part of the audit reporters: from Init to DeInit every entry the "Audit" logger writes is
	/// handed to Send, through a target added to the NLog configuration. A failed send is logged, never thrown.
	/// </summary>
	public abstract class AuditLogForwarderBase
	{
		protected readonly ILoggerService loggerService;
		private LoggingRule rule;

		protected AuditLogForwarderBase(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		/// <summary>
		/// Reads the settings as they are now; a change takes effect at the next Init.
		/// </summary>
		public void Init()
		{
			try
			{
				if (!Configure())
				{
					return;
				}
			}
			catch (Exception e)
			{
				loggerService.Error(LogEventCategory.Startup, LogEventFunctionalArea.Service, e, $"{GetType().Name} not started: {e.Message}");
				return;
			}

			rule = new LoggingRule("Audit", LogLevel.Info, new MethodCallTarget(GetType().Name, (entry, parameters) => Forward(entry)));
			LoggingConfiguration config = LogManager.Configuration;
			if (config == null)
			{
				config = new LoggingConfiguration();
				config.LoggingRules.Add(rule);
				LogManager.Configuration = config;
			}
			else
			{
				config.LoggingRules.Add(rule);
				LogManager.ReconfigExistingLoggers();
			}
		}

		public void DeInit()
		{
			if (rule != null)
			{
				LogManager.Configuration?.LoggingRules.Remove(rule);
				LogManager.ReconfigExistingLoggers();
				rule = null;
			}

			loggerService.Debug(LogEventCategory.Shutdown, LogEventFunctionalArea.Service, $"{GetType().Name} stopped.");
		}

		/// <summary>
		/// Reads what sending needs and says whether to send; logs why not.
		/// </summary>
		protected abstract bool Configure();

		protected abstract void Send(AuditLogEntry entry);

		private void Forward(LogEventInfo entry)
		{
			try
			{
				Send(new AuditLogEntry
				{
					Time = entry.TimeStamp,
					Category = entry.Properties["category"]?.ToString(),
					Area = entry.Properties["area"]?.ToString(),
					Message = entry.FormattedMessage
				});
			}
			catch (Exception e)
			{
				loggerService.Error(LogEventCategory.ConnectionState, LogEventFunctionalArea.ExternalCommunication, e, $"{GetType().Name} could not send the audit entry \"{entry.FormattedMessage}\": {e.Message}");
			}
		}
	}
}

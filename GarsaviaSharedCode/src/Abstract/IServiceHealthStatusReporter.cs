using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Records health problems of this server so that the console can show them.
	/// </summary>
	public interface IServiceHealthStatusReporter
	{
		void ReportFilterErrors(IEnumerable<GarsaviaFilterDriverError> errors);

		void ReportInsufficientLicenses();

		void ReportSufficientLicenses();

		void ReportUnableToRemoveServerRecord(string machineId, string serverName, Exception exception);

		void ReportDacQueueResumed();

		/// <summary>
		/// The deferred API call queue cannot push the given record.
		/// </summary>
		void ReportDacQueueStalled(string containerDn, string record, string response);
	}
}

// Stands in for the export of a Windows event log (wevtutil / EventLogSession.ExportLog), which Mono
// lacks: it writes a short text file naming the log instead.
using System.IO;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaStubs.Windows
{
	/// <summary>
	/// Writes a note in place of the exported event log.
	/// </summary>
	public class WindowsEventLogExporterStandIn : IWindowsEventLogExporter
	{
		public void ExportEventLog(string logName, int numberOfDays, string exportFile)
		{
			File.WriteAllText(exportFile, $"Windows event log '{logName}' (last {numberOfDays} days): no Windows event log is available on this platform.");
		}
	}
}

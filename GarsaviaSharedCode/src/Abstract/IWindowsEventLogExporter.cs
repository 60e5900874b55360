namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Exports a Windows event log to a file.
	/// </summary>
	public interface IWindowsEventLogExporter
	{
		void ExportEventLog(string logName, int numberOfDays, string exportFile);
	}
}

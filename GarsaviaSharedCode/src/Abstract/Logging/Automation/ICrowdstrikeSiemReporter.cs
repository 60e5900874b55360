namespace GarsaviaSharedCode.Abstract.Logging.Automation
{
	/// <summary>
	/// Sends audit events to a CrowdStrike SIEM when one is set up.
	/// </summary>
	public interface ICrowdstrikeSiemReporter
	{
		void Init();

		void DeInit();
	}
}

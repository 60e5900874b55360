namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// General part of the shared settings.
	/// </summary>
	public class GarsaviaGeneralSettings
	{
		public bool NistComplianceSelected { get; set; }

		/// <summary>
		/// Machine id of the server that does the domain-wide jobs.
		/// </summary>
		public string DelegateServerMachineId { get; set; }
	}
}

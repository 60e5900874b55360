namespace GarsaviaSharedCode.Models.Audit
{
	/// <summary>
	/// What an audited event did.
	/// </summary>
	public enum AuditEventKind
	{
		StartService,
		StopService,
		Updated
	}
}

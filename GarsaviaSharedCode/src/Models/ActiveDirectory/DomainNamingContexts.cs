namespace GarsaviaSharedCode.Models.ActiveDirectory
{
	/// <summary>
	/// The naming contexts a domain controller announces.
	/// </summary>
	public class DomainNamingContexts
	{
		/// <summary>
		/// The domain's own partition, e.g. "DC=garsavia,DC=test".
		/// </summary>
		public string DefaultNamingContext { get; set; }
	}
}

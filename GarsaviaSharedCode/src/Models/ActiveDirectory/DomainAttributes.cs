namespace GarsaviaSharedCode.Models.ActiveDirectory
{
	/// <summary>
	/// Names of a domain.
	/// </summary>
	public class DomainAttributes
	{
		/// <summary>
		/// The domain's own partition, e.g. "DC=garsavia,DC=test".
		/// </summary>
		public string DefaultNamingContext { get; set; }

		/// <summary>
		/// The domain's DNS name, e.g. "garsavia.test".
		/// </summary>
		public string DomainDnsName { get; set; }
	}
}

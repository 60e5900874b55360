using Newtonsoft.Json;
using System.Collections.Generic;

namespace GarsaviaStubs.ActiveDirectory
{
	/// <summary>
	/// The directory file of the domain-controller stand-in: one domain and its objects.
	/// </summary>
	public class DirectoryData
	{
		[JsonProperty("domainDnsName")]
		public string DomainDnsName { get; set; }

		[JsonProperty("objects")]
		public List<DirectoryObjectData> Objects { get; set; } = new List<DirectoryObjectData>();
	}
}

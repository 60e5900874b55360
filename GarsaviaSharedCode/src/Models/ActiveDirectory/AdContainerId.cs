using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Models.ActiveDirectory
{
	/// <summary>
	/// Names one of the product's containers in the directory. The whole layout is kept here, relative to
	/// the domain's default naming context:
	/// CN=Garsavia,CN=Program Data (product root) with Servers\&lt;machine id&gt;\{Full Data Sets, Deltas, Health Status},
	/// Monitored Users\&lt;guid&gt;, Compromised Users\&lt;guid&gt;, Compromised User Overrides\&lt;guid&gt;\&lt;override id&gt;,
	/// Deferred Api Calls\&lt;record&gt;;
	/// and CN=Garsavia Test,CN=Program Data beside it.
	/// </summary>
	public class AdContainerId
	{
		private const string ProgramData = "CN=Program Data";
		private const string Root = "CN=Garsavia," + ProgramData;
		private const string Servers = "CN=Servers," + Root;

		private readonly string relativeDn;

		private AdContainerId(string relativeDn)
		{
			this.relativeDn = relativeDn;
		}

		/// <summary>
		/// Completes the names; set by each program once its container is built.
		/// </summary>
		public static IDistinguishedNameResolver NameResolver { get; set; }

		/// <summary>
		/// The container's full distinguished name in the current domain.
		/// </summary>
		public DistinguishedName DistinguishedName => NameResolver.Resolve(relativeDn);

		/// <summary>
		/// The product's root container.
		/// </summary>
		public static AdContainerId Garsavia() => new AdContainerId(Root);

		/// <summary>
		/// The container kept for test data, beside the root.
		/// </summary>
		public static AdContainerId GarsaviaTest() => new AdContainerId("CN=Garsavia Test," + ProgramData);

		/// <summary>
		/// A server's record, named by its machine id.
		/// </summary>
		public static AdContainerId GarsaviaServer(string machineId) => new AdContainerId($"CN={machineId},{Servers}");

		/// <summary>
		/// The full data sets written for a server.
		/// </summary>
		public static AdContainerId GarsaviaServerFullDataSets(string machineId) => new AdContainerId($"CN=Full Data Sets,CN={machineId},{Servers}");

		/// <summary>
		/// The changed credentials passed on to a server, one record per user.
		/// </summary>
		public static AdContainerId GarsaviaServerDeltas(string machineId) => new AdContainerId($"CN=Deltas,CN={machineId},{Servers}");

		/// <summary>
		/// A server's health status record.
		/// </summary>
		public static AdContainerId GarsaviaServerHealthStatus(string machineId) => new AdContainerId($"CN=Health Status,CN={machineId},{Servers}");

		/// <summary>
		/// The data reported by the current delegate server (user counts).
		/// </summary>
		public static AdContainerId GarsaviaCurrentDelegate() => new AdContainerId("CN=Current Delegate," + Root);

		/// <summary>
		/// A monitored user's record, named by the user's native GUID.
		/// </summary>
		public static AdContainerId GarsaviaMonitoredUser(string nativeGuid) => new AdContainerId($"CN={nativeGuid},CN=Monitored Users,{Root}");

		/// <summary>
		/// A compromised user's tracking record, named by the user's native GUID.
		/// </summary>
		public static AdContainerId GarsaviaCompromisedUser(string nativeGuid) => new AdContainerId($"CN={nativeGuid},CN=Compromised Users,{Root}");

		/// <summary>
		/// The deferred API call queue; one child record per queued call.
		/// </summary>
		public static AdContainerId GarsaviaDeferredApiCalls() => new AdContainerId($"CN=Deferred Api Calls,{Root}");

		/// <summary>
		/// One override action requested for a compromised user.
		/// </summary>
		public static AdContainerId GarsaviaCompromisedUserOverride(string nativeGuid, string overrideId)
			=> new AdContainerId($"CN={overrideId},CN={nativeGuid},CN=Compromised User Overrides,{Root}");
	}
}

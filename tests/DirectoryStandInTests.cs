using GarsaviaSharedCode.Concrete.ActiveDirectory.Services;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;
using GarsaviaSharedCode.Models.Ldap.Filters;
using GarsaviaStubs.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Security.Tests
{
	public class DirectoryStandInTests : IDisposable
	{
		private const string Domain = "DC=garsavia,DC=test";
		private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

		public void Dispose() => File.Delete(file);

		private List<string> Names(JsonDirectoryAdDataAccessProvider p, string filter, string searchBase = Domain)
			=> p.GetChildObjects(searchBase, SearchScope.Subtree, filter, new[] { "cn" }, CancellationToken.None)
				.Select(o => DistinguishedName.Create(o.DistinguishedName).Name).OrderBy(n => n).ToList();

		[Fact]
		public void Filters_the_code_passes_select_the_right_entries()
		{
			var p = new JsonDirectoryAdDataAccessProvider(file);
			AdContainerId.NameResolver = new DistinguishedNameResolver(p);

			// Orphaned credential cleanup: every person (not the DC's computer account), read by objectGUID.
			var guids = new List<string>();
			string people = new LdapFilterBuilder().UsingOperator(LdapFilterExpressionOperator.Or).AddCriterion("objectCategory", LdapFilterCriterionOperator.Equal, "person").Build();
			p.PagedSearch(p.GetDomainNamingContexts().DefaultNamingContext, SearchScope.Subtree, people, new[] { "objectGUID" },
				rec => guids.Add(rec.Attributes["objectGUID"]?.Value?.AsNativeGuid()), CancellationToken.None);
			Assert.Equal(12, guids.Count(g => g != null && g.Length == 32));
			Assert.True(p.ObjectExists(null, guids[0]));
			Assert.False(p.ObjectExists(null, new string('0', 32)));

			// Trash disposal: prefix match over the subtree, values escaped.
			string root = AdContainerId.Garsavia().DistinguishedName.ToString();
			p.WriteUrlPayload("CN=TRASH-1,CN=Servers," + root, "x");
			p.WriteUrlPayload("CN=TRASH-2,CN=TRASH-1,CN=Servers," + root, "x");
			p.WriteUrlPayload("CN=KEEP-TRASH-3," + root, "x");
			Assert.Equal(new[] { "TRASH-1", "TRASH-2" }, Names(p, new LdapFilterBuilder().AddCriterion("cn", LdapFilterCriterionOperator.StartsWith, "TRASH-").Build(), root));
			Assert.Empty(Names(p, new LdapFilterBuilder().AddCriterion("cn", LdapFilterCriterionOperator.Equal, "TRASH-*").Build()));

			// User lookups by name, negation and number ranges.
			Assert.Equal(new[] { "Alice Martin", "Bob Nguyen" }, Names(p, "(&(objectCategory=person)(objectClass=user)(|(sAMAccountName=ALICE.martin)(userPrincipalName=bob.nguyen@garsavia.test)))"));
			Assert.Equal(new[] { "DC01" }, Names(p, "(&(objectClass=user)(!(objectCategory=person)))"));
			Assert.Equal(new[] { "Ivy Chen", "Jack Brown", "svc.backup" }, Names(p, "(&(objectCategory=person)(pwdLastSet>=133507776000000000))"));
			Assert.Equal(new[] { "Finance", "Help Desk" }, Names(p, "(&(objectClass=group)(member=*)(!(cn=Domain*)))"));
			Assert.Throws<FormatException>(() => Names(p, "(cn=x"));

			// Password hashes: alice and dave share one, jack's cannot be read.
			var hashes = p.ReadUserPasswordHashes(CancellationToken.None);
			Assert.Equal(12, hashes.Count);
			Assert.Equal(2, hashes.Values.Count(h => h == "2b576acbe6bcfda7294d6bd18041b8fe"));
			Assert.Equal(1, hashes.Values.Count(h => h == null));
		}

		[Fact]
		public void Payload_written_is_read_back_by_a_fresh_provider_and_tree_deleted()
		{
			var writer = new JsonDirectoryAdDataAccessProvider(file);
			AdContainerId.NameResolver = new DistinguishedNameResolver(writer);
			string server = AdContainerId.GarsaviaServer("m1").DistinguishedName.ToString();
			writer.WriteUrlPayload(server, new Dictionary<string, string> { ["MachineId"] = "m1" });

			var reader = new JsonDirectoryAdDataAccessProvider(file);
			Assert.Equal("m1", reader.ReadUrlPayload<Dictionary<string, string>>(server)["MachineId"]);
			Assert.Null(reader.ReadUrlPayload<Dictionary<string, string>>(AdContainerId.GarsaviaServer("m2").DistinguishedName.ToString()));
			Assert.Single(reader.GetChildObjects(DistinguishedName.Create(server).GetParentDn().ToString(), new[] { "cn" }));
			Assert.Throws<InvalidOperationException>(() => reader.WriteUrlPayload("CN=x,DC=other,DC=test", 1));

			string root = AdContainerId.Garsavia().DistinguishedName.ToString();
			Assert.Throws<InvalidOperationException>(() => reader.DeleteObject(root, false));
			reader.DeleteObject(root, true);
			Assert.False(new JsonDirectoryAdDataAccessProvider(file).ObjectExists(server));
		}

		[Fact]
		public void Container_ids_resolve_under_the_domain_naming_context()
		{
			AdContainerId.NameResolver = new DistinguishedNameResolver(new JsonDirectoryAdDataAccessProvider(file));
			string root = "CN=Garsavia,CN=Program Data," + Domain;

			Assert.Equal(root, AdContainerId.Garsavia().DistinguishedName.ToString());
			Assert.Equal("CN=Garsavia Test,CN=Program Data," + Domain, AdContainerId.GarsaviaTest().DistinguishedName.ToString());
			Assert.Equal("Servers", AdContainerId.GarsaviaServer("m1").DistinguishedName.GetParentDn().Name);
			Assert.Equal("CN=Full Data Sets,CN=m1,CN=Servers," + root, AdContainerId.GarsaviaServerFullDataSets("m1").DistinguishedName.ToString());
			Assert.Equal("CN=Health Status,CN=m1,CN=Servers," + root, AdContainerId.GarsaviaServerHealthStatus("m1").DistinguishedName.ToString());
			Assert.Equal("CN=g,CN=Monitored Users," + root, AdContainerId.GarsaviaMonitoredUser("g").DistinguishedName.ToString());
			Assert.Equal("CN=g,CN=Compromised Users," + root, AdContainerId.GarsaviaCompromisedUser("g").DistinguishedName.ToString());
			Assert.Equal("CN=o,CN=g,CN=Compromised User Overrides," + root, AdContainerId.GarsaviaCompromisedUserOverride("g", "o").DistinguishedName.ToString());
		}
	}
}

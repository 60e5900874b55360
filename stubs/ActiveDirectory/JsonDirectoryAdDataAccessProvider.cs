// Stands in for the domain controller (Active Directory): a directory held in a JSON file. The sample
// domain (ActiveDirectory/sample-domain.json) is copied to the product's data folder on first use, and
// every write goes to that copy. Set GARSAVIA_DIRECTORY_FILE to use another file.
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Threading;

namespace GarsaviaStubs.ActiveDirectory
{
	/// <summary>
	/// The directory operations of the product over a JSON directory file. Payloads are kept as JSON text in
	/// the objects' "url" attribute; containers written to are created as needed.
	/// </summary>
	public class JsonDirectoryAdDataAccessProvider : IAdDataAccessProvider
	{
		private const string PayloadAttribute = "url";
		private static readonly object FileLock = new object();
		private static readonly Func<DirectoryObjectData, bool> IsUser = LdapFilterEvaluator.Parse("(&(objectCategory=person)(objectClass=user))");
		private readonly string directoryFile;

		public JsonDirectoryAdDataAccessProvider() : this(DefaultDirectoryFile())
		{
		}

		public JsonDirectoryAdDataAccessProvider(string directoryFile)
		{
			this.directoryFile = directoryFile;
		}

		public bool ObjectExists(string distinguishedName) => Read(d => Find(d, distinguishedName) != null);

		public bool ObjectExists(string domainName, string nativeGuid) => Read(d =>
		{
			CheckDomain(d, domainName);
			return d.Objects.Any(o => string.Equals(o.GetValues("objectGUID").FirstOrDefault()?.AsNativeGuid(), nativeGuid, StringComparison.OrdinalIgnoreCase));
		});

		public T ReadUrlPayload<T>(string distinguishedName)
		{
			string json = Read(d => Find(d, distinguishedName)?.GetValues(PayloadAttribute).FirstOrDefault() as string);
			return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
		}

		public void WriteUrlPayload<T>(string distinguishedName, T payload)
		{
			Write(d => Ensure(d, distinguishedName).Attributes[PayloadAttribute] = JsonConvert.SerializeObject(payload));
		}

		public void WriteAttribute(string distinguishedName, string attribute, string value)
		{
			// Only the stored text changes. In Active Directory, writing 0 to pwdLastSet or
			// setting the disable bit changes the account's logon behaviour, and nothing here does
			// that.
			Write(d => (Find(d, distinguishedName) ?? throw new InvalidOperationException($"No such object: {distinguishedName}")).Attributes[attribute] = value);
		}

		public void DeleteObject(string distinguishedName, bool treeDelete) => Write(d =>
		{
			var target = Find(d, distinguishedName) ?? throw new InvalidOperationException($"No such object: {distinguishedName}");
			var below = d.Objects.Where(o => o != target && IsAtOrBelow(o.Dn, target.Dn)).ToList();
			if (below.Any() && !treeDelete)
			{
				throw new InvalidOperationException($"{distinguishedName} has child objects.");
			}
			d.Objects.Remove(target);
			d.Objects.RemoveAll(below.Contains);
		});

		public DomainNamingContexts GetDomainNamingContexts() => Read(d => new DomainNamingContexts { DefaultNamingContext = NamingContext(d) });

		public DomainAttributes GetDomainAttributes(string domainName) => Read(d =>
		{
			CheckDomain(d, domainName);
			return new DomainAttributes { DefaultNamingContext = NamingContext(d), DomainDnsName = d.DomainDnsName };
		});

		public void PagedSearch(string searchBase, SearchScope scope, string filter, string[] attributes, Action<LdapDirectoryObject> onRecord, CancellationToken cancelToken)
		{
			foreach (var record in Read(d => Search(d, searchBase, scope, filter, attributes)))
			{
				if (cancelToken.IsCancellationRequested)
				{
					return;
				}
				onRecord(record);
			}
		}

		public IReadOnlyList<LdapDirectoryObject> GetChildObjects(string distinguishedName, string[] attributes)
			=> Read(d => Search(d, distinguishedName, SearchScope.OneLevel, "(objectClass=*)", attributes));

		public IReadOnlyList<LdapDirectoryObject> GetChildObjects(string searchBase, SearchScope scope, string filter, string[] attributes, CancellationToken cancelToken)
		{
			cancelToken.ThrowIfCancellationRequested();
			return Read(d => Search(d, searchBase, scope, filter, attributes));
		}

		public IReadOnlyDictionary<string, string> ReadUserPasswordHashes(CancellationToken cancelToken)
		{
			cancelToken.ThrowIfCancellationRequested();
			return Read(d => d.Objects.Where(IsUser).ToDictionary(o => o.GetValues("objectGUID")[0].AsNativeGuid(), o => o.NtHash, StringComparer.OrdinalIgnoreCase));
		}

		private static List<LdapDirectoryObject> Search(DirectoryData d, string searchBase, SearchScope scope, string filter, string[] attributes)
		{
			string baseDn = Normalize(searchBase);
			var match = LdapFilterEvaluator.Parse(filter);
			return d.Objects.Where(o => InScope(Normalize(o.Dn), baseDn, scope) && match(o)).Select(o => o.ToLdapObject(attributes)).ToList();
		}

		private static bool InScope(string dn, string baseDn, SearchScope scope)
		{
			switch (scope)
			{
				case SearchScope.Base:
					return Same(dn, baseDn);
				case SearchScope.OneLevel:
					return Same(DistinguishedName.Create(dn).GetParentDn()?.ToString(), baseDn);
				default:
					return IsAtOrBelow(dn, baseDn);
			}
		}

		/// <summary>
		/// Finds the object, or creates it as a container together with any missing parents.
		/// </summary>
		private static DirectoryObjectData Ensure(DirectoryData d, string distinguishedName)
		{
			var found = Find(d, distinguishedName);
			if (found != null)
			{
				return found;
			}

			var name = DistinguishedName.Create(distinguishedName);
			var parent = name.GetParentDn();
			if (parent == null || !IsAtOrBelow(parent.ToString(), NamingContext(d)))
			{
				throw new InvalidOperationException($"{distinguishedName} is outside the domain {NamingContext(d)}.");
			}
			Ensure(d, parent.ToString());

			var created = new DirectoryObjectData { Dn = name.ToString() };
			created.Attributes["objectClass"] = new Newtonsoft.Json.Linq.JArray("top", "container");
			created.Attributes["objectCategory"] = "CN=Container,CN=Schema,CN=Configuration," + NamingContext(d);
			created.Attributes["cn"] = name.Name;
			// The GUID is stored as text here, while Active Directory keeps objectGUID as 16
			// bytes.
			created.Attributes["objectGUID"] = Guid.NewGuid().ToString();
			created.Attributes["whenCreated"] = DateTime.UtcNow.ToString("yyyyMMddHHmmss") + ".0Z";
			d.Objects.Add(created);
			return created;
		}

		private static DirectoryObjectData Find(DirectoryData d, string distinguishedName)
		{
			string dn = Normalize(distinguishedName);
			return d.Objects.FirstOrDefault(o => Same(Normalize(o.Dn), dn));
		}

		private static void CheckDomain(DirectoryData d, string domainName)
		{
			if (domainName != null && !Same(domainName, d.DomainDnsName))
			{
				throw new InvalidOperationException($"The directory holds only the domain {d.DomainDnsName}, not {domainName}.");
			}
		}

		private static string NamingContext(DirectoryData d) => "DC=" + string.Join(",DC=", d.DomainDnsName.Split('.'));

		private static string Normalize(string dn) => DistinguishedName.Create(dn).ToString();

		private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		private static bool IsAtOrBelow(string dn, string baseDn)
			=> Same(dn, baseDn) || dn.EndsWith("," + baseDn, StringComparison.OrdinalIgnoreCase);

		private T Read<T>(Func<DirectoryData, T> read)
		{
			lock (FileLock)
			{
				return read(Load());
			}
		}

		private void Write(Action<DirectoryData> change)
		{
			lock (FileLock)
			{
				var data = Load();
				change(data);
				File.WriteAllText(directoryFile, JsonConvert.SerializeObject(data, Formatting.Indented));
			}
		}

		private DirectoryData Load()
		{
			if (!File.Exists(directoryFile))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(directoryFile)));
				File.Copy(Path.Combine(Path.GetDirectoryName(GarsaviaSharedCode.Utilities.GetAssemblyFileLocation(typeof(JsonDirectoryAdDataAccessProvider).Assembly)), "ActiveDirectory", "sample-domain.json"), directoryFile);
			}
			return JsonConvert.DeserializeObject<DirectoryData>(File.ReadAllText(directoryFile));
		}

		private static string DefaultDirectoryFile()
		{
			string overridden = Environment.GetEnvironmentVariable("GARSAVIA_DIRECTORY_FILE");
			return !string.IsNullOrEmpty(overridden) ? overridden : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				"Garsavia", "Garsavia for Active Directory", "Directory", "directory.json");
		}
	}
}

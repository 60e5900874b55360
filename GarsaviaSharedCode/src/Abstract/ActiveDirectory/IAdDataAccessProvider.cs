using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Threading;

namespace GarsaviaSharedCode.Abstract.ActiveDirectory
{
	/// <summary>
	/// The product's way into the domain's directory: objects and searches, the JSON payloads kept on
	/// the product's own containers, and the users' password hashes.
	/// </summary>
	public interface IAdDataAccessProvider
	{
		/// <summary>
		/// True if an object with this distinguished name exists.
		/// </summary>
		bool ObjectExists(string distinguishedName);

		/// <summary>
		/// True if an object with this native GUID (32 hex digits) exists. A null domain name means the
		/// machine's own domain.
		/// </summary>
		bool ObjectExists(string domainName, string nativeGuid);

		/// <summary>
		/// Reads the payload stored on the object; null when the object or its payload is absent.
		/// </summary>
		T ReadUrlPayload<T>(string distinguishedName);

		/// <summary>
		/// Stores the payload on the object, creating the object and any missing parent containers.
		/// </summary>
		void WriteUrlPayload<T>(string distinguishedName, T payload);

		/// <summary>
		/// Sets one attribute of an existing object to a single value.
		/// </summary>
		void WriteAttribute(string distinguishedName, string attribute, string value);

		/// <summary>
		/// Deletes the object. Without a tree delete an object that has children is refused.
		/// </summary>
		void DeleteObject(string distinguishedName, bool treeDelete);

		/// <summary>
		/// The naming contexts of the machine's domain.
		/// </summary>
		DomainNamingContexts GetDomainNamingContexts();

		/// <summary>
		/// Names of the domain. A null domain name means the machine's own domain.
		/// </summary>
		DomainAttributes GetDomainAttributes(string domainName);

		/// <summary>
		/// Searches below the base and hands each object found to the callback, until the token is cancelled.
		/// </summary>
		void PagedSearch(string searchBase, SearchScope scope, string filter, string[] attributes, Action<LdapDirectoryObject> onRecord, CancellationToken cancelToken);

		/// <summary>
		/// The direct children of the object; none when the object is absent.
		/// </summary>
		IReadOnlyList<LdapDirectoryObject> GetChildObjects(string distinguishedName, string[] attributes);

		/// <summary>
		/// The objects below the base that match the filter; none when the base is absent.
		/// </summary>
		IReadOnlyList<LdapDirectoryObject> GetChildObjects(string searchBase, SearchScope scope, string filter, string[] attributes, CancellationToken cancelToken);

		/// <summary>
		/// Every user account of the domain by native GUID, with its NT hash as 32 hex digits, or null
		/// where the hash could not be read.
		/// </summary>
		IReadOnlyDictionary<string, string> ReadUserPasswordHashes(CancellationToken cancelToken);
	}
}

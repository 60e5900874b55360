// Stands in for a picked object of the Windows directory object picker dialog (Tulpep.ActiveDirectoryObjectPicker, not served).
namespace GarsaviaStubs.ObjectPicker
{
	/// <summary>
	/// One object picked in the directory.
	/// </summary>
	public class DirectoryObject
	{
		public DirectoryObject(string name, string path, string schemaClassName, string upn)
		{
			Name = name;
			Path = path;
			SchemaClassName = schemaClassName;
			Upn = upn;
		}

		public string Name { get; }

		/// <summary>
		/// The ADsPath, "LDAP://" and the distinguished name.
		/// </summary>
		public string Path { get; }

		/// <summary>
		/// "user" or "group".
		/// </summary>
		public string SchemaClassName { get; }

		public string Upn { get; }
	}
}

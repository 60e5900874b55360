// Stands in for the object types of the Windows directory object picker dialog (Tulpep.ActiveDirectoryObjectPicker, not served).
using System;

namespace GarsaviaStubs.ObjectPicker
{
	/// <summary>
	/// Kinds of directory object the picker lists.
	/// </summary>
	[Flags]
	public enum ObjectTypes
	{
		None = 0,
		Users = 1,
		Groups = 2
	}
}

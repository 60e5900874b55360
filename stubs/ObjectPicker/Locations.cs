// Stands in for the locations of the Windows directory object picker dialog (Tulpep.ActiveDirectoryObjectPicker, not served).
using System;

namespace GarsaviaStubs.ObjectPicker
{
	/// <summary>
	/// Where the picker looks; the stand-in knows only the machine's own domain.
	/// </summary>
	[Flags]
	public enum Locations
	{
		None = 0,
		JoinedDomain = 1
	}
}

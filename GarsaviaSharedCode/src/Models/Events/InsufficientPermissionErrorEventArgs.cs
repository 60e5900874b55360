using System;

namespace GarsaviaSharedCode.Models.Events
{
	/// <summary>
	/// A registry or file system permission is missing.
	/// </summary>
	public class InsufficientPermissionErrorEventArgs : EventArgs
	{
	}
}

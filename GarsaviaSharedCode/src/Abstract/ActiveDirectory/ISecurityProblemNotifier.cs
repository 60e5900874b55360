using System;
using GarsaviaSharedCode.Models.Events;

namespace GarsaviaSharedCode.Abstract.ActiveDirectory
{
	/// <summary>
	/// Raised when the process lacks a permission it needs.
	/// </summary>
	public interface ISecurityProblemNotifier
	{
		event EventHandler<InsufficientPermissionErrorEventArgs> InsufficientRegistryPermissionError;

		event EventHandler<InsufficientPermissionErrorEventArgs> InsufficientFileSystemPermissionError;

		event EventHandler<InsufficientLdapPermissionErrorEventArgs> InsufficientLdapPermissionError;
	}
}

using System;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models.Events;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory
{
	/// <summary>
	/// One per program: the place where permission problems are announced. Nothing in this build
	/// raises them yet, so the events stay quiet.
	/// </summary>
	public class SecurityProblemNotifier : ISecurityProblemNotifier
	{
#pragma warning disable CS0067
		public event EventHandler<InsufficientPermissionErrorEventArgs> InsufficientRegistryPermissionError;

		public event EventHandler<InsufficientPermissionErrorEventArgs> InsufficientFileSystemPermissionError;

		public event EventHandler<InsufficientLdapPermissionErrorEventArgs> InsufficientLdapPermissionError;
#pragma warning restore CS0067
	}
}

using System;
using System.ServiceProcess;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Looks at a Windows service.
	/// </summary>
	public interface IServiceController : IDisposable
	{
		/// <summary>
		/// Name of the service to look at.
		/// </summary>
		string ServiceName { set; }

		/// <summary>
		/// Current status of the service.
		/// </summary>
		ServiceControllerStatus Status { get; }
	}
}

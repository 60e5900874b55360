using System.ServiceProcess;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Wraps a System.ServiceProcess.ServiceController.
	/// </summary>
	public class ServiceControllerWrapper : IServiceController
	{
		private readonly ServiceController controller = new ServiceController();

		/// <summary>
		/// Name of the service to look at.
		/// </summary>
		public string ServiceName
		{
			set { this.controller.ServiceName = value; }
		}

		/// <summary>
		/// Current status of the service.
		/// </summary>
		public ServiceControllerStatus Status => this.controller.Status;

		/// <summary>
		/// Frees the controller.
		/// </summary>
		public void Dispose()
		{
			this.controller.Dispose();
		}
	}
}

using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Autofac;

using ObveRio.Abstract;

using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;

namespace ObveRio
{
	/// <summary>
	/// The Windows service: drives the core, and the E2E listener when an E2E port is configured.
	/// </summary>
	public class ObveRioService : ServiceBase
	{
		private readonly IContainer container;
		private readonly IObveRioCore core;
		private IE2ERequestListener e2eListener;

		public ObveRioService(IContainer container)
		{
			this.container = container;
			this.core = container.Resolve<IObveRioCore>();
			this.ServiceName = "ObveRio";
		}

		protected override void OnStart(string[] args)
		{
			this.core.Start();

			// Test automation only: the listener runs when the E2EServicePort DWORD is set.
			var port = (int)this.container.Resolve<IMachinePersistentSettings>().E2EServicePort;
			if (port > 0)
			{
				this.e2eListener = this.container.Resolve<IE2ERequestListener>();
				this.e2eListener.Start(port, this.container.Resolve<IReadOnlyDictionary<E2ERequestCommand, IE2ERequestProcessor>>());
			}
		}

		protected override void OnStop()
		{
			this.e2eListener?.Stop();
			this.core.Stop();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.core.Dispose();
				this.container.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

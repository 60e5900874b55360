using ObveRio;

namespace Security.Tests
{
	/// <summary>
	/// The service's own container, with the relay on a free port of the test run's registry, held until the
	/// test ends.
	/// </summary>
	public abstract class ServiceTestBase : PartTestBase
	{
		private readonly HeldPort relayPort = new HeldPort("ServicePort");

		protected ServiceTestBase()
		{
			container = ContainerRegistration.RegisterServices();
		}

		protected int RelayPort => relayPort.Number;

		public override void Dispose()
		{
			base.Dispose();
			relayPort.Dispose();
		}
	}
}

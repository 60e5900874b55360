using Autofac;

namespace GarsaviaSharedCode
{
	/// <summary>
	/// Keeps the built container for code that is not created by it.
	/// </summary>
	public static class ContainerHolder
	{
		/// <summary>
		/// The application's container, set once it is built.
		/// </summary>
		public static IContainer Container { get; set; }
	}
}

using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Access to the registry. The parts only pass it on, so it has no members yet.
	/// </summary>
	public class RegistryOperations : IRegistryOperations
	{
	}
}

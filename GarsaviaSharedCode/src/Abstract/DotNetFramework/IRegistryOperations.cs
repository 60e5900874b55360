namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Access to the registry. The parts only pass it on.
	/// </summary>
	public interface IRegistryOperations
	{
	}
}

using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory.Services
{
	/// <summary>
	/// Resolves the distinguished names of the product's directory containers.
	/// </summary>
	public class DistinguishedNameResolver : IDistinguishedNameResolver
	{
	}
}

namespace GarsaviaSharedCode.Abstract.ActiveDirectory.Services
{
	/// <summary>
	/// Resolves the distinguished names of the product's directory containers.
	/// </summary>
	public interface IDistinguishedNameResolver
	{
	}
}

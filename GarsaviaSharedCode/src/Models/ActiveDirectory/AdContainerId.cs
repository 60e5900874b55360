using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;

namespace GarsaviaSharedCode.Models.ActiveDirectory
{
	/// <summary>
	/// Identifies one of the product's directory containers.
	/// </summary>
	public class AdContainerId
	{
		/// <summary>
		/// Turns container ids into distinguished names; set when the container is built.
		/// </summary>
		public static IDistinguishedNameResolver NameResolver { get; set; }
	}
}

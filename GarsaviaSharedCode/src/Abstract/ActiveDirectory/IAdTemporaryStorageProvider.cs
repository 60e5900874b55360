namespace GarsaviaSharedCode.Abstract.ActiveDirectory
{
	/// <summary>
	/// Handles containers that hold temporary data of the product.
	/// </summary>
	public interface IAdTemporaryStorageProvider
	{
		/// <summary>
		/// Releases the container so that it is removed.
		/// </summary>
		void ReleaseSpecifiedContainer(string distinguishedName);
	}
}

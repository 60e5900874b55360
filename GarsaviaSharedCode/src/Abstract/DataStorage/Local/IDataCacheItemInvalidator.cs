namespace GarsaviaSharedCode.Abstract.DataStorage.Local
{
	/// <summary>
	/// Invalidates cached data at start.
	/// </summary>
	public interface IDataCacheItemInvalidator
	{
		void Initialize();
	}
}

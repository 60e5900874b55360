namespace GarsaviaSharedCode.Abstract.DataStorage.Local
{
	/// <summary>
	/// Names the files of the credential cache.
	/// </summary>
	public interface IStorageFilenameGenerator
	{
		string GetNativeGuidFromFilename(string filename);
	}
}

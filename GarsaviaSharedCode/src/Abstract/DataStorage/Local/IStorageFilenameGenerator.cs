namespace GarsaviaSharedCode.Abstract.DataStorage.Local
{
	/// <summary>
	/// Names the files of the credential cache.
	/// </summary>
	public interface IStorageFilenameGenerator
	{
		/// <summary>
		/// The file name (without folder) of a user's record.
		/// </summary>
		string GetFilename(string nativeGuid);

		/// <summary>
		/// The native GUID a record's file name (or path, or the bare GUID) stands for; null if it names none.
		/// </summary>
		string GetNativeGuidFromFilename(string filename);
	}
}

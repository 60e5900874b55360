namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Makes zip archives.
	/// </summary>
	public interface IZipArchiveProvider
	{
		/// <summary>
		/// Zips the directory's contents into the file. An empty file is always replaced; any other
		/// existing file only when overwrite is set.
		/// </summary>
		void CompressDirectory(string sourceDir, string destinationFile, bool overwrite);
	}
}

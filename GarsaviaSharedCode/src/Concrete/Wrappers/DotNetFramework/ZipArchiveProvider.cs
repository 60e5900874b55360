using System.IO;
using System.IO.Compression;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Makes zip archives through System.IO.Compression.ZipFile.
	/// </summary>
	public class ZipArchiveProvider : IZipArchiveProvider
	{
		/// <summary>
		/// Zips the directory's contents into the file. An empty file, such as a fresh temp file, is
		/// always replaced; any other existing file only when overwrite is set.
		/// </summary>
		public void CompressDirectory(string sourceDir, string destinationFile, bool overwrite)
		{
			if (File.Exists(destinationFile) && (overwrite || new FileInfo(destinationFile).Length == 0))
			{
				File.Delete(destinationFile);
			}

			ZipFile.CreateFromDirectory(sourceDir, destinationFile);
		}
	}
}

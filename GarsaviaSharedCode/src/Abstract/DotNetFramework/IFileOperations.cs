using System.IO;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// File system operations.
	/// </summary>
	public interface IFileOperations
	{
		/// <summary>
		/// Creates an empty temp file and returns its path. allowWrite marks a file that another
		/// writer replaces (a copy, a zip); it is created writable for this account either way.
		/// </summary>
		string CreateTempFile(bool allowWrite = false);

		/// <summary>
		/// Creates an empty folder under the temp folder and returns its path.
		/// </summary>
		string CreateTempDirectory();

		bool FileExists(string path);
		bool DirectoryExists(string path);
		void CreateDirectory(string path);
		void DeleteFile(string path);

		/// <summary>
		/// Deletes the file; false instead of an exception when that fails.
		/// </summary>
		bool TryDeleteFile(string path);

		/// <summary>
		/// Deletes the folder; false instead of an exception when that fails.
		/// </summary>
		bool TryDeleteDirectory(string path, bool recursive);

		void CopyFile(string source, string destination, bool allowOverwrite);
		string[] GetFiles(string path, string searchPattern, SearchOption searchOption);
		Stream OpenFile(string path, FileMode mode, FileAccess access);
		string ReadAllText(string path);
		void WriteAllText(string path, string contents);
		byte[] ReadAllBytes(string path);
		void WriteAllBytes(string path, byte[] bytes);
	}
}

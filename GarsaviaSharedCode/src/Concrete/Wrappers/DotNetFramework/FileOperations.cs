using System;
using System.IO;

using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// IFileOperations over System.IO.
	/// </summary>
	public class FileOperations : IFileOperations
	{
		/// <summary>
		/// Path.GetTempFileName creates an empty file on disk and returns its path.
		/// </summary>
		public string CreateTempFile(bool allowWrite = false) => Path.GetTempFileName();

		public string CreateTempDirectory()
		{
			// "N" gives 32 hex digits without dashes, so each call makes a new folder under the
			// temp path.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		public bool FileExists(string path) => File.Exists(path);
		public bool DirectoryExists(string path) => Directory.Exists(path);
		public void CreateDirectory(string path) => Directory.CreateDirectory(path);
		public void DeleteFile(string path) => File.Delete(path);

		/// <summary>
		/// File.Delete does not throw for a missing file, so that case returns true. Other errors
		/// give false.
		/// </summary>
		public bool TryDeleteFile(string path)
		{
			try
			{
				File.Delete(path);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// A missing directory gives false. So does a non-empty one when recursive is false.
		/// </summary>
		public bool TryDeleteDirectory(string path, bool recursive)
		{
			try
			{
				Directory.Delete(path, recursive);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void CopyFile(string source, string destination, bool allowOverwrite) => File.Copy(source, destination, allowOverwrite);
		public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) => Directory.GetFiles(path, searchPattern, searchOption);
		public Stream OpenFile(string path, FileMode mode, FileAccess access) => File.Open(path, mode, access);
		public string ReadAllText(string path) => File.ReadAllText(path);
		public void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);
		public byte[] ReadAllBytes(string path) => File.ReadAllBytes(path);
		public void WriteAllBytes(string path, byte[] bytes) => File.WriteAllBytes(path, bytes);
	}
}

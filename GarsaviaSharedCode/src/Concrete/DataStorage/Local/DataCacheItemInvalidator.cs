using System.IO;

using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Constants;

namespace GarsaviaSharedCode.Concrete.DataStorage.Local
{
	/// <summary>
	/// Drops the cached data items (*.dat) left in the cache folder by an earlier run. The console's
	/// report database there is its own and is kept.
	/// </summary>
	public class DataCacheItemInvalidator : IDataCacheItemInvalidator
	{
		private readonly IFileOperations fileOperations;

		public DataCacheItemInvalidator(IFileOperations fileOperations)
		{
			this.fileOperations = fileOperations;
		}

		public void Initialize()
		{
			if (!fileOperations.DirectoryExists(LocalStorage.CacheFolder))
			{
				return;
			}

			foreach (string file in Directory.GetFiles(LocalStorage.CacheFolder, "*.dat"))
			{
				fileOperations.TryDeleteFile(file);
			}
		}
	}
}

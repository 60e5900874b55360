using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Zips the log files last written before today into one archive per day, in the Archive folder
	/// beside them, and deletes the oldest archives over the limit.
	/// </summary>
	public class LogArchiver : ILogArchiver
	{
		private const string ArchiveFolderName = "Archive";
		private const string ArchivePrefix = "Logs_";

		private readonly IDateTimeProvider dateTimeProvider;
		private readonly ILoggerService loggerService;

		public LogArchiver(IDateTimeProvider dateTimeProvider, ILoggerService loggerService)
		{
			this.dateTimeProvider = dateTimeProvider;
			this.loggerService = loggerService;
		}

		public void ArchivePreviousAndPurgeOverflow(string logsFolder, int maxArchiveCount)
		{
			// A null folder means the default logs folder. A missing folder archives nothing.
			logsFolder = logsFolder ?? LocalStorage.LogsFolder;
			if (!Directory.Exists(logsFolder))
			{
				return;
			}

			string archiveFolder = Path.Combine(logsFolder, ArchiveFolderName);
			Directory.CreateDirectory(archiveFolder);
			DateTime today = dateTimeProvider.Now.Date;

			// Only files directly in the folder are taken. Today's files are left alone, since
			// they may still be written. Days come from the local last-write date.
			var days = new DirectoryInfo(logsFolder).GetFiles()
				.Where(x => x.LastWriteTime.Date < today)
				.GroupBy(x => x.LastWriteTime.Date);
			foreach (var day in days)
			{
				string archive = Path.Combine(archiveFolder, $"{ArchivePrefix}{day.Key:yyyy-MM-dd}.zip");
				// Update mode adds to the day's archive if one already exists.
				using (ZipArchive zip = ZipFile.Open(archive, File.Exists(archive) ? ZipArchiveMode.Update : ZipArchiveMode.Create))
				{
					foreach (FileInfo file in day)
					{
						zip.CreateEntryFromFile(file.FullName, file.Name);
					}
				}

				// Files are deleted only after the archive is closed. An exception while zipping
				// stops the run before any original is deleted.
				foreach (FileInfo file in day)
				{
					TryDelete(file.FullName);
				}
			}

			// Names sort by date, oldest first.
			string[] archives = Directory.GetFiles(archiveFolder, ArchivePrefix + "*.zip").OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToArray();
			// For example, 12 archives with a limit of 10 delete the 2 oldest. A limit of 0 or
			// less deletes them all, and Math.Max keeps the count from going negative.
			foreach (string archive in archives.Take(Math.Max(0, archives.Length - maxArchiveCount)))
			{
				TryDelete(archive);
			}
		}

		/// <summary>
		/// Failures are logged, not thrown, so one locked file does not stop the rest.
		/// </summary>
		private void TryDelete(string path)
		{
			try
			{
				File.Delete(path);
			}
			catch (Exception e)
			{
				loggerService.Warn(LogEventCategory.Background, LogEventFunctionalArea.ApplicationMaintenance, $"Unable to delete {path}: {e.Message}");
			}
		}
	}
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete.DataStorage.Local
{
	/// <summary>
	/// One file per user in the Credentials folder of the common data folder (or the folder named by
	/// GARSAVIA_CREDENTIAL_FOLDER): the credentials as JSON, protected with DPAPI for the machine and
	/// the account (API) key as entropy, so a new key needs the records re-protected.
	/// A user's lock shares the cache lock; the cache lock excludes every user's lock.
	/// </summary>
	public class SecureUserCredentialStorage : ISecureUserCredentialStorage
	{
		private readonly IFileOperations fileOperations;
		private readonly IStorageFilenameGenerator filenameGenerator;
		private readonly IReadOnlySharedSettingsProvider sharedSettingsProvider;
		private readonly ILoggerService loggerService;
		private readonly string folder;
		private readonly ReaderWriterLockSlim dictionaryLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
		private readonly ConcurrentDictionary<string, object> userLocks = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public SecureUserCredentialStorage(IFileOperations fileOperations, IStorageFilenameGenerator filenameGenerator,
			IReadOnlySharedSettingsProvider sharedSettingsProvider, ILoggerService loggerService)
			: this(fileOperations, filenameGenerator, sharedSettingsProvider, loggerService,
				Environment.GetEnvironmentVariable("GARSAVIA_CREDENTIAL_FOLDER") ?? Path.Combine(LocalStorage.CommonDataFolder, "Credentials"))
		{
		}

		public SecureUserCredentialStorage(IFileOperations fileOperations, IStorageFilenameGenerator filenameGenerator,
			IReadOnlySharedSettingsProvider sharedSettingsProvider, ILoggerService loggerService, string folder)
		{
			this.fileOperations = fileOperations;
			this.filenameGenerator = filenameGenerator;
			this.sharedSettingsProvider = sharedSettingsProvider;
			this.loggerService = loggerService;
			this.folder = folder;
		}

		/// <summary>
		/// The native GUIDs of the cached users (which are also their file names without extension).
		/// </summary>
		public IEnumerable<string> ListAllUserRecords()
		{
			if (!fileOperations.DirectoryExists(folder))
			{
				return new string[0];
			}
			return fileOperations.GetFiles(folder, "*", SearchOption.TopDirectoryOnly)
				.Select(filenameGenerator.GetNativeGuidFromFilename).Where(x => x != null).ToList();
		}

		public bool Exists(string nativeGuid) => fileOperations.FileExists(PathOf(nativeGuid));

		public bool Delete(string nativeGuid)
		{
			bool deleted = false;
			PerformWithUserCredentialLock(nativeGuid, () => deleted = Exists(nativeGuid) && fileOperations.TryDeleteFile(PathOf(nativeGuid)));
			return deleted;
		}

		/// <summary>
		/// The user's record; null when there is none or it cannot be read with the current account key.
		/// </summary>
		public ActiveDirectoryUserCredentials Load(string nativeGuid)
		{
			ActiveDirectoryUserCredentials credentials = null;
			PerformWithUserCredentialLock(nativeGuid, () =>
			{
				if (!Exists(nativeGuid))
				{
					return;
				}
				try
				{
					credentials = Unprotect(fileOperations.ReadAllBytes(PathOf(nativeGuid)), CurrentAccountKey());
				}
				catch (CryptographicException ex)
				{
					loggerService.Warn(LogEventCategory.CredentialCache, LogEventFunctionalArea.DataPersistence, $"Cached credentials of {nativeGuid} cannot be read: {ex.Message}");
				}
			});
			return credentials;
		}

		/// <summary>
		/// Loads by native GUID, or else by the cached sAMAccountName (case ignored).
		/// </summary>
		public ActiveDirectoryUserCredentials LoadByName(string name)
		{
			string nativeGuid = filenameGenerator.GetNativeGuidFromFilename(name);
			if (nativeGuid != null)
			{
				return Load(nativeGuid);
			}
			return ListAllUserRecords().Select(Load).FirstOrDefault(x => string.Equals(x?.SamAccountName, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Failed when the record exists and overwrite is false, or it cannot be written.
		/// </summary>
		public SaveCredentialResult Save(ActiveDirectoryUserCredentials credentials, bool overwrite)
		{
			if (filenameGenerator.GetNativeGuidFromFilename(credentials?.NativeGuid) == null)
			{
				return SaveCredentialResult.Failed;
			}
			var result = SaveCredentialResult.Failed;
			PerformWithUserCredentialLock(credentials.NativeGuid, () =>
			{
				if (!overwrite && Exists(credentials.NativeGuid))
				{
					return;
				}
				try
				{
					Write(credentials, CurrentAccountKey());
					result = SaveCredentialResult.OK;
				}
				catch (Exception ex)
				{
					loggerService.Error(LogEventCategory.CredentialCache, LogEventFunctionalArea.DataPersistence, ex, $"Failed to save cached credentials of {credentials.NativeGuid}: {ex.Message}");
				}
			});
			return result;
		}

		public void PerformWithUserCredentialLock(string nativeGuid, Action action)
		{
			dictionaryLock.EnterReadLock();
			try
			{
				lock (userLocks.GetOrAdd(nativeGuid ?? "", x => new object()))
				{
					action();
				}
			}
			finally
			{
				dictionaryLock.ExitReadLock();
			}
		}

		public void PerformWithDictionaryLock(Action action)
		{
			dictionaryLock.EnterWriteLock();
			try
			{
				action();
			}
			finally
			{
				dictionaryLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// A record readable with neither key is deleted; the next credential sync writes it again.
		/// </summary>
		public void RepairCredentialIfNeeded(string oldAccountKey, string newAccountKey, string nativeGuid, IAdAccessIssueStatusReporter ldapObjectSkipper)
		{
			PerformWithUserCredentialLock(nativeGuid, () =>
			{
				if (!Exists(nativeGuid))
				{
					return;
				}
				byte[] data = fileOperations.ReadAllBytes(PathOf(nativeGuid));
				if (TryUnprotect(data, newAccountKey) != null)
				{
					return;
				}
				var credentials = TryUnprotect(data, oldAccountKey);
				if (credentials != null)
				{
					Write(credentials, newAccountKey);
					return;
				}
				loggerService.Warn(LogEventCategory.CredentialCache, LogEventFunctionalArea.DataPersistence, $"Cached credentials of {nativeGuid} cannot be read with either account key; removed.");
				fileOperations.TryDeleteFile(PathOf(nativeGuid));
			});
		}

		private string PathOf(string nativeGuid) => Path.Combine(folder, filenameGenerator.GetFilename(nativeGuid));

		private string CurrentAccountKey() => sharedSettingsProvider.Load()?.ApiKey;

		private void Write(ActiveDirectoryUserCredentials credentials, string accountKey)
		{
			fileOperations.CreateDirectory(folder);
			byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(credentials));
			fileOperations.WriteAllBytes(PathOf(credentials.NativeGuid), ProtectedData.Protect(json, Entropy(accountKey), DataProtectionScope.LocalMachine));
		}

		private static ActiveDirectoryUserCredentials Unprotect(byte[] data, string accountKey)
		{
			byte[] json = ProtectedData.Unprotect(data, Entropy(accountKey), DataProtectionScope.LocalMachine);
			return JsonConvert.DeserializeObject<ActiveDirectoryUserCredentials>(Encoding.UTF8.GetString(json));
		}

		private static ActiveDirectoryUserCredentials TryUnprotect(byte[] data, string accountKey)
		{
			try
			{
				return Unprotect(data, accountKey);
			}
			catch (CryptographicException)
			{
				return null;
			}
		}

		private static byte[] Entropy(string accountKey) => Encoding.UTF8.GetBytes("Garsavia credential cache|" + (accountKey ?? ""));
	}
}

using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Abstract.DataStorage.Local
{
	/// <summary>
	/// Encrypted local cache of user credentials, one record per user.
	/// </summary>
	public interface ISecureUserCredentialStorage
	{
		IEnumerable<string> ListAllUserRecords();

		bool Exists(string nativeGuid);

		bool Delete(string nativeGuid);

		ActiveDirectoryUserCredentials Load(string nativeGuid);

		ActiveDirectoryUserCredentials LoadByName(string name);

		SaveCredentialResult Save(ActiveDirectoryUserCredentials credentials, bool overwrite);

		/// <summary>
		/// Runs the action while holding the lock of one user's record.
		/// </summary>
		void PerformWithUserCredentialLock(string nativeGuid, Action action);

		/// <summary>
		/// Runs the action while holding the lock of the whole cache.
		/// </summary>
		void PerformWithDictionaryLock(Action action);

		/// <summary>
		/// Re-encrypts the record from the old account key to the new one if needed.
		/// </summary>
		void RepairCredentialIfNeeded(string oldAccountKey, string newAccountKey, string nativeGuid, IAdAccessIssueStatusReporter ldapObjectSkipper);
	}
}

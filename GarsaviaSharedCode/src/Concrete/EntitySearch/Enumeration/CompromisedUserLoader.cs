using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.EntitySearch;

namespace GarsaviaSharedCode.Concrete.EntitySearch.Enumeration
{
	/// <summary>
	/// Loads the users from the tracking records under the Compromised Users container.
	/// </summary>
	public class CompromisedUserLoader : ICompromisedUserLoader
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;

		public CompromisedUserLoader(IAdDataAccessProvider adDataAccessProvider)
		{
			this.adDataAccessProvider = adDataAccessProvider;
		}

		public IReadOnlyList<IActiveDirectoryUserCompromiseInfo> Load(IManualResetEvent cancel)
		{
			// The id only builds a tracking record's DN; its parent is the container that is
			// listed.
			string containerDn = AdContainerId.GarsaviaCompromisedUser("0").DistinguishedName.GetParentDn().ToString();
			var users = new List<IActiveDirectoryUserCompromiseInfo>();
			foreach (var child in adDataAccessProvider.GetChildObjects(containerDn, new string[0]))
			{
				// Checked before each record, without waiting. On cancel, the users read so far
				// are returned.
				if (cancel.WaitOne(TimeSpan.Zero))
				{
					break;
				}

				var item = adDataAccessProvider.ReadUrlPayload<CompromiseTrackingItem>(child.DistinguishedName);
				// Records whose payload cannot be read are skipped.
				if (item == null)
				{
					continue;
				}

				users.Add(new ActiveDirectoryUserCompromiseInfo
				{
					Username = item.AccountName,
					EffectivePolicyId = item.EffectivePolicyId,
					CompromiseData = new UserCompromiseData { CompromiseType = item.CompromiseType, PasswordRejectionType = item.PasswordRejectionType, ActionHistory = item.ActionHistory },
				});
			}

			return users;
		}
	}
}

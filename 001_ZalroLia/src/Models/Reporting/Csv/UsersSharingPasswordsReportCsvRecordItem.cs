/*
 * Produces two kinds of shared-passwords CSV rows. User rows carry identity and administrator
 * columns, and header rows carry only a group name, with every user column left null.
 */
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Models.Reporting.Csv
{
	public class UsersSharingPasswordsReportCsvRecordItem : RiskyUsersReportCsvRecordItem
	{
		public string Group { get; set; }

		/// <summary>
		/// Repeats the risky-users mapping, because the base factory returns the base type rather
		/// than this one.
		/// </summary>
		public static UsersSharingPasswordsReportCsvRecordItem CreateFromActiveDirectoryUser(ActiveDirectoryUser user)
		{
			var record = new UsersSharingPasswordsReportCsvRecordItem()
			{
				NativeGuid = user.NativeGuid,
				FirstName = user.FirstName,
				LastName = user.LastName,
				Username = user.Username,
				IsAdministrator = user.IsPrivilegedAccount ? "Yes" : "No"
			};
			return record;
		}
		public static UsersSharingPasswordsReportCsvRecordItem CreateFromGroupNameHeader(string group)
		{
			var record = new UsersSharingPasswordsReportCsvRecordItem()
			{
				Group = group,
			};
			return record;
		}
	}
}

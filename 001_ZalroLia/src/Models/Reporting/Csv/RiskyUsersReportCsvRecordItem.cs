/*
 * Builds a risky-users CSV row holding the identity columns and an administrator column.
 */
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Models.Reporting.Csv
{
	public class RiskyUsersReportCsvRecordItem : UserReportCsvRecordItem
	{
		/// <summary>
		/// Text rather than bool: the factory writes "Yes" when IsPrivilegedAccount is true, else
		/// "No".
		/// </summary>
		public string IsAdministrator { get; set; }
		public static RiskyUsersReportCsvRecordItem CreateFromActiveDirectoryUser(ActiveDirectoryUser user)
		{
			var record = new RiskyUsersReportCsvRecordItem()
			{
				NativeGuid = user.NativeGuid,
				FirstName = user.FirstName,
				LastName = user.LastName,
				Username = user.Username,
				IsAdministrator = user.IsPrivilegedAccount ? "Yes" : "No"
			};
			return record;
		}
	}
}

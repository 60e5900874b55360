/*
 * Base CSV row holding the identity columns that the user report records share.
 */
namespace ZalroLia.Models.Reporting.Csv
{
	public class UserReportCsvRecordItem
	{
		public string NativeGuid { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Username { get; set; }
	}
}

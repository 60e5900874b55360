/*
 * Page validation outcomes; Unknown, the first member, is the default value zero.
 */
namespace ZalroLia.Models
{
	public enum PageValidationStatus
	{
		Unknown,
		Invalid,
		Error
	}
}

/*
 * A page validation error that also carries the monitoring policy whose name clashed.
 */
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace ZalroLia.Models
{
	public class DuplicatePolicyNamePageValidationError : PageValidationError
	{
		public MonitoringPolicy DuplicateNamedPolicy { get; set; }
	}
}

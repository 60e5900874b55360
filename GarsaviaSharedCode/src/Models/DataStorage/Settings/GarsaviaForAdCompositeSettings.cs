using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Local.Settings;

namespace GarsaviaSharedCode.Models.DataStorage.Settings
{
	/// <summary>
	/// The shared settings of the domain together with the settings of this machine.
	/// </summary>
	public class GarsaviaForAdCompositeSettings
	{
		public GarsaviaForAdSharedSettings SharedSettings { get; set; } = new GarsaviaForAdSharedSettingsV5();

		public GarsaviaForAdLocalSettings LocalSettings { get; set; } = new GarsaviaForAdLocalSettings();
	}
}

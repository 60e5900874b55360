using System;

namespace GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Watches the shared settings in Active Directory for changes.
	/// </summary>
	public interface IGarsaviaSettingsChangeMonitor
	{
		event EventHandler SettingsChanged;

		void Start();

		void Stop();
	}
}

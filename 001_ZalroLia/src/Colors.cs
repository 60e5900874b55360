using System.Drawing;

namespace ZalroLia
{
	/// <summary>
	/// The console's status colours.
	/// </summary>
	public static class Colors
	{
		public static readonly Color Success = Color.FromArgb(46, 139, 87);
		public static readonly Color Error = Color.FromArgb(200, 40, 40);

		/// <summary>
		/// Server health header colours.
		/// </summary>
		public static class HealthStatus
		{
			public static readonly Color Warn = Color.FromArgb(230, 140, 0);
		}

		/// <summary>
		/// Plain control colours.
		/// </summary>
		public static class Controls
		{
			public static readonly Color Background = SystemColors.Control;
		}

		/// <summary>
		/// Result colours of the password test page.
		/// </summary>
		public static class TestPassword
		{
			public static readonly Color NotCompromised = Success;
			public static readonly Color Compromised = Error;
			public static readonly Color NotChecked = Color.Gray;
			public static readonly Color ErrorOccurred = HealthStatus.Warn;
		}
	}
}

using System;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// A product version such as "3.2.0.1"; what cannot be read counts as 0.
	/// </summary>
	public class GarsaviaForAdVersion
	{
		public GarsaviaForAdVersion(string version)
		{
			var parts = (version ?? string.Empty).Trim().Split('.');
			Major = Part(parts, 0);
			Minor = Part(parts, 1);
		}

		public int Major { get; }

		public int Minor { get; }

		private static int Part(string[] parts, int index)
		{
			return parts.Length > index && int.TryParse(parts[index], out var n) && n >= 0 ? n : 0;
		}
	}
}

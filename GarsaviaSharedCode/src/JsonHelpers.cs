using Newtonsoft.Json;

namespace GarsaviaSharedCode
{
	/// <summary>
	/// JSON settings shared by the parts.
	/// </summary>
	public static class JsonHelpers
	{
		public static JsonSerializerSettings GetSerializerSettings(Formatting formatting)
		{
			return new JsonSerializerSettings { Formatting = formatting };
		}
	}
}

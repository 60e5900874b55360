using System.Linq;
using Newtonsoft.Json.Linq;
using GarsaviaSharedCode.InternalLibraries.Diffing;

namespace GarsaviaSharedCode.Concrete.InternalLibraries.Diffing
{
	/// <summary>
	/// Compares two objects as JSON, field by field. The result is a JSON object with one entry per
	/// changed path ("General.DelegateServerMachineId", "Users[2]"), each holding the previous and the
	/// current value; no entries when nothing changed. Arrays are compared by position.
	/// </summary>
	public class JsonDiffer : IJsonDiffer
	{
		public object Diff(object previous, object current)
		{
			var diff = new JObject();
			Compare(ToToken(previous), ToToken(current), "", diff);
			return diff;
		}

		private static JToken ToToken(object value) => value == null ? JValue.CreateNull() : JToken.FromObject(value);

		private static void Compare(JToken previous, JToken current, string path, JObject diff)
		{
			if (previous is JObject previousObject && current is JObject currentObject)
			{
				foreach (string name in previousObject.Properties().Select(x => x.Name).Union(currentObject.Properties().Select(x => x.Name)))
				{
					Compare(previousObject[name] ?? JValue.CreateNull(), currentObject[name] ?? JValue.CreateNull(), path.Length == 0 ? name : path + "." + name, diff);
				}
			}
			else if (previous is JArray previousArray && current is JArray currentArray)
			{
				for (int i = 0; i < System.Math.Max(previousArray.Count, currentArray.Count); i++)
				{
					Compare(i < previousArray.Count ? previousArray[i] : JValue.CreateNull(), i < currentArray.Count ? currentArray[i] : JValue.CreateNull(), $"{path}[{i}]", diff);
				}
			}
			else if (!JToken.DeepEquals(previous, current))
			{
				diff[path.Length == 0 ? "$" : path] = new JObject { ["previous"] = previous, ["current"] = current };
			}
		}
	}
}

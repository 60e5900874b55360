using System.Collections.Generic;

namespace GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection
{
	/// <summary>
	/// The parameters of one query.
	/// </summary>
	public class DbParameterDataList : List<DbParameterData>
	{
		public void Add(string name, object value)
		{
			Add(new DbParameterData(name, value));
		}
	}
}

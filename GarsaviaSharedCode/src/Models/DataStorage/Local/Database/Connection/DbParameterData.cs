namespace GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection
{
	/// <summary>
	/// A named query parameter; the SQL refers to it as :Name.
	/// </summary>
	public class DbParameterData
	{
		public DbParameterData(string name, object value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; }

		public object Value { get; }
	}
}

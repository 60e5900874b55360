namespace GarsaviaSharedCode.Models.DataStorage.Local.Database
{
	/// <summary>
	/// How the criteria of a filter are joined.
	/// </summary>
	public enum DbFilterExpressionOperator
	{
		And,
	}
}

namespace GarsaviaSharedCode.Models.DataStorage.Local.Database
{
	/// <summary>
	/// How a column is compared with a value.
	/// </summary>
	public enum DbFilterCriterionOperator
	{
		/// <summary>
		/// column = value.
		/// </summary>
		EqualTo,

		/// <summary>
		/// The same as EqualTo.
		/// </summary>
		Equal,

		/// <summary>
		/// The column contains the value, ignoring case.
		/// </summary>
		ContainsCaseInsensitive,

		/// <summary>
		/// column LIKE %value% (the database's own case rule).
		/// </summary>
		Like_Any,
	}
}

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// What kind of compromise an alert or tracking record is about.
	/// </summary>
	public enum CompromiseAlertType
	{
		None,
		PasswordCompromised,
		UncommonPassword,
		ExposedDataset,
		Password,
		Username,
	}
}

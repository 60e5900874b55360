namespace ObveRio.Models
{
  /// <summary>
  /// State kept by a credential checker between passes.
  /// </summary>
  public class UserCredentialCheckerStateData
  {
  }
}

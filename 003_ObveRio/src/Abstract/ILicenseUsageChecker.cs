/*
 * Declares one parameterless void Check operation for implementations to perform.
 */
namespace ObveRio.Abstract
{
  public interface ILicenseUsageChecker
  {
    void Check();
  }
}

/*
 * Declares a contract with one parameterless Sync call returning nothing.
 */
namespace ObveRio.Abstract
{
  public interface IAccountStatusSynchronizer
  {
    void Sync();
  }
}

/*
 * Declares one cancellable Notify call that receives ActiveDirectoryUserCredentials.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
  using System.Threading;

  public interface IPasswordChangeServerNotifier
  {
    void Notify(ActiveDirectoryUserCredentials credentials, CancellationToken cancelToken);
  }
}

/*
 * Declares one cancellable Sync call returning a DailyLicenseUsersResolverResult.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Models;
  using System.Threading;

  public interface ILicenseStatusSynchronizer
  {
    DailyLicenseUsersResolverResult Sync(CancellationToken cancelToken);
  }
}

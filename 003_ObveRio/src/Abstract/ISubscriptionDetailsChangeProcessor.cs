/*
 * Declares a cancellable call that receives SubscriptionPlanChangedTypes and may sync user counts.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Models.DataStorage.Settings;
  using System.Threading;

  public interface ISubscriptionDetailsChangeProcessor
  {
    void SyncUserCountsIfNeeded(SubscriptionPlanChangedTypes changes, CancellationToken cancelToken);
  }
}

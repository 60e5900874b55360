namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
  using GarsaviaSharedCode.Models.EntitySearch.Enumeration;
  using System.Threading;

  /// <summary>
  /// Reports the domain's user counts; only the delegate server reports them.
  /// </summary>
  public interface IUsageReporter
  {
    void ReportUserCountsIfDelegate(GarsaviaForAdSharedSettings sharedSettings, EnumeratedUserCounts userCounts, CancellationToken cancelToken);
  }
}

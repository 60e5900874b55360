/*
 * Pairs a bool IsTimeToRun check with a void RunNow action.
 */
namespace ObveRio.Abstract
{
  public interface IPeriodicSummaryEmailRunner
  {
    bool IsTimeToRun();
    void RunNow();
  }
}

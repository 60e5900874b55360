/*
 * Declares storage for compromised-user alert data split into queues keyed by AlertType, with
 * single items addressed by username. Callers can write items by upsert or add, then fetch,
 * delete, count or walk them through a bool-returning callback under a cancellation token, and can
 * subscribe to the AlertQueueFull event.
 */
namespace ObveRio.Abstract
{
  using ObveRio.Models;
  using GarsaviaSharedCode.Models;
  using GarsaviaSharedCode.Models.GarsaviaApi;
  using System;
  using System.Collections.Generic;
  using System.Threading;

  public interface IGarsaviaAlertQueueDataAccess
  {
    //--------
    // Events
    //--------
    event EventHandler<AlertQueueFullEventArgs> AlertQueueFull;

    //--------
    // Queue Meta
    //--------
    IReadOnlyList<AlertType> GetQueueTypes();

    //--------
    // Queue Operations
    //--------
    void Upsert(AlertType queueType, AlertSubjectCompromisedUserData data);
    bool Add(AlertType queueType, AlertSubjectCompromisedUserData data);

    AlertSubjectCompromisedUserData GetOneItem(AlertType queueType, string username);

    bool DeleteOneItem(AlertType queueType, string username);
    int DeleteManyItems(AlertType queueType, IEnumerable<string> usernames);

    int CountQueueItems(AlertType queueType);

    void EnumerateQueue(AlertType queueType, Func<AlertSubjectCompromisedUserData, bool> itemFound, CancellationToken cancelToken);
  }
}

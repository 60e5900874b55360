/*
 * Contract that rebuilds cached credentials from an old account key to a new one, returned as a
 * task.
 */
using System.Threading;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace ObveRio.Abstract {
    public interface ICredentialCacheRebuilder {
        ITask RebuildCredentialCache(string oldAccountKey, string newAccountKey, CancellationToken cancellationToken);
    }
}

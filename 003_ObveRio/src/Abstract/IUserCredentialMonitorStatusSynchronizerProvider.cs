/*
 * Contract for one synchronous Execute operation that accepts a cancellation token.
 */
using System.Threading;

namespace ObveRio.Abstract {
    public interface IUserCredentialMonitorStatusSynchronizerProvider {
        void Execute(CancellationToken cancelToken);
    }
}

using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;

namespace ObveRio.Concrete.E2E.RequestProcessors {
  /// <summary>
  /// Handles the test command that asks for the version of the service's assembly (under
  /// mono-service the process entry assembly is the host, not the service).
  /// </summary>
  public class E2ERequestProcessorGetServiceVersion : IE2ERequestProcessor {
    public E2EResponse ProcessRequest(IManualResetEvent cancelEvent,
                                      E2ERequest request) {
      return new E2EResponse { Data = Utilities.GetAssemblyFileVersion(typeof(ObveRioService).Assembly) };
    }
  }
}

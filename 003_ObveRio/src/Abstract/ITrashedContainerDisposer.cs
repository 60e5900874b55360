/*
 * Declares a cancellable delete of trash containers found under a given distinguished name.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Models.Ldap;
  using System.Threading;

  public interface ITrashedContainerDisposer
  {
    void DeleteTrashContainers(DistinguishedName searchDistinguishedName, CancellationToken cancelToken);
  }
}

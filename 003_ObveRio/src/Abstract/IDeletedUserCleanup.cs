/*
 * Contract for detecting that a user was deleted and removing its stored artifacts.
 */
namespace ObveRio.Abstract
{
    public interface IDeletedUserCleanup
    {
        void RemoveUserArtifacts(string nativeGuid, string accountName);
        bool WasUserDeleted(string nativeGuid);
    }
}

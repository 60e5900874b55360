namespace ObveRio.Abstract
{
  /// <summary>
  /// Finds directory objects that no longer exist and removes their local traces.
  /// </summary>
  public interface IDeletedEntityCleanup
  {
    //--------
    // Users
    //--------
    /// <summary>
    /// Remove all trace elements that might exist for a user account that no longer exists in AD.
    /// </summary>
    /// <param name="nativeGuid"></param>
    /// <param name="accountName"></param>
    void RemoveUserArtifacts(string nativeGuid, string accountName);

    /// <summary>
    /// Determine if the specified user account truly does not exist in AD anymore.
    /// </summary>
    /// <param name="nativeGuid"></param>
    /// <returns></returns>
    bool WasUserDeleted(string nativeGuid);

    //--------
    // Groups
    //--------
    void RemoveGroupArtifacts(string nativeGuid, string displayName);
    /// <summary>
    /// Should be checked before calling RemoveGroupArtifacts.
    /// </summary>
    bool WasGroupDeleted(string nativeGuid);

    //--------
    // Containers/OUs
    //--------
    void RemoveContainerOrOrganizationalUnitArtifacts(string nativeGuid, string displayName);
    /// <summary>
    /// Should be checked before calling RemoveContainerOrOrganizationalUnitArtifacts.
    /// </summary>
    bool WasContainerOrOrganizationalUnitDeleted(string nativeGuid);
  }
}

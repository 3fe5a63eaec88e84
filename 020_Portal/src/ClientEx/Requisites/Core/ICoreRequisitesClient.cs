namespace Portal.ClientEx.Requisites.Core
{
    /// <summary>
    /// The part of the requisites client that the core portal client exposes.
    /// </summary>
    public interface ICoreRequisitesClient
    {
        ICoreUsersClient Users { get; }

        ICoreUserGroupsClient UserGroups { get; }
    }

    public interface ICoreUsersClient
    {
    }

    public interface ICoreUserGroupsClient
    {
    }
}

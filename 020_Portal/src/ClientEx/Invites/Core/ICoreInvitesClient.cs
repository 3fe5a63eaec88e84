namespace Portal.ClientEx.Invites.Core
{
    /// <summary>
    /// The part of the invites client that the core portal client exposes.
    /// </summary>
    public interface ICoreInvitesClient
    {
        ICoreSenderConfigurationsClient SenderConfigurations { get; }
    }

    public interface ICoreSenderConfigurationsClient
    {
    }
}

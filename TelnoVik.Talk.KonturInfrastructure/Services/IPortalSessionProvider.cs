namespace TelnoVik.Talk.KonturInfrastructure.Services;

public interface IPortalSessionProvider
{
    /// <summary>
    /// Returns the cached session, signing in when there is none.
    /// </summary>
    Task<string> GetSession();

    /// <summary>
    /// Drops the cached session, so the next GetSession signs in again.
    /// </summary>
    void InvalidateSession();
}

public interface IPortalSessionProviderFactory
{
    IPortalSessionProvider CreateForPortalUser();
}

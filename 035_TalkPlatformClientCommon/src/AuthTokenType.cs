/*
 * Enumerates the kinds of authentication token a request may carry.
 */
namespace Talk.Platform.Client.Common;

public enum AuthTokenType
{
    ApiKey,
    BearerToken,
    Session,
    Anonymous,
    AuthToken,
    EntryToken
}

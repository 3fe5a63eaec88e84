/*
 * Declares a Try-pattern lookup from an optional API key to an internal client type.
 */
using TelnoVik.Talk.Web.Authorization;

namespace TelnoVik.Talk.Web.Context;

internal interface IInternalClientApiKeyResolver
{
    bool TryResolve(string? apiKey, out InternalClientType internalClientType);
}

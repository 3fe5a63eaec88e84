/*
 * Holds the backend version as a const, which ContextMiddleware logs as productVersion.
 */
namespace TelnoVik.Talk;

public static class ProductBackendVersion
{
    public const string Value = "1.8.0";
}

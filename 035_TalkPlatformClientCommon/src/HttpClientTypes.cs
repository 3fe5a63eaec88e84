/*
 * Holds the name of the registered HttpClient that skips server certificate validation.
 */
namespace Talk.Platform.Client.Common;

public static class HttpClientTypes
{
    public const string NoValidateServerCertificate = "NoValidateServerCertificate";
}

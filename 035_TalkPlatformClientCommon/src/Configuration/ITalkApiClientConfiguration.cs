/*
 * Settings passed to every ITalkApiSender call: base Url, key, client id, optional timeout,
 * certificate flag.
 */
namespace Talk.Platform.Client.Common.Configuration;

public interface ITalkApiClientConfiguration
{
    Uri Url { get; }
    string ApiKey { get; }
    string ClientId { get; }
    TimeSpan? Timeout { get; }
    bool UseCertificateValidation { get; }
}

/*
 * Read-only settings for reaching an API service: the constructor requires a base url and stores
 * the optional key, client id, timeout and certificate flag exactly as given.
 */
namespace Talk.Platform.Client.Common.Configuration;

public class TalkApiClientConfiguration : ITalkApiClientConfiguration
{
    public TalkApiClientConfiguration(Uri url, string? apiKey, TimeSpan? timeout, string? clientId = null, bool useCertificateValidation = false)
    {
        // A null url throws ArgumentNullException, so Url is never null afterwards; the other
        // arguments may stay null.
        Url = url ?? throw new ArgumentNullException(nameof(url), "Не указан url api сервиса.");
        ApiKey = apiKey;
        ClientId = clientId;
        Timeout = timeout;
        UseCertificateValidation = useCertificateValidation;
    }
    
    public Uri Url { get; }

    public string? ApiKey { get; }

    public string? ClientId { get; }

    public TimeSpan? Timeout { get; }

    public bool UseCertificateValidation { get; }
}

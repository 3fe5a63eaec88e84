/*
 * Holds HTTP header names as constants, with the authorization, client-id and test headers grouped
 * in nested classes, so callers write paths such as TalkHttpHeader.Client.ClientIdHeader.
 */
namespace Talk.Platform.Client.Common.Constant;

public static class TalkHttpHeader
{
    public const string DomainOriginHeader = "X-Domain-Origin";
    public const string IpAddressHeader = "X-Real-IP";
    public const string RelayId = "Relay-Id";
    public static class Authorization
    {
        public const string InternalApiKeyHeader = "X-API-Key";
    }
    
    public static class Client
    {
        public const string ClientIdHeader = "X-Client-Id";
    }

    public static class Test
    {
        public const string DomainIdHeader = "TestDomainId";
        public const string TesIdHeader = "TestId";
    }
}

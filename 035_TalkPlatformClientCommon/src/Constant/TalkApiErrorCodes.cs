/*
 * Fixed string codes naming failure kinds; each value equals its constant name, so codes compare
 * as plain strings.
 */
namespace Talk.Platform.Client.Common.Constant;

public static class TalkApiErrorCodes
{
    public const string DeserializeJsonError = "DeserializeJsonError";
    public const string NoData = "NoData";
    public const string UnknownError = "UnknownError";
    public const string ClientThrottlingError = "ClientThrottlingError";
    public const string UnknownHost = "UnknownHost";
}

/*
 * Holds shared product and role identifiers, a phone input length limit and the gateway API
 * version.
 */
namespace Talk.Platform.Common;

// ReSharper disable once InconsistentNaming
public static class TalkConstants
{
    public const string TalkProductId = "talk";
    public const string MessengerProductId = "messenger";
    public const string StreamProductId = "stream";
    public const string AdminRoleId = "admin";
    public const int PhoneNumberInputMaxLength = 15;
    
    /// <summary>
    /// Текущая версия апи шлюза
    /// </summary>
    public const int CurrentWsApiVersion = 1;

    /// <summary>
    /// Lists two of the three product ids, talk and messenger.
    /// </summary>
    public static string[] AllProductIds = [TalkProductId, MessengerProductId];
}

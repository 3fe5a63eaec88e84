/*
 * Describes an error reported by an API call, with settable fields for the server's error data and
 * shared predefined instances for failures detected on the client side. TalkApiResponse and the
 * exceptions carry it and log its code and message.
 */
using Talk.Platform.Common.Exceptions;

namespace Talk.Platform.Client.Common.Entities;

public class TalkApiError : ITalkApiError
{
    /// <summary>
    /// Each of these static instances is one object shared by every caller; only ErrorCode and
    /// ErrorMessage are filled in, and the other fields stay null.
    /// </summary>
    public static readonly TalkApiError UnknownError = new()
        { ErrorCode = "UnknownError", ErrorMessage = "Неизвестная ошибка" };

    public static readonly TalkApiError NoData = new()
        { ErrorCode = "NoData", ErrorMessage = "Нет данных в ответе" };

    public static readonly TalkApiError DeserializeJson = new()
        { ErrorCode = "DeserializeJsonError", ErrorMessage = "Не удалось десерилизовать ответ" };

    public static readonly TalkApiError ThrottlingError = new()
        { ErrorCode = "ClientThrottlingError", ErrorMessage = "Запрос не был отправлен. Клиент перегружен" };
    
    public static readonly TalkApiError UnknownHost = new()
        { ErrorCode = "UnknownHost", ErrorMessage = "Неизвестный хост" };

    public string? ErrorId { get; set; }

    public string? ErrorType { get; set; }

    public string? ErrorSubType { get; set; }

    public string? ErrorCode { get; set; }

    public string? ErrorMessage { get; set; }

    /// <summary>
    /// Free-form extra data; the dictionary may be null and its values may also be null.
    /// </summary>
    public Dictionary<string, object?>? ErrorDetails { get; set; }
}

namespace TelnoVik.Talk.WebSockets;

/// <summary>
/// Numeric error codes sent to clients; values are part of the protocol and must not change.
/// </summary>
public static class WsRequestErrorCodes
{
    public const int Unknown = -1;

    /// <summary>
    /// Client is usually asked to sign in again.
    /// </summary>
    public const int AuthFailed = 2; // не удалось авторизовать пользователя (обычно просят перелогинится)
    public const int UnknownAction = 4;
    public const int AccessForbidden = 9;
    /// <summary>
    /// No handler registered for the requested action.
    /// </summary>
    public const int HandlerNotFound = 16; // не найден обработчик для запроса
    public const int JsonParseError = 17;
    /// <summary>
    /// Server believes the user is connected but no session exists.
    /// </summary>
    public const int SessionNotFound = 19; // пользователь не подклчен, но сервер думает что он подклчен
    /// <summary>
    /// Rate limit for the target object was exceeded.
    /// </summary>
    public const int TooManyRequests = 29; // превышен лимит запросов на объект

    public static class Chat
    {
        /// <summary>
        /// Chat message rejected as malicious.
        /// </summary>
        public const int MaliciousMessage = 55;
    }

    /// <summary>
    /// Whiteboard codes sit in the 51-54 range, below the chat code 55.
    /// </summary>
    public const int ResourceNotFound = 51;
    public const int ServerNotFound = 52;
    public const int ServerStopping = 53;
    public const int WhiteboardTooLarge = 54;
}

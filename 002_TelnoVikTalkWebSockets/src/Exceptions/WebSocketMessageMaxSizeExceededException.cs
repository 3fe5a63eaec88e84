/*
 * Exception whose message reports the given maximum message size in bytes.
 */
using System;

namespace TelnoVik.Talk.WebSockets.Exceptions;

public class WebSocketMessageMaxSizeExceededException : Exception
{
    public WebSocketMessageMaxSizeExceededException(int maxMessageSize)
        : base($"Превышен максимальный размер сообщения {maxMessageSize} Б")
    {
    }
}

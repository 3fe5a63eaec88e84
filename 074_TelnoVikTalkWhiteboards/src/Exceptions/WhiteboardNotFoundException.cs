/*
 * Not-found error for a board key, using the common entity-not-found code, with the key passed as
 * detail data and as a structured log argument at warning level.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;

namespace TelnoVik.Talk.Whiteboards.Exceptions;

public class WhiteboardNotFoundException : NotFoundException
{
    public WhiteboardNotFoundException(string key)
        : base(ErrorCodes.Common.EntityNotFound, new Dictionary<string, object> { { "key", key } }, $"Доска {key} не найдена", LogLevel.Warning, "Доска {key} не найдена", new object[] { key })
    {
    }
}

/*
 * Wraps the rest of the pipeline: an exception caught before the response starts is logged, then
 * answered as JSON with a status code chosen by its type. Talk exceptions supply the log level,
 * id, message and UI error fields.
 */
using System.Net;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Common.Log;

namespace TelnoVik.Talk.Common.Host.Middleware;

/// <summary>
/// Turns an exception thrown by a request into a TalkError body with the matching status code.
/// </summary>
public class TalkWebHostExceptionMiddleware(RequestDelegate next, ILogger<TalkWebHostExceptionMiddleware> logger)
{
    public async Task InvokeAsync(HttpContext context)
    {
        try
        {
            // Exceptions thrown after the response has started skip the catch filter and keep
            // propagating, since the status can no longer change.
            await next(context);
        }
        catch (Exception e) when (!context.Response.HasStarted)
        {
            // Type patterns also match subclasses; anything unlisted, e.g.
            // InvalidOperationException, becomes 500.
            var statusCode = e switch
            {
                BadRequestException => HttpStatusCode.BadRequest,
                UnauthenticatedAccessException => HttpStatusCode.Unauthorized,
                PaymentRequiredException => HttpStatusCode.PaymentRequired,
                ForbiddenAccessException => HttpStatusCode.Forbidden,
                NotFoundException => HttpStatusCode.NotFound,
                ConflictException or EntityAlreadyExistsException => HttpStatusCode.Conflict,
                UnprocessableEntityException => HttpStatusCode.UnprocessableEntity,
                TooManyRequestsException => HttpStatusCode.TooManyRequests,
                _ => HttpStatusCode.InternalServerError,
            };
            // Null for non-Talk exceptions, so the fallbacks below apply: Error level, a new Guid
            // id and a generic message instead of the exception's own.
            var talkException = e as TalkExceptionBase;
            LogRecordBuilder.Create(talkException?.LogSeverity ?? LogLevel.Error, e, "Ошибка обработки запроса {path}", context.Request.Path.Value)
                            .AddLogRecordInfoFrom(e)
                            .LogTo(logger);

            context.Response.StatusCode = (int)statusCode;
            // The enum name is written, e.g. "NotFound" for 404.
            await context.Response.WriteAsJsonAsync(new TalkError(talkException?.Id ?? Guid.NewGuid().ToString(),
                                                                  statusCode.ToString(),
                                                                  talkException?.Message ?? "Internal server error")
            {
                ErrorCode = talkException?.UiErrorCode?.ToString(),
                ErrorDetails = talkException?.UiErrorDetails,
            });
        }
    }
}

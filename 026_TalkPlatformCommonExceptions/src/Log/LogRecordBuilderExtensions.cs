/*
 * Fills a LogRecordBuilder from an API error or from an exception, and offers a single call that
 * logs an exception at Error with those properties attached.
 */
using System;
using System.Linq;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Exceptions.Exceptions;
using Talk.Platform.Common.Exceptions.Extensions;

namespace Talk.Platform.Common.Exceptions.Log;

public static class LogRecordBuilderExtensions {
    public static LogRecordBuilder AddLogRecordInfoFrom(this LogRecordBuilder builder, ITalkApiError error) {
        // A null error leaves the builder unchanged. Any null fields are skipped by AddProperty.
        if (error == null) {
            return builder;
        }

        return builder
            .AddProperty("errorId", error.ErrorId)
            .AddProperty("errorType", error.ErrorType)
            .AddProperty("errorSubType", error.ErrorSubType)
            .AddProperty("errorCode", error.ErrorCode)
            .AddProperty("errorMessage", error.ErrorMessage)
            .AddProperty("errorDetails", error.ErrorDetails);
    }

    public static LogRecordBuilder AddLogRecordInfoFrom(this LogRecordBuilder builder, Exception exception) {
        // Talk exceptions add their own properties and keep the message as a property. Any other
        // exception has its message appended to the template text instead, so it appears in the
        // rendered message.
        if (exception is TalkExceptionBase talkEx) {
            talkEx.AddLogRecordInfoTo(builder);
            builder.AddProperty("exceptionMessage", exception.Message);
        }
        else {
            builder.AddMessage("{exceptionMessage}", exception.Message);
        }

        builder.AddProperty("exceptionType", exception.GetType().Name)
            .AddProperty("exceptionHash", exception.ToExceptionHash());

        // Copies the non-null Exception.Data entries under keys prefixed with "exceptionData.".
        foreach (var de in exception.Data.OfType<System.Collections.DictionaryEntry>().Where(de => de.Value != null)) {
            builder.AddProperty($"exceptionData.{de.Key}", de.Value);
        }

        return builder;
    }

    public static void ErrorExceptionWithProperties(this ILogger logger, string message, System.Exception exception, params object[] messageParams) {
        LogRecordBuilder
            .Create(LogLevel.Error, exception, message, messageParams)
            .AddLogRecordInfoFrom(exception)
            .LogTo(logger);
    }
}

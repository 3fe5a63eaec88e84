/*
 * Copies error and exception information into a LogRecordBuilder as named properties. Also offers
 * an ILogger shortcut that logs an exception at Error level with that information attached.
 */
using System.Collections;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Common.Exceptions.Extensions;

namespace TelnoVik.Talk.Common.Log
{
    public static class LogRecordBuilderExtensions
    {
        public static LogRecordBuilder AddLogRecordInfoFrom(
            this LogRecordBuilder builder, ITalkApiError? error)
        {
            // A null error leaves the builder unchanged, and any null fields are skipped by
            // AddProperty.
            if (error is null) return builder;
            return builder.AddProperty("errorId", error.ErrorId)
                          .AddProperty("errorType", error.ErrorType)
                          .AddProperty("errorSubType", error.ErrorSubType)
                          .AddProperty("errorCode", error.ErrorCode)
                          .AddProperty("errorMessage", error.ErrorMessage)
                          .AddProperty("errorDetails", error.ErrorDetails);
        }

        public static LogRecordBuilder AddLogRecordInfoFrom(
            this LogRecordBuilder builder, Exception exception)
        {
            // Talk exceptions add their own record info and keep the message as a property. Any
            // other exception has its message appended to the template as an {exceptionMessage}
            // placeholder, so it shows in the rendered text.
            if (exception is TalkExceptionBase talkExceptionBase)
            {
                talkExceptionBase.AddLogRecordInfoTo(builder);
                builder.AddProperty("exceptionMessage", exception.Message);
            }
            else
            {
                builder.AddMessage("{exceptionMessage}", exception.Message);
            }

            builder.AddProperty("exceptionType", exception.GetType().Name)
                   .AddProperty("exceptionHash", exception.ToExceptionHash());

            // Only Data entries with a non-null value become properties, each named
            // "exceptionData." followed by its key.
            foreach (var exceptionData in exception.Data
                                                   .OfType<DictionaryEntry>()
                                                   .Where(de => de.Value != null))
            {
                builder.AddProperty($"exceptionData.{exceptionData.Key}", exceptionData.Value);
            }

            return builder;
        }

        public static void ErrorExceptionWithProperties(
            this ILogger logger,
            string message,
            Exception exception,
            params object[] messageParams)
        {
            // The exception is both attached to the record and mined for properties before the
            // single LogTo write.
            LogRecordBuilder.Create(LogLevel.Error, exception, message, messageParams)
                            .AddLogRecordInfoFrom(exception)
                            .LogTo(logger);
        }
    }
}

/*
 * Formats Error trees as text. AppendError writes a one-line header of code, optional target and
 * message, and in debug mode adds a body that recurses through Details and InnerError with growing
 * indentation. A missing error, code or message falls back to the Undefined error.
 */
using System.Text;

namespace Kontur.Api.Client.Errors
{
    internal static class StringBuilderExtensions
    {
        private static readonly Error Undefined = new Error {Code = ErrorCodes.Unknown, Message = "An error has occured"};

        public static StringBuilder AppendError(this StringBuilder builder, Error error, bool isDebugLevel)
        {
            if (error == null)
                error = Undefined;
            AppendErrorHeader(builder, error);
            if (isDebugLevel)
                AppendErrorBody(builder, error, 2);
            return builder;
        }

        private static StringBuilder AppendErrorHeader(this StringBuilder builder, Error error)
        {
            // Header shape is "[NotFound, Target: id] Item missing", with the Target part dropped
            // when null.
            builder.Append('[').Append(error.Code ?? Undefined.Code);
            if (error.Target != null)
            {
                builder.Append(", Target: ").Append(error.Target);
            }
            builder.Append("] ").Append(error.Message ?? Undefined.Message);
            return builder;
        }

        private static StringBuilder AppendErrorBody(this StringBuilder builder, Error error, int indent)
        {
            // Null or empty Details writes nothing, because the null-conditional yields null and
            // null > 0 is false.
            if (error.Details?.Count > 0)
            {
                builder.AppendLine().Append(' ', indent).Append("Details:");
                foreach (var detailError in error.Details)
                {
                    // Each detail gets its header on a new line at indent+2, then its own body at
                    // indent+4; from a top indent of 2, the "Details:" label sits at 2, detail
                    // headers at 4 and their nested labels at 6.
                    AppendErrorBody(AppendErrorHeader(builder.AppendLine().Append(' ', indent + 2), detailError), detailError, indent + 4);
                }
            }
            if (error.InnerError != null)
            {
                // The inner error's header follows its label on the same line, and its body is
                // indented 2 more.
                AppendErrorBody(AppendErrorHeader(builder.AppendLine().Append(' ', indent).Append("InnerError: "), error.InnerError), error.InnerError, indent + 2);
            }
            return builder;
        }
    }
}

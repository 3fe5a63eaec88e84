/*
 * Declares three exception types whose constructors are internal, so only this assembly creates
 * them while callers can still catch them. FilterJsonConverter throws ValidationException when
 * filter text fails to parse, with the FormatException as the inner exception.
 */
using System;

namespace Drive2.ServiceModel
{
    public class ValidationException : Exception
    {
        internal ValidationException(string exMessage, Exception exception) : base(exMessage, exception)
        {
        }

        internal ValidationException(string message) : base(message)
        {
        }
    }

    public class MimeTypeException : Exception
    {
        internal MimeTypeException(string exMessage, Exception exception) : base(exMessage, exception)
        {
        }

        internal MimeTypeException(string message) : base(message)
        {
        }
    }

    public class DriveDocumentValueParsingException : Exception
    {
        internal DriveDocumentValueParsingException(string exMessage, Exception exception) :
            base(exMessage, exception)
        {
        }

        internal DriveDocumentValueParsingException(string message) : base(message)
        {
        }
    }
}

/*
 * Thrown by Drive2Result when an error result is read as a success; the message is the DriveError
 * text.
 */
using System;

namespace Drive2.Client.Core
{
    public class Drive2ClientException : Exception
    {
        public Drive2ClientException(string message) : base(message)
        {
        }
    }
}

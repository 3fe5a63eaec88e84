/*
 * Immutable request for authentication through a trusted party, checked in the constructor.
 */
using System;
using System.Globalization;

namespace Portal.Auth
{
    public class AuthByTrusterRequest
    {
        public AuthByTrusterRequest(string identityKey, string identityValue, string serviceUserId, DateTime timestamp, byte[] sign)
        {
            // Each string check throws ArgumentException for null or empty input, with the
            // parameter name as the message; sign only rejects null, so an empty array passes.
            if (string.IsNullOrEmpty(identityKey)) throw new ArgumentException(nameof(identityKey));
            if (string.IsNullOrEmpty(identityValue)) throw new ArgumentException(nameof(identityValue));
            if (string.IsNullOrEmpty(serviceUserId)) throw new ArgumentException(nameof(serviceUserId));
            if (sign == null) throw new ArgumentNullException(nameof(sign));

            IdentityKey = identityKey;
            IdentityValue = identityValue;
            ServiceUserId = serviceUserId;
            // Two-digit day and month, four-digit year and 24-hour time to whole seconds;
            // fractions and DateTimeKind are dropped, with no UTC conversion.
            Timestamp = timestamp.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            Sign = sign;
        }

        public string IdentityKey { get; }
        public string IdentityValue { get; }
        public string ServiceUserId { get; }
        public string Timestamp { get; }
        public byte[] Sign { get; }
    }
}

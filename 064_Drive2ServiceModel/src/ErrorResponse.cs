using System;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Informational model that corresponds to ErrorResponse in REST API.
    /// </summary>
    public class ErrorResponse
    {
        public ErrorResponse(string errors)
        {
            // Errors is never null, so ToString and callers need no null check.
            Errors = errors ?? throw new ArgumentNullException(nameof(errors));
        }

        /// <summary>
        /// Stacktraces.
        /// </summary>
        public string Errors { get; }

        public override string ToString() => $"Errors: {Errors}";
    }
}

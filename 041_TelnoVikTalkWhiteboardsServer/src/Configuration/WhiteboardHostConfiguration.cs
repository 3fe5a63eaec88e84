/*
 * Top-level host settings; the three nested sections default to new instances, so they are not
 * null unless explicitly assigned null.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.Whiteboards.Server.Configuration
{
    public class WhiteboardHostConfiguration
    {
        public string? HostAddress { get; init; }
        /// <summary>
        /// Unlike the other members, this flag has a public setter, so it can change after
        /// construction.
        /// </summary>
        [AllowMutable]
        public bool AllowUnauthorizedAccess { get; set; }

        public int SoftElementsPerBoardLimit { get; init; } = 15_000;
        public WhiteboardSenderConfiguration Sender { get; init; } = new();
        public WhiteboardUpdateStoreHostedServiceConfiguration StoreService { get; init; } = new();
        public WhiteboardSessionStateConfiguration SessionState { get; init; } = new();
    }
}

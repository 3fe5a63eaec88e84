/*
 * Adds an optional WebSocket endpoint to the base API client settings and passes the remaining
 * arguments to the base constructor unchanged.
 */
using System;
using Talk.Platform.Client.Common.Configuration;

namespace Talk.Platform.EventBus.Api.Client
{
    /// <summary>
    /// Конфигурация для EventBusApiClient.
    /// </summary>
    public class EventBusApiClientConfiguration : TalkApiClientConfiguration
    {
        /// <summary>
        /// Конечная точка WebSocket.
        /// </summary>
        public Uri WebSocketUri { get; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public EventBusApiClientConfiguration(Uri url, string apiKey, TimeSpan? timeout, string clientId = null, Uri webSocketUri = null, bool useCertificateValidation = true)
            : base(url, apiKey, timeout, clientId, useCertificateValidation)
        {
            // May stay null, in which case EventBusApiClient.Subscribe throws
            // InvalidOperationException while the HTTP calls still work.
            WebSocketUri = webSocketUri;
        }
    }
}

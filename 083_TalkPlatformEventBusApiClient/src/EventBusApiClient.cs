/*
 * Sends EventBus HTTP requests through an ITalkApiSender and opens WebSocket subscriptions. Every
 * HTTP call passes the same configuration and the header array built in the constructor, so the
 * optional client id header goes on each request. GetState and both POST methods return the
 * sender's response unchanged. Subscribe builds an EventBusSubscription, which connects and sends
 * its subscribe request before it is returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Entities;
using TelnoVik.Talk.Common.Extensions;
using Talk.Platform.EventBus.Api.Client.Extensions;
using Talk.Platform.EventBus.Api.Models;

namespace Talk.Platform.EventBus.Api.Client
{
    /// <summary>
    /// Клиент для работы с EventBus API.
    /// </summary>
    public class EventBusApiClient : IEventBusApiClient
    {
        private readonly ITalkApiSender _sender;
        private readonly EventBusApiClientConfiguration _configuration;
        private readonly ILogger _logger;
        private readonly (string Key, string Value)[] _headers;

        public EventBusApiClient(ITalkApiSender sender, EventBusApiClientConfiguration configuration, ILogger<EventBusApiClient> logger = null)
        {
            _sender = sender;
            _configuration = configuration;
            _logger = logger;

            // Built once per client: an empty array when ClientId is null or empty, otherwise a
            // single X-Client-Id pair that every request reuses.
            _headers = string.IsNullOrEmpty(configuration.ClientId)
                ? []
                : [("X-Client-Id", configuration.ClientId)];
        }

        /// <inheritdoc />
        public async Task<TalkApiResponse<TResponse>> GetState<TResponse>(EventType eventType, string domainId, string userId, params (string Name, string Value)[] queryParameters)
        {
            // The three fixed parameters come first and the caller's parameters are appended after
            // them, so a caller name that repeats one of them becomes a second entry rather than a
            // replacement.
            var query = new List<(string Name, string Value)>
            {
                ("eventType", eventType.ToString().FirstCharToLower()),
                ("domainId", domainId),
                ("userId", userId),
            };
            query.AddRange(queryParameters);

            return await _sender.Get<TResponse>(_configuration, "v1/state", headers: _headers, queryParameters: query.ToArray());
        }

        /// <inheritdoc />
        public async Task<TalkApiResponse> PostEvent<TPayload>(EventType eventType, string domainId, TPayload payload)
        {
            // Each call stamps a fresh Guid as EventId and the current UTC time, then sends the
            // event wrapped in a one-element list.
            var eventEntity = new
            {
                EventId = Guid.NewGuid().ToString(),
                EventTime = DateTime.UtcNow,
                EventType = eventType,
                DomainId = domainId,
                Payload = payload,
            };

            return await _sender.Post(_configuration, "v1/event", new List<object> { eventEntity }, headers: _headers);
        }

        /// <inheritdoc />
        public async Task<TalkApiResponse> PostStateUpdate<TPayload>(List<StateUpdateRequest<TPayload>> requests)
        {
            // The caller's list is sent as the body unchanged, and only this request asks the
            // sender to compress it.
            return await _sender.Post(_configuration, "v1/state", requests, headers: _headers, compress: true);
        }

        /// <inheritdoc />
        public async Task<IEventBusSubscription> Subscribe(string consumerId, EventType[] eventTypes, SubscribeFilters filters = null, bool useStream = false, CancellationToken cancellationToken = default)
        {
            // The check runs before any socket is created, so a client configured without
            // webSocketUri can still use the HTTP methods.
            if (_configuration.WebSocketUri == null)
                throw new InvalidOperationException("WebSocket URI is not configured. Provide webSocketUri in EventBusApiClientConfiguration.");

            // Each call yields a separate subscription with its own socket and background loops,
            // and these stop only when the caller disposes it.
            var subscription = new EventBusSubscription(_configuration.WebSocketUri, _logger);
            await subscription.Connect(consumerId, eventTypes, filters, useStream, cancellationToken);

            return subscription;
        }
    }
}

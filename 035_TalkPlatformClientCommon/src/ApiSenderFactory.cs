/*
 * Builds Talk API senders from a shared logger factory and HTTP client factory. One method returns
 * a plain TalkApiSender, and the other wraps a new TalkApiSender in a SenderThrottlingWrapper set
 * up with the given limits. Every call creates new objects, so two throttled clients never share
 * their limits.
 */
using System.Text.Json.Serialization;
using System.Threading.RateLimiting;
using Microsoft.Extensions.Logging;
using Talk.Platform.Client.Common.Entities;
using Vostok.Throttling;
using Vostok.Throttling.Config;

namespace Talk.Platform.Client.Common
{
    public class ApiSenderFactory : IApiSenderFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IHttpClientFactory _httpClientFactory;

        public ApiSenderFactory(ILoggerFactory loggerFactory, IHttpClientFactory httpClientFactory)
        {
            _loggerFactory = loggerFactory;
            _httpClientFactory = httpClientFactory;
        }

        public ITalkApiSender Create()
        {
            var talkApiSender = new TalkApiSender(_httpClientFactory, _loggerFactory.CreateLogger<TalkApiSender>());
            
            return talkApiSender;
        }

        /// <summary>
        /// The capacity and queue limits apply to each returned client separately, because every
        /// wrapper builds its own throttling provider. throttlingDeadline is passed through
        /// unchanged, null included.
        /// </summary>
        public ITalkApiSender CreateClientWithThrottling(int capacityPerCore, int queueLimit, TimeSpan? throttlingDeadline)
        {
            var talkApiSender = new TalkApiSender(_httpClientFactory, _loggerFactory.CreateLogger<TalkApiSender>());
            var throttlingEssentials = new ThrottlingEssentials
            {
                Enabled = true,
                CapacityLimitPerCore = capacityPerCore, 
                QueueLimit = queueLimit
            };
            var clientWithThrottling = new SenderThrottlingWrapper(_loggerFactory.CreateLogger<SenderThrottlingWrapper>(), talkApiSender, throttlingEssentials, throttlingDeadline);
            
            return clientWithThrottling;
        }
    }
}

/*
 * Decides which System.Net.WebProxy, if any, outgoing requests use. The parameterless Get builds a
 * proxy from configuration. The host-based Get first checks a cached set of bypass hosts read from
 * the repository, then falls back to the parameterless Get. Both return null while the proxy is
 * switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Backyard.Data;
using Backyard.Data.Extensions;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.WebProxy.Configuration;
using TelnoVik.Talk.WebProxy.Entities;

namespace TelnoVik.Talk.WebProxy.Services
{
    using WebProxy = System.Net.WebProxy;

    public class WebProxyService : IWebProxyService
    {
        public WebProxyService(IRepository<WebProxyBypassHost> repository, WebProxyConfiguration configuration, ITalkInMemoryCache cache, ILogger<WebProxyService> logger)
        {
            _repository = repository;
            _configuration = configuration;
            _cache = cache;
            _logger = logger;
        }

        public async Task<WebProxy?> Get(string host)
        {
            // A disabled proxy returns before the cache or the repository is touched.
            if (!_configuration.IsEnabled)
                return null;

            // The cache entry is keyed per host, yet each entry holds every bypass host from the
            // repository, reloaded once the five-minute TTL runs out.
            var bypassedHosts = await _cache.GetOrCreate<HashSet<string>>(GetCacheKey(host),
                async (token) => (await _repository.GetAll().ToListAsync(token)).Select(h => h.Host).ToHashSet(),
                _cacheTtl);
            // Lookup is an exact, case-sensitive match, since ToHashSet uses the default string
            // comparer; a listed host gets null, meaning no proxy.
            return bypassedHosts!.Contains(host) ? null : Get();
        }

        public WebProxy? Get()
        {
            if (!_configuration.IsEnabled)
                return null;
            // A null, empty or relative ProxyUrl fails TryCreate, so the method logs an error and
            // returns null rather than throwing.
            if (Uri.TryCreate(_configuration.ProxyUrl, UriKind.Absolute, out var url))
                return Create(url);
            _logger.LogError("Настройка WebProxy:IsEnabled включена, но адрес прокси-сервиса указан неверно");
            return null;
        }

        private static string GetCacheKey(string host)
        {
            return "web.proxy." + host;
        }

        private WebProxy Create(Uri proxyUrl)
        {
            // Local addresses skip the proxy, and the configured login and password are passed as
            // a NetworkCredential.
            return new WebProxy
                {
                    BypassProxyOnLocal = true,
                    Address = proxyUrl,
                    UseDefaultCredentials = true,
                    Credentials = new NetworkCredential(_configuration.Login, _configuration.Password),
                };
        }

        private readonly IRepository<WebProxyBypassHost> _repository;
        private readonly WebProxyConfiguration _configuration;
        private readonly ITalkInMemoryCache _cache;
        private readonly ILogger<WebProxyService> _logger;
        private readonly TimeSpan _cacheTtl = TimeSpan.FromMinutes(5);
    }
}

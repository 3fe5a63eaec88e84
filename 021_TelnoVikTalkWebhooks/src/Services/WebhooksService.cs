/*
 * Manages webhooks stored in MongoDB per domain: creation, activation, lookup, counting and
 * deletion. Creation sends the activation key to the webhook URL and only then saves the webhook,
 * and activation later checks the key the owner received. Every lookup is scoped by domain id as
 * well as webhook id, so ids from another domain are not found.
 */
using Backyard.Data.Extensions;

using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using Talk.Platform.Common;
using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Limiter;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Webhooks.Configuration;
using TelnoVik.Talk.Webhooks.Models;

namespace TelnoVik.Talk.Webhooks.Services;

public class WebhooksService : IWebhooksService
{
    private readonly IExtendedRepository<Webhook> _repository;
    private readonly WebhookIntegrationConfiguration _configuration;
    private readonly IWebhookClient _webhookClient;
    private readonly ITryLimiterServiceBuilder _tryLimiterServiceBuilder;

    public WebhooksService(IExtendedRepository<Webhook> repository,
                           WebhookIntegrationConfiguration configuration,
                           IWebhookClient webhookClient,
                           ITryLimiterServiceBuilder tryLimiterServiceBuilder)
    {
        _repository = repository;
        _configuration = configuration;
        _webhookClient = webhookClient;
        _tryLimiterServiceBuilder = tryLimiterServiceBuilder;
    }

    /// <summary>
    /// Fails with ConfigurationException before any side effect when the encryption key is missing,
    /// so no activation key goes out for a webhook whose headers could not be encrypted.
    /// </summary>
    public async Task<Webhook> CreateWebhook(Webhook webhook)
    {
        var key = _configuration.EncryptionHeadersKey;

        if (string.IsNullOrEmpty(key))
            throw new ConfigurationException(
                $"Не смогли создать webhook в домене {webhook.DomainId}. Не задан ключ шифрования заголовков");

        // The per-domain creation limit applies only in production and staging.
        if (EnvironmentSettings.IsProduction() || EnvironmentSettings.IsStaging())
            await EnsureRateLimit(webhook.DomainId);

        // Sent before encryption, so the receiver gets the header values as given. If this throws,
        // nothing is stored, and the try already recorded by the limiter stays counted.
        await _webhookClient.SendActivationKey(webhook);

        // Each header value is replaced with its encrypted form, which TrySendEvent decrypts with
        // the same key.
        webhook.CustomHeaders = webhook.CustomHeaders?.ToDictionary(kvp => kvp.Key,
                                                                    kvp => HidingSecrete.EncryptStringToBytes(
                                                                        key,
                                                                        kvp.Value));

        await _repository.AddAsync(webhook);
        return webhook;
    }

    /// <summary>
    /// Rejects an already activated webhook before comparing keys, then sets Activated to true
    /// through a single-field update.
    /// </summary>
    public async Task ActivateWebhook(string webhookId,
                                      string domainId,
                                      string activationKey)
    {
        var webhook = await EnsureWebhook(domainId, webhookId);

        if (webhook.Activated)
            throw new BadRequestException("Вебхук уже активирован",
                                          LogLevel.Warning,
                                          "Попытка активации уже активированного вебхука {id}",
                                          webhookId);

        // The comparison is an exact ordinal string match against the stored key.
        if (webhook.ActivationKey != activationKey)
            throw new BadRequestException("Неверный код активации",
                                          LogLevel.Warning,
                                          "Попытка активации вебхука {id} неправильным кодом",
                                          webhookId);

        await _repository.TryUpdateOne(webhookId,
                                       x => x.Activated, () => true);
    }

    public async Task<Webhook[]> GetWebhooks(string domainId)
    {
        return await _repository
                     .GetAll()
                     .Where(hook => hook.DomainId == domainId)
                     .ToArrayAsync();
    }

    public async Task<Webhook?> GetWebhook(string domainId, string webhookId)
    {
        return await _repository.GetAll()
                                .Where(hook => hook.DomainId == domainId && hook.Id == webhookId)
                                .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Throws NotFoundException for a missing webhook or one that belongs to another domain, so
    /// callers can use the result without a null check.
    /// </summary>
    public async Task<Webhook> EnsureWebhook(string domainId, string webhookId)
    {
        var webhook = await GetWebhook(domainId, webhookId);

        if (webhook == null)
            throw new NotFoundException("Вебхук не найден",
                                        LogLevel.Warning,
                                        "Не удалось найти вебхук {id}",
                                        webhookId);
        return webhook;
    }

    /// <summary>
    /// Counts through a filter on domain id in the database rather than by loading documents.
    /// </summary>
    public async Task<long> GetWebhooksCount(string domainId)
    {
        var builderFilter = Builders<Webhook>.Filter.Eq(x => x.DomainId, domainId);
        return await _repository.Count(builderFilter);
    }

    public async Task DeleteWebhook(string domainId, string webhookId)
    {
        var webhook = await EnsureWebhook(domainId, webhookId);

        await _repository.DeleteAsync(webhook);
    }

    /// <summary>
    /// Records one creation try for the domain in a limiter that allows ten per one-day interval. A
    /// negative count means the limit is exceeded, and in that case the try just added is withdrawn
    /// before TooManyRequestsException is thrown.
    /// </summary>
    private async Task EnsureRateLimit(string domainId)
    {
        var limiterService = _tryLimiterServiceBuilder.GetLimiterService(CreationRateLimitTitle,
                                                                         CreationLimit,
                                                                         _creationLimitTimeInterval);

        var newRetriedCount = await limiterService.AddTry(domainId);
        if (newRetriedCount < 0)
        {
            await limiterService.RemoveTry(domainId);
            throw new TooManyRequestsException("Превышен лимит запросов на создание вебхука");
        }
    }

    private const string CreationRateLimitTitle = "webhook-creation-rate-limit-title";

    private const int CreationLimit = 10;

    private readonly TimeSpan _creationLimitTimeInterval = TimeSpan.FromDays(1);
}

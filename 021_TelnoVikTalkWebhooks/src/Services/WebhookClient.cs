/*
 * Delivers webhook payloads over HTTP to each webhook's absolute URL, using a sender from the API
 * sender factory with a five-second timeout and retries. For event delivery, an invalid URL, a
 * missing key or an exception from the send is logged instead of thrown. Activation-key delivery
 * throws BadRequestException so that the caller can reject the webhook. Stored custom header
 * values are decrypted with the configured key before events are sent, while activation keys go
 * out with the headers exactly as they sit on the webhook object.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;

using Microsoft.Extensions.Logging;

using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Configuration;
using Talk.Platform.Client.Common.Entities;
using Talk.Platform.Common;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Webhooks.Common.Events;
using TelnoVik.Talk.Webhooks.Configuration;
using TelnoVik.Talk.Webhooks.Models;

namespace TelnoVik.Talk.Webhooks.Services;

public class WebhookClient : IWebhookClient
{
    private readonly IApiSenderFactory _apiSenderFactory;
    private readonly WebhookIntegrationConfiguration _configuration;
    private readonly ILogger<WebhookClient> _logger;

    public WebhookClient(IApiSenderFactory apiSenderFactory,
                         WebhookIntegrationConfiguration configuration,
                         ILogger<WebhookClient> logger)
    {
        _apiSenderFactory = apiSenderFactory;
        _configuration = configuration;
        _logger = logger;
    }

    /// <summary>
    /// Checks run in order, first the URL and then the encryption key, and either failure ends the
    /// call without sending anything.
    /// </summary>
    public async Task TrySendEvent(Webhook webhook, WebhookEventBase webhookEventBase)
    {
        _logger.LogInformation("Начинаем отправку события {WebhookEventType} по вебхуку {WebhookId}",
                               webhookEventBase.EventType, webhook.Id);
        var sender = _apiSenderFactory.Create();
        if (!Uri.TryCreate(webhook.Url, UriKind.Absolute, out var uri))
        {
            _logger.LogError("Не отправили событие по вебхуку {WebhookId}. Некорректный URL-сервера: {WebhookUrl}",
                             webhook.Id, webhook.Url);
            return;
        }

        var clientConfig = CreateClientConfig(uri, webhook.IgnoreSslCertificateErrors);

        try
        {
            var encryptionHeadersKey = _configuration.EncryptionHeadersKey;
            if (string.IsNullOrEmpty(encryptionHeadersKey))
            {
                _logger.LogError("Не смогли отправить событие по вебхуку. Не задан ключ шифрования заголовков");
                return;
            }

            // Pairs each header name with its decrypted value; when the webhook has no custom
            // headers, the resulting array is null.
            var customHeaders = webhook.CustomHeaders?.Select(header =>
                                                                  (
                                                                      header.Key,
                                                                      HidingSecrete.DecryptStringFromBytes(
                                                                          encryptionHeadersKey, header.Value)))
                                       .ToArray();

            // Posts to the webhook URL itself with an empty relative path, wraps the event with
            // the shared serializer options and enables retries.
            var response = await sender.Post(
                               clientConfig, "", new WebhookEventRequest(webhookEventBase, SerializerOptions), headers: customHeaders,
                               withRetries: true);

            _logger.LogInformation(
                "Доставили событие {WebhookEventType} по вебхуку {WebhookId}. Код ответа сервера клиента {WebhookResponseCode}",
                webhookEventBase.EventType, webhook.Id, response.StatusCode);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка при отправке события по Webhook");
        }
    }

    /// <summary>
    /// Each call gets a five-second timeout, and IgnoreSslCertificateErrors set to true turns
    /// certificate validation off.
    /// </summary>
    private static TalkApiClientConfiguration CreateClientConfig(Uri uri, bool ignoreSslCertificateErrors) =>
        new(uri, null, TimeSpan.FromSeconds(5), useCertificateValidation: !ignoreSslCertificateErrors);

    /// <summary>
    /// Throws BadRequestException on a non-absolute URL or an unsuccessful response, so a caller
    /// that runs this before saving can abort creation.
    /// </summary>
    public async Task SendActivationKey(Webhook webhook)
    {
        var sender = _apiSenderFactory.Create();
        if (!Uri.TryCreate(webhook.Url, UriKind.Absolute, out var uri))
            throw new BadRequestException("Недопустимый URL", LogLevel.Warning, "Недопустимый URL");

        var clientConfig = CreateClientConfig(uri, webhook.IgnoreSslCertificateErrors);

        // SendWithoutExceptions reports failure through its result instead of throwing. Headers go
        // out unchanged, which in CreateWebhook means they are still unencrypted.
        var apiResult = await sender.SendWithoutExceptions<WebhookActivationKeyRequest, string>(
                            clientConfig, HttpMethod.Post, "", new WebhookActivationKeyRequest(webhook.ActivationKey),
                            webhook.CustomHeaders?.Select(kvp => (kvp.Key, kvp.Value)).ToArray(),
                            withRetries: true);

        // The error message from the failed result, if there is one, goes into the log template
        // together with the URL.
        if (apiResult.IsSuccessful == false)
            throw new BadRequestException(
                "Ошибка при отправке кода авторизации",
                LogLevel.Warning,
                "Не удалось отправить код авторизации по адресу {urlAddress}. Сообщение об ошибке: {error}",
                webhook.Url, apiResult.Error?.ErrorMessage);
    }

    /// <summary>
    /// Event JSON uses camelCase for property names, dictionary keys and enum names. It also
    /// accepts integer enum values on read, writes null properties, leaves Latin and Cyrillic
    /// characters unescaped and is indented.
    /// </summary>
    private static readonly JsonSerializerOptions SerializerOptions = new()
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.Never,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            DictionaryKeyPolicy = JsonNamingPolicy.CamelCase,
            Encoder = JavaScriptEncoder.Create(UnicodeRanges.BasicLatin, UnicodeRanges.Cyrillic),
            Converters = {new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true)},
            WriteIndented = true
        };
}

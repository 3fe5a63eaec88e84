/*
 * Holds broker connection values, message time to live and extra JSON converters; RabbitMqSettings
 * defaults target a local broker with the guest account.
 */
using System.Text.Json.Serialization;

namespace TelnoVik.Talk.Messaging.Extensions.Extensions;

public record MessagingSettings(RabbitMqSettings RabbitMq, TimeSpan MessageTtl, JsonConverter[] Converters);

public class RabbitMqSettings
{
    public string Host { get; set; } = "127.0.0.1";
    public ushort Port { get; set; } = 5672;
    public string VirtualHost { get; set; } = "/";
    public string Username { get; set; } = "guest";
    public string Password { get; set; } = "guest";
}

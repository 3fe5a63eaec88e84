using System.Text.Json.Serialization;
using Backyard.Messaging;
using MassTransit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Messaging.Extensions.Endpoints;

namespace TelnoVik.Talk.Messaging.Extensions.Extensions;

public static class MessagingExtensions
{
    /// <summary>
    /// Broker settings come from the "RabbitMq" section; the converters serialize message types the
    /// default serializer can't handle.
    /// </summary>
    public static MessagingSettings GetMessagingSettings(this IConfiguration configuration, int messageTtlHours, params JsonConverter[] converters)
    {
        var rabbitMq = configuration.GetSection("RabbitMq").Get<RabbitMqSettings>() ?? new RabbitMqSettings();
        return new MessagingSettings(rabbitMq, TimeSpan.FromHours(messageTtlHours), converters);
    }

    /// <summary>
    /// Consumers added with the broadcasting registrations are read when the bus is built, so they
    /// may be added before or after this call.
    /// </summary>
    public static IServiceCollection AddMessaging(this IServiceCollection services, MessagingSettings settings)
    {
        services.AddSingleton<IMessageSender, MassTransitMessageSender>();
        services.AddMassTransit(x => x.UsingRabbitMq((context, cfg) =>
        {
            cfg.Host(settings.RabbitMq.Host, settings.RabbitMq.Port, settings.RabbitMq.VirtualHost, h =>
            {
                h.Username(settings.RabbitMq.Username);
                h.Password(settings.RabbitMq.Password);
            });
            cfg.ConfigureJsonSerializerOptions(options =>
            {
                foreach (var converter in settings.Converters)
                    options.Converters.Add(converter);
                return options;
            });
            cfg.ConfigurePublish(p => p.UseExecute(c => c.TimeToLive = settings.MessageTtl));
            cfg.ConfigureBroadcastingEndpoints(context);
        }));
        return services;
    }
}
